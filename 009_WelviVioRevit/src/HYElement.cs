/*
 * Wraps a Revit element. GetGeometry returns an empty list when the element has no geometry for
 * the given options. Otherwise it hands the conversion of the geometry element into a list to
 * Assist.RevitVersionFuncs.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit 元素的包装
    /// </summary>
    public class HYElement
    {
        private Element element;

        public HYElement(Element element)
        {
            this.element = element;
        }

        public Element Element
        {
            get { return element; }
        }

        /// <summary>
        /// 元素的几何对象，没有几何时为空表
        /// </summary>
        public List<GeometryObject> GetGeometry(Options options)
        {
            GeometryElement geometry = element.get_Geometry(options);
            return geometry == null ? new List<GeometryObject>() : Assist.RevitVersionFuncs.GetGeometryObjectArray(geometry);
        }
    }
}

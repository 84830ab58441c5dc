// Stand-in for Revit's API basic elements (Autodesk.Revit.DB): references, materials, levels
// and views. A view keeps its type, level, scale, crop box and hidden elements in its data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Material and Level store values in the element's data via GetData and SetData, with each
    /// getter's default; Reference and Color use plain properties.
    /// </summary>
    public enum ElementReferenceType { REFERENCE_TYPE_NONE = 0, REFERENCE_TYPE_LINEAR = 1, REFERENCE_TYPE_SURFACE = 2, REFERENCE_TYPE_FOREIGN = 3, REFERENCE_TYPE_INSTANCE = 4, REFERENCE_TYPE_CUT_EDGE = 5, REFERENCE_TYPE_MESH = 6 }

    /// <summary>A reference to an element (and, for a pick, the point picked on it).</summary>
    public class Reference : APIObject
    {
        public Reference(Element element) { ElementId = element.Id; ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_NONE; }
        internal Reference(ElementId id, XYZ globalPoint) { ElementId = id; GlobalPoint = globalPoint; }

        public ElementId ElementId { get; private set; }
        /// <summary>
        /// Always the invalid id here; Revit gives the linked element's id for a reference into a
        /// linked model.
        /// </summary>
        public ElementId LinkedElementId { get { return ElementId.InvalidElementId; } }
        public XYZ GlobalPoint { get; internal set; }
        public UV UVPoint { get; internal set; }
        public ElementReferenceType ElementReferenceType { get; internal set; }

        public string ConvertToStableRepresentation(Document document) { return document.GetElement(ElementId).UniqueId; }
        public static Reference ParseFromStableRepresentation(Document document, string representation)
        {
            var e = document.GetElement(representation);
            return e == null ? null : new Reference(e);
        }
    }

    public partial class Material : Element
    {
        protected internal Material() { m_category = BuiltInCategory.OST_Materials; }

        public static ElementId Create(Document document, string name)
        {
            var m = document.AddElement(new Material());
            m.m_name = name;
            return m.Id;
        }

        public string MaterialClass { get { return GetData("MaterialClass", ""); } set { SetData("MaterialClass", value); } }
        public string MaterialCategory { get { return GetData("MaterialCategory", ""); } set { SetData("MaterialCategory", value); } }
        public Color Color
        {
            get { var c = GetData("Color", 0x808080); return new Color((byte)(c >> 16), (byte)(c >> 8), (byte)c); }
            set { SetData("Color", (value.Red << 16) | (value.Green << 8) | value.Blue); }
        }
        public int Transparency { get { return GetData("Transparency", 0); } set { SetData("Transparency", value); } }
    }

    public class Color : APIObject
    {
        public Color(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
        /// <summary>
        /// Fixed true here; Revit reports false for an uninitialized color.
        /// </summary>
        public bool IsValid { get { return true; } }
    }

    public partial class Level : Element
    {
        protected internal Level() { m_category = BuiltInCategory.OST_Levels; }

        public static Level Create(Document document, double elevation)
        {
            var level = document.AddElement(new Level());
            level.m_name = "标高 " + document.AllElements().OfType<Level>().Count();
            level.SetData("Elevation", elevation);
            return level;
        }

        public double Elevation
        {
            get { return GetData("Elevation", 0.0); }
            set { SetData("Elevation", value); }
        }

        /// <summary>
        /// Same as Elevation here; Revit measures it from the project origin whatever the elevation
        /// base.
        /// </summary>
        public double ProjectElevation { get { return Elevation; } }

        internal override IEnumerable<BuiltInParameter> ComputedParameters()
        {
            foreach (var b in base.ComputedParameters()) yield return b;
            yield return BuiltInParameter.LEVEL_ELEV;
        }

        internal override Parameter GetComputedParameter(BuiltInParameter bip)
        {
            if (bip == BuiltInParameter.LEVEL_ELEV)
            {
                var p = Parameter.Computed(this, bip, "立面", () => Elevation, v => Elevation = Convert.ToDouble(v));
                p.m_definition.ParameterType = ParameterType.Length;
                return p;
            }
            return base.GetComputedParameter(bip);
        }

        internal override List<XYZ> GetExtentPoints() { return new List<XYZ> { new XYZ(0, 0, Elevation) }; }
    }
}

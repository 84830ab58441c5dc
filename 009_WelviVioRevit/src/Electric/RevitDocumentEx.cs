/*
 * Extension methods that apply one Document operation to a whole ElementSet. One deletes each
 * element in turn and gathers all ids reported as removed. The other collects the set's ids and
 * creates a single electrical system of the given type from them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using System.Collections.Generic;

namespace WelviVio.Revit.Electric
{
    public static class RevitDocumentEx
    {
        /// <summary>
        /// 批量删除元素
        /// </summary>
        /// <remarks> 
        /// 创建日期： 2017/08/03
        /// </remarks>
        /// <returns>删除的元素Id集合</returns>
        public static ICollection<ElementId> DeleteElement(this Autodesk.Revit.DB.Document revitDocument, ElementSet elemSet)
        {
            ICollection<ElementId> elementIds = new List<ElementId>();

            ICollection<ElementId> tempElementIds;
            // Each call's returned ids are appended in order, and List.Add keeps duplicates. If
            // two calls report the same id, it appears twice in the result.
            foreach (Element elem in elemSet)
            {
                tempElementIds = new List<ElementId>();
                tempElementIds = revitDocument.DeleteElement(elem);

                foreach (ElementId elementId in tempElementIds)
                {
                    elementIds.Add(elementId);
                }
            }
            // An empty set yields an empty list, not null.
            return elementIds;
        }

        /// <summary>
        /// 批量创建电气系统
        /// </summary>
        /// <remarks> 
        /// 创建日期： 2017/08/12
        /// </remarks>
        /// <param name="revitDocument">文档</param>
        /// <param name="elemSet">电气系统元素</param>
        /// <param name="elecSysType">电气系统类型</param>
        /// <returns>创建的电气系统</returns>
        public static ElectricalSystem CreateHyElectricalSystem(this Autodesk.Revit.DB.Document revitDocument, ElementSet elemSet, ElectricalSystemType elecSysType)
        {
            ElectricalSystem elecSys = null;
            // Ids are gathered in the set's enumeration order and passed in one call. The result
            // is one system covering all the elements, not one system per element.
            ICollection<ElementId> idSet = new List<ElementId>();
            foreach (Element elem in elemSet)
            {
                idSet.Add(elem.Id);
            }
            elecSys = revitDocument.Create.NewElectricalSystem(idSet, elecSysType);
            return elecSys;
        }
    }
}

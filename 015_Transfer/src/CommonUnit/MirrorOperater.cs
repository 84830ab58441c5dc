/*
 * Mirrors one hosted family instance and then finds the element the mirror created, because the
 * mirror call returns no new ids. It counts the non-type elements before the mirror, then sorts
 * all ids by integer value and takes those past that count.
 */
using System.Collections.Generic;
using System.Linq;
using Assist;
using Autodesk.Revit.DB;

namespace Transfer.CommonUnit
{
    /// <summary>
    /// 镜像：镜像不报告新建的图元，按镜像前的图元数取其后新建的图元
    /// </summary>
    public static class MirrorOperater
    {
        public static int GetElementCount(Document doc)
        {
            return new FilteredElementCollector(doc).WhereElementIsNotElementType().GetElementCount();
        }

        /// <summary>
        /// 按编号排序，第 orgCount 个之后的图元
        /// </summary>
        public static List<ElementId> GetElementsIdAfter(int orgCount, Document doc)
        {
            return new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElementIds()
                .OrderBy(id => id.IntegerValue).Skip(orgCount).ToList();
        }

        /// <summary>
        /// 镜像依附构件，返回镜像后的构件（原位镜像时即原构件）
        /// </summary>
        public static FamilyInstance MirrorParasiticElement(Document doc, FamilyInstance instance, Plane plane, bool mirrorCopies)
        {
            int orgCount = GetElementCount(doc);
            RevitVersionFuncs.MirrorElements(doc, new List<ElementId> { instance.Id }, plane, mirrorCopies);
            List<ElementId> newIds = GetElementsIdAfter(orgCount, doc);
            // With no new ids the instance itself is returned. Otherwise the lowest new id is
            // taken; e.g. 100 elements before and 101 after leave exactly one id.
            return newIds.Count > 0 ? doc.GetElement(newIds[0]) as FamilyInstance : instance;
        }
    }
}

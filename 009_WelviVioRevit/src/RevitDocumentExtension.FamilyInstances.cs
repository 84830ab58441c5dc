/*
 * Provides extension methods for placing family instances in a batch and for unhiding elements in
 * a view; both change the model. Placement creates all instances in one NewFamilyInstances2 call
 * and resolves each returned id to its element. Unhiding gathers the ids of the set into a list
 * for View.UnhideElements.
 */
using System.Collections.Generic;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public static partial class RevitDocumentExtension
    {
        /// <summary>
        /// 批量放置族实例
        /// </summary>
        /// <param name="revitDocument">Revit文档对象</param>
        /// <param name="dataList">各实例的放置数据</param>
        /// <returns>返回放置的族实例</returns>
        public static ElementSet HYNewFamilyInstances(this Autodesk.Revit.DB.Document revitDocument, List<FamilyInstanceCreationData> dataList)
        {
            ElementSet elements = new ElementSet();
            foreach (ElementId id in revitDocument.Create.NewFamilyInstances2(dataList))
            {
                elements.Insert(revitDocument.GetElement(id));
            }
            return elements;
        }

        /// <summary>
        /// 在视图中取消隐藏元素
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="elemSet">要显示的元素</param>
        public static void UnHideHYElements(this View view, ElementSet elemSet)
        {
            List<ElementId> ids = new List<ElementId>();
            foreach (Element elem in elemSet)
            {
                ids.Add(elem.Id);
            }
            view.UnhideElements(ids);
        }
    }
}

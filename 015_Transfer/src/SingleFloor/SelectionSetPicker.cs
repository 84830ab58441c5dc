/*
 * Lets the user pick elements and stores their ids, with the distinct component types among them,
 * as a new selection set that the manager adds and writes to its file; Chosen later keeps only the
 * elements whose type matches one of the given types.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Transfer.CommonUnit;

namespace Transfer.SingleFloor
{
    /// <summary>
    /// 选择集对话框的"选择实体"：拾取的构件存为新选择集；按勾选的类型取出选择集中的构件
    /// </summary>
    public static class SelectionSetPicker
    {
        public static void AddPicked(UIDocument uiDoc, SelectionSetManager manager)
        {
            IList<Reference> references;
            try
            {
                references = uiDoc.Selection.PickObjects(ObjectType.Element, "请选择要复制的构件");
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Pressing Esc during the pick throws OperationCanceledException, and returning
                // here leaves the manager unchanged.
                return;
            }
            List<ElementId> ids = new List<ElementId>();
            List<ComponentType> types = new List<ComponentType>();
            foreach (Reference reference in references)
            {
                Element element = uiDoc.Document.GetElement(reference);
                ids.Add(element.Id);
                ComponentType type = ComponentType.Of(element);
                // Types that compare equal through IsEquals are kept once, so five picked elements
                // of equal type add one entry.
                if (!types.Exists(t => t.IsEquals(type)))
                    types.Add(type);
            }
            if (ids.Count == 0)
                return;
            manager.AddSelectionSet(new SelectionSet(DateTime.Now.ToString("MM-dd HH:mm:ss"), ids, types));
            manager.WriteInfoToFile();
        }

        public static List<Element> Chosen(List<Element> elements, List<ComponentType> types)
        {
            return elements.FindAll(element => types.Exists(type => type.IsEquals(ComponentType.Of(element))));
        }
    }
}

/*
 * Gathers piping and equipment elements for a command, reusing what the user already selected and
 * prompting only for what is missing. Both SelectionCheck overloads keep preselected elements
 * whose category matches the piping or equipment category in SelectionTypePara and drop the rest.
 * They then clear the selection and ask for one more pick when a kind is absent. The overloads
 * differ only in how they prompt: the first uses a rectangle pick that returns elements, the
 * second a multi-pick whose references are resolved through the document.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using Assist;

namespace WelviVio.Revit
{
    /// <summary>
    /// Operation of UI selection
    /// </summary>
    public class RevitAPIUIOperate
    {
        public static List<Element> SelectionCheck(Document doc, Autodesk.Revit.UI.Selection.Selection sel, SelectionTypePara selectionTypePara)
        {
            List<Element> elements = new List<Element>();
            List<Element> listResult = new List<Element>();
            if (sel.GetElementIds().Any())
            {
                foreach (ElementId eleId in sel.GetElementIds())
                {
                    elements.Add(doc.GetElementById(eleId));
                }
            }
            bool flag = true;
            bool flag2 = true;
            foreach (Element element in elements)
            {
                // Category ids are compared as integers, so the BuiltInCategory value is cast to
                // int to match Category.Id.IntegerValue. An element whose category is neither of
                // the two is left out of the result.
                if ((int)selectionTypePara.PipingCategory == element.Category.Id.IntegerValue)
                {
                    listResult.Add(element);
                    // flag stays true while no piping element has been preselected; flag2 stays
                    // true while no equipment element has.
                    flag = false;
                }
                else if ((int)selectionTypePara.EquipmentCategory == element.Category.Id.IntegerValue)
                {
                    listResult.Add(element);
                    flag2 = false;
                }
            }
            // The selection is cleared before any prompt, so the pick starts empty. Elements
            // already kept stay in listResult.
            RevitVersionFuncs.ClearSelection(sel);
            // Example: a preselected piping-category element plus a wall gives flag false and
            // flag2 true. Only the equipment prompt runs, and the result is the piping element
            // plus the picked equipment. When both kinds were preselected, no prompt runs.
            if (flag && flag2)
            {
                IList<Element> list2 = sel.PickElementsByRectangle(selectionTypePara.PipingAndEquipmentFilter, selectionTypePara.PipingAndEquipmentTip);
                foreach (Element item in list2)
                {
                    listResult.Add(item);
                }
            }
            else if (flag)
            {
                IList<Element> list3 = sel.PickElementsByRectangle(selectionTypePara.PipingFilter, selectionTypePara.PipingTip);
                foreach (Element item2 in list3)
                {
                    listResult.Add(item2);
                }
            }
            else if (flag2)
            {
                IList<Element> list4 = sel.PickElementsByRectangle(selectionTypePara.EquipmentFilter, selectionTypePara.EquipmentTip);
                foreach (Element item3 in list4)
                {
                    listResult.Add(item3);
                }
            }
            return listResult;
        }
        /// <summary>
        /// Same rules as the other overload. The parameter order differs so both signatures can
        /// exist side by side.
        /// </summary>
        public static List<Element> SelectionCheck(Autodesk.Revit.UI.Selection.Selection sel, SelectionTypePara selectionTypePara,Document doc)
        {
            List<Element> elements = new List<Element>();
            List<Element> listResult = new List<Element>();
            if (sel.GetElementIds().Any())
            {
                foreach (ElementId eleId in sel.GetElementIds())
                {
                    elements.Add(doc.GetElementById(eleId));
                }
            }
            bool flag = true;
            bool flag2 = true;
            foreach (Element element in elements)
            {
                if ((int)selectionTypePara.PipingCategory == element.Category.Id.IntegerValue)
                {
                    listResult.Add(element);
                    flag = false;
                }
                else if ((int)selectionTypePara.EquipmentCategory == element.Category.Id.IntegerValue)
                {
                    listResult.Add(element);
                    flag2 = false;
                }
            }
            RevitVersionFuncs.ClearSelection(sel);
            if (flag && flag2)
            {
                // Each picked reference is turned back into an element through doc.GetElement
                // before it joins the preselected elements.
                IList<Reference> list2 = sel.PickObjects(ObjectType.Element, selectionTypePara.PipingAndEquipmentFilter, selectionTypePara.PipingAndEquipmentTip);
                foreach (Reference item in list2)
                {
                    Element ele = doc.GetElement(item);
                    listResult.Add(ele);
                }
            }
            else if (flag)
            {
                IList<Reference> list3 = sel.PickObjects(ObjectType.Element, selectionTypePara.PipingFilter, selectionTypePara.PipingTip);
                foreach (Reference item2 in list3)
                {
                    Element ele2 = doc.GetElement(item2);
                    listResult.Add(ele2);
                }
            }
            else if (flag2)
            {
                IList<Reference> list4 = sel.PickObjects(ObjectType.Element, selectionTypePara.EquipmentFilter, selectionTypePara.EquipmentTip);
                foreach (Reference item3 in list4)
                {
                    Element ele3 = doc.GetElement(item3);
                    listResult.Add(ele3);
                }
            }
            return listResult;
        }
    }
}

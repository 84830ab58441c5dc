/*
 * Replaces the active document's selection with its complement among the non-type elements in the
 * active view. Execute builds that candidate set with GetAllModelElements, removes each selected
 * element from it, clears the selection and selects what remains, all inside one manual
 * transaction. Elements whose exact type is an electrical, mechanical or piping system are never
 * candidates, so the inversion never selects them. On any exception the message is passed back to
 * Revit, a still-open transaction is rolled back, and Failed is returned.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Assist;
using WelviVio.Revit;

namespace MelsaNor
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdInvertSelection : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            // Declared outside the try block so that the catch block can roll back a transaction
            // that was started before the failure.
            Autodesk.Revit.DB.Transaction trans = null;
            Result result;
            try
            {
                if (cmdData == null)
                {
                    throw new ArgumentNullException("commandData");
                }
                Document doc = cmdData.Application.ActiveUIDocument.Document;
                trans = new Autodesk.Revit.DB.Transaction(doc);
                trans.Start("Invert Selection");

                ElementSet allElements = GetAllModelElements(cmdData);
                Selection sel = cmdData.Application.ActiveUIDocument.Selection;
                foreach (ElementId id in sel.GetElementIds())
                {
                    Autodesk.Revit.DB.Element element = doc.GetElementById(id);
                    // Selected elements outside the candidate set, such as those not in the active
                    // view or system elements, are skipped here; because the selection is cleared
                    // next, they end up deselected.
                    if (allElements.Contains(element))
                    {
                        allElements.Erase(element);
                    }
                }
                RevitVersionFuncs.ClearSelection(sel);
                foreach (Autodesk.Revit.DB.Element element in allElements)
                {
                    RevitVersionFuncs.AddToSelection(sel, element);
                }
                trans.Commit();
                result = Result.Succeeded;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // Rolls back only a transaction that started and has not ended, so a failure
                // before Start or after Commit does not trigger a second rollback.
                if (trans != null && trans.HasStarted() && !trans.HasEnded())
                {
                    trans.RollBack();
                }
                result = Result.Failed;
            }
            return result;
        }

 
        /// <summary>
        /// Collects every non-type element in the active view into a new ElementSet and leaves out
        /// the three system classes.
        /// </summary>
        private ElementSet GetAllModelElements(ExternalCommandData cmdData)
        {
            Autodesk.Revit.ApplicationServices.Application app = cmdData.Application.Application;
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            View activeView = cmdData.Application.ActiveUIDocument.ActiveView;
            ElementSet excludedElems = app.Create.NewElementSet();
            System.Collections.Generic.ICollection<Autodesk.Revit.DB.Element> models = new FilteredElementCollector(doc, activeView.Id).WhereElementIsNotElementType().ToElements();
            foreach (Autodesk.Revit.DB.Element ele in models)
            {
                // Compares exact runtime types, so a subclass of one of these system types would
                // still be included.
                if (ele.GetType() != typeof(ElectricalSystem)
                    && ele.GetType() != typeof(MechanicalSystem)
                    && ele.GetType() != typeof(PipingSystem))
                {
                    excludedElems.Insert(ele);
                }
            }
            return excludedElems;
        }
    }
}

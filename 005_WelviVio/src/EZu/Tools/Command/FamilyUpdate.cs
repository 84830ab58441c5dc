/*
 * Runs a Revit command that replaces family instances with a picked template instance, all inside
 * one manual transaction. After a view-type check, the user picks the template, and a
 * FormFamilyUpdate dialog sets the mode. Yes repeats single target picks until one is cancelled.
 * No takes one pick and processes every instance in the document that GetFamilyInstanceAccordFi
 * matches to it by type and family name. The dialog's istrue flag chooses between the two
 * HYRevitTools replace calls, and EndTransation in the finally block closes whatever transaction
 * is still open.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using WelviVio.EZu.Tools.UI;

namespace WelviVio.EZu.Tools.Command
{
    /// <summary>
    /// Manual transaction mode means the command must open and close its own Transaction, which
    /// Execute does.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class FamilyUpdate : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            // Declared outside the try so the catch and finally blocks can hand it to
            // EndTransation; it stays null if the failure comes before the transaction is created,
            // and EndTransation accepts null.
            Transaction transaction = null;
            UIApplication uiapp = commandData.Application;
            Autodesk.Revit.ApplicationServices.Application app = uiapp.Application;
            Document doc = uiapp.ActiveUIDocument.Document;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;

            //开始判断命令可用用视图类型
            List<ViewType> needViewList_FamilyUpdate = HYRevitTools.ListViewNeed(2);
            // If the active view is not among the types HYRevitTools.ListViewNeed(2) returns, the
            // command ends with Cancelled before any transaction exists.
            if (!HYRevitTools.ViewCheck(uidoc, needViewList_FamilyUpdate))//判断视图是否符合
            {
                return Result.Cancelled;
            }
            try
            {
                Autodesk.Revit.DB.View activeView = doc.ActiveView;

                transaction = new Transaction(doc, "替换族");
                // Started before the picks, so every replacement below lands in this one
                // transaction and is committed or rolled back as a whole.
                transaction.Start();
                ISelectionFilter selFilter = new FamilyInstanceFilter();
                Selection sel = uidoc.Selection;
                // PickObject throws OperationCanceledException when the user presses Escape; here
                // that reaches the outer catch, which returns Succeeded.
                Reference modelRefe = sel.PickObject(ObjectType.Element, selFilter, "请选择替换后的新族,即模版族，如事先未布置该族实例，请先布置。");
                Element modelElement = doc.GetElement(modelRefe);
                // FamilyInstanceFilter admits only family instances, so this cast yields a
                // FamilyInstance for any accepted pick.
                FamilyInstance modelInstance = modelElement as FamilyInstance;

                FormFamilyUpdate formFamilyUpdate = new FormFamilyUpdate();
                DialogResult formResult = formFamilyUpdate.ShowDialog();
                if (formResult == DialogResult.Yes)
                {
                    // Leaves the loop only when a pick is cancelled or the host check below fails.
                    while (true)
                    {
                        try
                        {
                            Reference objRefe = sel.PickObject(ObjectType.Element, selFilter, "请选择要替换掉的族");
                            Element objElement = doc.GetElement(objRefe);
                            FamilyInstance objInstance = objElement as FamilyInstance;
                            // A template that has a host cannot replace a target that has none;
                            // for example, a face-based template picked against a free-standing
                            // target shows the message and ends the loop.
                            if (objInstance.Host == null && modelInstance.Host != null)
                            {
                                MessageBox.Show("不能用基于面的去替换非基于面的族！");
                                break;
                            }
                            else
                            {
                                // When istrue is false, FamilyInstanceReplace is used; when it is
                                // true, FamilyInstanceReplaces is called with its flag set to
                                // true.
                                if (!formFamilyUpdate.istrue)
                                {
                                    HYRevitTools.FamilyInstanceReplace(doc, objInstance, modelInstance);
                                }
                                else if (formFamilyUpdate.istrue)
                                {
                                    HYRevitTools.FamilyInstanceReplaces(doc, objInstance, modelInstance, true);
                                }
                            }
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            // Escape during a target pick only ends the loop, so replacements
                            // already made are still committed below.
                            break;
                        }
                    }
                }

                if (formResult == DialogResult.No)
                {
                    Reference objRefe = sel.PickObject(ObjectType.Element, selFilter, "请选择要替换掉的族");
                    Element objElement = doc.GetElement(objRefe);
                    FamilyInstance objInstance = objElement as FamilyInstance;
                    if (objInstance.Host == null && modelInstance.Host != null)
                    {
                        MessageBox.Show("不能用基于面的去替换非基于面的族！");
                    }
                    else
                    {

                        // The list includes the picked instance itself, since it matches its own
                        // type name and family name.
                        List<FamilyInstance> lstInstance_targetFamilyName = this.GetFamilyInstanceAccordFi(doc, objInstance);
                        foreach (var targetInstance in lstInstance_targetFamilyName)
                        {
                            FamilyInstance refrashTargetInstance = targetInstance;
                            if (!formFamilyUpdate.istrue)
                            {
                                HYRevitTools.FamilyInstanceReplace(doc, refrashTargetInstance, modelInstance);
                            }
                            else if (formFamilyUpdate.istrue)
                            {
                                HYRevitTools.FamilyInstanceReplaces(doc, refrashTargetInstance, modelInstance, true);
                            }
                        }
                    }
                }
                // On the normal path the transaction is committed here; EndTransation in the
                // finally block then sees a committed status and does nothing.
                transaction.Commit();

                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Reached when the template pick or the single target pick in the No branch is
                // cancelled; both happen before any replacement, and the finally block commits the
                // empty transaction.
                return Result.Succeeded;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Contoso提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Rolling back discards partial replacements; the later call from the finally
                // block finds the transaction no longer started and leaves it alone.
                this.EndTransation(transaction, false);
                return Result.Failed;
            }
            finally
            {
                this.EndTransation(transaction, true);
            }
        }
        /// <summary>
        /// Commits a Started transaction when beSure is true and rolls it back when false, rolls
        /// back one in Error status, and ignores null or any other status, so calling it after
        /// Commit or RollBack has no effect.
        /// </summary>
        private void EndTransation(Transaction tran, bool beSure)
        {
            // end transaction
            if (null != tran)
            {
                TransactionStatus status = TransactionStatus.Uninitialized;
                status = tran.GetStatus();

                if (TransactionStatus.Started == status)
                {
                    if (beSure)
                    {
                        tran.Commit();
                    }
                    else
                    {
                        tran.RollBack();
                    }
                }
                else if (TransactionStatus.Error == status)
                {
                    tran.RollBack();
                }
            }
        }

        /// <summary>
        /// Scans every FamilyInstance in the document and keeps those whose type name and family
        /// name both equal the given instance's; matching is by name, not by element id.
        /// </summary>
        public List<FamilyInstance> GetFamilyInstanceAccordFi(Document document, FamilyInstance fiSymbol)
        {
            FilteredElementCollector instanceCollector = new FilteredElementCollector(document);
            ICollection<Element> instanceSet = instanceCollector.OfClass(typeof(FamilyInstance)).ToElements();
            List<FamilyInstance> lstInstanceTargetedName = new List<FamilyInstance>();
            foreach (Element e in instanceSet)
            {
                if (e != null && e is FamilyInstance)
                {
                    FamilyInstance instance = e as FamilyInstance;
                    if (instance.Symbol.Name == fiSymbol.Symbol.Name && instance.Symbol.Family.Name == fiSymbol.Symbol.Family.Name)
                    {
                        lstInstanceTargetedName.Add(instance);
                    }
                }
            }
            return lstInstanceTargetedName;
        }
    }

    /// <summary>
    /// AllowReference returns false, so only whole elements, never faces or edges, can be picked,
    /// and AllowElement passes only FamilyInstance objects.
    /// </summary>
    public class FamilyInstanceFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}

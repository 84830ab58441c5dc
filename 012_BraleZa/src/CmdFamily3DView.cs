/*
 * Lets the user pick elements in the active view one after another and shows each picked family
 * instance's symbol in a FormFamily3DView dialog. The form's DialogResult serves as the loop's
 * signal: while it is Abort, another pick starts, and any other value ends the loop. A pick that
 * is not a family instance shows a message and restarts the pick. Cancelling the pick leaves the
 * loop, and any other exception is swallowed so the loop tries again.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Attributes;
using Assist;

namespace BraleZa
{
    /// <summary>
    /// 查看族三维
    /// </summary>
    [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdFamily3DView : IExternalCommand
    {

        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
        {
            UIApplication uiApp = cmdData.Application;
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            Selection selection = cmdData.Application.ActiveUIDocument.Selection;
            //选择之前 先清除之前选择的对象
            RevitVersionFuncs.ClearSelection(selection);

            FormFamily3DView formSetting = new FormFamily3DView();
            // Preset to Abort so that the very first pass of the loop starts a pick.
            formSetting.DialogResult = DialogResult.Abort;

            View curView = doc.ActiveView;

            while (true)
            {
                try
                {
                    if (formSetting.DialogResult == DialogResult.Abort)
                    {
                        // Pressing Esc here throws OperationCanceledException, which the catch
                        // below turns into leaving the loop.
                        Reference refObject = selection.PickObject(ObjectType.Element, "请在当前视图中选择一个族实例");

                        Element elementObject = doc.GetElement(refObject);
                        FamilyInstance familyInstance = elementObject as FamilyInstance;
                        if (familyInstance == null)
                        {
                            WelviVio.Controls.HYMessageBox.Show("没有得到族实例");

                            continue;
                        }


                        FamilySymbol fSymbol = familyInstance.Symbol;

                        if (fSymbol != null)
                        {
                            // When the symbol is null, the form is shown again without an update,
                            // so it keeps its earlier content.
                            formSetting.UpdateElementHost(doc, fSymbol);
                        }

                        //选择之前 先清除之前选择的对象
                        RevitVersionFuncs.ClearSelection(selection);

                        // Modal. The DialogResult the form is closed with decides whether the next
                        // pass picks again or breaks.
                        formSetting.ShowDialog();
                    }
                    else
                        break;
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    break;
                }
                catch (Exception)
                {
                }
            }
            // The form is closed once, after the loop ends; the command reports Succeeded even
            // when the user cancelled the pick.
            formSetting.Close();
            return Result.Succeeded;

        }
    }
}

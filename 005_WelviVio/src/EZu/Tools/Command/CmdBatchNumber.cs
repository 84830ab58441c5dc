/*
 * Runs batch numbering in three steps that share one BatchNumberLogic. It picks a reference
 * element, collects the numbering rule in FormBatchNumber, then sorts and numbers the elements.
 * logic.Message carries the text shown to the user after the first and the last step.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using WelviVio.Controls;
using WelviVio.EZu.Tools.Bll;
using WelviVio.EZu.Tools.UI;
using WelviVio.Revit;

namespace WelviVio.EZu.Tools.Command
{
    /// <summary>
    /// 批量编号：拾取基准族实例，设置编号规则，为同类别的全部族实例写入编号
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdBatchNumber : HYNoTranExternalCommand
    {
        public override Result HYExecute()
        {
            BatchNumberLogic logic = new BatchNumberLogic(UiDoc);
            IList<string> paramNames = null;
            // Fills paramNames for the form and returns the category name. An empty name means
            // nothing usable was picked, and the command is cancelled.
            string categoryName = logic.SelectStandardElement(ref paramNames);
            if (string.IsNullOrEmpty(categoryName))
            {
                HYMessageBox.Information(logic.Message);
                return Result.Cancelled;
            }
            FormBatchNumber form = new FormBatchNumber(categoryName, paramNames);
            if (form.ShowDialog() != DialogResult.OK)
                return Result.Cancelled;
            bool numbered = logic.SortAndSetElementsNumber(form.GetInterfaceInfo());
            // The message is shown whenever one was set, on success as well as on failure. The
            // command's result depends only on the return value.
            if (!string.IsNullOrEmpty(logic.Message))
                HYMessageBox.Information(logic.Message);
            return numbered ? Result.Succeeded : Result.Failed;
        }
    }
}

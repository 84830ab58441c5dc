/*
 * Opens the batch-upgrade dialog modally and returns Succeeded once it closes, whatever the user
 * did in it.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MelsaNor
{

    /// <summary>
    /// 文件批量升级命令
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdUpgradeFile : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            try
            {
                if (cmdData == null)
                {
                    // A null command data, or any exception thrown while building or showing the
                    // dialog, returns Failed with the exception message.
                    throw new ArgumentNullException("commandData");
                }
                UpgradeFileForm form = new UpgradeFileForm(cmdData);
                form.ShowDialog();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                return Result.Failed;
            }
        }

    }
}

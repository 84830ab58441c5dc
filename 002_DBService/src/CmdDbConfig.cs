/*
 * Revit external command that opens the database configuration dialog as a modal child of the main
 * window of the first process named Revit.
 */
using System;
using Assist;
using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using AssistFunc = Assist.AssistFunc;

namespace DBService
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class CmdDbConfig : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                // When no Revit process is found, nothing is shown. Any exception is swallowed, so
                // the command always reports Succeeded.
                Process[] pList = Process.GetProcessesByName("Revit");
                if (0 < pList.Length)
                {
                    IntPtr vHwnd = pList[0].MainWindowHandle;
                    var hw = new WindowHandle(vHwnd);
                    var dlg = new DlgConfig();
                    dlg.ShowDialog(hw);
                }
            }
            catch { }
            return Result.Succeeded;
        }
    }
}

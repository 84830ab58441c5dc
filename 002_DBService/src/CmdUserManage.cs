/*
 * Shows the user-management dialog, built with the argument "SYS", modally over the main window of
 * the first process named Revit, and reports Succeeded even when an exception was swallowed.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;
using System.Diagnostics;
using Assist;

namespace DBService
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class CmdUserManage : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                //获取Revit主窗体
                Process[] processes = Process.GetProcessesByName("Revit");
                if (0 < processes.Length)
                {
                    IntPtr main = processes[0].MainWindowHandle;
                    WindowHandle mainWnd = new WindowHandle(main);

                    // No Config.xml check is made before this dialog opens, and a new instance is
                    // created on each run.
                    DlgUserManage dlg = new DlgUserManage("SYS");
                    dlg.ShowDialog(mainWnd);
                }
            }
            catch
            {
            }
            return Result.Succeeded;
        }
    }
}

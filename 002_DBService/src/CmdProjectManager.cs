/*
 * Opens the project-manager dialog over Revit's main window, but only once the Data\Config.xml
 * file under the application root holds a non-empty Server value.
 */
using System;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;
using System.Diagnostics;
using DataBase;
using Assist;


namespace DBService
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class CmdProjectManager : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            try
            {
                //获取Revit主窗体
                Process[] processes = Process.GetProcessesByName("Revit");
                // With no process named Revit nothing is shown, and the first match in the array
                // supplies the owner window.
                if(0 < processes.Length)
                {
                    IntPtr main = processes[0].MainWindowHandle;
                    WindowHandle mainWnd = new WindowHandle(main);

                    string fileName = AssistFunc.GetAppRootPath() + "\\Data\\Config.xml";
                    string retValue = XmlUtils.GetDataFromConfigFile(fileName, "Server", "value");
                    // GetDataFromConfigFile returns an empty string for a missing file, node or
                    // attribute as well as for a blank value, so each of these cases ends here.
                    if (retValue == "")
                    {
                        MessageBox.Show("请先运行‘服务器连接配置’命令配置服务器。");
                        return Result.Succeeded;

                    }
                    DlgPM dlg = DlgPM.GetInstance();
                    dlg.ShowDialog(mainWnd);
                }
            }
            catch
            {
            }
            // Reached after the dialog closes or after any exception, which is swallowed without a
            // message.
            return Result.Succeeded;
        }
    }
}

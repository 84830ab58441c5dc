/*
 * Runs a Revit external command that shows the main dialog for standard rooms, owned by Revit's
 * main window. It stops early with a message if the active document has never been saved. The
 * dialog is shown again each time it returns OK. Any exception from that loop is shown in a
 * message box rather than thrown, and the result then comes from the base class's HYExcute.
 */
using System;

using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Diagnostics;
using System.Runtime.InteropServices;


namespace PrisaLin
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdStandardRoom : Assist.HYCommandManual
    {
        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            // An empty PathName means the project has no saved file, so the command returns Failed
            // before any dialog opens.
            if (cmdData.Application.ActiveUIDocument.Document.PathName == "")
            {
                System.Windows.Forms.MessageBox.Show("请先保存新建项目后再运行此功能", "鸿业提示");
                return Autodesk.Revit.UI.Result.Failed;
            }

            try
            {              
                System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
                if (currentProcess != null)
                {
                    IntPtr h = currentProcess.MainWindowHandle;
                    // The raw main-window handle is wrapped so it can be passed to ShowDialog as
                    // the owner, which keeps the dialog modal over Revit.
                    Assist.WindowHandle hWindow = new Assist.WindowHandle(h);
                    try
                    {
                        while (DlgMain.GetInstance(cmdData.Application).ShowDialog(hWindow) == DialogResult.OK) ;
                    }
                    catch (System.Exception err)
                    {
                        MessageBox.Show(err.Message);
                    }
                }
                else
                {
                    MessageBox.Show("未能得到当前Revit进程！");
                }
            }
            catch (System.Exception err)
            {
                MessageBox.Show(err.Message);
            }
            
                     


            // Every path through the try blocks, including caught errors, reaches this call.
            return base.HYExcute(cmdData, ref message, elements);
        }
    }
}

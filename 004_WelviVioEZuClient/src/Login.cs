/*
 * A Revit command that shows the login form. When the INI file is missing, it creates the working
 * folder and copies the default INI. It then gets the client ticket and passes the ticket and
 * folder to frmLogin. A success message appears only when the form returns OK and reports BLogin
 * as true. Errors are shown in a message box, and the command reports Succeeded.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Document = Autodesk.Revit.DB.Document;
using WelviVio.EZu.Client;

using WelviVio.EZu.Tools;
using WelviVio.Controls;
using WelviVio.EZu.Client.BLL;


namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 登陆功能。
    /// 
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [JournalingAttribute(JournalingMode.NoCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public class Login : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
            ref string message, ElementSet elements)
        {
            try
            {
                Process p = System.Diagnostics.Process.GetCurrentProcess();
                if (p == null) return Result.Succeeded;
                //获取rfa目录
                string workingLocation = InitFunction.GetWorkingLocation();
                //配置文件
                string ini = workingLocation + "\\HYEZuClient.ini";
                //文件检测
                if (!File.Exists(ini))
                {
                    // The folder is created only in this branch; CreateDirectory does nothing when
                    // the folder already exists.
                    System.IO.Directory.CreateDirectory(workingLocation);
                    System.IO.File.Copy(InitFunction.GetDefaultConfigFile(), ini);
                }
                string clienticket = LocalHost.GetTicket();

                frmLogin frm = new frmLogin(clienticket, workingLocation);
                // Both conditions must hold; an OK result with BLogin false shows nothing.
                if (frm.ShowDialog() == DialogResult.OK && frm.BLogin == true)
                {
                    HYMessageBox.Show("登录成功！");
                }
            }
            catch (Exception ex)
            {
                HYMessageBox.Show(ex.Message);
            }

            return Result.Succeeded;
        }
    }
}

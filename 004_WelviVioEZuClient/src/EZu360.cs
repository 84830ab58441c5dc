/*
 * A Revit command that opens the family library website in the default browser. It makes sure the
 * working folder and its INI file exist, copying the default configuration when needed, and then
 * reads the site URL through UserBLL. When auto-login is on and both the saved user name and
 * password are non-empty, both are encrypted with the client ticket and appended as UserName and
 * Pwd query parameters. Any exception is shown in a message box, and the command reports
 * Succeeded.
 */
using System;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;

using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using WelviVio.EZu.Client;

using WelviVio.EZu.Tools;
using WelviVio.Controls;
using WelviVio.EZu.Client.BLL;
namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 打开网络云族库官网
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [JournalingAttribute(JournalingMode.NoCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public class EZu360 : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData,
            ref string message, ElementSet elements)
        {
            try
            {
                Process p = System.Diagnostics.Process.GetCurrentProcess();
                if (p != null)
                {
                    //获取rfa目录
                    string workingLocation = InitFunction.GetWorkingLocation();
                    //确认存放已下载文件的文件夹是否存在，不存在建立
                    System.IO.Directory.CreateDirectory(workingLocation);
                    //配置文件
                    string ini = workingLocation + "\\HYEZuClient.ini";
                    //文件检测
                    if (!File.Exists(ini))
                    {
                        // Copied before UserBLL is created, so the reads below use a file that
                        // exists.
                        System.IO.File.Copy(InitFunction.GetDefaultConfigFile(), ini);
                    }
                    string clienticket = LocalHost.GetTicket();

                    UserBLL bllUser = new UserBLL(workingLocation,clienticket);
                    string url = bllUser.GetWebSiteURLFromINI();
                    if (bllUser.IsAtuoLogin())
                    {
                        string userName = bllUser.GetUserNameFromINI();
                        string userPWD = bllUser.GetUserPWDFromINI();
                        // An empty password here also covers a stored value that could not be
                        // decrypted.
                        if (userName != "" && userPWD != "")
                        {
                            userName = LocalHost.EncryptString(userName, clienticket);
                            userPWD = LocalHost.EncryptString(userPWD, clienticket);
                            // The parameters are appended after a "?", so the site URL is expected
                            // to carry no query string of its own.
                            url = string.Format("{0}?UserName={1}&Pwd={2}", url, userName, userPWD);
                        }
                    }
                    // Process.Start with a URL hands it to the shell's default handler.
                    System.Diagnostics.Process.Start(url);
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

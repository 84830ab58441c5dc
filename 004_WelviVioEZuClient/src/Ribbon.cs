/*
 * Registers the add-in with Revit. On startup it finds the installed Revit product that matches
 * the running version, copies files through InitFunction.CopyFiles, and builds ribbon tabs from
 * XML files listed in an INI setting. That list comes from the Ribbon section, key HYEZu, of the
 * default config file; it is split on commas, duplicates are dropped, .xml is added where missing,
 * and each name is resolved against the data path. On shutdown it starts AutoUpdate.exe from the
 * bin path with /s. CreateDockablePane builds a fixed tab with hard-coded buttons instead of
 * reading XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.RevitAddIns;

namespace WelviVio.EZu.Client
{
    #region Class Definitions
    /// <summary>
    /// Application entry point
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Journaling(JournalingMode.UsingCommandData)]
    [Transaction(TransactionMode.Manual)]
    public class Ribbon : IExternalApplication
    {
        /// <summary>
        /// The assembly path is used as the assembly for every PushButtonData, and its folder holds
        /// the RibbonIcon directory.
        /// </summary>
        private static string AddInPath = typeof(Ribbon).Assembly.Location;
        private static string ButtonIconsFolder = System.IO.Path.GetDirectoryName(AddInPath) + @"\RibbonIcon";

        private ExternalCommandData commandData;

        public Result OnStartup(UIControlledApplication application)
        {
            RevitProduct revitProduct;
            try
            {
                string ver = application.ControlledApplication.VersionNumber;
                // Matches on a substring of the version text; for example, running version 2018
                // matches a product whose Version text contains 2018. Find returns null when
                // nothing matches, and that null is passed on to CopyFiles.
                revitProduct = RevitProductUtility.GetAllInstalledRevitProducts().Find(q => q.Version.ToString().Contains(ver));

                WelviVio.EZu.Tools.InitFunction.CopyFiles(revitProduct);
                CreateHyRibbon(application);
                return Result.Succeeded;
            }
            catch (System.Exception ex)
            {
                // Any startup exception is shown in a dialog, and the method returns Failed.
                TaskDialog.Show("云族360客户端", ex.Message);
                return Result.Failed;
            }
        }

        private void CreateHyRibbon(UIControlledApplication application)
        {
            var ribbonFiles = GetRibbonFiles();
            // When no files are configured, no tabs are created and startup still succeeds.
            if (ribbonFiles == null || ribbonFiles.Count() == 0)
            {
                return;
            }
            WelviVio.Public.Ribbon public_ribbon = new Public.Ribbon();
            public_ribbon.CreateTabs(application, EZu.Tools.InitFunction.GetBinPath(), ribbonFiles, EZu.Tools.InitFunction.GetResPath());
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            string executePath = EZu.Tools.InitFunction.GetBinPath() + "\\AutoUpdate.exe";
            // Shutdown always reports success, because StartProcess catches any failure to start.
            StartProcess(executePath, "/s");
            return Result.Succeeded;
        }
        /// <summary>
        /// Returns true once the process has started and false on any exception; it does not wait
        /// for the process to exit. With UseShellExecute false, filename must be an executable
        /// rather than a document.
        /// </summary>
        public bool StartProcess(string filename, string s)
        {
            try
            {
                s = s.Trim();//去掉传递的参数字符串两端的空格

                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();    //实例化进程类

                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(filename, s); //需要执行的文件路径和参数


                myProcess.StartInfo = startInfo;    //设定参数

                myProcess.StartInfo.UseShellExecute = false;    //关闭Shell的使用

                myProcess.Start();  //启动程序

                return true;
            }
            catch (System.Exception)
            {
            }
            return false;
        }

        #region Ribbon读取配置
        private System.Collections.Generic.IEnumerable<string> GetRibbonFiles()
        {
            List<string> ribbonFiles = new List<string>();
            AddString(ribbonFiles, GetRibbonFiles("HYEZu"));
            // Example: the setting Main, Tools.xml gives Main.xml and Tools.xml under the data
            // path once each item is trimmed.
            var count = ribbonFiles.Count();
            var array = new string[count];
            for (int i = 0; i < count; i++)
            {
                string item = ribbonFiles.ElementAt(i).Trim();
                if (!item.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    item += ".xml";
                }
                array[i] = System.IO.Path.Combine(EZu.Tools.InitFunction.GetDataPath(), item);
            }
            return array;
        }

        /// <summary>
        /// Returns null if reading the setting throws; AddString treats null as nothing to add.
        /// </summary>
        private string[] GetRibbonFiles(string disciplineCode)
        {
            try
            {
                string divFlage = ",";
                string value = GetDefaultSetting("Ribbon", disciplineCode, "").Trim();
                string[] arry = value.Split(divFlage.ToCharArray());
                return arry;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Adds items in order and skips any already present, using an exact string comparison done
        /// before trimming.
        /// </summary>
        private static void AddString(List<string> target, IEnumerable<string> sub)
        {
            if (sub == null || sub.Count() == 0)
            {
                return;
            }
            foreach (var item in sub)
            {
                if (!target.Contains(item))
                {
                    target.Add(item);
                }
            }
        }

        /// <summary>
        /// def is passed through to IniHelper.GetSetting as the default value.
        /// </summary>
        private static string GetDefaultSetting(string section, string key, string def = "")
        {
            string configFile = EZu.Tools.InitFunction.GetDefaultConfigFile();
            string value = LIB.IniHelper.GetSetting(section, key, configFile, def);
            return value;
        }

        /// <summary>
        /// Each button runs the class "WelviVio.EZu.Client." plus the button name from this
        /// assembly. Its large icon is "&lt;Name&gt;.png" and its small icon "&lt;Name&gt;-S.png"
        /// in ButtonIconsFolder.
        /// </summary>
        private void CreateDockablePane(UIControlledApplication application)
        {
            string exepath = "WelviVio.EZu.Client.";

            string tabName = "云族360";
            application.CreateRibbonTab(tabName);

            //系统
            RibbonPanel panel = application.CreateRibbonPanel(tabName, "设置");
            PushButton pushButton = panel.AddItem(new PushButtonData("Setting", "系统设置", AddInPath, exepath + "Setting")) as PushButton;
            pushButton.LargeImage = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "Setting.png"), UriKind.Absolute));
            pushButton.Image = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "Setting-S.png"), UriKind.Absolute));
            pushButton.ToolTip = "设置系统参数。";

            //用户
            panel = application.CreateRibbonPanel(tabName, "用户");
            pushButton = panel.AddItem(new PushButtonData("Login", "登录", AddInPath, exepath + "Login")) as PushButton;
            pushButton.LargeImage = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "Login.png"), UriKind.Absolute));
            pushButton.Image = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "Login-S.png"), UriKind.Absolute));
            pushButton.ToolTip = "登录云族360。";

            pushButton = panel.AddItem(new PushButtonData("Logout", "注销", AddInPath, exepath + "Logout")) as PushButton;
            pushButton.LargeImage = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "Logout.png"), UriKind.Absolute));
            pushButton.Image = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "Logout-S.png"), UriKind.Absolute));
            pushButton.ToolTip = "注销登录云族360。";

            //族管理
            panel = application.CreateRibbonPanel(tabName, "管理");
            pushButton = panel.AddItem(new PushButtonData("FamilyManage", "族管理", AddInPath, exepath + "FamilyManage")) as PushButton;
            pushButton.LargeImage = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "FamilyManage.png"), UriKind.Absolute));
            pushButton.Image = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "FamilyManage-S.png"), UriKind.Absolute));
            pushButton.ToolTip = "客户端族管理。";

            pushButton = panel.AddItem(new PushButtonData("EZu360", "云族360", AddInPath, exepath + "EZu360")) as PushButton;
            pushButton.LargeImage = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "EZu360.png"), UriKind.Absolute));
            pushButton.Image = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "EZu360-S.png"), UriKind.Absolute));
            pushButton.ToolTip = "访问云族360。";

            //工具
            panel = application.CreateRibbonPanel(tabName, "工具");
            pushButton = panel.AddItem(new PushButtonData("BatchLoad", "批量加载", AddInPath, exepath + "BatchLoad")) as PushButton;
            pushButton.LargeImage = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "BatchLoad.png"), UriKind.Absolute));
            pushButton.Image = new BitmapImage(new Uri(System.IO.Path.Combine(ButtonIconsFolder, "BatchLoad-S.png"), UriKind.Absolute));
            pushButton.ToolTip = "批量加载族。";
            #endregion
        }
    }
}
#endregion

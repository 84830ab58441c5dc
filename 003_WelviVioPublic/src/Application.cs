/*
 * Acts as a Revit external application that, at startup, points the process Path at the product's
 * binary folder and asks Program to obtain a licence. If the licence is valid, it builds the
 * product's ribbon tabs from XML menu files chosen by the configured product variant and
 * discipline bits. It then moves those tabs to the front of the ribbon and attaches tooltips
 * looked up in CmdTools.HYRibbonItems by a tab_panel_item key. CmdTools.RibbonEnabled is shared
 * state: licence failures clear it, and the Idling handler reacts by showing a one-time message
 * and calling DisableRibbon. Both startup and shutdown restore the original Path and delete the
 * configured .addin files from the add-in folder.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.Public.Encrypt;
using Welvivio.Library.LicensePub;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Autodesk.Revit.UI.Events;
using Autodesk.Windows;
using System.Runtime.InteropServices;
using RibbonPanel = Autodesk.Revit.UI.RibbonPanel;
using RibbonItem = Autodesk.Revit.UI.RibbonItem;

namespace WelviVio.Public
{
    [Transaction(TransactionMode.Manual)]
    [Journaling(JournalingMode.NoCommandData)]
    [Regeneration(RegenerationOption.Manual)]
    public class Application : IExternalApplication
    {
        /// <summary>
        /// Revit API panels returned by Ribbon.CreateTabs in CreateHYRibbon; DisableRibbon_OLD
        /// walks them.
        /// </summary>
        private List<RibbonPanel> panels;
        /// <summary>
        /// Ribbon tab objects matched by title against CmdTools.listTabName; DisableRibbon disables
        /// panels through these, and stays null if CreateHYRibbon returned early.
        /// </summary>
        private List<RibbonTab> hyTabs;
        /// <summary>
        /// Becomes true once the licence warning has been shown or the tab loop has finished; after
        /// that, DisableRibbon only deals with the deferred ActiveTab.
        /// </summary>
        private bool ribbonDisabled;
        /// <summary>
        /// Process Path captured by InitEnvironment so that ResetEnvironment can put it back; it
        /// stays String.Empty until InitEnvironment runs.
        /// </summary>
        private static string origionPath = String.Empty;
        /// <summary>
        /// Product tab the user had open when disabling began; it is left enabled and only disabled
        /// on a later call once it is no longer active.
        /// </summary>
        private RibbonTab ActiveTab;

        private static string GetUserSetting(string section, string key, string def = "")
        {
            // Per-user settings come from Product.ConfigFile, while GetDefaultSetting reads the
            // shipped defaults from Product.DefaultConfigFile.
            var fileName = Product.ConfigFile;
            string str = IniHelper.GetSetting(section, key, fileName, def);
            return str;
        }

        private static string GetDefaultSetting(string section, string key, string def = "")
        {
            var fileName = Product.DefaultConfigFile;
            string str = IniHelper.GetSetting(section, key, fileName, def);
            return str;
        }

        /// <summary>
        /// 获取软件的专业类型
        /// </summary>
        /// <returns></returns>
        public static int GetDisciplineType()
        {
            // The value is read as a bit mask of disciplines, limited to 0–31 (five bits). If the
            // text doesn't parse, TryParse leaves dt at 0, which passes the range check, so 0 is
            // returned instead of 2.
            var strDt = GetUserSetting("Product", "DisciplineType", "2");
            var dt = 2;
            Int32.TryParse(strDt, out dt);
            if (dt < 0 || dt > 31)
            {
                dt = 2;
            }
            return dt;
        }

        /// <summary>
        /// 是否拥有制定的专业类型
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool HasDiscipline(int type, int dt)
        {
            // dt is a 1-based bit position in the mask type. For example, type 6 (binary 110) with
            // dt 2 tests bit 1 and gives true, dt 3 gives true, and dt 4 gives false. The default
            // mask 2 sets only bit 1, so only the HVAC menus load. A dt of zero or less returns
            // false.
            var idt = dt - 1;
            if (idt < 0)
            {
                return false;
            }
            var idx = (type >> idt) & 0x01;
            return idx == 0x01;
        }

        private string[] GetRibbonFiles(string disciplineCode)
        {
            try
            {
                var separator = ",";
                // The setting is a comma-separated list. An empty value still splits into one
                // empty string, and any exception returns null, which AddString ignores.
                var str = GetDefaultSetting("Ribbon", disciplineCode, "").Trim();
                string[] files = str.Split(separator.ToCharArray());
                return files;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 将字符添加到目标字符列表中，相同的字符将被过滤掉。
        /// </summary>
        /// <param name="target"></param>
        /// <param name="sub"></param>
        private static void AddString(List<string> target, IEnumerable<string> sub)
        {
            // Duplicates are found with List.Contains, which is ordinal and case-sensitive on the
            // untrimmed strings, so " A" and "A" both survive. The first occurrence fixes the
            // order.
            if (sub == null || sub.Count() == 0)
            {
                return;
            }
            foreach (var str in sub)
            {
                if (!target.Contains(str))
                {
                    target.Add(str);
                }
            }
        }

        private IEnumerable<string> GetRibbonFiles()
        {
            var dt = GetDisciplineType();
            var ribs = new List<string>();
            // The architecture/family and EDD variants each use one fixed Ribbon key. Other
            // variants combine the lists of every discipline bit that is set, in the order HVAC,
            // Drainage, Electric.
            if (Product.IsArchitecture() || Product.IsFamliyLeader())
            {
                AddString(ribs, GetRibbonFiles("Architecture"));
            }
            else if (Product.IsEDD())
            {
                AddString(ribs, GetRibbonFiles("EDD"));
            }
            else
            {
                if (HasDiscipline(dt, 2))
                {
                    AddString(ribs, GetRibbonFiles("HVAC"));
                }
                if (HasDiscipline(dt, 3))
                {
                    AddString(ribs, GetRibbonFiles("Drainage"));
                }
                if (HasDiscipline(dt, 4))
                {
                    AddString(ribs, GetRibbonFiles("Electric"));
                }
            }
            // Each name is trimmed, gets ".xml" if that extension is missing (case-insensitive),
            // and is resolved under Product.DataLocation. For example, " hvac_main " becomes
            // DataLocation\hvac_main.xml.
            var n = ribs.Count();
            var fileNames = new string[n];
            for (var i = 0; i < n; i++)
            {
                var str = ribs.ElementAt(i).Trim();
                if (!str.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                {
                    str = str + ".xml";
                }
                fileNames[i] = Path.Combine(Product.DataLocation, str);
            }
            return fileNames;
        }

        private bool DeleteAddinFile()
        {
            try
            {
                // The folder comes from the user config and the file list from the default config.
                // An empty folder makes Path.Combine return the bare file name, which is resolved
                // against the current directory.
                var folder = GetUserSetting("StartUp", "AddInFolder", "");
                var files = GetDefaultSetting("Addin", "SOURCE_FILENAME", "WelviVio.addin");
                if (string.IsNullOrEmpty(files))
                {
                    return false;
                }
                char[] separator = new char[] { ',' };
                // RemoveEmptyEntries drops blank items, so a value such as ",," leaves nothing to
                // delete and returns false.
                var fileNames = files.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                if (fileNames == null || fileNames.Length == 0)
                {
                    return false;
                }
                foreach (var file in fileNames)
                {
                    var fileName = file.Trim();
                    // The extension is added when missing, so "WelviVio" and "WelviVio.addin"
                    // target the same file.
                    if (!fileName.EndsWith(".addin", StringComparison.OrdinalIgnoreCase))
                    {
                        fileName = fileName + ".addin";
                    }
                    var filePath = System.IO.Path.Combine(folder, fileName);
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                ex.ToString();
                return false;
            }
        }

        /// <summary>
        /// 获取菜单的结构Info对象。
        /// </summary>
        /// <returns></returns>
        public VerticalMenuCommandTableInfos GetHYMenuInfos()
        {
            // Uses the same file list as CreateHYRibbon but only builds the menu structure without
            // creating tabs. It returns null when no menu file is configured.
            var fileNames = GetRibbonFiles();
            if (fileNames == null || fileNames.Count() == 0)
            {
                return null;
            }
            var menu = new Ribbon();
            var tableInfos = menu.GetHYMenuInfos(fileNames, Product.BinLocation, Product.ResLocation);
            return tableInfos;
        }

        private static void InitEnvironment_Temp()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            // Native libraries copied from BinLocation into the host's base directory.
            var files = new string[] { "apidsp_windows.dll", "apidsp_windows_x64.dll", "hasp_windows_100561.dll", "hasp_windows_x64_100561.dll" };
            try
            {
                foreach (var file in files)
                {
                    var src = Path.Combine(Product.BinLocation, file);
                    var tar = Path.Combine(folder, file);
                    // Overwrite is false, so an existing target throws, and the empty catch stops
                    // the loop at the first failure.
                    File.Copy(src, tar, false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 初始化软件加密锁的环境路径。
        /// </summary>
        static private void InitEnvironment()
        {
            // The process Path is replaced by BinLocation alone, not prefixed, so native DLLs
            // loaded during licence initialisation resolve from the product's bin folder. The
            // change affects only this process.
            origionPath = Environment.GetEnvironmentVariable("Path", EnvironmentVariableTarget.Process);
            var newPath = Product.BinLocation + ";";
            Environment.SetEnvironmentVariable("Path", newPath, EnvironmentVariableTarget.Process);
        }

        /// <summary>
        /// 将软件加密锁的环境路径恢复之前的设置。
        /// </summary>
        static private void ResetEnvironment()
        {
            Environment.SetEnvironmentVariable("Path", origionPath, EnvironmentVariableTarget.Process);
        }

        public Result OnStartup(UIControlledApplication application)
        {
            // The Path must be switched before Program.Init, because the licence layer and
            // UsrBase_32/64.dll are loaded from BinLocation.
            InitEnvironment();
            // Set to true before any checker runs, so a later licence failure can flip it to false
            // and be noticed by OnIdling.
            CmdTools.RibbonEnabled = true;
            CmdTools.uiApp = application;
            try
            {
                application.Idling += OnIdling;
                // No error handler is passed, so loss of a licence during the session reaches this
                // class only through CmdTools.RibbonEnabled.
                Program.Init(null);
                if (!Program.LicenseValide)
                {
                    // Restoring the Path here and again in finally is harmless, because both calls
                    // set the same saved value.
                    ResetEnvironment();
                    return Result.Failed;
                }
                CreateHYRibbon(application);
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                Autodesk.Revit.UI.TaskDialog.Show("蓝桥提示", "创建蓝桥菜单失败！"
                    + System.Environment.NewLine +
                    "如果是同一时间启动多个HYBIM类软件,请错开一点启动时间,等一个启动完成以后,再启动另一个。"
                    + System.Environment.NewLine +
                    "如果不是以上原因，可能是菜单文件损坏，请重新安装蓝桥软件或与蓝桥客服联系!");
                return Result.Failed;
            }
            finally
            {
                ResetEnvironment();
                DeleteAddinFile();
            }
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            // Program.Clear first runs native cleanup and then logs out of the licence.
            ResetEnvironment();
            DeleteAddinFile();
            Program.Clear();
            return Result.Succeeded;
        }

        /// <summary>
        /// Matches the EventHandler signature of LicenseChecker.LicenseError. It clears the shared
        /// flag, shows the message and disables the tabs at once instead of waiting for an idle
        /// event.
        /// </summary>
        private void OnLicenseError(Object sender, EventArgs e)
        {
            CmdTools.RibbonEnabled = false;
            Autodesk.Revit.UI.TaskDialog.Show("蓝桥提示", "获取许可证失败！");
            DisableRibbon();
        }

        /// <summary>
        /// Runs on every Revit idle event and does nothing while RibbonEnabled is true.
        /// ribbonDisabled makes sure the message dialog appears only once.
        /// </summary>
        private void OnIdling(Object sender, IdlingEventArgs e)
        {
            if (!CmdTools.RibbonEnabled)
            {
                if (!ribbonDisabled)
                {
                    Autodesk.Revit.UI.TaskDialog.Show("蓝桥提示", "获取许可证失败！");
                    ribbonDisabled = true;
                }
                DisableRibbon();
            }
        }

        private void DisableRibbon_OLD()
        {
            if (panels == null)
            {
                return;
            }
            try
            {
                foreach (var panel in panels)
                {
                    var items = panel.GetItems();
                    foreach (RibbonItem item in items)
                    {
                        item.Enabled = false;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 将本软件功能的所有RibbonTab设置为不可用。
        /// 只有一个例外，就是鼠标定位在某一个本软件的RibbonTab上时，那么这个RibbonTab是可用的，
        /// 只有当鼠标离开这个RibbonTab时才禁用它。
        /// 2019-5-20添加。
        /// </summary>
        private void DisableRibbon()
        {
            // Once disabled, only the deferred tab is left to handle: it is kept while the user
            // still has it open, then its panels are disabled and the reference is cleared.
            if (ribbonDisabled)
            {
                if (ActiveTab != null)
                {
                    if (ActiveTab.IsActive)
                    {
                        return;
                    }
                    DisableRibbonTab(ActiveTab);
                    ActiveTab = null;
                }
                return;
            }
            if (hyTabs == null)
            {
                return;
            }
            try
            {
                foreach (var ribTab in hyTabs)
                {
                    // The open tab is skipped and remembered, and the licence poll interval drops
                    // to 10 seconds; the checker thread picks this up after its current sleep.
                    if (ribTab.IsActive)
                    {
                        ActiveTab = ribTab;
                        AuthorizeLicenseChecker.CheckSecond = 10;
                        continue;
                    }
                    DisableRibbonTab(ribTab);
                }
                // Set only after the whole loop succeeds, so an exception leaves it false and a
                // later call tries again.
                ribbonDisabled = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 禁用RibbonTab。
        /// </summary>
        /// <param name="ribbonTab"></param>
        private void DisableRibbonTab(RibbonTab ribbonTab)
        {
            // Only the panels are disabled, so the tab stays visible with its commands greyed out.
            foreach (var panel in ribbonTab.Panels)
            {
                panel.IsEnabled = false;
            }
        }

        private void CreateHYRibbon(UIControlledApplication application)
        {
            var fileNames = GetRibbonFiles();
            if (fileNames == null || fileNames.Count() == 0)
            {
                return;
            }
            var menu = new Ribbon();
            this.panels = menu.CreateTabs(application, Product.BinLocation, fileNames, Product.ResLocation);
            // The tab names in CmdTools.listTabName must be filled by this point. Without them, or
            // without a ribbon holding tabs, no reordering or tooltips are applied.
            if (panels == null || CmdTools.listTabName == null || CmdTools.listTabName.Count() == 0 ||
                ComponentManager.Ribbon == null || ComponentManager.Ribbon.Tabs == null || ComponentManager.Ribbon.Tabs.Count == 0)
            {
                return;
            }
            this.hyTabs = new List<RibbonTab>();
            RibbonTab targetTab;
            // Each product tab is found by exact title and removed. FirstOrDefault means that only
            // the first tab with a duplicate title is moved.
            foreach (var hyTabName in CmdTools.listTabName)
            {
                targetTab = ComponentManager.Ribbon.Tabs.FirstOrDefault(T => T.Title == hyTabName);
                if (targetTab != null)
                {
                    this.hyTabs.Add(targetTab);
                    ComponentManager.Ribbon.Tabs.Remove(targetTab);
                }
            }
            // Tabs are put back at positions 0, 1, 2… in listTabName order. For example, names
            // [A,B] with tabs [Architecture, A, Structure, B] give [A, B, Architecture,
            // Structure].
            var index = 0;
            foreach (var ribTab in hyTabs)
            {
                ComponentManager.Ribbon.Tabs.Insert(index++, ribTab);
                // Tabs without panels are still reordered but get no tooltips.
                if (ribTab.Panels == null || ribTab.Panels.Count() == 0)
                {
                    continue;
                }
                foreach (var panel in ribTab.Panels)
                {
                    if (panel.Source == null || panel.Source.Items == null)
                    {
                        continue;
                    }
                    foreach (var item in panel.Source.Items)
                    {
                        AddToolTip(ribTab.Title, panel.Source.Title, item);
                    }
                }
            }
        }

        private void AddToolTip(string tabTitle, string panelTitle, Autodesk.Windows.RibbonItem ribbonItem)
        {
            // Row panels and list buttons are containers: the method recurses into their children,
            // and the containers themselves get no tooltip. The tab and panel titles are passed
            // down unchanged.
            if (ribbonItem is RibbonRowPanel)
            {
                var ribItem = ribbonItem as RibbonRowPanel;
                if (ribItem != null && ribItem.Items != null)
                {
                    foreach (var subItem in ribItem.Items)
                    {
                        AddToolTip(tabTitle, panelTitle, subItem);
                    }
                }
                return;
            }
            if (ribbonItem is RibbonListButton)
            {
                var ribBtn = ribbonItem as RibbonListButton;
                if (ribBtn.Items == null)
                {
                    return;
                }
                foreach (var subItem in ribBtn.Items)
                {
                    AddToolTip(tabTitle, panelTitle, subItem);
                }
                return;
            }
            SetItemTooltip(tabTitle, panelTitle, ribbonItem);
        }

        private void SetItemTooltip(string tabTitle, string panelTitle, Autodesk.Windows.RibbonItem ribbonItem)
        {
            if (ribbonItem == null)
            {
                return;
            }
            // The lookup key is tab_panel_itemText; for example "Tools", "Walls" and "Draw" give
            // "Tools_Walls_Draw". Items with no entry keep their current tooltip.
            var key = HYRibbonItemToolTipData.ConstructKey(tabTitle, panelTitle, ribbonItem.Text);
            HYRibbonItemToolTipData toolTipData = null;
            if (!CmdTools.HYRibbonItems.TryGetValue(key, out toolTipData))
            {
                return;
            }
            RibbonToolTip tip = new RibbonToolTip
            {
                Title = toolTipData.ItemName,
                Content = toolTipData.Content
            };
            if (!string.IsNullOrEmpty(toolTipData.ExpandedContent))
            {
                tip.ExpandedContent = toolTipData.ExpandedContent;
            }
            if (!string.IsNullOrEmpty(toolTipData.ExpandedImage))
            {
                // The image and video values must be absolute URIs. Otherwise the Uri constructor
                // throws, and the exception reaches the catch block in OnStartup.
                tip.ExpandedImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(toolTipData.ExpandedImage, UriKind.Absolute));
            }
            if (!string.IsNullOrEmpty(toolTipData.ExpandedVideo))
            {
                tip.ExpandedVideo = new Uri(toolTipData.ExpandedVideo, UriKind.Absolute);
            }
            ribbonItem.ToolTip = tip;
        }
    }

    /// <summary>
    /// One tooltip definition, stored in CmdTools.HYRibbonItems under the key built by
    /// ConstructKey.
    /// </summary>
    class HYRibbonItemToolTipData
    {
        /// <summary>
        /// 工具栏标题。
        /// </summary>
        public string TabTitle { get; set; }

        /// <summary>
        /// 选项卡标题。
        /// </summary>
        public string PanelTitle { get; set; }

        /// <summary>
        /// 选项卡上的功能命令名。
        /// </summary>
        public string ItemName { get; set; }

        /// <summary>
        /// ToolTip内容属性。
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// ToolTip的ExpandedContent属性。
        /// </summary>
        public string ExpandedContent { get; set; }

        /// <summary>
        /// ToolTip的ExpandedImage属性。
        /// </summary>
        public string ExpandedImage { get; set; }

        /// <summary>
        /// ToolTip的ExpandedVideo属性。
        /// </summary>
        public string ExpandedVideo { get; set; }

        /// <summary>
        /// ToolTip的Shortcut属性。
        /// </summary>
        public string Shortcut { get; set; }

        /// <summary>
        /// ToolTip的IsProgressive属性。
        /// </summary>
        public string IsProgressive { get; set; }

        /// <summary>
        /// 构建HYRibbonItems多字典的Key属性值。
        /// </summary>
        /// <param name="tabTitle"></param>
        /// <param name="panelTitle"></param>
        /// <param name="itemName"></param>
        /// <returns></returns>
        public static string ConstructKey(string tabTitle, string panelTitle, string itemName)
        {
            // Concatenation treats null parts as empty, so a missing title still yields a key such
            // as "_Walls_Draw".
            return tabTitle + "_" + panelTitle + "_" + itemName;
        }

        /// <summary>
        /// Builds the key from a stored record with the same format as the three-string lookup, so
        /// stored keys and lookup keys match.
        /// </summary>
        public static string ConstructKey(HYRibbonItemToolTipData tooltipData)
        {
            return ConstructKey(tooltipData.TabTitle, tooltipData.PanelTitle, tooltipData.ItemName);
        }
    }

    /// <summary>
    /// Static state shared between Application, the licence checkers and the menu builder.
    /// RibbonEnabled defaults to false until OnStartup sets it.
    /// </summary>
    static class CmdTools
    {
        public static UIControlledApplication uiApp = null;
        public static List<string> listTabName = new List<string>();
        public static Dictionary<string, HYRibbonItemToolTipData> HYRibbonItems = new Dictionary<string, HYRibbonItemToolTipData>();

        public static bool RibbonEnabled { get; set; }

        public static void Idling(Object sender, IdlingEventArgs e)
        {
        }

        /// <summary>
        /// Disables items through the Revit API by tab name. It needs uiApp, which OnStartup
        /// assigns.
        /// </summary>
        public static void DisableRibbon()
        {
            foreach (var tabName in listTabName)
            {
                var panels = uiApp.GetRibbonPanels(tabName);
                foreach (var panel in panels)
                {
                    var items = panel.GetItems();
                    foreach (RibbonItem item in items)
                    {
                        item.Enabled = false;
                    }
                }
            }
        }

        static public string hyGetPath()
        {
            // Two GetDirectoryName calls go from the assembly file to the parent of its folder.
            // For example, C:\P\Bin\X.dll becomes C:\P, and the result is C:\P\Data\SelSets.xml.
            string dllpath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            dllpath = System.IO.Path.GetDirectoryName(dllpath);
            dllpath = System.IO.Path.GetDirectoryName(dllpath);
            return dllpath + @"\Data\SelSets.xml";
        }

        static public XmlNodeList hyGetSelList()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(hyGetPath());
            // The XPath starts at the SelSets root element. Load throws if the file is missing or
            // malformed.
            return doc.SelectNodes("SelSets/SelSet");
        }

        static public void cdLoadSet(ExternalCommandData revit)
        {
            RibbonPanel panel = null;
            // Looks for the "选择集" panel on the "工具" tab and then the combo box named selList on
            // that panel.
            List<RibbonPanel> panels = revit.Application.GetRibbonPanels("工具");
            foreach (RibbonPanel item in panels)
            {
                if (item.Name == "选择集")
                {
                    panel = item;
                    break;
                }
            }

            ComboBox combo = null;
            IList<RibbonItem> ribbonlist = panel.GetItems();
            foreach (RibbonItem button in ribbonlist)
            {
                if (button.Name == "selList")
                {
                    combo = button as ComboBox;
                }
            }
            if (combo == null) return;
            // Existing members are hidden rather than removed before the sets are appended again.
            foreach (var iitem in combo.GetItems()) iitem.Visible = false;
            XmlDocument doc = new XmlDocument();
            string paths = System.Reflection.Assembly.GetExecutingAssembly().Location;
            paths = System.IO.Path.GetDirectoryName(paths);
            paths = System.IO.Path.GetDirectoryName(paths);
            string path = paths + @"\Data\SelSets.xml";
            doc.Load(path);
            XmlNodeList setlist = doc.SelectNodes("SelSets/SelSet");
            string path1 = paths + @"\Res\CreateWall-S.png";
            foreach (XmlNode node in setlist)
            {
                // Each SelSet node's Text attribute becomes a visible member. A fresh GUID as the
                // member name means repeated loads don't reuse the names of hidden members.
                ComboBoxMember comitem = combo.AddItem(new ComboBoxMemberData(Guid.NewGuid().ToString(), node.Attributes["Text"].Value));
                comitem.Image = new System.Windows.Media.Imaging.BitmapImage(new Uri(path1, UriKind.Absolute));
                // Current is set on every pass, so the last set in the file ends up selected.
                combo.Current = comitem;

            }

        }
    }
}

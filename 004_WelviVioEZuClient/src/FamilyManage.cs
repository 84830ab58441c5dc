/*
 * A Revit command that opens the main family-browser window and places the family the user picks.
 * Execute stores the Revit context in fields and deletes the temporary download folder. It then
 * copies the database, the INI file and the rfa.jpg thumbnail from the data folder into the
 * working folder wherever they are missing, and opens FrmMain. ShowMain shows the window modally;
 * when the window closes with BPlace set, it checks the active view, places the chosen symbol and
 * reopens the window. This repeats until the window closes without a placement request.
 * FilterProcess accepts floor and ceiling plans and otherwise lets the user switch to one.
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

using WelviVio.EZu.Tools;
using WelviVio.EZu.Tools.Bll;
using WelviVio.Controls;
using WelviVio.EZu.Client.BLL;
using WelviVio.EZu.Client.FamilyLib;
using System.Collections.Generic;
using WelviVio.Revit;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// V5版本进入后的主窗体
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    [JournalingAttribute(JournalingMode.NoCommandData)]
    public class FamilyManage : IExternalCommand
    {

        public ExternalCommandData commandData;
        public ElementSet elements;

        private UIApplication uiApp;
        private Autodesk.Revit.ApplicationServices.Application app;
        /// <summary>
        /// FilterProcess reads uiDoc and doc, so Execute must assign them before ShowMain runs.
        /// </summary>
        private UIDocument uiDoc;
        private Autodesk.Revit.DB.Document doc;
        private Selection sel;

        /// <summary>
        /// 允许族布置的视图
        /// </summary>
        private List<ViewType> filterViewType;

        public Result Execute(ExternalCommandData commandData,
            ref string message, ElementSet elements)
        {
            this.commandData = commandData;
            this.elements = elements;

            this.uiApp = commandData.Application;
            this.app = uiApp.Application;
            this.uiDoc = uiApp.ActiveUIDocument;
            this.doc = uiDoc.Document;
            this.sel = uiDoc.Selection;

            try
            {
                Process p = System.Diagnostics.Process.GetCurrentProcess();
                if (p != null)
                {
                    //清空所有缓存
                    string workingLocation = ClearCache();
                    //数据目录
                    string datafilePath = InitFunction.GetDataPath();
                    // The database path points into the working folder; the copy in the data
                    // folder only serves as a seed.
                    DAL.SQLiteLocalPub.DBFile = workingLocation + "\\HYEZu.db";
                    //数据文件路径
                    string dbfile = datafilePath + "\\HYEZu.db";
                    // Seed files are copied only when the source exists and the target does not,
                    // so an existing working copy is never overwritten.
                    if (File.Exists(dbfile) == true && File.Exists(DAL.SQLiteLocalPub.DBFile) == false)
                    {
                        File.Copy(dbfile, DAL.SQLiteLocalPub.DBFile);
                    }
                    //配置文件
                    var defaultIni = InitFunction.GetDefaultConfigFile();
                    var ini = workingLocation + "\\HYEZuClient.ini";

                    if (File.Exists(defaultIni) == true && File.Exists(ini) == false)
                    {
                        File.Copy(defaultIni, ini);
                    }

                    //缩略图
                    var rfafileIni = datafilePath + "\\rfa.jpg";
                    var rfafile = workingLocation + "\\rfa.jpg";

                    if (File.Exists(rfafileIni) == true && File.Exists(rfafile) == false)
                    {
                        File.Copy(rfafileIni, rfafile);
                    }


                    string clienticket = LocalHost.GetTicket();

                    // FrmMain receives both folders and the ticket, and ShowMain reuses this same
                    // instance on every reshow.
                    FrmMain main = new FrmMain(commandData, ref message, elements, workingLocation, datafilePath, clienticket);
                    ShowMain(main, commandData, ref message, elements, this.doc, this.sel);
                }
            }
            catch (Exception ex)
            {
                HYMessageBox.Show(ex.Message);
            }

            return Result.Succeeded;
        }


        /// <summary>
        /// 清除EZu 缓存
        /// </summary>
        public static string ClearCache()
        {
            //获取rfa目录
            string workingLocation = InitFunction.GetWorkingLocation();

            // Only the TmpFile subfolder is deleted; the database and INI in the working folder
            // stay.
            WelviVio.EZu.Client.FileAccess.DeleteDir(workingLocation + "\\TmpFile");

            return workingLocation;
        }


        /// <summary>
        /// 将主窗体显示放在调用后，是因为在族布置时，点窗体不能放。
        /// 制造循环显示调用机制。
        /// </summary>
        /// <param name="main"></param>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <param name="doc"></param>
        private void ShowMain(FrmMain main, ExternalCommandData commandData, ref string message
            , ElementSet elements, Document doc, Selection sel)
        {
            //显示族浏览对话框
            main.ShowDialog();

            //如果需要执行族布置，场景切换时需重新调用的函数
            if (main.BPlace == true)
            {
                //执行完族布置操作要重置参数
                main.BPlace = false;
                // BPlace was cleared just above, so a reshown window triggers placement only if
                // the user asks again.
                var rfaFileName = main.RfaFileName;
                var FamilyName = main.FamilyName;
                var LayWay = main.LayWay;
                // An empty FamilyName skips placement but still reshows the window.
                if (FamilyName != "")
                {
                    try
                    {
                        // If no suitable view is active and the user picks none, the method
                        // returns here and the window is not shown again.
                        if (!(FilterProcess())) return;

                        //布置指定族类型
                        DbFamily dbFamily = new DbFamily(rfaFileName);
                        DbFamilySymbol dbFamilySymbol = new DbFamilySymbol(dbFamily, FamilyName);

                        // Place works on the active UI document after FilterProcess may have
                        // switched its view.
                        dbFamilySymbol.Place(commandData.Application.ActiveUIDocument, doc, sel, LayWay);
                    }
                    catch (Exception)
                    {
                        // A failed placement is reported, and the flow continues on to reshow the
                        // window.
                        HYMessageBox.Show("族布置失败！");
                    }
                }
                //递归重复显示，单击主窗体可以显示族浏览对话框
                ShowMain(main, commandData, ref message, elements, doc, sel);
            }
        }

        /// <summary>
        /// 检查当前视图是否可以放置族，不可以时选择可放置族的视图。
        /// </summary>
        /// <returns></returns>
        public bool FilterProcess()
        {
            #region 过滤不能放置族的视图类型。
            #region
            // The list is rebuilt on each call, with floor and ceiling plans as the only accepted
            // view types.
            filterViewType = new List<ViewType>();
            filterViewType.Add(ViewType.FloorPlan);
            filterViewType.Add(ViewType.CeilingPlan);
            #endregion
            if (filterViewType.Count > 0)
            {
                bool isfilter = false;
                foreach (ViewType viewType in filterViewType)
                {
                    // Returns true at the first match, so an active floor plan passes without a
                    // prompt.
                    if (doc.ActiveView.ViewType == viewType)
                    {
                        isfilter = true;
                        return true;
                    }
                }
                if (!isfilter)
                {
                    // Collects every view element and keeps those whose type is in the accepted
                    // list, offering them in ViewFormSelect.
                    var viewCategoryBuiltInCategory = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Views);

                    List<View> views = new List<View>();
                    foreach (var item in viewCategoryBuiltInCategory)
                    {
                        foreach (ViewType viewType in filterViewType)
                        {
                            if ((item as View).ViewType == viewType)
                            {
                                views.Add(item as View);
                                break;
                            }
                        }
                    }

                    ViewFormSelect viewForm = new ViewFormSelect(views);
                    var result = viewForm.ShowDialog();
                    // Only an OK result with a chosen id switches the active view; cancelling
                    // falls through to false.
                    if (result == DialogResult.OK && viewForm.viewId != null)
                    {
                        uiDoc.ActiveView = doc.GetElementById(viewForm.viewId) as View;
                        return true;
                    }
                }
            }
            return false;
            #endregion
        }

        public string message = "";
    }
}

/*
 * Two abstract bases for Revit external commands share one Execute flow. It stores the
 * application, document and selection from the command data, then checks that the active view is
 * one of the allowed view types; if it is not, the user picks one in a dialog. Subclasses can
 * change the allowed list in FilterProcess, do their work in HYExecute, and clean up in
 * TailProcess, which runs on every path that reaches the try block. The first base wraps HYExecute
 * in one transaction that is committed only on Succeeded and rolled back otherwise. The second
 * calls HYExecute without opening a transaction.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Exceptions;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.Revit
{
#region 默认的Command模式
    /// <summary>
    /// 默认的Command模式
    /// </summary>
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public abstract class HYExternalCommand : IExternalCommand
    {
        #region 与message相关的变量
        /// <summary>
        /// Subclasses write into this field. It is copied to Revit's message only when HYExecute
        /// returns normally; a non-cancel exception replaces it with the exception text instead.
        /// </summary>
        public string message = "";
        /// <summary>
        /// The transaction starts under this name. HYExecute receives this field by ref, and a null
        /// or empty value it leaves here keeps the name the transaction was started with.
        /// </summary>
        private string TranName = "MyTransaction";
        #endregion

        #region.Revit API常规变量
        public ExternalCommandData commandData;
        public ElementSet elements;
        private UIApplication uiApp;
        private Autodesk.Revit.ApplicationServices.Application app;
        private UIDocument uiDoc;
        private Document doc;
        private Selection sel;

        /// <summary>
        /// 筛选视图的类型，如果没有则在UIdoc的activeView中选择并renew
        /// </summary>
        private List<ViewType> filterViewType;

        public Document Doc
        {
            get { return doc; }
        }
        public Selection Sel
        {
            get { return sel; }
        }
        public UIApplication UiApp
        {
            get { return uiApp; }
        }
        public Autodesk.Revit.ApplicationServices.Application App
        {
            get { return app; }
        }
        public UIDocument UiDoc
        {
            get { return uiDoc; }
        }
        /// <summary>
        /// Returns the live list rather than a copy, so FilterProcess overrides can add, remove or
        /// clear entries; clearing it turns the view check off.
        /// </summary>
        public List<ViewType> FilterViewType
        {
            get { return filterViewType; }
        }

        /// <summary>
        /// 获取并选择所需视图（重载）
        /// </summary>
        public virtual void FilterProcess()
        {

        }
        #endregion

        /// <summary>
        /// Sets up state, enforces the view type, runs HYExecute inside a transaction, then commits
        /// or rolls back and calls TailProcess, in that order.
        /// </summary>
        public Result Execute(ExternalCommandData commandData,ref string message, ElementSet elements)
        {
            #region 基础参数配置
            this.commandData = commandData;
            this.elements = elements;
            uiApp = commandData.Application;
            app = UiApp.Application;
            uiDoc = UiApp.ActiveUIDocument;
            doc = UiDoc.Document;
            sel = UiDoc.Selection;
            #endregion

            #region 筛选视图类型作业（仅在指定切换）
            // The list is rebuilt on every Execute with floor and ceiling plans before
            // FilterProcess runs, so overrides start from these two defaults.
            filterViewType = new List<ViewType>();
            filterViewType.Add(ViewType.FloorPlan);
            filterViewType.Add(ViewType.CeilingPlan);
            FilterProcess();

            // An empty list skips the active view check and the dialog entirely.
            if (filterViewType.Count > 0)
            {
                bool correctView = false;
                // The flag becomes true if the active view's type equals any entry; duplicate
                // entries do not change the outcome.
                foreach (var viewType in filterViewType)
                {
                    if (doc.ActiveView.ViewType == viewType)
                    {
                        correctView = true;
                    }
                }
                if (!correctView)
                {
                    //New一个List
                    List<Element> viewList = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Views);
                    // Candidates are non-template views whose type is in the list. The break adds
                    // each view at most once: with the list {FloorPlan, FloorPlan}, a floor plan
                    // would otherwise appear twice.
                    List<View> filterViewList = new List<View>();
                    foreach (var element in viewList)
                    {
                        foreach (var viewType in filterViewType)
                        {
                            if ((element as View).ViewType == viewType && (element as View).IsTemplate == false)
                            {
                                filterViewList.Add(element as View);
                                break;
                            }
                        }
                    }
                    ViewFormSelect vfs = new ViewFormSelect(filterViewList);
                    DialogResult dr = vfs.ShowDialog();
                    // Only OK with a chosen id switches the active view. Any other outcome returns
                    // Cancelled before a transaction exists and without calling TailProcess.
                    if (dr == System.Windows.Forms.DialogResult.OK && vfs.viewId != null)
                    {
                        uiDoc.ActiveView = doc.GetElementById(vfs.viewId) as View;
                    }
                    else
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }
                }
            }
            #endregion

            #region 手动事务作业

            // The transaction is opened before HYExecute, so every model change the subclass makes
            // belongs to this one undo step.
            Transaction mytrans = new Transaction(Doc, TranName);
            mytrans.Start();
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Failed;
            try
            {
                #region 过程处理

                #region 客户端

                // TranName goes by ref, so the subclass can name the undo entry after it knows
                // what it did.
                result = HYExecute(ref TranName);

                #endregion
                if(!string.IsNullOrEmpty(TranName))
                { mytrans.SetName(TranName); }
                // Pushes the subclass's message out through Revit's ref parameter.
                message = this.message; //Client传回来一个message变量

                #endregion

                return result;
            }
            catch(Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A user cancel, such as pressing Esc during a pick, counts as success, so the
                // finally block commits whatever was changed before the cancel.
                result = Autodesk.Revit.UI.Result.Succeeded;
                return result;
            }
            catch (Exception ex)
            {
                // If HYExecute throws, result is still Failed, so the finally block rolls back
                // every change.
                message = ex.Message;
                return Autodesk.Revit.UI.Result.Failed;
            }
            finally
            { 
                // The commit decision reads the local result. For example, a subclass that returns
                // Cancelled gets its changes rolled back even though no exception occurred.
                if (result == Autodesk.Revit.UI.Result.Succeeded)
                    mytrans.Commit();
                else
                    mytrans.RollBack();
                // TailProcess runs after the transaction has been closed, so it sees the committed
                // or rolled-back model.
                TailProcess(); }
            #endregion
        }

        /// <summary>
        /// 收尾过程，会在整个过程结束时调用
        /// </summary>
        public virtual void TailProcess()
        {

        }

        /// <summary>
        /// 执行（重载）
        /// </summary>
        public abstract Result HYExecute(ref string TranName);
    }
    #endregion

    #region 无Transaction的常规模式
    /// <summary>
    /// 无Transaction的常规模式
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public abstract class HYNoTranExternalCommand : IExternalCommand
    {
        #region 与message相关的变量
        public string message = "";
        #endregion

        #region.Revit API常规变量
        public ExternalCommandData commandData;
        public ElementSet elements;
        private UIApplication uiApp;
        private Autodesk.Revit.ApplicationServices.Application app;
        private UIDocument uiDoc;
        private Document doc;
        private Selection sel;
        /// <summary>
        /// 筛选视图的类型，如果没有则在UIdoc的activeView中选择并renew
        /// </summary>
        private List<ViewType> filterViewType;

        public Document Doc
        {
            get { return doc; }
        }
        public Selection Sel
        {
            get { return sel; }
        }
        public UIApplication UiApp
        {
            get { return uiApp; }
        }
        public Autodesk.Revit.ApplicationServices.Application App
        {
            get { return app; }
        }
        public UIDocument UiDoc
        {
            get { return uiDoc; }
        }
        public List<ViewType> FilterViewType
        {
            get { return filterViewType; }
        }

        /// <summary>
        /// 获取并选择所需视图（重载）
        /// </summary>
        public virtual void FilterProcess()
        {

        }
        #endregion

        /// <summary>
        /// The same flow as the transaction base, except that no transaction is opened and
        /// HYExecute takes no name.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            #region 基础参数配置
            this.commandData = commandData;
            this.elements = elements;
            uiApp = commandData.Application;
            app = UiApp.Application;
            uiDoc = UiApp.ActiveUIDocument;
            doc = UiDoc.Document;
            sel = UiDoc.Selection;
            #endregion

            #region 筛选视图类型作业（仅在指定切换）
            filterViewType = new List<ViewType>();
            filterViewType.Add(ViewType.FloorPlan);
            filterViewType.Add(ViewType.CeilingPlan);
            FilterProcess();

            if (filterViewType.Count > 0)
            {
                bool correctView = false;
                foreach (var viewType in filterViewType)
                {
                    if (doc.ActiveView.ViewType == viewType)
                    {
                        correctView = true;
                    }
                }
                if (!correctView)
                {
                    //New一个List
                    List<Element> viewList = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Views);
                    List<View> filterViewList = new List<View>();
                    foreach (var element in viewList)
                    {
                        foreach (var viewType in filterViewType)
                        {
                            // Unlike the transaction base, this check does not test IsTemplate, so
                            // view templates of a matching type are offered in the dialog too.
                            if ((element as View).ViewType == viewType)
                            {
                                filterViewList.Add(element as View);
                                break;
                            }
                        }
                    }
                    ViewFormSelect vfs = new ViewFormSelect(filterViewList);
                    DialogResult dr = vfs.ShowDialog();
                    if (dr == System.Windows.Forms.DialogResult.OK && vfs.viewId != null)
                    {
                        uiDoc.ActiveView = doc.GetElementById(vfs.viewId) as View;
                    }
                    else
                    {
                        return Autodesk.Revit.UI.Result.Cancelled;
                    }
                }
            }
            #endregion

            #region 执行作业
            // Nothing here opens a transaction, so any model change HYExecute makes has to be
            // wrapped in one the subclass manages itself, as Revit requires.
            Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Failed;
            try
            {
                #region 过程处理

                #region 客户端

                result = HYExecute();
                
                #endregion

                message = this.message; //Client传回来一个message变量

                #endregion
                return result;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A user cancel is reported as success; with no transaction there is nothing to
                // roll back.
                result = Autodesk.Revit.UI.Result.Succeeded;
                return result;
            }
            catch (Exception ex)
            {
                // The exception text replaces any message the subclass set, and TailProcess still
                // runs from the finally block.
                message = ex.Message;
                return Autodesk.Revit.UI.Result.Failed;
            }
            finally
            { TailProcess(); }
            #endregion
        }
        /// <summary>
        /// 收尾过程，会在整个过程结束时调用
        /// </summary>
        public virtual void TailProcess()
        {

        }

        /// <summary>
        /// 执行（重载）
        /// </summary>
        public abstract Result HYExecute();
    }
    #endregion
}

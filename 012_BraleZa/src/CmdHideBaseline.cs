/*
 * Lists the floor, ceiling and area plan views that have an underlay set, lets the user tick some
 * of them in a HideBaselineForm, and clears the underlay of each ticked view by setting it to
 * element id -1. GetViewPlanList filters and sorts the views, GetViewPlanInfo builds the display
 * labels, and SetHideBaseline maps the form's indexes back onto the view list. All of this runs in
 * one transaction, which is rolled back when the dialog is cancelled or an exception occurs.
 * ViewPlaneComparer orders the views by level elevation, lowest first, within a 1e-9 tolerance.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using WelviVio.Revit;

namespace BraleZa
{
    [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdHideBaseline : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData cmdData,
          ref string msg,
          ElementSet elems)
        {
            Transaction tr = null;
            try
            {
                // The exception thrown here is caught below and becomes a Failed result, with its
                // text placed in msg.
                if (null == cmdData)
                {
                    throw new ArgumentNullException("commandData");
                }
                CmdViewType usableTypes = CmdViewType.Schedule | CmdViewType.ThreeD | CmdViewType.Section | CmdViewType.Elevation
                    | CmdViewType.ProjectBrowser | CmdViewType.FloorPlan | CmdViewType.CeilingPlan;
                if (SwitchView.SetUsableView(usableTypes, cmdData) != Result.Succeeded)
                {
                    return Result.Failed;
                }

                Document doc = cmdData.Application.ActiveUIDocument.Document;
                tr = new Transaction(doc);
                // The transaction is opened before the dialog appears, so each exit after this
                // point has to either commit it or roll it back.
                tr.Start("Hide Baseline");

                List<ViewPlan> viewPlanList = GetViewPlanList(doc);
                List<string> viewPlanInfoList = GetViewPlanInfo(doc, viewPlanList);
                HideBaselineForm form = new HideBaselineForm(viewPlanInfoList);
                if (form.ShowDialog() != DialogResult.OK)
                {
                    if (tr != null && tr.HasStarted() && !tr.HasEnded())
                    {
                        tr.RollBack();
                    }
                    return Result.Cancelled;
                }
                // Each selected index is used as a position in viewPlanList, so the indexes match
                // only while viewPlanInfoList holds one label per view, in the same order.
                List<int> selectedIndex = form.SelectedIndex();
                SetHideBaseline(viewPlanList, selectedIndex);

                tr.Commit();
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                // Rolls back only if the transaction started and has not yet ended. An exception
                // raised before Start, or after Commit, therefore does not end it a second time.
                if (tr != null && tr.HasStarted() && !tr.HasEnded())
                {
                    tr.RollBack();
                }
                return Result.Failed;
            }
        }

        /// <summary>
        /// 获取楼层平面视图、天花板投影平面视图和面积平面视图
        /// </summary>
        /// <returns></returns>
        private List<ViewPlan> GetViewPlanList(Document doc)
        {
            List<ViewPlan> viewPlanList = new List<ViewPlan>();
            FilteredElementCollector tb = new FilteredElementCollector(doc).OfClass(typeof(ViewPlan));
            foreach (Element ele in tb)
            {
                ViewPlan curView = ele as ViewPlan;
                if (curView != null)
                {
                    // Any other kind of ViewPlan is skipped.
                    if (curView.ViewType != ViewType.FloorPlan && curView.ViewType != ViewType.CeilingPlan && ViewType.AreaPlan != curView.ViewType)
                    {
                        //非楼层平面图 天花板投影平面图 面积平面图 过滤
                        continue;
                    }
                    ElementId curElementTypeId = curView.GetTypeId();
                    if (null == curElementTypeId)
                    {
                        continue;
                    }

                    // A view is kept only when its underlay parameter holds an id other than -1.
                    // The value -1 is the same id that SetHideBaseline writes to mean "no
                    // underlay".
                    Parameter parameterUnderlay = RevitElementExtension.GetUnderLayParameter(curView);
                    ElementId underlayElementId = parameterUnderlay.AsElementId();
                    if (null != underlayElementId && -1 != underlayElementId.IntegerValue)
                    {
                        viewPlanList.Add(curView);
                    }
                }
            }

            // Sorting needs a GenLevel on every kept view, because the comparer reads each view's
            // level elevation.
            viewPlanList.Sort(new ViewPlaneComparer());
            return viewPlanList;
        }

        private List<string> GetViewPlanInfo(Document doc, List<ViewPlan> viewPlanList)
        {
            List<string> viewPlanInfoList = new List<string>();

            foreach (ViewPlan curVp in viewPlanList)
            {
                // Stays empty when the view's type element cannot be found, so the label then has
                // no type suffix.
                string curElementType = "";
                ElementId curElementTypeId = curVp.GetTypeId();
                Element curElemType = doc.GetElement(curElementTypeId);
                if (curElemType != null)
                {
                    ViewFamilyType curViewFT = curElemType as ViewFamilyType;
                    curElementType = "(" + curViewFT.Name + ")";
                }

                Parameter parameterUnderlay = RevitElementExtension.GetUnderLayParameter(curVp);
                ElementId underlayElementId = parameterUnderlay.AsElementId();
                string UnederlayName = "无";
                if (null != underlayElementId && -1 != underlayElementId.IntegerValue)
                {
                    Element curElement = doc.GetElement(underlayElementId);
                    if (curElement != null)
                    {
                        Level curLevel = curElement as Level;
                        if (curLevel != null)
                        {
                            UnederlayName = curLevel.Name;
                            // Example: a view named L2 of type Floor Plan with underlay level L1
                            // is listed as L2(Floor Plan)__基线:(L1). A view whose underlay is not a
                            // Level gets no label at all.
                            string viewPlanName = curVp.Name + curElementType + "__基线:(" + UnederlayName + ")";
                            viewPlanInfoList.Add(viewPlanName);
                        }
                    }
                }
            }

            return viewPlanInfoList;
        }

        private void SetHideBaseline(List<ViewPlan> viewPlanList, List<int> selectedIndex)
        {
            foreach (int index in selectedIndex)
            {
                // Writing id -1 clears the underlay, which is the baseline this command hides.
                ElementId underlayElementId = new ElementId(-1);
                RevitElementExtension.GetUnderLayParameter(viewPlanList[index]).Set(underlayElementId);
            }
        }
    }


    /// <summary>
    /// 按标高对视图平面进行排序
    /// 排序顺序：标高低的在前面
    /// </summary>
    public class ViewPlaneComparer : IComparer<ViewPlan>
    {
        /// <summary>
        /// Tolerance shared by every comparison below; elevations that differ by less than 1e-9
        /// count as equal.
        /// </summary>
        private const double _epsDouble = 1e-9;

        public ViewPlaneComparer()
        {
        }

        //比较函数为升序排列
        public int Compare(ViewPlan viewPlan1, ViewPlan viewPlan2)
        {
            // Returns 0 when the elevations are equal within the tolerance, -1 when the first is
            // lower, and 1 otherwise, which gives ascending order by elevation.
            if (IsEqual(viewPlan1.GenLevel.Elevation, viewPlan2.GenLevel.Elevation))
            {
                return 0;
            }
            if (LessThan(viewPlan1.GenLevel.Elevation, viewPlan2.GenLevel.Elevation))
            {
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 浮点数是否小于
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        private bool LessThan(double val1, double val2)
        {
            // Example: comparing 1.0 with 1.0 + 5e-10 gives a difference of -5e-10, which is not
            // below -1e-9, so 1.0 is not counted as less.
            return (val1 - val2) < -(_epsDouble);
        }


        /// <summary>
        /// 浮点数是否大于
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        private bool GreaterThan(double val1, double val2)
        {
            return (val1 - val2) > _epsDouble;
        }


        /// <summary>
        /// 数个数是否相等
        /// </summary>
        /// <param name="val1"></param>
        /// <param name="val2"></param>
        /// <returns></returns>
        private bool IsEqual(double val1, double val2)
        {
            // Two values are equal when neither lies below the other by more than the tolerance.
            return (!LessThan(val1, val2) && !LessThan(val2, val1));
        }


        /// <summary>
        /// Built on GreaterThan, so values within the tolerance count as less-or-equal.
        /// </summary>
        private bool Lessthan_Or_Equal(double val1, double val2)
        {
            return !GreaterThan(val1, val2);
        }


        /// <summary>
        /// Built on LessThan, so values within the tolerance count as greater-or-equal.
        /// </summary>
        private bool Greaterthan_Or_Equal(double val1, double val2)
        {
            return !LessThan(val1, val2);
        }


    }
}

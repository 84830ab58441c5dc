/*
 * Switches the active plan view to the plan one level step below it. First it keeps only views
 * that share the current view's PLAN_VIEW_LEVEL value and view family. It then finds the smallest
 * gap between the current level's elevation and any lower level, and collects every kept view
 * whose level sits at the current elevation minus that gap. With no match a message is shown, with
 * one match that view is activated, and with several the user picks one by name in a
 * SelectViewForm. Exceptions are shown in a message box and the method still returns the base
 * HYExcute result.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BraleZa
{
    [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdBelowFloorView : Assist.HYCommandManual
    {
        /// <summary>
        /// 切换到下方楼层平面视图
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            CmdViewType usableTypes = CmdViewType.ViewPlan;
            // Only plan views are accepted; when SwitchView.SetUsableView does not succeed, the
            // command ends as Cancelled before any view is read.
            if (SwitchView.SetUsableView(usableTypes, cmdData) != Result.Succeeded)
            {
                return Result.Cancelled;
            }
            try
            {
                Document doc = cmdData.Application.ActiveUIDocument.Document;
                View curView = cmdData.Application.ActiveUIDocument.ActiveView;
                // The elevation of this level is the reference for every comparison below; it is
                // read from the same active view as curView.
                Level curViewLevel = cmdData.Application.ActiveUIDocument.ActiveView.GenLevel;
                FilteredElementCollector planColl = new FilteredElementCollector(doc);

                // All plan views, ordered by level elevation with the highest first through the
                // GetHYLevel extension. A view whose level is null gets a null key, and null sorts
                // below every number, so such views come last.
                List<ViewPlan> allFloorPlanList = planColl.OfClass(typeof(ViewPlan)).Cast<ViewPlan>().OrderByDescending<ViewPlan, double?>(c => c.GetHYLevel()?.Elevation).ToList();

                //获得项目中所有的平面视图 “关联标高”\“视图族”和当前视图一样。
                List<ViewPlan> sameFloorPlanList = new List<ViewPlan>();
                // A candidate must match the current view on both the PLAN_VIEW_LEVEL value and
                // the view family (floor plan, ceiling plan, ...) to be kept.
                foreach (ViewPlan fp in allFloorPlanList)
                {
                    // The current view's values are read again on each pass. Since the current
                    // view is itself among the plan views, it always passes this test and is kept
                    // too.
                    int r = curView.get_Parameter(BuiltInParameter.PLAN_VIEW_LEVEL).AsInteger();
                    int r1 = fp.get_Parameter(BuiltInParameter.PLAN_VIEW_LEVEL).AsInteger();
                    string pn = curView.get_Parameter(BuiltInParameter.VIEW_FAMILY).AsString();
                    string pn1 = fp.get_Parameter(BuiltInParameter.VIEW_FAMILY).AsString();
                    if (r == r1 && pn == pn1)
                        sameFloorPlanList.Add(fp);
                }
                // The searches below do not depend on this order, but it fixes the order of the
                // names shown in the selection dialog.
                ViewJumpControler.Sort(sameFloorPlanList, false);

                //取得上一个高度location与当前视图标高的插值：用来找关联的视图。
                double offsetFromLower = double.MaxValue;
                foreach (ViewPlan fp in sameFloorPlanList)
                {
                    Level level = fp.GenLevel;
                    if (level != null)
                    {
                        // Only levels that ViewJumpControler.LessThan places below the current
                        // level take part; levels at or above it, including the current view's own
                        // level, are skipped.
                        if (!ViewJumpControler.LessThan(level.Elevation, curViewLevel.Elevation))
                            continue;

                        // Example: with the current level at 20 and candidate levels at 10 and
                        // -1.5, the offsets are 10 and 21.5, so offsetFromLower ends at 10, the
                        // nearest level below.
                        double offset = System.Math.Abs(level.Elevation - curViewLevel.Elevation);
                        //反复上下跳的原因出自这个差值等式0-0.01=-0.01.
                        if (offset != 0 && ViewJumpControler.LessThan(offset, offsetFromLower))
                            offsetFromLower = offset;
                    }
                }

                //取得当前视图偏移offsetFromLower后的高度的平面视图
                List<ViewPlan> tempFloorPlanList = new List<ViewPlan>();
                List<string> tempFloorPlanInfoList = new List<string>();
                foreach (ViewPlan fp in sameFloorPlanList)
                {
                    Level level = fp.GenLevel;
                    if (level != null)
                    {
                        // The target elevation is the current elevation minus the smallest gap (20
                        // - 10 = 10 in the example above). More than one view can sit on that
                        // level.
                        if (ViewJumpControler.IsEqual(level.Elevation, curViewLevel.Elevation - offsetFromLower))
                        {
                            tempFloorPlanList.Add(fp);
                            tempFloorPlanInfoList.Add(fp.Name);
                        }
                    }
                }


                //跳转视图
                if (tempFloorPlanList.Count == 0)
                {
                    // Reached when no view lies at the target elevation. This includes the case
                    // where no lower level exists, so offsetFromLower is still double.MaxValue and
                    // the target is about -double.MaxValue.
                    System.Windows.Forms.MessageBox.Show("已到最底层。", "鸿业提示");
                }
                else if (tempFloorPlanList.Count == 1)
                {
                    //到下层
                    cmdData.Application.ActiveUIDocument.ActiveView = tempFloorPlanList[0];

                }
                //处理多视图
                else
                {
                    // The names were added in the same order as the views, so the dialog's
                    // SelectIndex points straight into tempFloorPlanList.
                    SelectViewForm form = new SelectViewForm(tempFloorPlanInfoList);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        cmdData.Application.ActiveUIDocument.ActiveView = tempFloorPlanList[form.SelectIndex];
                    }
                    else
                    {
                        // Closing the dialog without OK returns Cancelled and skips the base
                        // HYExcute call.
                        return Result.Cancelled;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only shown to the user; control then reaches the base HYExcute
                // result instead of returning Failed.
                System.Windows.Forms.MessageBox.Show(ex.Message, "鸿业提示");
            }
            return base.HYExcute(cmdData, ref message, elements);
        }
    }

}

/*
 * Helpers for Revit commands: millimetres to feet through AssistFunc, the height of a plan view's
 * top clip plane above the view's level, and regeneration with an optional redraw of the active
 * view.
 */
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Transfer.Utils
{
    /// <summary>
    /// 单位换算、视图高度与模型刷新
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// 毫米换成 Revit 的内部长度单位（英尺）
        /// </summary>
        public static double MmToFeet(double mm)
        {
            return AssistFunc.mmToFeet(mm);
        }

        /// <summary>
        /// 平面视图范围的顶部高出视图标高多少；不是平面视图时为 0
        /// </summary>
        public static double GetViewHeight(Document doc, View view)
        {
            ViewPlan plan = view as ViewPlan;
            if (plan == null || plan.GenLevel == null)
                return 0;
            PlanViewRange range = plan.GetViewRange();
            Level top = doc.GetElement(range.GetLevelId(PlanViewPlane.TopClipPlane)) as Level;
            // When the top plane's level id gives no Level, the offset counts from the view's own
            // level; for example, a view level at 10 with the top on a level at 20 and offset 1
            // gives 21 - 10 = 11.
            double topElevation = (top == null ? plan.GenLevel.Elevation : top.Elevation) + range.GetOffset(PlanViewPlane.TopClipPlane);
            return topElevation - plan.GenLevel.Elevation;
        }

        public static void UpdateModel(UIDocument uiDoc, bool refreshView)
        {
            uiDoc.Document.Regenerate();
            if (refreshView)
                uiDoc.RefreshActiveView();
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.UI;
using WelviVio.Revit;

namespace BraleZa
{
    /// <summary>
    /// 命令可用的视图类型
    /// </summary>
    [System.Flags]
    public enum CmdViewType
    {
        /// <summary>
        /// Each value is a separate bit, so a command can accept several kinds by OR, e.g.
        /// FloorPlan | ThreeD = 10.
        /// </summary>
        ViewPlan = 1,
        FloorPlan = 2,
        CeilingPlan = 4,
        ThreeD = 8,
        Section = 16,
        Elevation = 32,
        Schedule = 64,
        ProjectBrowser = 128,
        Plan = 256,
        EleThree = 512,
        EleSection = 1024,
        EleDetail = 2048,
        Not3d = 4096,
        FormOrViewport = 8192,
        DraftingView = 16384,
        EngineeringPlan = 32768,
        Floor = 65536
    }

    public class SwitchView
    {
        /// <summary>
        /// 视图类型所属的命令视图类型
        /// </summary>
        private static CmdViewType GetCmdViewType(ViewType type)
        {
            switch (type)
            {
                // One view type carries several flags. A floor plan matches a request for
                // FloorPlan, Floor, Plan, ViewPlan or Not3d.
                case ViewType.FloorPlan: return CmdViewType.FloorPlan | CmdViewType.Floor | CmdViewType.Plan | CmdViewType.ViewPlan | CmdViewType.Not3d;
                case ViewType.CeilingPlan: return CmdViewType.CeilingPlan | CmdViewType.Plan | CmdViewType.ViewPlan | CmdViewType.Not3d;
                case ViewType.AreaPlan: return CmdViewType.Plan | CmdViewType.ViewPlan | CmdViewType.Not3d;
                case ViewType.EngineeringPlan: return CmdViewType.EngineeringPlan | CmdViewType.Plan | CmdViewType.ViewPlan | CmdViewType.Not3d;
                case ViewType.ThreeD: return CmdViewType.ThreeD | CmdViewType.EleThree;
                case ViewType.Section: return CmdViewType.Section | CmdViewType.EleSection | CmdViewType.Not3d;
                case ViewType.Elevation: return CmdViewType.Elevation | CmdViewType.Not3d;
                case ViewType.Detail: return CmdViewType.EleDetail | CmdViewType.Not3d;
                case ViewType.DraftingView: return CmdViewType.DraftingView | CmdViewType.Not3d;
                case ViewType.DrawingSheet: case ViewType.Legend: return CmdViewType.FormOrViewport;
                case ViewType.Schedule: case ViewType.PanelSchedule: case ViewType.ColumnSchedule: return CmdViewType.Schedule;
                case ViewType.ProjectBrowser: return CmdViewType.ProjectBrowser;
            }
            // View types not listed give 0 and never match any set of usable types.
            return 0;
        }

        /// <summary>
        /// 当前视图不是可用视图时，选择一个可用视图并切换过去
        /// </summary>
        public static Result SetUsableView(CmdViewType usableTypes, ExternalCommandData cmdData)
        {
            UIDocument uiDoc = cmdData.Application.ActiveUIDocument;
            // Sharing a single flag with usableTypes is enough for the active view to be kept.
            if ((GetCmdViewType(uiDoc.ActiveView.ViewType) & usableTypes) != 0)
            {
                return Result.Succeeded;
            }
            // Templates are left out of the choice. Views are filtered with the same flag test as
            // the active view.
            List<View> views = new FilteredElementCollector(uiDoc.Document).OfClass(typeof(View)).Cast<View>()
                .Where(v => !v.IsTemplate && (GetCmdViewType(v.ViewType) & usableTypes) != 0).ToList();
            ViewFormSelect vfs = new ViewFormSelect(views);
            // Cancelling or choosing nothing returns Cancelled and leaves the active view as it
            // is.
            if (vfs.ShowDialog() == DialogResult.OK && vfs.viewId != null)
            {
                uiDoc.ActiveView = uiDoc.Document.GetElement(vfs.viewId) as View;
                return Result.Succeeded;
            }
            return Result.Cancelled;
        }
    }
}

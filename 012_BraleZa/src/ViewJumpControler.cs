using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace BraleZa
{
    /// <summary>
    /// 视图跳转：按标高排序平面视图，带容差比较标高
    /// </summary>
    public class ViewJumpControler
    {
        private const double _epsDouble = 1e-9;

        /// <summary>
        /// 按标高排序，ascending 为 false 时标高高的在前
        /// </summary>
        public static void Sort(List<ViewPlan> viewPlans, bool ascending)
        {
            viewPlans.Sort(new ViewPlaneComparer());
            if (!ascending)
            {
                viewPlans.Reverse();
            }
        }

        public static bool LessThan(double val1, double val2)
        {
            return (val1 - val2) < -_epsDouble;
        }

        public static bool IsEqual(double val1, double val2)
        {
            return !LessThan(val1, val2) && !LessThan(val2, val1);
        }
    }
}

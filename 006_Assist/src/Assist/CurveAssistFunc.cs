using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;

namespace Assist
{
    public enum OverlapType
    {
        eNotOverlap,
        eOverlap,
        ePartOverlap,
        e1Cover2,
        e2Cover1
    }

    public enum WallCurveType
    {
        eLineWall,
        eArcWall,
        eError
    }

    public class CurveAssistFunc
    {
        private const double precision = 0.000001;

        /// <summary>
        /// 点在曲线上的最近点；isExtend 为 true 时按曲线的延长线求
        /// </summary>
        public static XYZ GetClosestPointTo(UIApplication uiApp, Curve curve, XYZ point, bool isExtend = true)
        {
            Curve cv = curve;
            if (isExtend)
            {
                cv = curve.Clone();
                cv.MakeUnbound();
            }
            IntersectionResult result = cv.Project(point);
            return result == null ? null : result.XYZPoint;
        }

        /// <summary>
        /// 两曲线的重叠类型：直线见 LineAssistFunc，圆弧须同圆心同半径
        /// </summary>
        public static OverlapType GetOverlapType(UIApplication uiApp, Curve curve1, Curve curve2)
        {
            if (curve1 is Line && curve2 is Line)
            {
                return LineAssistFunc.GetOverlapType(uiApp, curve1 as Line, curve2 as Line);
            }
            Arc arc1 = curve1 as Arc;
            Arc arc2 = curve2 as Arc;
            if (arc1 == null || arc2 == null || !arc1.Center.IsAlmostEqualTo(arc2.Center) || !GeoUtil.IsEqual(arc1.Radius, arc2.Radius))
            {
                return OverlapType.eNotOverlap;
            }

            bool is1Start2 = IsOn(uiApp, arc2, arc1.GetHYEndPoint(0));
            bool is1End2 = IsOn(uiApp, arc2, arc1.GetHYEndPoint(1));
            bool is2Start1 = IsOn(uiApp, arc1, arc2.GetHYEndPoint(0));
            bool is2End1 = IsOn(uiApp, arc1, arc2.GetHYEndPoint(1));
            if (is1Start2 && is1End2 && is2Start1 && is2End1)
            {
                return OverlapType.eOverlap;
            }
            if (is1Start2 && is1End2)
            {
                return OverlapType.e2Cover1;
            }
            if (is2Start1 && is2End1)
            {
                return OverlapType.e1Cover2;
            }
            if ((is1Start2 || is1End2) && (is2Start1 || is2End1))
            {
                return OverlapType.ePartOverlap;
            }
            return OverlapType.eNotOverlap;
        }

        private static bool IsOn(UIApplication uiApp, Curve curve, XYZ point)
        {
            XYZ pt = GetClosestPointTo(uiApp, curve, point, false);
            return pt != null && pt.DistanceTo(point) < precision;
        }
    }

    public class ArcAssistFunc
    {
        /// <summary>
        /// 圆弧是否顺时针（法向朝 -Z）
        /// </summary>
        public static bool IsClockwise(Arc arc)
        {
            return arc.Normal.Z < 0;
        }
    }
}

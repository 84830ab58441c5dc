/*
 * Holds a host's location line or arc, flattened in height, and compares it in plan with another
 * such curve. It decides whether two curves are parallel lines or concentric arcs, how far apart
 * they are at a given point, and how far a point must move to get from one to the other. Every
 * comparison uses the perpendicular foot of a point on the unbounded line or full circle. Only
 * this curve's own bounds are checked against that foot.
 */
using Autodesk.Revit.DB;
using Transfer.Utils;

namespace Transfer.CommonUnit
{
    /// <summary>
    /// 宿主定位线（直线或圆弧）在平面上的位置，用于在目标文档中找对应的宿主
    /// </summary>
    public class FindCurveInfo
    {
        private Curve m_Curve;

        public FindCurveInfo(Curve curve)
        {
            // Shifts the curve down by its start point's Z, so a horizontal curve ends up at Z =
            // 0; e.g. (0,0,3)–(5,0,3) becomes (0,0,0)–(5,0,0).
            m_Curve = curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, -curve.GetEndPoint(0).Z)));
        }

        /// <summary>
        /// 两曲线共线（同圆），且 position 落在本曲线范围内
        /// </summary>
        public bool IsOverlap(FindCurveInfo other, XYZ position)
        {
            double dis = 0;
            // Overlap is the parallel case with zero spacing, which means both feet of position
            // coincide.
            return IsParallel2ndOverlap(other, position, ref dis) && Geometry.IsEqual(dis, 0);
        }

        /// <summary>
        /// 两直线平行或两圆弧同心，且 position 的垂足落在本曲线范围内；dis 为两者的间距
        /// </summary>
        public bool IsParallel2ndOverlap(FindCurveInfo other, XYZ position, ref double dis)
        {
            Line line = m_Curve as Line;
            Line otherLine = other.m_Curve as Line;
            Arc arc = m_Curve as Arc;
            Arc otherArc = other.m_Curve as Arc;
            if (line != null && otherLine != null)
            {
                // A zero cross-product length means the directions are the same or opposite, so
                // reversed lines still match.
                if (!Geometry.IsEqual(line.Direction.CrossProduct(otherLine.Direction).GetLength(), 0))
                    return false;
            }
            else if (arc == null || otherArc == null || !Geometry.IsEqual(arc.Center, otherArc.Center))
            {
                return false;
            }
            XYZ foot = Foot(position);
            // Project measures from the foot to the bounded curve, so a foot beyond the curve's
            // ends gives a nonzero distance and the match fails.
            if (!Geometry.IsEqual(m_Curve.Project(foot).Distance, 0))
                return false;
            dis = foot.DistanceTo(other.Foot(position));
            return true;
        }

        /// <summary>
        /// position 从本曲线移到 other 上的位移
        /// </summary>
        public XYZ GetOffset(FindCurveInfo other, XYZ position)
        {
            return other.Foot(position) - Foot(position);
        }

        /// <summary>
        /// 点在本曲线所在直线（圆）上的垂足
        /// </summary>
        private XYZ Foot(XYZ position)
        {
            XYZ point = new XYZ(position.X, position.Y, 0);
            Arc arc = m_Curve as Arc;
            if (arc != null)
                return arc.Center + (point - arc.Center).Normalize() * arc.Radius;
            XYZ start = m_Curve.GetEndPoint(0);
            XYZ direction = (m_Curve as Line).Direction;
            // Projects onto the infinite line as start + direction × dot product; e.g. start
            // (0,0,0), direction (1,0,0) and point (3,4,0) give (3,0,0).
            return start + direction * (point - start).DotProduct(direction);
        }
    }
}

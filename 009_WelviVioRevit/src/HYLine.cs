/*
 * Adds straight-line geometry on top of HYCurve: distances, parallel and collinear tests,
 * horizontal projections and unbounded intersection. Most measures extend the stored segment to an
 * unbounded line through its origin along its direction, so their results ignore where the segment
 * ends. IsPointOnLine is the exception and uses the bounded curve.
 */
using Autodesk.Revit.DB;
using System;

namespace WelviVio.Revit
{
    /// <summary>
    /// 直线：HYCurve 的直线情形，另有平行、共线与两线距离的计算
    /// </summary>
    public class HYLine : HYCurve
    {
        public HYLine(XYZ startPoint, XYZ endPoint) : base(Line.CreateBound(startPoint, endPoint))
        {
        }

        public HYLine(Line line) : base(line)
        {
        }

        /// <summary>
        /// 类中的直线
        /// </summary>
        public Line Line
        {
            get { return Curve as Line; }
        }

        /// <summary>
        /// 点到该线（按无界线计）的距离
        /// </summary>
        public double GetDistance(XYZ point)
        {
            // Example: for the segment (0,0,0)–(1,0,0) and the point (5,3,0) this gives 3, not the
            // 5 measured to the end point.
            return Line.CreateUnbound(Line.Origin, Line.Direction).Distance(point);
        }

        /// <summary>
        /// 另一条线的起点到该线（按无界线计）的距离，两线平行时即两线间距
        /// </summary>
        public double GetDistance(Line otherLine)
        {
            // Only the other line's origin is used, so for lines that are not parallel the result
            // depends on where that line starts.
            return GetDistance(otherLine.Origin);
        }

        /// <summary>
        /// 两条无界线的公垂线长度（异面直线距离）；平行时为两线间距
        /// </summary>
        public double GetDPLineDistance(Line otherLine)
        {
            XYZ normal = Line.Direction.CrossProduct(otherLine.Direction);
            // The cross product's length shows how far the directions are from parallel; below
            // 1e-9 the lines count as parallel.
            if (normal.GetLength() < 1e-9)
            {
                return GetDistance(otherLine);
            }
            // Projects the vector between the origins onto the common normal. Example: a line
            // along X through the origin and a line along Y through (0,0,2) give normal Z and a
            // distance of 2.
            return Math.Abs((otherLine.Origin - Line.Origin).DotProduct(normal.Normalize()));
        }

        /// <summary>
        /// 两线在水平面上投影的间距（按无界线计）
        /// </summary>
        public double GetXYDistance(Line otherLine)
        {
            XYZ point = ToXY(otherLine.Origin);
            return Line.CreateUnbound(ToXY(Line.Origin), ToXY(Line.Direction)).Distance(point);
        }

        /// <summary>
        /// 水平面上从另一条线垂直指向该线的单位向量，两线重合时为零向量
        /// </summary>
        public XYZ GetXYVector(Line otherLine)
        {
            XYZ point = ToXY(otherLine.Origin);
            // foot is where the projected origin drops perpendicularly onto this line's horizontal
            // projection.
            XYZ foot = Line.CreateUnbound(ToXY(Line.Origin), ToXY(Line.Direction)).Project(point).XYZPoint;
            return (foot - point).Normalize();
        }

        /// <summary>
        /// 与另一条直线的交点，unBound 为真时两线均按无界线求交；不相交时为 null
        /// </summary>
        public XYZ IntersectionPoint(Line otherLine, bool unBound)
        {
            if (!unBound)
            {
                return IntersectionPoint(otherLine);
            }
            Line thisLine = Line.CreateUnbound(Line.Origin, Line.Direction);
            HYCurve unbound = new HYCurve(thisLine);
            // Both lines are rebuilt as unbounded lines, so segments that would meet only when
            // extended still yield a point.
            return unbound.IntersectionPoint(Line.CreateUnbound(otherLine.Origin, otherLine.Direction));
        }

        /// <summary>
        /// 两线是否平行（含反向）
        /// </summary>
        public bool IsParallel(Line otherLine)
        {
            return Line.Direction.CrossProduct(otherLine.Direction).GetLength() < 1e-9;
        }

        /// <summary>
        /// 两线是否共线
        /// </summary>
        public bool IsLineOnLine(Line otherLine)
        {
            return IsParallel(otherLine) && GetDistance(otherLine) < 1e-6;
        }

        /// <summary>
        /// 点是否在该线上（有界时须在两端点之间）
        /// </summary>
        public bool IsPointOnLine(XYZ point)
        {
            // Curve.Distance measures to the nearest point of the bounded segment, so a point
            // beyond either end is farther than 1e-6 and fails.
            return Curve.Distance(point) < 1e-6;
        }

        private static XYZ ToXY(XYZ point)
        {
            return new XYZ(point.X, point.Y, 0);
        }
    }
}

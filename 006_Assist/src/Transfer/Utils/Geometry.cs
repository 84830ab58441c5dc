using System;
using Assist;
using Autodesk.Revit.DB;

namespace Transfer.Utils
{
    /// <summary>
    /// 平面几何：容差比较、角度、凸度表示的圆弧（凸度为正时由起点逆时针到终点）、线与弧的重叠与偏移
    /// </summary>
    public static class Geometry
    {
        public enum OverlapType
        {
            _OT_None,
            _OT_Linked,
            _OT_Overlap
        }

        private static readonly LinkCurve angles = new LinkCurve();

        public static bool IsEqual(double d1, double d2)
        {
            return GeoUtil.IsEqual(d1, d2);
        }

        public static bool IsEqual(XYZ pt1, XYZ pt2)
        {
            return GeoUtil.IsPointEqual(pt1, pt2);
        }

        public static bool LessThan(double d1, double d2)
        {
            return d1 < d2 && !IsEqual(d1, d2);
        }

        public static bool GreaterThan(double d1, double d2)
        {
            return d1 > d2 && !IsEqual(d1, d2);
        }

        public static bool Lessthan_Or_Equal(double d1, double d2)
        {
            return !GreaterThan(d1, d2);
        }

        public static bool Greaterthan_Or_Equal(double d1, double d2)
        {
            return !LessThan(d1, d2);
        }

        /// <summary>
        /// ptOut 绕 ptCenter 与 X 轴正向的夹角，0~2PI
        /// </summary>
        public static double getAngle(XYZ ptCenter, XYZ ptOut)
        {
            return angles.GetAngle(ptOut - ptCenter);
        }

        public static double BetweenTheAngles(double dSAngle, double dEAngle, bool range2PI)
        {
            return angles.BetweenTheAngles(dSAngle, dEAngle, range2PI);
        }

        public static double formatAngle(double angle)
        {
            return angles.formatAngle(angle);
        }

        public static XYZ RotateTo(XYZ vector, double angle, XYZ axis)
        {
            return AxisAssistFunc.RotateTo(vector, angle, axis);
        }

        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            return AxisAssistFunc.TransformPoint(point, transform);
        }

        public static XYZ CalculatMidPoint(XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ normal)
        {
            return AxisAssistFunc.CalculatMidPoint(ptStart, ptEnd, ptCenter, normal);
        }

        /// <summary>
        /// 圆弧的凸度：isBulgeclockwise 为 true 时圆弧由起点逆时针到终点（凸度为正），否则顺时针（凸度为负）
        /// </summary>
        public static double GetBulge(XYZ ptStart, XYZ ptEnd, XYZ ptCenter, bool isBulgeclockwise)
        {
            double sweep = BetweenTheAngles(getAngle(ptCenter, ptStart), getAngle(ptCenter, ptEnd), true);
            if (isBulgeclockwise)
            {
                return Math.Tan(sweep / 4);
            }
            return -Math.Tan((2 * Math.PI - sweep) / 4);
        }

        public static void GetCenterWithBulge(XYZ ptStart, XYZ ptEnd, double bulge, ref XYZ ptCenter)
        {
            XYZ chord = ptEnd - ptStart;
            XYZ left = new XYZ(-chord.Y, chord.X, 0).Normalize();
            ptCenter = (ptStart + ptEnd) / 2 + left * (chord.GetLength() * (1 - bulge * bulge) / (4 * bulge));
        }

        /// <summary>
        /// 圆心、半径和起止角（由起始角逆时针到终止角）
        /// </summary>
        public static void GetArcInfoWithBulge(XYZ ptStart, XYZ ptEnd, double bulge, ref XYZ ptCenter, ref double radius, ref double startAngle, ref double endAngle)
        {
            GetCenterWithBulge(ptStart, ptEnd, bulge, ref ptCenter);
            radius = ptCenter.DistanceTo(ptStart);
            startAngle = getAngle(ptCenter, bulge > 0 ? ptStart : ptEnd);
            endAngle = getAngle(ptCenter, bulge > 0 ? ptEnd : ptStart);
        }

        /// <summary>
        /// 两线段共线重叠：重叠段为 intersectionPoint~overlapEnd，首尾相接为 _OT_Linked
        /// </summary>
        public static OverlapType IsOverlapOfTwoLine(XYZ ptS1, XYZ ptE1, XYZ ptS2, XYZ ptE2, ref XYZ intersectionPoint, ref XYZ overlapEnd)
        {
            XYZ dir = (ptE1 - ptS1).Normalize();
            XYZ vt = ptS2 - ptS1;
            if (!GeoUtil.IsParallel(dir, ptE2 - ptS2) || !IsEqual((vt - dir * vt.DotProduct(dir)).GetLength(), 0))
            {
                return OverlapType._OT_None;
            }
            double p = vt.DotProduct(dir);
            double q = (ptE2 - ptS1).DotProduct(dir);
            return Overlap(0, ptS1.DistanceTo(ptE1), Math.Min(p, q), Math.Max(p, q), 1, t => ptS1 + dir * t, ref intersectionPoint, ref overlapEnd);
        }

        /// <summary>
        /// 两段同圆圆弧（均由起点逆时针到终点）的重叠
        /// </summary>
        public static OverlapType IsOverlapOfTwoArc(XYZ ptS1, XYZ ptE1, XYZ ptC1, XYZ ptS2, XYZ ptE2, XYZ ptC2, ref XYZ intersectionPoint, ref XYZ overlapEnd)
        {
            double radius = ptC1.DistanceTo(ptS1);
            if (!IsEqual(ptC1, ptC2) || !IsEqual(radius, ptC2.DistanceTo(ptS2)))
            {
                return OverlapType._OT_None;
            }
            double a1 = getAngle(ptC1, ptS1);
            double sweep1 = BetweenTheAngles(a1, getAngle(ptC1, ptE1), true);
            double t2 = BetweenTheAngles(a1, getAngle(ptC1, ptS2), true);
            double sweep2 = BetweenTheAngles(getAngle(ptC1, ptS2), getAngle(ptC1, ptE2), true);
            Func<double, XYZ> at = t => ptC1 + RotateTo(ptS1 - ptC1, t, XYZ.BasisZ);
            OverlapType type = Overlap(0, sweep1, t2, t2 + sweep2, radius, at, ref intersectionPoint, ref overlapEnd);
            if (type == OverlapType._OT_Overlap)
            {
                return type;
            }
            XYZ ip = null, oe = null;
            OverlapType wrapped = Overlap(0, sweep1, t2 - 2 * Math.PI, t2 + sweep2 - 2 * Math.PI, radius, at, ref ip, ref oe);
            if (wrapped != OverlapType._OT_None)
            {
                intersectionPoint = ip;
                overlapEnd = oe;
                return wrapped;
            }
            return type;
        }

        /// <summary>
        /// 参数区间 [a1,b1] 与 [a2,b2] 的重叠，scale 把参数换成长度以比较容差
        /// </summary>
        private static OverlapType Overlap(double a1, double b1, double a2, double b2, double scale, Func<double, XYZ> at, ref XYZ intersectionPoint, ref XYZ overlapEnd)
        {
            double lo = Math.Max(a1, a2);
            double hi = Math.Min(b1, b2);
            if (LessThan(hi * scale, lo * scale))
            {
                return OverlapType._OT_None;
            }
            intersectionPoint = at(lo);
            if (IsEqual(hi * scale, lo * scale))
            {
                return OverlapType._OT_Linked;
            }
            overlapEnd = at(hi);
            return OverlapType._OT_Overlap;
        }

        /// <summary>
        /// 直线向右侧（沿线方向看）偏移 offset，负值向左
        /// </summary>
        public static Line OffsetLine(Line line, double offset)
        {
            XYZ vt = line.Direction.CrossProduct(XYZ.BasisZ).Normalize() * offset;
            return Line.CreateBound(line.GetEndPoint(0) + vt, line.GetEndPoint(1) + vt);
        }

        /// <summary>
        /// 圆弧向右侧（沿弧方向看）偏移 offset，负值向左
        /// </summary>
        public static Arc OffsetArc(Arc arc, double offset)
        {
            double radius = arc.Radius + offset * arc.Normal.Z;
            Func<XYZ, XYZ> move = pt => arc.Center + (pt - arc.Center).Normalize() * radius;
            return Arc.Create(move(arc.GetEndPoint(0)), move(arc.GetEndPoint(1)), move(arc.Evaluate(0.5, true)));
        }
    }
}

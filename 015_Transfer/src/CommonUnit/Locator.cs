/*
 * Maps directions, points and curves through a placement transform. Curves come back as plan-level
 * FindCurveInfo objects for host matching.
 */
using Autodesk.Revit.DB;
using Transfer.Utils;

namespace Transfer.CommonUnit
{
    /// <summary>
    /// 方向、点与曲线经变换后的新位置
    /// </summary>
    public static class Locator
    {
        public static XYZ GetNewDirection(XYZ direction, Transform transform)
        {
            // OfVector ignores the translation part, so a pure move leaves directions unchanged.
            return transform.OfVector(direction);
        }

        public static XYZ GetNewPosition(XYZ point, Transform transform)
        {
            return Geometry.TransformPoint(point, transform);
        }

        /// <summary>
        /// 曲线变换后的位置信息；镜像后曲线方向反转，FindCurveInfo 的比较与方向无关
        /// </summary>
        public static FindCurveInfo GetNewPosition(Curve curve, Transform transform, bool mirrored)
        {
            return new FindCurveInfo(curve.CreateTransformed(transform));
        }
    }
}

/*
 * Static helpers for bound Revit Line geometry: the end-to-end vector, how two parallel lines
 * overlap, re-bounding a line to new end points, the plane angle to the X axis, and the midpoint.
 * GetOverlapType builds on GetVector and GeoUtil.IsParallel, then tests each end point of one line
 * against its closest point on the other through CurveAssistFunc. Every point-equality test shares
 * the precision tolerance.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;

namespace Assist
{
    public class LineAssistFunc
    {
        /// <summary>
        /// Distance tolerance below which two points count as the same point.
        /// </summary>
        protected static double precision = 0.000001;

        /// <summary>
        /// 获取line的方向向量
        /// </summary>
        /// <param name="line"></param>
        /// <returns></returns>
        public static XYZ GetVector(Line line)
        {
            // End minus start, so the vector is not normalised and its length equals the line
            // length.
            return line.GetHYEndPoint(1) - line.GetHYEndPoint(0);
        }

        /// <summary>
        /// 获取的两线交叉类型
        /// 将line1截开，判断line2的两个端点是否在line1内部，可得知相交类型
        /// </summary>
        /// <param name="line1"></param>
        /// <param name="line2"></param>
        /// <returns></returns>
        public static OverlapType GetOverlapType(UIApplication uiApp, Line line1, Line line2)
        {
            XYZ vector1 = GetVector(line1);
            XYZ vector2 = GetVector(line2);
            //方向必须平行
            if (!GeoUtil.IsParallel(vector1, vector2))
            {
                return OverlapType.eNotOverlap;
            }

            //是否交叉
            bool is1Start2 = false;
            bool is1End2 = false;
            bool is2Start1 = false;
            bool is2End1 = false;
            XYZ point = line1.GetHYEndPoint(0);
            is1Start2 = CurveAssistFunc.GetClosestPointTo(uiApp, line2, point, false)?.DistanceTo(line1.GetHYEndPoint(0)) < precision;

            point = line1.GetHYEndPoint(1);
            is1End2 = CurveAssistFunc.GetClosestPointTo(uiApp, line2, point, false)?.DistanceTo(line1.GetHYEndPoint(1)) < precision;

            point = line2.GetHYEndPoint(0);
            is2Start1 = CurveAssistFunc.GetClosestPointTo(uiApp, line1, point, false)?.DistanceTo(line2.GetHYEndPoint(0)) < precision;

            point = line2.GetHYEndPoint(1);
            is2End1 = CurveAssistFunc.GetClosestPointTo(uiApp, line1, point, false)?.DistanceTo(line2.GetHYEndPoint(1)) < precision;

            //判断线1的两个端点都在线2上，且线2的两个端点不在线1上
            OverlapType eType = OverlapType.eNotOverlap;
            // Both end points of line1 on line2 gives e2Cover1, and both of line2 on line1 gives
            // e1Cover2. One end point of each on the other gives ePartOverlap, which includes two
            // lines that only touch end to end. All other combinations, such as a single touching
            // end point, stay eNotOverlap.
            if (is1Start2 && is1End2 && is2Start1 && is2End1)
            {
                eType = OverlapType.eOverlap;
            }
            else if (is1Start2 && is1End2 && is2Start1 && !is2End1 ||
                is1Start2 && is1End2 && !is2Start1 && is2End1 ||
                is1Start2 && is1End2 && !is2Start1 && !is2End1)
            {
                eType = OverlapType.e2Cover1;
            }
            else if (!is1Start2 && is1End2 && is2Start1 && is2End1 ||
                is1Start2 && !is1End2 && is2Start1 && is2End1 ||
                !is1Start2 && !is1End2 && is2Start1 && is2End1)
            {
                eType = OverlapType.e1Cover2;
            }
            else if (is1Start2 && !is1End2 && is2Start1 && !is2End1 ||
                is1Start2 && !is1End2 && !is2Start1 && is2End1 ||
                !is1Start2 && is1End2 && is2Start1 && !is2End1 ||
                !is1Start2 && is1End2 && !is2Start1 && is2End1)
            {
                eType = OverlapType.ePartOverlap;
            }

            return eType;
        }

        /// <summary>
        /// 根据传进的2个点重置线的起终点
        /// 实现方式：从现参数基础赋值
        /// 备注：当传入的点不在线上时，修改线在点所在延长方向
        /// </summary>
        /// <param name="line">线</param>
        /// <param name="ptStart">点1</param>
        /// <param name="ptEnd">点2</param>
        /// <returns>取到值，就返回true，否则返回false</returns>
        public static bool ResetLine(Line lineCurve, XYZ ptStart, XYZ ptEnd)
        {
            // Only the first matching branch runs. When neither given point matches an end point,
            // the original parameters are reapplied unchanged and true is still returned.
            var start = lineCurve.GetHYEndPoint(0);
            var end = lineCurve.GetHYEndPoint(1);
            var startPara = lineCurve.GetHYEndParameter(0);
            var endPara = lineCurve.GetHYEndParameter(1);
            if (ptStart.DistanceTo(start) < precision)
            {
                // ptStart pins the start, and the end moves back by the projection of end minus
                // ptEnd on the unit Direction. For a line from 0 to 10 along X with ptEnd at 7,
                // diff is 3 and endPara becomes 7.
                var diff = (end - ptEnd).DotProduct(lineCurve.Direction);
                endPara = (double)(endPara - diff);
            }
            else if (ptEnd.DistanceTo(start) < precision)
            {
                var diff = (end - ptStart).DotProduct(lineCurve.Direction);
                endPara = (double)(endPara - diff);
            }
            else if (ptStart.DistanceTo(end) < precision)
            {
                // ptStart pins the end, and ptEnd becomes the new start. With start 0, end 10 and
                // ptEnd at 4, startPara grows by 4, leaving 4 to 10 in the original direction.
                var diff = (ptEnd - start).DotProduct(lineCurve.Direction);
                startPara = (double)(startPara + diff);
            }
            else if (ptEnd.DistanceTo(end) < precision)
            {
                var diff = (ptStart - start).DotProduct(lineCurve.Direction);
                startPara = (double)(startPara + diff);
            }
            // MakeBound changes the bounds of the passed-in line rather than creating a new line.
            lineCurve.MakeBound(startPara, endPara);
            return true;
        }

        /// <summary>
        /// 获取线与X轴的夹角
        /// </summary>
        /// <param name="line"></param>
        public static double AngleToXAxis(Line line)
        {
            XYZ vector2 = GetVector(line);
            // The Z component is ignored, and the result is in radians, in the range 0 to 2π about
            // the Z axis.
            double angelDegreentemp = vector2.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ);
            return angelDegreentemp;
        }

        /// <summary>
        /// 获取线的中点
        /// </summary>
        /// <param name="line"></param>
        public static XYZ Midpoint(Line line)
        {
            // For a straight line, the average of the two end points equals the parametric
            // midpoint.
            return new XYZ((line.GetHYEndPoint(0).X + line.GetHYEndPoint(1).X) / 2,
                        (line.GetHYEndPoint(0).Y + line.GetHYEndPoint(1).Y) / 2,
                        (line.GetHYEndPoint(0).Z + line.GetHYEndPoint(1).Z) / 2);
        }
    }
}

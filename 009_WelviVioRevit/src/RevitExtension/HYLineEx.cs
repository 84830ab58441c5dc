using Autodesk.Revit.DB;

namespace WelviVio.Revit.RevitExtension
{
    public static class HYLineEx
    {
        /// <summary>
        /// 生成 HYLine 区间线
        /// </summary>
        /// <param name="startPoint">线起点</param>
        /// <param name="endPoint">线终点</param>
        public static Line HYGetBound(this XYZ startPoint, XYZ endPoint)
        {
            Line line = null;
            line = Line.CreateBound(startPoint, endPoint);
            return line;
        }
        /// <summary>
        /// 生成 HYLine 无限长度线
        /// </summary>
        /// <param name="startPoint">线原点</param>
        /// <param name="endPoint">线方向</param>
        public static Line HYGetUnBound(this XYZ startPoint, XYZ endPoint)
        {
            Line line = null;
            line = Line.CreateUnbound(startPoint, endPoint);
            return line;
        }
    }
}

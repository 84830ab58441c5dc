using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI.Selection;
using rs = System.Collections.Generic;

namespace WelviVio.Revit
{
    /// <summary>
    /// This holds the settings for laying out devices in a rectangular grid over a region defined
    /// by a base point and its diagonal.
    /// </summary>
    public class RectLayParamers
    {
        /// <summary>
        /// 布置方式
        /// </summary>		
        /// <returns></returns>
        public int LayType { get; set; }
        /// <summary>
        /// 行布置角度
        /// </summary>
        /// <param name="angle"></param>
        public double AngleRow { get; set; }
        /// <summary>
        /// 设备布置角度
        /// </summary>
        /// <param name="angle"></param>
        public double AngleEpuipment { get; set; }
        /// <summary>
        /// 基点  //较小坐标点
        /// </summary>
        /// <param name="basePoint"></param>
        public XYZ PointBase { get; set; }
        /// <summary>
        /// 对角点
        /// </summary>
        /// <param name="diagonalPoint"></param>
        public XYZ PointDiagonal { get; set; }
        /// <summary>
        /// 区域X方向长度
        /// </summary>
        /// <returns></returns>
        public double XLength { get; set; }
        /// <summary>
        /// 区域Y方向长度
        /// </summary>
        /// <returns></returns>
        public double YLength { get; set; }
        /// <summary>
        /// XMax点
        /// </summary>
        public XYZ XDiagonalPoint { get; set; }
        /// <summary>
        /// MaxPoint点
        /// </summary>
        public XYZ YDiagonalPoint { get; set; }

        /// <summary>
        /// 错落方式
        /// </summary>
        /// <returns></returns>
        public int DislocationWay { get; set; }
        /// <summary>
        /// 列间连线方式
        /// </summary>
        /// <returns></returns>
        public int LinkLineWay { get; set; }
        /// <summary>
        /// 行间距 单位m
        /// </summary>
        /// <returns></returns>
        public double XSpace { get; set; }
        /// <summary>
        /// 列间距 单位m
        /// </summary>
        /// <returns></returns>
        public double YSpace { get; set; }
        /// <summary>
        /// 行排数
        /// </summary>
        /// <returns></returns>
        public int RowCount { get; set; }
        /// <summary>
        /// 列排数
        /// </summary>
        /// <returns></returns>
        public int ColCount { get; set; }
        /// <summary>
        /// 边距单位m
        /// </summary>
        /// <returns></returns>
        public double Margin { get; set; }
        /// <summary>
        /// X边距 单位 m
        /// </summary>
        public double XMargin { get; set; }
        /// <summary>
        /// Y边距 单位 m
        /// </summary>
        public double YMargin { get; set; }
        /// <summary>
        /// 小于单位给定距离不布置单位
        /// </summary>
        public double LessDistance { get; set; }

        /// <summary>
        /// 别系数
        /// </summary>
        /// <returns></returns>
        public int BeiShu { get; set; }
    }
}

using Autodesk.Revit.DB;
using System;

namespace WelviVio.Revit
{
    // MathHelper
    //
    // This class contains useful constants and functions for working with
    // the Math class in the Framework.
    public static class GeUtils
    {
        public const double PI = Math.PI;
        public const double HalfPI = Math.PI / 2;

        public const double DegToRad = Math.PI / 180;
        public const double RadToDeg = 180 / Math.PI;

        #region 根据长宽大小 求面积

        /// <summary>
        /// 求矩形面积
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <returns></returns>
        public static double Area_Rectangular(double w, double h)
        {
            return (w * h);
        }

        #endregion

        #region 根据长宽大小 求周长

        public static double Circumference_Rectangular(double w, double h)
        {
            return 2 * (w + h);
        }

        #endregion

        #region 根据直径 求截面和周长的大小

        /// <summary>
        /// 求圆的截面积
        /// </summary>
        /// <param name="diameter">圆的直径</param>
        /// <returns></returns>
        public static double Area_Round(double diameter)
        {
            // Uses πd²/4. A diameter of 2 gives π.
            return PI * diameter * diameter / 4;
        }

        public static double Circumference_Round(double diameter)
        {
            return PI * diameter;
        }

        #endregion

        #region 根据截面大小 求直径大小

        /// <summary>
        /// 根据截面积计算出等效直径
        /// </summary>
        /// <param name="area">截面积</param>
        /// <returns></returns>
        public static double Diameter(double area)
        {
            // The inverse of Area_Round, giving the diameter of a circle with the same area. An
            // area of π gives 2; a negative area gives NaN.
            return 2 * Math.Sqrt(area / PI);
        }

        #endregion

        #region 计算椭圆的周长和截面积的大小

        /// <summary>
        /// 根据居然大小求周长
        /// </summary>
        /// <param name="longAxis">长轴大小</param>
        /// <param name="shortAxis">短轴大小</param>
        /// <returns></returns>
        public static double Circumference_Oval(double longAxis, double shortAxis)
        {
            // A shape of two semicircles joined by straight sides; expects longAxis >= shortAxis.
            // Axes 4 and 2 give 2π + 4.
            return PI * shortAxis + 2 * (longAxis - shortAxis);
        }

        /// <summary>
        /// 根据居然大小求截面积
        /// </summary>
        /// <param name="longAxis">长轴大小</param>
        /// <param name="shortAxis">短轴大小</param>
        /// <returns></returns>
        public static double Area_Oval(double longAxis, double shortAxis)
        {
            // The same shape: a circle of diameter shortAxis plus the middle rectangle. Axes 4 and
            // 2 give π + 4.
            return Area_Round(shortAxis) + Area_Rectangular(longAxis - shortAxis, shortAxis);
        }
        #endregion

        #region 弧度、角度互相转换

        /// <summary>
        ///  弧度转换为角度
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public static double RToD(double r)
        {
            return r * RadToDeg;
        }


        /// <summary>
        /// 角度转换为弧度
        /// </summary>
        /// <param name="d">角度</param>
        /// <returns></returns>
        public static double DToR(double d)
        {
            return d * DegToRad;
        }
        #endregion

        #region 判断两个向量的关系

        public static bool IsParallel(XYZ vec1, XYZ vec2)
        {
            XYZ result = vec1.CrossProduct(vec2);
            // The cross product length grows with the vectors' lengths, so the 0.001 threshold
            // assumes roughly unit-length inputs.
            return result.GetLength() < 0.001;
        }

        public static bool IsVertical(XYZ vec1, XYZ vec2)
        {
            // The 0.001 threshold on the dot product likewise assumes roughly unit-length inputs.
            return (Math.Abs(vec1.DotProduct(vec2)) < 0.001);
        }
        #endregion

        /// <summary>
        /// These are mutable static fields, not constants, so an assignment anywhere changes them
        /// for every caller.
        /// </summary>
        public static double Tol = 0.1;
        public static double UnitTol = 0.04;
    }
}

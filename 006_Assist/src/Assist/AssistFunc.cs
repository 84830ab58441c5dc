using System;
using System.IO;
using System.Reflection;
using WelviVio.Revit;

namespace Assist
{
    /// <summary>
    /// 单位、角度换算与安装目录
    /// </summary>
    public class AssistFunc
    {
        public static double mmToFeet(double mm)
        {
            return NumbericTools.mmToFeet(mm);
        }

        public static double feetToMM(double feet)
        {
            return feet * 304.8;
        }

        public static double AngleToRadian(double angle)
        {
            return angle * Math.PI / 180;
        }

        public static double RadianToAngle(double radian)
        {
            return radian * 180 / Math.PI;
        }

        public static bool IsOdd(int n)
        {
            return n % 2 != 0;
        }

        /// <summary>
        /// 安装目录：程序集所在目录的上一级
        /// </summary>
        public static string GetAppRootPath()
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
        }
    }
}

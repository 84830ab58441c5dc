using System;
using Autodesk.Revit.DB;
using WelviVio.EZu;
using System.Collections.Generic;

namespace WelviVio.EZu.Tools.Model
{
    public static class TranslateStringToParaType
    {
        /// <summary>
        /// 参数数据参照，以后可能扩展该功能
        /// </summary>
        public static readonly List<string> ListParaType = new List<string> { "文字", "整数", "数值", "长度", "面积", "体积", "角度", "坡度", "货币", "质量密度", "", "材质", "图像" };
        public static readonly List<string> ListParaGroup = new List<string> { "常规" };
        /// <summary>
        /// 将字符串转换为Parameter Type
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.ParameterType GetParameterType(string str)
        {
            switch (str)
            {
                case "文字":
                    return ParameterType.Text;
                case "整数":
                    return ParameterType.Integer;
                case "数值":
                    return ParameterType.Number;
                case "长度":
                    return ParameterType.Length;
                case "面积":
                    return ParameterType.Area;
                case "体积":
                    return ParameterType.Volume;
                case "角度":
                    return ParameterType.Angle;
                case "坡度":
                    return ParameterType.Slope;
                case "货币":
                    return ParameterType.Currency;
                case "质量密度":
                    return ParameterType.MassDensity;
                case "材质":
                    return ParameterType.Material;
                case "图像":
                    return ParameterType.Image;
                default:
                    return ParameterType.Text;
            }
        }
        /// <summary>
        /// 将字符串转换为Parameter Group
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Autodesk.Revit.DB.BuiltInParameterGroup GetParameterGroup(string str)
        {
            switch (str)
            {
                //项目文档和族编辑器是两个不同的文档，不能混用
                case "常规":
#if RELEASE2017 || RELEASE2018
                    return BuiltInParameterGroup.PG_GENERAL;
#else
                    return BuiltInParameterGroup.PG_IFC;
#endif
                default:
#if RELEASE2017 || RELEASE2018
                    return BuiltInParameterGroup.PG_GENERAL;
#else
                    return BuiltInParameterGroup.PG_IFC;
#endif
            }
        }
    }
}

/*
 * String conversion and formatting helpers. The To* methods don't throw on unparsable text and
 * return the supplied default instead. Left and Right clip a string to a length, and the Join
 * overloads concatenate with a separator. Upgrade increments a trailing "(n)" counter to make a
 * name distinct.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

namespace System.Text
{
    /// <summary>
    /// string 扩展
    /// </summary>
    public static class StringExternsion
    {
        /// <summary>
        /// 转换为 int, 如果不能则返回默认值
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def">默认值</param>
        /// <returns></returns>
        public static int ToInt(this string str, int def = 0)
        {
            int result;
            // Null, empty or non-integer text, and values outside the int range, all give def.
            return !int.TryParse(str, out result) ? def : result;
        }

        /// <summary>
        /// 转换为 double 如果不能返回默认值
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static double ToDouble(this string str, double def = 0)
        {
            double result;
            // Parsed with the current culture's number format, so the decimal separator depends on
            // the machine's settings.
            return !double.TryParse(str, out result) ? def : result;
        }

        /// <summary>
        /// 转为转换为 bool 如果不能返回默认值
        /// </summary>
        /// <param name="str"></param>
        /// <param name="def"></param>
        /// <returns></returns>
        public static bool ToBool(this string str, bool def = false)
        {
            bool result;
            int iresult = 0;
            // bool.TryParse accepts "true" and "false" in any case. Otherwise an integer is tried
            // and any nonzero value counts as true: "2" gives true, "0" gives false, "yes" gives
            // def.
            if (!bool.TryParse(str, out result))
            {
                return int.TryParse(str, out iresult) ? 0 != iresult : def;
            }
            return result;
        }

        public static T ToValue<T>(this string str, T defValue)
        {
            // The trimmed copy only decides whether the text is blank; the converter receives the
            // original string. Any conversion failure yields defValue.
            var newStr = str.Trim();
            if (string.IsNullOrEmpty(newStr))
            {
                return defValue;
            }

            try
            {
                var typeConvert = TypeDescriptor.GetConverter(typeof(T));
                return (T) typeConvert.ConvertFrom(str);
            }
            catch (Exception)
            {
                return defValue;
            }
        }

        /// <summary>
        /// 截取字符串的前几位
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length">截取长度</param>
        /// <returns></returns>
        public static string Left(this string str, int length)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            // A string no longer than length comes back unchanged: ("abc", 5) gives "abc" and
            // ("abcdef", 2) gives "ab".
            return (str.Length <= length) ? str : str.Substring(0, length);
        }

        /// <summary>
        /// 截取字符串的后几位
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length">截取长度</param>
        /// <returns></returns>
        public static string Right(this string str, int length)
        {
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }

            // Takes the tail: ("abcdef", 2) gives "ef".
            return (str.Length <= length) ? str : str.Substring(str.Length - length);
        }

        /// <summary>
        /// 自定义合并字符串
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="seperator">自定义分隔符</param>
        /// <returns></returns>
        public static string Join(this StringBuilder sb, string seperator)
        {
            if (sb == null)
            {
                return string.Empty;
            }
            // Joins the builder's characters one by one: "abc" with "-" gives "a-b-c".
            var ss = new List<string>();
            for (int i = 0; i < sb.Length; i++)
            {
                ss.Add(sb[i].ToString());
            }
            return string.Join(seperator, ss.ToArray());
        }

        public static string Join(this IEnumerable<string> strs, string seperator)
        {
            // Null or empty input gives an empty string rather than passing null to string.Join.
            if (strs == null || !strs.Any())
            {
                return string.Empty;
            }
            return string.Join(seperator, strs.ToArray());
        }

        /// <summary>
        /// 扩展 string Format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string Format(this string format, params object[] args)
        {
            return string.Format(format, args);
        }

        /// <summary>
        /// 保存到文件
        /// </summary>
        /// <param name="contents"></param>
        /// <param name="fileName"></param>
        public static void SaveToFile(this string contents, string fileName)
        {
             // Overwrites any existing file.
             File.WriteAllText(fileName, contents);
        }

        /// <summary>
        /// 升级字符串
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string Upgrade(this string str)
        {
            // Text without a trailing "(n)" gets "(1)" appended, and a parsable counter is
            // incremented. For example, "ab(3)" gives "ab(4)", while "ab(x)" becomes "ab(x)(1)"
            // and "ab()" becomes "ab()(1)".
            var orignaleStr = string.Format("{0}(1)", str);
            if (!str.EndsWith(")")) return orignaleStr;

            var lastIndex = str.LastIndexOf('(');
            if (-1 == lastIndex) return orignaleStr;

            // Takes the characters between the last '(' and the final ')': for "ab(3)", lastIndex
            // is 2 and the length is 5 - 2 - 2 = 1, giving "3".
            string numString = str.Substring(lastIndex + 1, str.Length - lastIndex - 2);
            string orignaleName = str.Substring(0, lastIndex);
            int numVal = 1;
            if (!int.TryParse(numString, out numVal))
            {
                return orignaleStr;
            }
            return string.Format("{0}({1})", orignaleName, ++numVal);
        }
    }

}

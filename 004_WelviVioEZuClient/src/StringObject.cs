/*
 * Holds small string checks and message-box helpers; the two checks look at single characters
 * only, not at whether the text as a whole forms a valid number.
 */
using System;
using System.Text;

namespace WelviVio.EZu.Client
{
    internal class StringObject
    {
        /// <summary>
        /// 判断字符串是否为数字(允许小数点及正负号)
        /// </summary>
        public static bool IsNumeric(string str)
        {
            if (str == null || str.Length == 0)
            {
                return false;
            }
            // ASCIIEncoding turns non-ASCII characters into '?', so such characters are rejected.
            // The allowed bytes are the digits 48 to 57 plus '.', '+' and '-' (46, 43 and 45),
            // which may appear anywhere and any number of times, so "1.2.3" and "+-" both pass.
            ASCIIEncoding ascii = new ASCIIEncoding();
            byte[] bytes = ascii.GetBytes(str);
            foreach (byte b in bytes)
            {
                if (b < 48 || b > 57)
                {
                    if (b != 46 && b != 43 && b != 45)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 判断字符串是否为整数(允许正负号)
        /// </summary>
        public static bool IsInt(string str)
        {
            if (str == null || str.Length == 0)
            {
                return false;
            }
            ASCIIEncoding ascii = new ASCIIEncoding();
            byte[] bytes = ascii.GetBytes(str);
            foreach (byte b in bytes)
            {
                // Same scan without '.', so "12", "-3" and "3-" pass while "1.0" fails.
                if ((b < 48 || b > 57) && b != 43 && b != 45)
                {
                    return false;
                }
            }
            return true;
        }

        public static void ShowMessageBox(string tips, Exception ex, string caption)
        {
            // Shows tips, a line break, then ex.Message, so ex must not be null; the two overloads
            // below fill in "错误" for the caption and, in the last one, empty tips.
            WelviVio.Controls.HYMessageBox.Show(tips + "\r\n" + ex.Message);
        }

        public static void ShowMessageBox(string tips, Exception ex)
        {
            ShowMessageBox(tips, ex, "错误");
        }

        public static void ShowMessageBox(Exception ex)
        {
            ShowMessageBox("", ex, "错误");
        }
    }
}

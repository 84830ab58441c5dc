/*
 * When the icon file exists, each access loads and returns a new Icon that the caller owns;
 * otherwise it returns the shared system application icon.
 */
using System.Drawing;
using System.IO;

namespace WelviVio.LIB
{
    /// <summary>
    /// 程序资源：对话框图标取自安装目录 Res\WelviVio.ico，缺少时用系统的程序图标
    /// </summary>
    public static class Resource
    {
        public static Icon WelviVioIcon
        {
            get
            {
                string path = Path.Combine(Product.ResLocation, "WelviVio.ico");
                return File.Exists(path) ? new Icon(path) : SystemIcons.Application;
            }
        }
    }
}

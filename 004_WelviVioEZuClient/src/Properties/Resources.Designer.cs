using System.Drawing;
using System.Resources;

namespace WelviVio.EZu.Client.Properties
{
    /// <summary>
    /// 强类型资源类：窗体的图片（Properties/Resources.resx）。
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("WelviVio.EZu.Client.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap find
        {
            get { return (Bitmap)ResourceManager.GetObject("find"); }
        }

        internal static Bitmap fav
        {
            get { return (Bitmap)ResourceManager.GetObject("fav"); }
        }

        internal static Bitmap favcancel
        {
            get { return (Bitmap)ResourceManager.GetObject("favcancel"); }
        }

        internal static Bitmap 退出
        {
            get { return (Bitmap)ResourceManager.GetObject("退出"); }
        }

        internal static Bitmap logout
        {
            get { return (Bitmap)ResourceManager.GetObject("logout"); }
        }

        internal static Bitmap login
        {
            get { return (Bitmap)ResourceManager.GetObject("login"); }
        }

        internal static Bitmap Upload
        {
            get { return (Bitmap)ResourceManager.GetObject("Upload"); }
        }

        internal static Bitmap load
        {
            get { return (Bitmap)ResourceManager.GetObject("load"); }
        }

        internal static Bitmap 图标
        {
            get { return (Bitmap)ResourceManager.GetObject("图标"); }
        }

        internal static Bitmap 网格
        {
            get { return (Bitmap)ResourceManager.GetObject("网格"); }
        }

        internal static Bitmap Help
        {
            get { return (Bitmap)ResourceManager.GetObject("Help"); }
        }

        internal static Bitmap 云同步
        {
            get { return (Bitmap)ResourceManager.GetObject("云同步"); }
        }

        internal static Bitmap place
        {
            get { return (Bitmap)ResourceManager.GetObject("place"); }
        }
    }
}

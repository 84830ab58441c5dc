using System;
using System.Windows.Forms;

namespace Assist
{
    /// <summary>
    /// 窗口句柄，作为对话框的父窗口
    /// </summary>
    public class WindowHandle : IWin32Window
    {
        private IntPtr _hwnd;

        public WindowHandle(IntPtr h)
        {
            _hwnd = h;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}

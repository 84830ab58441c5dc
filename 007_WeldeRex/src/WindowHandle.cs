/*
 * Wraps a raw window handle as a Windows Forms IWin32Window, returning it unchanged from Handle.
 */
using System;

namespace WeldeRex
{
    public class WindowHandle : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        public WindowHandle(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}

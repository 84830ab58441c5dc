using Autodesk.Revit.Attributes;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;

namespace WelviVio.EZu.Tools
{
    /// <summary>
    /// Lets the host's main window handle be passed as the owner of Windows Forms dialogs.
    /// </summary>
    [Journaling(JournalingMode.NoCommandData)]
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class WindowHandle : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        public WindowHandle(IntPtr h)
        {
            _hwnd = h;
        }
        public IntPtr Handle
        {
            get
            {
                return _hwnd;
            }
        }
    }

    public class WindowHelper
    {
        /// <summary>
        /// Cached once per process and shared by every caller.
        /// </summary>
        private static Assist.WindowHandle _hWndRevit;


        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);




        /// <summary>
        /// 获取RevitHwnd
        /// </summary>
        public static Assist.WindowHandle HWndRevit
        {
            get
            {
                // The handle is captured on first read only, so later reads return the same
                // handle.
                NewRevitWnd();
                // A zero handle owns nothing; it is given as no owner, since Mono's Form.Show
                // cannot take a window that it does not know.
                return _hWndRevit.Handle == IntPtr.Zero ? null : _hWndRevit;
            }
            set
            {
                // Assigning null makes the next read capture the current process's main window
                // again.
                _hWndRevit = value;
            }
        }

        public static int SendMessageToWndRevit() 
        {
            int msg = 7;
            // Captures the handle first if it is not yet set; the field is read, since HWndRevit
            // gives null for a zero handle.
            NewRevitWnd();
            return SendMessage(_hWndRevit.Handle, msg, IntPtr.Zero, IntPtr.Zero);
        }


        private static void NewRevitWnd()
        {
            if (_hWndRevit == null)
            {
                Process curP = Process.GetCurrentProcess();
                // Zero when the process has no main window yet, and that zero is then cached.
                IntPtr h = curP.MainWindowHandle;
                _hWndRevit = new Assist.WindowHandle(h);
            }
        }

    }
}

using System;
using System.Diagnostics;
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BraleZa
{
    /// <summary>
    /// 打开模型浏览器（非模态）
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ShowDlgApp : IExternalCommand
    {
        /// <summary>
        /// Revit 主窗口，模型浏览器的父窗口
        /// </summary>
        public static WindowHandle _hWndRevit = null;

        public Result Execute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            if (_hWndRevit == null)
            {
                _hWndRevit = new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
            }
            DlgModelView dlg = DlgModelView.GetInstance(cmdData.Application);
            if (dlg.Visible)
            {
                dlg.Activate();
            }
            else
            {
                // A zero handle is no owner (Mono's Form.Show cannot take an unknown window).
                dlg.Show(_hWndRevit.Handle == IntPtr.Zero ? null : _hWndRevit);
            }
            return Result.Succeeded;
        }
    }
}

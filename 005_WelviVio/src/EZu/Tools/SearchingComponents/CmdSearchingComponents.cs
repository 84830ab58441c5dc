/*
 * Opens the component-search window as a modeless form from a Revit external command. Execute
 * checks the active view type through BraleZa.SwitchView. It refuses to open a second window when
 * one with the search window's title already exists. It caches Revit's main window handle in the
 * static _hWndRevit on first use; that handle becomes the form's owner and is read by
 * ComponentsSearcher when it moves focus back to Revit.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.EZu.Tools.SearchingComponents
{
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CmdSearchingComponents : IExternalCommand
    {
        /// <summary>
        /// Static, so it keeps its value between command runs; it is set only while null, and
        /// HighlightShowElements reads it.
        /// </summary>
        static public Assist.WindowHandle _hWndRevit = null;
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        /// <summary>
        /// 激活ZnSearch命令
        /// </summary>
        /// <param name="cmdData"></param>
        /// <param name="msg"></param>
        /// <param name="elems"></param>
        /// <returns></returns>
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            try
            {
                // The exception is caught below and turned into msg with Failed.
                if (cmdData == null)
                    throw new ArgumentNullException("commandData");
                BraleZa.CmdViewType usableView = BraleZa.CmdViewType.Plan | BraleZa.CmdViewType.EleThree | BraleZa.CmdViewType.ThreeD | BraleZa.CmdViewType.Section | BraleZa.CmdViewType.EleSection | BraleZa.CmdViewType.Elevation | BraleZa.CmdViewType.EleDetail;//3D、立面、剖面、详图
                // Any result from SetUsableView other than Succeeded stops the command with
                // Failed.
                if (BraleZa.SwitchView.SetUsableView(usableView, cmdData) != Result.Succeeded) return Result.Failed;

                // With a null class name, FindWindow matches any top-level window with exactly
                // this title; a nonzero handle means a search window is already open, so the
                // command returns Cancelled instead of opening another.
                IntPtr intPtr = FindWindow(null, "构件检索");
                if (IntPtr.Zero != intPtr)
                {
                    return Result.Cancelled;
                }
                if (_hWndRevit == null)
                {
                    // The current process is Revit, so its main window handle is Revit's main
                    // window.
                    Process process = Process.GetCurrentProcess();
                    IntPtr intPtr1 = process.MainWindowHandle;
                    _hWndRevit = new Assist.WindowHandle(intPtr1);
                }

                SearchingComponentsForm dlg = new SearchingComponentsForm(cmdData);
                // Shown modeless; it keeps cmdData after Execute has returned.
                // A zero handle is no owner (Mono's Form.Show cannot take an unknown window).
                dlg.Show(_hWndRevit.Handle == IntPtr.Zero ? null : _hWndRevit);
                return Result.Succeeded;
            }
            catch (Exception e)
            {
                // The exception text is returned through msg together with Failed.
                msg = e.Message;
                return Result.Failed;
            }
        }

    }
}

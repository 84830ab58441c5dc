/*
 * Revit external command that first checks that the active view is one of the allowed kinds. It
 * records the Revit main window handle once, in a static field of FormatPainterManager, and then
 * runs FormatPainterManager.Do, returning that result. Any exception becomes Failed, with its
 * message passed back to Revit through msg.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Diagnostics;
using WelviVio.EZu.Tools;

namespace WelviVio.SynoFen.Tools.FormatPainter
{
    /// <summary>
    /// 格式刷
    /// </summary>
    [Autodesk.Revit.Attributes.Regeneration(RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    public class CmdFormatPainter : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            try
            {
                if (null == cmdData)
                {
                    throw new ArgumentNullException("commandData");
                }
                // The flags are combined with bitwise OR to list every view kind the command
                // accepts.
                BraleZa.CmdViewType cmdViewType
                    = BraleZa.CmdViewType.ThreeD | BraleZa.CmdViewType.Floor | BraleZa.CmdViewType.Elevation |
                      BraleZa.CmdViewType.Section | BraleZa.CmdViewType.DraftingView | BraleZa.CmdViewType.EngineeringPlan;

                // SetUsableView signals success by returning zero; any other value makes the
                // command fail.
                if (0 != BraleZa.SwitchView.SetUsableView(cmdViewType, cmdData))
                {

                    return Result.Failed;
                }
                // The handle lives in a static field, so it is set on the first run in the process
                // and reused by later runs.
                if (null == FormatPainterManager._hWndRevit)
                {

                    Process process = Process.GetCurrentProcess();
                    IntPtr pTmp = process.MainWindowHandle;
                    FormatPainterManager._hWndRevit = new Assist.WindowHandle(pTmp);
                }
                FormatPainterManager manager = new FormatPainterManager(cmdData);
                // msg is passed by ref, so Do can set the text Revit shows when the command does
                // not succeed.
                Result res = manager.Do(ref msg);
                if (Result.Succeeded != res)
                {
                    return res;
                }
                return Result.Succeeded;

            }

            catch (Exception eMsg)
            {
                // Revit shows msg to the user when Failed is returned.
                msg = eMsg.Message;
                return Result.Failed;
            }
        }
    }
}

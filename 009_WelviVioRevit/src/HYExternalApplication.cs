/*
 * Base class for an add-in's application entry point. OnStartup stores the UIControlledApplication
 * for App and runs the subclass's HYOnStartup. It turns exceptions into a message box plus a
 * Cancelled or Failed result. OnShutdown only forwards to HYOnShutdown.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.Exceptions;
using WelviVio.LIB;
using WelviVio.Controls;

namespace WelviVio.Revit
{
    [Transaction(TransactionMode.Manual)]//事务的类型，手动或者自动
    [Regeneration(RegenerationOption.Manual)]//平时是自动，这个地方设置成手动
    public abstract class HYExternalApplication : IExternalApplication
    {
        private UIControlledApplication app;
        public UIControlledApplication App
        {
            get { return app; }
        }

        public Result OnStartup(UIControlledApplication application)
        {
            // Stored before HYOnStartup runs, so the subclass can already read App inside it.
            app = application;
            Result result = Autodesk.Revit.UI.Result.Failed;
            try
            {
                result = HYOnStartup();
            }
            catch (OperationCanceledException)
            {
                // The file has no using System, so this catch matches Revit's
                // OperationCanceledException. It is reported as a cancellation rather than a
                // failure.
                HYMessageBox.Information("操作已取消");
                return Result.Cancelled;
            }
            catch (System.Exception ex)
            {
                HYMessageBox.Information(ex.Message);
                return Autodesk.Revit.UI.Result.Failed;
            }
            finally
            {
                // Runs on every path, including the early returns in both catch blocks. It is
                // empty and non-virtual, so subclasses cannot hook in here.
                TailProcess();
            }
            return result;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            return HYOnShutdown();
        }

        public void TailProcess()
        {
        }

        public abstract Result HYOnStartup();
        public abstract Result HYOnShutdown();
    }
}

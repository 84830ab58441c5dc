using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Assist
{
    /// <summary>
    /// 手动事务的命令基类：不开事务，m_uiDoc 取好后交给 HYExcute
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public abstract class HYCommandManual : IExternalCommand
    {
        protected UIDocument m_uiDoc;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            m_uiDoc = commandData.Application.ActiveUIDocument;
            return HYExcute(commandData, ref message, elements);
        }

        protected virtual Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
    }
}

/*
 * Exports the model for Navisworks through ExportManager once Revit is 2014 or later and the
 * Navisworks exporter is available.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MelsaNor.ExportNavisworks
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CmdExportNWC : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData cmdData, ref string msg, Autodesk.Revit.DB.ElementSet elems)
        {
            try
            {
                //获取版本号
                int version = Convert.ToInt32(cmdData.Application.Application.VersionNumber);
                // VersionNumber is the release year as text, for example "2015", which parses to
                // 2015; older versions stop here with a message in msg.
                if (version < 2014)
                {
                    msg = "此功能只在Revit2014及其以上版本可用。";
                    return Autodesk.Revit.UI.Result.Failed;
                }
                bool isAvailable = OptionalFunctionalityUtils.IsNavisworksExporterAvailable();
                if (!isAvailable)
                {
                    string info = string.Format("请安装Navisworks{0}软件。",version);
                    TaskDialog.Show("智筑",info);
                    return Result.Failed;
                }
                ExportManager exportManager = new ExportManager(cmdData);
                exportManager.Export();
            }
            catch (Exception)
            {
                // Any exception, including a non-numeric version string, ends the command as
                // Failed without setting msg.
                return Autodesk.Revit.UI.Result.Failed;
            }
            return Autodesk.Revit.UI.Result.Succeeded;
        }

    }

}

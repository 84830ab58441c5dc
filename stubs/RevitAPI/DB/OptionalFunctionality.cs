// Stand-in for Revit's API optional add-ons (OptionalFunctionalityUtils): the Navisworks exporter
// counts as installed; Document.Export(folder, name, NavisworksExportOptions) stands in for it.
namespace Autodesk.Revit.DB
{
    public static class OptionalFunctionalityUtils
    {
        public static bool IsNavisworksExporterAvailable() { return true; }
    }
}

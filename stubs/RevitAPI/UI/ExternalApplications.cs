// Stand-in for Revit's API list of the started external applications (ExternalApplicationArray).
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class ExternalApplicationArray : APIObjectList<IExternalApplication>
    {
        internal ExternalApplicationArray(IEnumerable<IExternalApplication> applications) { m_items.AddRange(applications); }
    }
}

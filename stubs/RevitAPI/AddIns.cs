// Stand-in for Revit's add-in utility (Autodesk.RevitAddIns, RevitAddInUtility.dll): the
// installed Revit products. The one installed product is this stand-in, Revit 2016.
using System.Collections.Generic;

namespace Autodesk.RevitAddIns
{
    public enum RevitVersion { Unknown, Revit2016 }

    public class RevitProduct
    {
        public RevitVersion Version { get; internal set; }
    }

    public static class RevitProductUtility
    {
        public static List<RevitProduct> GetAllInstalledRevitProducts()
        {
            return new List<RevitProduct> { new RevitProduct { Version = RevitVersion.Revit2016 } };
        }
    }
}

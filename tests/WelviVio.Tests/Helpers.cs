using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelviVio.Tests
{
    /// <summary>Shared setup: the install folder, temporary files, the host's dialog driver.</summary>
    static class TestEnv
    {
        public static string Root { get { return Path.GetDirectoryName(Path.GetDirectoryName(typeof(TestEnv).Assembly.Location)); } }
        public static string Data(string name) { return Path.Combine(Root, "Data", name); }

        public static string TempFile(string extension)
        {
            var dir = Path.Combine(Path.GetTempPath(), "WelviVioTests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// A project with level 1F at the elevation (feet) and its floor plan (active), and families
        /// "Name:OST_Category:Type[:Type...]" loaded from .rfa files, their types active, each with the
        /// given instance text parameters (none given: one named as the family).
        /// </summary>
        public static Document Project(double elevation, string[] parameters, params string[] families)
        {
            var file = TempFile(".rvt");
            File.WriteAllText(file, "<RevitDocument kind='Project' activeView='2'><Element class='Autodesk.Revit.DB.Level' id='1' name='1F' category='OST_Levels'><Data key='Elevation' t='d' v='" + elevation.ToString(System.Globalization.CultureInfo.InvariantCulture) + "' /></Element>"
                + "<Element class='Autodesk.Revit.DB.ViewPlan' id='2' name='1F' category='OST_Views' level='1'><Data key='ViewType' t='i' v='1' /></Element></RevitDocument>");
            var doc = new Application().OpenDocumentFile(file);
            using (var t = new Transaction(doc, "load"))
            {
                t.Start();
                foreach (var f in families.Select(s => s.Split(':')))
                {
                    var rfa = Path.Combine(Path.GetDirectoryName(file), f[0] + ".rfa");
                    File.WriteAllText(rfa, "<RevitDocument kind='Family'><FamilyManager>"
                        + string.Concat((parameters ?? new[] { f[0] }).Select(n => "<FamilyParameter name='" + n + "' storage='String' instance='true' />"))
                        + string.Concat(f.Skip(2).Select(n => "<FamilyType name='" + n + "' />")) + "</FamilyManager><Element class='Autodesk.Revit.DB.Family' id='1' name='" + f[0] + "' category='" + f[1] + "'><Data key='Owner' t='b' v='true' /></Element></RevitDocument>");
                    Assert.True(doc.LoadFamily(rfa));
                }
                foreach (var s in new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()) s.Activate();
                t.Commit();
            }
            return doc;
        }

        /// <summary>Answers dialogs as the host does, with the given script entries.</summary>
        public static RevitHost.DialogDriver Dialogs(params string[] script) { return new RevitHost.DialogDriver(script); }
    }
}

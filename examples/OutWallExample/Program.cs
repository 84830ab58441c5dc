// A caller of 006's exterior-wall search (nothing in the suite calls OutWallFilter): for each level
// of a saved document, the level's walls are searched through the level (rooms placed in the plan
// circuits of its floor plan, then rolled back) and its exterior walls printed by id. Given no FILE it
// builds its own document in the temp folder (OutWallExample/外墙示例.rvt): level 1F with a closed
// ring of four walls and a partition, 2F with one open wall (no room: the search counts it as
// exterior) and 3F without a floor plan, which the search refuses (false).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using ZallaNo.OutWallSearch;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace OutWallExample
{
    static class Program
    {
        static void Main(string[] args)
        {
            var app = new Application();
            string file = args.Length > 0 ? Path.GetFullPath(args[0]) : MakeDocument(app, Path.Combine(Path.GetTempPath(), "OutWallExample"));
            Document doc = app.OpenDocumentFile(file);
            Console.WriteLine(file + ":");
            foreach (Level level in new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation))
            {
                List<Wall> walls = new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>().Where(w => w.LevelId == level.Id).ToList();
                var outWalls = new List<Wall>();
                bool searched = OutWallFilter.Search(doc, level.Id, walls, ref outWalls);
                Console.WriteLine("  " + level.Name + ": walls " + Ids(walls) + (searched ? ", exterior " + Ids(outWalls) : ", search refused (false)"));
            }
        }

        static string Ids(List<Wall> walls) { return "[" + string.Join(" ", walls.Select(w => w.Id.IntegerValue)) + "]"; }

        /// <summary>A project from a small template of the stand-in's file format (levels, floor plans of 1F and 2F, a 200 mm wall type) with its walls, saved.</summary>
        static string MakeDocument(Application app, string dir)
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string template = Path.Combine(dir, "模板.rte");
            File.WriteAllText(template, "<RevitDocument kind='Project'>"
                + "<Element class='Autodesk.Revit.DB.Level' id='1' name='1F' category='OST_Levels'><Data key='Elevation' t='d' v='0' /></Element>"
                + "<Element class='Autodesk.Revit.DB.Level' id='2' name='2F' category='OST_Levels'><Data key='Elevation' t='d' v='10' /></Element>"
                + "<Element class='Autodesk.Revit.DB.Level' id='3' name='3F' category='OST_Levels'><Data key='Elevation' t='d' v='20' /></Element>"
                + "<Element class='Autodesk.Revit.DB.ViewPlan' id='4' name='1F' category='OST_Views' level='1'><Data key='ViewType' t='i' v='1' /></Element>"
                + "<Element class='Autodesk.Revit.DB.ViewPlan' id='5' name='2F' category='OST_Views' level='2'><Data key='ViewType' t='i' v='1' /></Element>"
                + "<Element class='Autodesk.Revit.DB.WallType' id='6' name='200' category='OST_Walls'><Data key='LayerWidths' t='ds' v='0.656' /></Element>"
                + "</RevitDocument>");
            Document doc = app.NewProjectDocument(template);
            XYZ[] ring = { new XYZ(0, 0, 0), new XYZ(0, 20, 0), new XYZ(30, 20, 0), new XYZ(30, 0, 0) };
            var t = new Transaction(doc, "墙");
            t.Start();
            for (int i = 0; i < 4; i++) AddWall(doc, ring[i], ring[(i + 1) % 4], 1);
            AddWall(doc, new XYZ(12, 0, 0), new XYZ(12, 20, 0), 1);
            AddWall(doc, new XYZ(0, 0, 10), new XYZ(30, 0, 10), 2);
            t.Commit();
            string file = Path.Combine(dir, "外墙示例.rvt");
            doc.SaveAs(file);
            doc.Close(false);
            return file;
        }

        static void AddWall(Document doc, XYZ a, XYZ b, int level)
        {
            Wall.Create(doc, Line.CreateBound(a, b), new ElementId(6), new ElementId(level), 10, 0, false, false);
        }
    }
}

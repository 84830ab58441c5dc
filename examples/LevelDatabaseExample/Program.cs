// A caller of 014's category/object library (nothing in the suite calls its export, import and
// compare): copies the local standard-room library into FOLDER and, on the copy, adds a category
// (added twice: the library refuses the second) and a room with its file, exports the library to a
// new file (DlgCompare), adds a second room, compares the export with the copy into a tree, imports
// what the export lacks and prints both libraries. Dialogs are answered by the Revit host's
// DialogDriver. The shared local library is only read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using LevelDatabase;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace LevelDatabaseExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string dir = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "LevelDatabaseExample"));
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            var dialogs = new RevitHost.DialogDriver(new[] { "DlgCompare: btnOK" });
            var app = new Application();

            SqliteDatabase shared = RelationDatabase.GetSqliteDB("StandardRoom2016.db", "2016");
            string copy = Path.Combine(dir, "StandardRoom2016.db");
            File.Copy(shared.Name, copy);
            shared.Dispose();
            var db = new SqliteDatabase(copy);
            Console.WriteLine("library " + shared.Name + " copied to " + copy);

            DbSubject subject = db.SubjectTable.AllSubject()[0];
            var category = new DbCategory("示例卧室", Guid.Empty);
            db.CategoryTable.Add(subject, category);
            try { db.CategoryTable.Add(subject, category); }
            catch (Exception ex) { Console.WriteLine("adding " + category.Name + " again: refused (" + ex.Message.Replace("\n", " ") + ")"); }
            AddRoom(db, category, "标准间A", app, dir);

            string exportFile = Path.Combine(dir, "导出.db");
            Console.WriteLine("export to " + exportFile + ": " + db.Export(exportFile));
            var export = new SqliteDatabase(exportFile);
            AddRoom(db, category, "标准间B", app, dir);

            var tree = new TreeView();
            export.Compare(db, tree);
            var offered = new List<CategoryForAdd>();
            Console.WriteLine("compare " + Path.GetFileName(exportFile) + " with " + Path.GetFileName(copy) + ":");
            Print(tree.Nodes, "  ", n => { var c = (CategoryForAdd)n.Tag; offered.Add(c); return "offered: " + string.Join(", ", c.FamilyList); });
            Console.WriteLine("import: " + export.Import(db, offered));
            foreach (var lib in new[] { db, export })
            {
                Console.WriteLine(Path.GetFileName(lib.Name) + ":");
                RelationDatabase.FillTree(tree, new List<RelationDatabase> { lib });
                Print(tree.Nodes, "  ", n => string.Join(", ", lib.ObjectTable[(DbCategory)n.Tag].ConvertAll(o => o.Name)));
            }
            dialogs.Stop();
        }

        /// <summary>A room as 010 adds one: the object and its file (a saved document) in one transaction.</summary>
        static void AddRoom(RelationDatabase db, DbCategory category, string name, Application app, string dir)
        {
            string rvt = Path.Combine(dir, name + ".rvt");
            app.NewProjectDocument(Autodesk.Revit.ApplicationServices.UnitSystem.Metric).SaveAs(rvt);
            var room = new DbObject(name, new Bitmap(64, 64), Guid.NewGuid());
            var tr = db.StartTransaction();
            db.ObjectTable.Add(category, room, tr);
            db.ObjectFileTable.Add(room, new FileInfo(rvt), tr);
            db.CommitTransaction(tr);
            Console.WriteLine("added " + name + " (" + new FileInfo(rvt).Length + " bytes) under " + category.Name);
        }

        static void Print(TreeNodeCollection nodes, string indent, Func<TreeNode, string> objects)
        {
            foreach (TreeNode n in nodes)
            {
                Console.WriteLine(indent + n.Text + (n.Tag is DbSubject ? "" : " [" + objects(n) + "]"));
                Print(n.Nodes, indent + "  ", objects);
            }
        }
    }
}

// A caller of 007's family library (nothing in the suite calls it): opens a SQLite and a MariaDB
// library, adds a category and a family with its file, lists the tree, imports the SQLite library
// into the MariaDB one and puts a family type into a new document that it saves. Dialogs are
// answered by the Revit host's DialogDriver. The MariaDB rows it adds are removed at the end.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WeldeRex;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace FamilyLibExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // The folder comes from the first argument, else a temp subfolder, and is deleted
            // first so the SQLite library and the saved files start from nothing.
            string dir = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "FamilyLibExample"));
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            var dialogs = new RevitHost.DialogDriver(new[] { "DlgCompare: btnOK" });
            var app = new Application();

            FamilyLibDatabase local = FamilyLibDatabase.GetSqliteDB(dir, SubjectType.Architecture, "2016");
            FamilyLibDatabase server = FamilyLibDatabase.GetMySqlProjectDb("", "Architecture2016");
            Console.WriteLine("SQLite library " + local.Name + ", MariaDB library " + server.Name);

            var category = new DbCategory("示例门", Guid.Empty);
            // The category goes under the library's first subject, so the library needs at least
            // one.
            local.CategoryTable.Add(local.SubjectTable.AllSubject()[0], category);
            var family = new DbFamily("示例平开门", new Bitmap(64, 64), Guid.NewGuid());
            // Both lengths are type parameters shown in millimetres and the manufacturer is a
            // family parameter; the order values 0 to 2 set their sequence.
            family.ParamDefinitionList = new List<DbParamDefinition> {
                Param("宽度", ParameterType.Length, ParamDefinitionType.TypeParam, 0),
                Param("高度", ParameterType.Length, ParamDefinitionType.TypeParam, 1),
                Param("厂家", ParameterType.Text, ParamDefinitionType.FamilyParam, 2) };
            // There is one column for the type name and one per parameter name; each row is a
            // type, for example M0921 with width 900 and height 2100.
            var types = new DataTable();
            types.Columns.Add("规格名"); types.Columns.Add("宽度"); types.Columns.Add("高度"); types.Columns.Add("厂家");
            types.Rows.Add("M0921", 900, 2100, "鸿业门窗");
            types.Rows.Add("M1021", 1000, 2100, "鸿业门窗");
            // The family, its file, its images (the one bitmap twice), its parameters and its
            // types are written under one transaction and committed together.
            var tr = local.StartTransaction();
            local.FamilyTable.Add(category, family, tr);
            local.FamilyFileTable.Add(family, new FileInfo(FamilyFile(app, dir)), tr);
            local.FamilyImgTable.Add(family, family.Image, family.Image, tr);
            local.FamilyParamTable.Add(family, family.ParamDefinitionList, tr);
            local.TypeTable.Create(family, tr);
            local.TypeTable.Add(types, family, tr);
            local.CommitTransaction(tr);
            Console.WriteLine("added " + family.Name + " (" + string.Join(", ", local.TypeTable[family]) + ") under " + category.Name);

            // The finally block removes the rows added to MariaDB and stops the dialog driver even
            // when the import or the document steps throw.
            try
            {
                var dlg = new DlgCompare(server, local);
                int count = 0;
                // Import runs only when the dialog returns OK; otherwise count stays 0 and the
                // next line reports 0 families.
                if (dlg.ShowDialog() == DialogResult.OK) server.Import(local, dlg.CategoryList, ref count);
                // A count of 1 prints "family", and any other count prints "families".
                Console.WriteLine("imported " + count + " famil" + (count == 1 ? "y" : "ies") + " into " + server.Name);
                var tree = new TreeView();
                var dbs = new List<FamilyLibDatabase> { local, server };
                FamilyLibDatabase.FillTree(tree, dbs, CheckType.All);
                // The loop pairs tree.Nodes[i] with dbs[i], relying on FillTree giving one root
                // node per library in list order.
                for (int i = 0; i < dbs.Count; i++)
                {
                    Console.WriteLine(Path.GetFileName(dbs[i].Name) + ": " + tree.Nodes[i].Text);
                    Print(tree.Nodes[i].Nodes, "  ");
                }
                var found = server.FamilyTable.SearchFamily("平开");
                Console.WriteLine("search 平开 in " + server.Name + ": " + string.Join(", ", found.ConvertAll(f => f.Name)));

                // CreateFamilySymbol changes the new document, so it runs between Start and Commit
                // of a transaction.
                Document doc = app.NewProjectDocument(Autodesk.Revit.ApplicationServices.UnitSystem.Metric);
                var t = new Transaction(doc, "布置族类型");
                t.Start();
                // The family is looked up by name in the server library, and its type M1021 (1000
                // by 2100) is created from it.
                FamilySymbol symbol = server.TypeTable.CreateFamilySymbol(server.FamilyTable[family.Name], "M1021", doc);
                t.Commit();
                Console.WriteLine("document type " + symbol.Family.Name + ":" + symbol.Name);
                foreach (string name in new[] { "宽度", "高度", "厂家", "GUID" })
                    Console.WriteLine("  " + name + " = " + symbol.LookupParameter(name).AsValueString());
                string rvt = Path.Combine(dir, "示例项目.rvt");
                doc.SaveAs(rvt);
                Console.WriteLine("saved " + rvt);
            }
            finally
            {
                // The family is removed first, then the category's parameters, then the category;
                // the local SQLite library stays in the folder.
                server.FamilyTable.Remove(family);
                server.CategoryParamTable.Remove(category);
                server.CategoryTable.Remove(category);
                dialogs.Stop();
            }
        }

        static DbParamDefinition Param(string name, ParameterType type, ParamDefinitionType kind, int order)
        {
            // Every definition goes into the geometry group, and only lengths get a millimetre
            // display unit.
            var pd = new DbParamDefinition(name, type, kind, BuiltInParameterGroup.PG_GEOMETRY);
            if (type == ParameterType.Length) pd.DisplayUnitType = DisplayUnitType.DUT_MILLIMETERS;
            pd.SetOrder(order);
            return pd;
        }

        /// <summary>The family's file: a family document with its width and height and one type.</summary>
        static string FamilyFile(Application app, string dir)
        {
            Document fdoc = app.NewFamilyDocument(null);
            var t = new Transaction(fdoc, "族参数");
            t.Start();
            FamilyManager fm = fdoc.FamilyManager;
            // FamilyManager.Set writes values of the current type, so a type is created before the
            // parameters are set.
            fm.NewType("M0921");
            // Revit stores lengths in feet: 900 / 304.8 is about 2.953 ft, and 2100 mm is about
            // 6.890 ft.
            fm.Set(fm.AddParameter("宽度", BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, false), 900 / 304.8);
            fm.Set(fm.AddParameter("高度", BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, false), 2100 / 304.8);
            t.Commit();
            string file = Path.Combine(dir, "示例平开门.rfa");
            fdoc.SaveAs(file);
            return file;
        }

        static void Print(TreeNodeCollection nodes, string indent)
        {
            // Each level of depth adds two spaces of indent.
            foreach (TreeNode n in nodes)
            {
                Console.WriteLine(indent + n.Text);
                Print(n.Nodes, indent + "  ");
            }
        }
    }
}

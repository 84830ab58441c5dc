/*
 * Tests the family library on SQLite files in a per-test folder and on a MariaDB database.
 * AddFamily writes a two-level category and, in one transaction, a family with its file, images,
 * parameters and three types. Stored reads all of it back into one string, and Expected gives the
 * string it must match. Tests cover name, tag and date searches, export and import through
 * DlgCompare, and creating project types from library rows. xUnit builds a new instance per test,
 * so each test gets its own folder, which Dispose deletes; MariaDB rows are removed in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using WeldeRex;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>007's family libraries: SQLite files in temp folders and the MariaDB library Architecture2016
    /// (Data/WeldeRex.sql); each test removes the MariaDB rows and the folder of files it makes.</summary>
    public class WeldeRexTests : IDisposable
    {
        /// <summary>
        /// TempFile with an empty extension gives a unique path, which is made into this test's
        /// folder.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(TestEnv.TempFile("")).FullName;
        public void Dispose() { Directory.Delete(dir, true); }
        string Temp(string extension) { return Path.Combine(dir, Guid.NewGuid().ToString("N") + extension); }

        /// <summary>
        /// Each call makes a new library at a fresh path in the test folder, for the Architecture
        /// subject and "2016".
        /// </summary>
        FamilyLibDatabase Sqlite() { return FamilyLibDatabase.GetSqliteDB(Temp(""), SubjectType.Architecture, "2016"); }
        static FamilyLibDatabase MariaDb() { return FamilyLibDatabase.GetMySqlProjectDb("", "Architecture2016"); }

        /// <summary>The family file: width and height, the type M0921.</summary>
        string Rfa(bool emptyGuid = false)
        {
            // Builds a real family file whose only type is M0921. Lengths are given in feet: 900
            // mm / 304.8 ≈ 2.953 ft for the width, 2100 mm for the height.
            var doc = new Application().NewFamilyDocument(null);
            var t = new Transaction(doc, "t");
            t.Start();
            var fm = doc.FamilyManager;
            fm.NewType("M0921");
            fm.Set(fm.AddParameter("宽度", BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, false), 900 / 304.8);
            fm.Set(fm.AddParameter("高度", BuiltInParameterGroup.PG_GEOMETRY, ParameterType.Length, false), 2100 / 304.8);
            // With emptyGuid, a text parameter GUID is added holding "", which CreateFamilySymbol
            // must later fill.
            if (emptyGuid) fm.Set(fm.AddParameter("GUID", BuiltInParameterGroup.PG_TEXT, ParameterType.Text, false), "");
            t.Commit();
            var file = Temp(".rfa");
            doc.SaveAs(file);
            return file;
        }

        static DbParamDefinition Param(string name, ParameterType type, ParamDefinitionType kind, int order)
        {
            // Length parameters display in millimetres and the others have no unit. The order
            // drives the sorting in Stored.
            var pd = new DbParamDefinition(name, type, kind, BuiltInParameterGroup.PG_GEOMETRY) { DisplayUnitType = type == ParameterType.Length ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_UNDEFINED };
            pd.SetOrder(order);
            return pd;
        }

        /// <summary>A category with a sub-category (new names) holding a new family with its file, images, parameters and three types.</summary>
        DbFamily AddFamily(FamilyLibDatabase db, out DbCategory[] categories, bool emptyGuid = false, string[] makers = null)
        {
            // An 8-character suffix keeps category and family names unique, so runs against the
            // shared MariaDB do not collide.
            string n = Guid.NewGuid().ToString("N").Substring(0, 8);
            categories = new[] { new DbCategory("门" + n, Guid.Empty), new DbCategory("平开门" + n, Guid.Empty) };
            db.CategoryTable.Add(db.SubjectTable.AllSubject()[0], categories[0]);
            // The second category is nested under the first, which sits under the library's first
            // subject.
            db.CategoryTable.Add(categories[0], categories[1]);
            var family = new DbFamily("单扇门" + n, new Bitmap(40, 30), Guid.NewGuid());
            // Tag1 is what the tag search later matches.
            family.ExData.Tag1 = n + "门 平开";
            family.ParamDefinitionList = new List<DbParamDefinition> { Param("宽度", ParameterType.Length, ParamDefinitionType.TypeParam, 0),
                Param("高度", ParameterType.Length, ParamDefinitionType.TypeParam, 1), Param("厂家", ParameterType.Text, ParamDefinitionType.FamilyParam, 2) };
            var types = new DataTable();
            foreach (var c in new[] { "规格名", "宽度", "高度", "厂家" }) types.Columns.Add(c);
            var widths = new[] { 900, 1000, 1200 };
            // Type names come from the width. For example, 900/100 = 9 becomes "09" and gives
            // "M0921", while 1000 gives "M1021" and 1200 gives "M1221". Without makers every row
            // gets the same maker.
            for (int i = 0; i < 3; i++) types.Rows.Add("M" + (widths[i] / 100).ToString("00") + "21", widths[i], 2100, makers == null ? "鸿业" : makers[i]);
            var tr = db.StartTransaction();
            // The family row comes first, then its file, images and parameter definitions. The
            // type table is created before its rows go in, and everything commits together.
            db.FamilyTable.Add(categories[1], family, tr);
            db.FamilyFileTable.Add(family, new FileInfo(Rfa(emptyGuid)), tr);
            db.FamilyImgTable.Add(family, new Bitmap(64, 48), new Bitmap(32, 32), tr);
            db.FamilyParamTable.Add(family, family.ParamDefinitionList, tr);
            db.TypeTable.Create(family, tr);
            db.TypeTable.Add(types, family, tr);
            db.CommitTransaction(tr);
            return family;
        }

        static void Remove(FamilyLibDatabase db, DbFamily family, DbCategory[] categories)
        {
            // The family is removed first, then each category's parameter rows and the category
            // itself.
            db.FamilyTable.Remove(family);
            foreach (var c in categories)
            {
                db.CategoryParamTable.Remove(c);
                db.CategoryTable.Remove(c);
            }
        }

        /// <summary>The text of the family's file (FamilyFileTable writes it to a file of its own).</summary>
        static string FileText(FamilyLibDatabase db, DbFamily family)
        {
            var file = db.FamilyFileTable[family];
            try { return File.ReadAllText(file.FullName); }
            finally { file.Delete(); }
        }

        /// <summary>The family as the library gives it back: category, name, file, images, parameters, types.</summary>
        static string Stored(FamilyLibDatabase db, DbFamily family)
        {
            var f = db.FamilyTable[family.Guid];
            var category = db.CategoryTable[f.ParentId];
            // The category path is the parent's name plus the family's category. The three sizes
            // are the family's own image (40x30), the large image (64x48) and the 2D image
            // (32x32).
            return string.Join(" | ", db.CategoryTable[category.ParentId].Name + "/" + category.Name, f.Name, FileText(db, f).Contains("M0921"), f.Image.Size,
                db.FamilyImgTable.GetLargeImg(f).Size, db.FamilyImgTable.Get2DImg(f).Size,
                string.Join(",", db.FamilyParamTable[f].OrderBy(p => p.Order).Select(p => p.Name + ":" + (int)p.ParamDefinitionType + ":" + p.ParameterType + ":" + p.DisplayUnitType)),
                string.Join(",", db.TypeTable[f].Select(t => t + "=" + string.Join("/", db.TypeTable[f, t].Params.Select(p => p.Value)))));
        }

        static string Expected(DbFamily family, DbCategory[] categories)
        {
            return categories[0].Name + "/" + categories[1].Name + " | " + family.Name + " | True | {Width=40, Height=30} | {Width=64, Height=48} | {Width=32, Height=32}"
                + " | 宽度:1:Length:DUT_MILLIMETERS,高度:1:Length:DUT_MILLIMETERS,厂家:0:Text:DUT_UNDEFINED | M0921=900/2100/鸿业,M1021=1000/2100/鸿业,M1221=1200/2100/鸿业";
        }

        [Fact]
        public void FamilyAddedToSqliteAndMariaDbComesBackAndIsFoundByName()
        {
            // The same steps run on both back ends, each cleaning up its own rows.
            foreach (var db in new[] { Sqlite(), MariaDb() })
            {
                var family = AddFamily(db, out var categories);
                try
                {
                    Assert.Equal(Expected(family, categories), Stored(db, family));
                    // Dropping the first character makes the key match inside the name, not only
                    // at its start. Adding "x" then matches nothing.
                    string part = family.Name.Substring(1);
                    Assert.Equal(new[] { family.Name }, db.FamilyTable.SearchFamily(part).Select(f => f.Name));
                    Assert.Equal(1, db.FamilyTable.SearchFamilyCount(part));
                    Assert.Equal(new[] { family.Name }, db.FamilyTable.SearchFamily(part, 0, 10).Select(f => f.Name));
                    Assert.Empty(db.FamilyTable.SearchFamily(part + "x"));
                    // one key matches inside the tags; the end day counts whole
                    Assert.Equal(new[] { family.Name }, db.FamilyTable.SearchFamily(new List<string> { family.ExData.Tag1.Substring(0, 8) }).Select(f => f.Name));
                    Assert.Contains(family.Name, db.FamilyTable.SearchFamily(DateTime.Today, DateTime.Today).Select(f => f.Name));
                    // a row that can't be read (one without a date) fails a search, instead of an empty page
                    db.ExecParamCommand("update FamilyTable set Date=null where GUID=@p0", null, family.Guid.ToString());
                    Assert.ThrowsAny<Exception>(() => db.FamilyTable.SearchFamily(part, 0, 10));
                    // The date is written back as text in the "yyyy-MM-dd HH:mm:ss" form.
                    db.ExecParamCommand("update FamilyTable set Date=@p0 where GUID=@p1", null, DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss"), family.Guid.ToString());
                    // a replace without a file leaves no transaction open
                    Assert.ThrowsAny<Exception>(() => db.FamilyFileTable.Replace(family, null));
                    db.CommitTransaction(db.StartTransaction());
                    // a family without an image comes back without one
                    var bare = new DbFamily("无图" + family.Name, null, Guid.NewGuid());
                    var tr = db.StartTransaction();
                    db.FamilyTable.Add(categories[1], bare, tr);
                    db.CommitTransaction(tr);
                    Assert.Null(db.FamilyTable[bare.Guid].Image);
                    db.FamilyTable.Remove(bare);
                }
                finally { Remove(db, family, categories); }
            }
        }

        static string Lamps(string file)
        {
            // Reads the Lamp rows, then the UseFactor rows, into one string.
            using (var db = new SqliteDatabase(file))
                return string.Join(";", new[] { "Lamp", "UseFactor" }.SelectMany(t => db.ExecQuery("select * from " + t).Rows.Cast<DataRow>()).Select(r => string.Join(",", r.ItemArray)));
        }

        [Fact]
        public void ImportCopiesCategoriesFamiliesAndLampTables()
        {
            var source = Sqlite();
            // The source library's lamp tables are filled by plain SQL.
            source.ExecuteCommand("insert into Lamp values (1, '筒灯', 'RCR'); insert into UseFactor values ('70', '50', '20', 1, '1', '0.8')");
            var server = MariaDb();
            var serverFamily = AddFamily(server, out var serverCategories);
            // Three confirmations are scripted: the two exports and the comparison dialog shown
            // directly.
            var driver = TestEnv.Dialogs("DlgCompare: btnOK", "DlgCompare: btnOK", "DlgCompare: btnOK");
            try
            {
                // An empty library: no categories to import, the lamp tables still come along.
                string empty = Temp(".db");
                int count = 0;
                Assert.True(source.Export(empty, ref count));
                Assert.Equal("1,筒灯,RCR;70,50,20,1,1,0.8", Lamps(empty));

                var family = AddFamily(source, out var categories);
                string file = Temp(".db");
                Assert.True(source.Export(file, ref count));
                // The second export reports a count of 1.
                Assert.Equal(1, count);
                var copy = new SqliteDatabase(file);
                var dlg = new DlgCompare(copy, server);
                dlg.ShowDialog();
                // The categories chosen in the dialog drive the import. The copy then holds both
                // its own exported family and the server's family, and its lamp tables match the
                // source's.
                Assert.True(copy.Import(server, dlg.CategoryList, ref count));
                Assert.Equal(Expected(family, categories), Stored(copy, family));
                Assert.Equal(Expected(serverFamily, serverCategories), Stored(copy, serverFamily));
                Assert.Equal(Lamps(source.Name), Lamps(file));
            }
            finally
            {
                driver.Stop();
                Remove(server, serverFamily, serverCategories);
            }
        }

        [Fact]
        public void ImportRenamesANameClashAndReplacesTheFileOfANewerCopy()
        {
            var target = Sqlite();
            var source = Sqlite();
            var family = AddFamily(source, out _);
            var clash = AddFamily(target, out _);
            // The target now holds a family with the source family's name but another GUID.
            clash.Rename(family.Name);
            // The rename dialog answers with the name plus "2" for the incoming family.
            var driver = TestEnv.Dialogs("DlgCompare: btnOK", "DlgReName: txtName=" + family.Name + "2; btnOK", "DlgCompare: btnOK");
            try
            {
                int count = 0;
                var dlg = new DlgCompare(target, source);
                dlg.ShowDialog();
                Assert.True(target.Import(source, dlg.CategoryList, ref count));
                Assert.Equal(family.Name + "2", target.FamilyTable[family.Guid].Name);
                // The incoming family takes the new name, and the family already in the target
                // keeps its name.
                Assert.Equal(family.Name, target.FamilyTable[clash.Guid].Name);

                family = source.FamilyTable[family.Guid];
                // The source copy is made one day newer and given new file content, so the next
                // import replaces the target's file and date.
                family.SetDate(family.Date.AddDays(1));
                source.FamilyTable.Update(family);
                var rfa = Temp(".rfa");
                File.WriteAllText(rfa, "新的族文件");
                source.FamilyFileTable.Replace(family, new FileInfo(rfa));
                dlg = new DlgCompare(target, source);
                dlg.ShowDialog();
                Assert.True(target.Import(source, dlg.CategoryList, ref count));
                Assert.Equal(2, count);
                Assert.Equal("新的族文件", FileText(target, family));
                Assert.Equal(family.Date, target.FamilyTable[family.Guid].Date);
            }
            finally { driver.Stop(); }
        }

        [Fact]
        public void CreateFamilySymbolGivesTheDocumentTypesWithTheDatabaseValues()
        {
            foreach (var db in new[] { Sqlite(), MariaDb() })
            {
                var family = AddFamily(db, out var categories);
                var driver = TestEnv.Dialogs();
                try
                {
                    var doc = new Application().NewProjectDocument(UnitSystem.Metric);
                    var t = new Transaction(doc, "t");
                    t.Start();
                    // M0921 is the family file's own type, the others are made from the library's rows.
                    var symbols = new[] { "M0921", "M1021", "M1221" }.Select(n => db.TypeTable.CreateFamilySymbol(db.FamilyTable[family.Guid], n, doc)).ToList();
                    t.Commit();
                    Assert.Equal(new[] { family.Name + ":M0921:900:2100:鸿业", family.Name + ":M1021:1000:2100:鸿业", family.Name + ":M1221:1200:2100:鸿业" },
                        symbols.Select(s => s.Family.Name + ":" + s.Name + ":" + string.Join(":", new[] { "宽度", "高度", "厂家" }.Select(p => s.LookupParameter(p).AsValueString()))));
                    // Every created type carries the family's GUID in its GUID parameter.
                    Assert.All(symbols, s => Assert.Equal(family.Guid.ToString(), s.LookupParameter("GUID").AsString()));
                    // Three types are created, but the project holds one family of that name.
                    Assert.Single(new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>(), f => f.Name == family.Name);
                }
                finally
                {
                    driver.Stop();
                    Remove(db, family, categories);
                }
            }
        }

        [Fact]
        public void ExportOntoAnEarlierExportThatIsCancelledKeepsTheEarlierFile()
        {
            var source = Sqlite();
            var family = AddFamily(source, out var categories);
            var driver = TestEnv.Dialogs("DlgCompare: btnOK", "DlgCompare: btnCancel");
            try
            {
                string file = Temp(".db");
                int count = 0;
                Assert.True(source.Export(file, ref count));
                // The second export onto the same path is cancelled and returns false. The first
                // file must remain and read back in full.
                Assert.False(source.Export(file, ref count));
                Assert.True(File.Exists(file));
                Assert.Equal(Expected(family, categories), Stored(new SqliteDatabase(file), family));
            }
            finally { driver.Stop(); }
        }

        [Fact]
        public void CreateFamilySymbolStampsAnEmptyGuidAndGivesEachNewTypeItsOwnFamilyValue()
        {
            foreach (var db in new[] { Sqlite(), MariaDb() })
            {
                // The family file has an empty GUID parameter, and each type row has a different
                // maker.
                var family = AddFamily(db, out var categories, true, new[] { "甲", "乙", "丙" });
                var driver = TestEnv.Dialogs();
                try
                {
                    var doc = new Application().NewProjectDocument(UnitSystem.Metric);
                    var t = new Transaction(doc, "t");
                    t.Start();
                    var symbols = new[] { "M0921", "M1021", "M1221" }.Select(n => db.TypeTable.CreateFamilySymbol(db.FamilyTable[family.Guid], n, doc)).ToList();
                    t.Commit();
                    // Each type gets its own row's maker, and the empty GUID is filled with the
                    // family's GUID.
                    Assert.Equal(new[] { "M0921:甲:" + family.Guid, "M1021:乙:" + family.Guid, "M1221:丙:" + family.Guid },
                        symbols.Select(s => s.Name + ":" + s.LookupParameter("厂家")?.AsString() + ":" + s.LookupParameter("GUID").AsString()));
                }
                finally
                {
                    driver.Stop();
                    Remove(db, family, categories);
                }
            }
        }
    }
}

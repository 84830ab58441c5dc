/*
 * Tests the family-library client against a local SQLite copy and the cloud MySQL tables. It
 * covers category, name and favourite-folder queries, loading and placing .rfa families in a
 * document, login, and the priced upload and download through FamilyManage. Dialogs are answered
 * by TestEnv.Dialogs scripts and picks by PickQueue. AtHome points HOME at a temporary folder and
 * captures console output, so a command's messages can be asserted. Cloud users are inserted and
 * deleted with direct SQL by NewUser and RemoveUsers.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EZuData;
using MySql.Data.MySqlClient;
using WelviVio.EZu.Client;
using WelviVio.EZu.Client.BLL.Publish;
using WelviVio.EZu.Client.BLL.SysInfo;
using WelviVio.EZu.Client.DAL;
using WelviVio.EZu.Client.FamilyLib;
using WelviVio.EZu.Tools.Bll;
using WelviVio.LIB;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>004 (云族360): the local library on a copy of Data/HYEZu.db; the cloud on the EZuService stand-in (MariaDB EZu), whose rows each test removes.</summary>
    public class EZuClientTests
    {
        /// <summary>
        /// TempFile("") yields a fresh path, which is then created as a directory.
        /// </summary>
        static string Folder() { var d = TestEnv.TempFile(""); Directory.CreateDirectory(d); return d; }

        /// <summary>单扇门.rfa (doors): the types M0921 and M1021 with their 宽度 in ft; with no types, a typeless family of that name.</summary>
        static string Rfa(string folder, string name = "单扇门", bool types = true)
        {
            var rfa = Path.Combine(folder, name + ".rfa");
            // 宽度 is a type parameter in feet: M0921 is 3 ft and M1021 is 3.5 ft. With types false,
            // the family has no FamilyType, and the batch-load test expects one type named after
            // the family.
            File.WriteAllText(rfa, "<RevitDocument kind='Family'><FamilyManager><FamilyParameter name='宽度' ptype='Length' group='PG_GEOMETRY' storage='Double' instance='false' />"
                + (types ? "<FamilyType name='M0921'><Value parameter='宽度' t='d' v='3' /></FamilyType><FamilyType name='M1021'><Value parameter='宽度' t='d' v='3.5' /></FamilyType>" : "")
                + "</FamilyManager><Element class='Autodesk.Revit.DB.Family' id='1' name='" + name + "' category='OST_Doors'><Data key='Owner' t='b' v='true' /></Element></RevitDocument>");
            return rfa;
        }

        /// <summary>A saved project with level 1F and its plan (active).</summary>
        static Document Project(string folder)
        {
            var file = Path.Combine(folder, "项目.rvt");
            // Level 1F sits at elevation 0. View 2 is a plan on that level and is the active view,
            // which placing instances relies on.
            File.WriteAllText(file, "<RevitDocument kind='Project' activeView='2'><Element class='Autodesk.Revit.DB.Level' id='1' name='1F' category='OST_Levels'><Data key='Elevation' t='d' v='0' /></Element>"
                + "<Element class='Autodesk.Revit.DB.ViewPlan' id='2' name='1F' category='OST_Views' level='1'><Data key='ViewType' t='i' v='1' /></Element></RevitDocument>");
            return new Application().OpenDocumentFile(file);
        }

        /// <summary>
        /// The result is a sorted, comma-joined list of the Name column. A null table gives "", so
        /// tests that must tell null apart assert it directly.
        /// </summary>
        static string Names(DataTable dt) { return dt == null ? "" : string.Join(",", dt.Rows.Cast<DataRow>().Select(r => r["Name"]).OrderBy(n => n)); }

        static string[] Types(Document doc, string family)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Where(s => s.Family.Name == family).Select(s => s.Name).OrderBy(n => n).ToArray();
        }

        /// <summary>Does the action with the working location under HOME=home, its files in place as Ribbon's start puts them, answering the dialogs; what it printed (messages).</summary>
        static string AtHome(string home, Action action, params string[] dialogs)
        {
            var old = Environment.GetEnvironmentVariable("HOME");
            var console = Console.Out;
            var output = new StringWriter();
            Environment.SetEnvironmentVariable("HOME", home);
            // CopyFiles runs after HOME is switched, so the working files land under the temporary
            // home rather than the real one.
            WelviVio.EZu.Tools.InitFunction.CopyFiles(null);
            Console.SetOut(output);
            var driver = TestEnv.Dialogs(dialogs);
            // Whenever the code under test waits for a pick, control passes to the dialog driver
            // with the script's length.
            PickQueue.Waiting = p => driver.ApplyBefore(dialogs.Length);
            try { action(); }
            finally { driver.Stop(); PickQueue.Clear(); PickQueue.Waiting = null; Environment.SetEnvironmentVariable("HOME", old); Console.SetOut(console); console.Write(output); }
            return output.ToString();
        }

        /// <summary>Runs the command as the host does.</summary>
        static string Run(IExternalCommand cmd, Document doc, string home, params string[] dialogs)
        {
            string message = "";
            // The command gets a UI application whose active document is doc. Its message argument
            // is discarded, and the printed output is returned.
            return AtHome(home, () => cmd.Execute(new ExternalCommandData(new UIApplication(doc.Application) { ActiveUIDocument = new UIDocument(doc) }), ref message, new ElementSet()), dialogs);
        }

        static object Sql(string sql, params object[] values)
        {
            // The connection string comes from the [WebService] Connection key of the test data
            // ini.
            using (var cn = new MySqlConnection(IniHelper.GetSetting("WebService", "Connection", TestEnv.Data("HYEZuClient.ini"), "")))
            {
                cn.Open();
                var cmd = new MySqlCommand(sql, cn);
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }

        static string NewUser()
        {
            // The name is "t" plus 12 hex digits, unique per call. The password is stored as
            // SHA2('pw', 256).
            var name = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Sql("INSERT INTO t_User (Name, PWD) VALUES (@0, SHA2('pw', 256))", name);
            return name;
        }

        /// <summary>Removes the users with their families (types, files, downloads) and sessions.</summary>
        static void RemoveUsers(params string[] names)
        {
            // Deletes run child tables first. t_User goes last because every earlier statement
            // finds the user's id through its Name.
            const string user = "(SELECT Id FROM t_User WHERE Name=@0)", families = "(SELECT Id FROM t_Family WHERE UserId=" + user + ")";
            foreach (var name in names)
                foreach (var rows in new[] { "t_Download WHERE UserId=" + user + " OR FamilyId IN " + families, "t_FamilyType WHERE FamilyId IN " + families,
                    "t_File WHERE FamilyId IN " + families, "t_Family WHERE UserId=" + user, "t_Session WHERE UserId=" + user, "t_User WHERE Name=@0" })
                    Sql("DELETE FROM " + rows, name);
        }

        [Fact]
        public void LocalLibraryFindsFamiliesByCategoryAndNameAndKeepsThemInFavouriteFolders()
        {
            var work = Folder();
            // The BLLs use this static path, so it is set before any of them is made. Copying the
            // shipped database keeps the test's inserts out of Data.
            SQLiteLocalPub.DBFile = Path.Combine(work, "HYEZu.db");
            File.Copy(TestEnv.Data("HYEZu.db"), SQLiteLocalPub.DBFile);
            var categories = new T_FamilyCategoryBLL(FamilyDbType.Local, "");
            // Categories 7 (门) and 9 (灯具) both sit under level code TOPL0001.
            categories.Insert(new Hashtable { { "Id", 7 }, { "Name", "门" }, { "LevelCode", "TOPL0001" }, { "Serial", 1 } });
            categories.Insert(new Hashtable { { "Id", 9 }, { "Name", "灯具" }, { "LevelCode", "TOPL0001" }, { "Serial", 2 } });
            var families = new T_FamilyBLL(FamilyDbType.Local, work, "");
            families.Insert(new Hashtable { { "Id", 1 }, { "CategoryId", 7 }, { "Name", "单扇门" } });
            families.Insert(new Hashtable { { "Id", 2 }, { "CategoryId", 9 }, { "Name", "吸顶灯" } });
            Assert.Equal("单扇门", Names(families.SelectByCategoryId(7)));
            Assert.Equal("单扇门", Names(families.SelectByLikeName("单扇")));
            // 吸顶灯 is found by 灯具 although its own name lacks that text, so the search is expected
            // to match the category name as well.
            Assert.Equal("吸顶灯", Names(families.SelectByLikeName("灯具")));
            // No match gives null, not an empty table.
            Assert.Null(families.SelectByLikeName("窗"));

            // New folders 门窗 and 灯 under the root; 门窗 again (taken) is refused and the dialog asks anew: 旧门 under 门窗; 门窗 renamed 常用门.
            var driver = TestEnv.Dialogs("frmFavDir: txtName=门窗; btnOK", "frmFavDir: txtName=灯; btnOK", "frmFavDir: txtName=门窗; btnOK", "frmFavDir: txtName=旧门; btnOK", "frmFavDir: txtName=常用门; btnOK");
            int doors, lamps, old;
            try
            {
                doors = new T_FavCatBLL(FamilyDbType.Local, "").NewFavDir(1);
                lamps = new T_FavCatBLL(FamilyDbType.Local, "").NewFavDir(1);
                old = new T_FavCatBLL(FamilyDbType.Local, "").NewFavDir(doors);
                Assert.True(new T_FavCatBLL(FamilyDbType.Local, "").EditFavDir(doors));
            }
            finally { driver.Stop(); }
            var favourites = new T_FavCatBLL(FamilyDbType.Local, "");
            Assert.Equal("常用门,收藏夹,旧门,灯", Names(favourites.Select()));
            Assert.Equal("TOPL00010002", favourites.GetLevelCodeById(old));

            // The family is added to doors and then to lamps. The asserts below expect it to end
            // up only in lamps.
            families.AddFav(1, doors);
            families.AddFav(1, lamps);
            Assert.Equal("", Names(families.SelectByFavCatId(doors)));
            Assert.Equal("单扇门", Names(families.SelectByFavCatId(lamps)));
            // DeleteById returns a message, or "" on success. The root, a folder with subfolders,
            // and a folder with favourites are refused in that order of checks.
            Assert.Equal("不能删除根收藏夹!", favourites.DeleteById(1));
            Assert.Equal("请先删除子收藏夹!", favourites.DeleteById(doors));
            Assert.Equal("请先删除此收藏夹中所有收藏的族!", favourites.DeleteById(lamps));
            families.DelFav(1);
            // After DelFav removes the family, lamps is empty and can be deleted.
            Assert.Equal("", favourites.DeleteById(lamps));
            Assert.Equal("常用门,收藏夹,旧门", Names(favourites.Select()));
        }

        [Fact]
        public void FamilyAndTypesLoadIntoTheDocumentOnceAndBatchLoadLoadsEachFile()
        {
            var folder = Folder();
            var rfa = Rfa(folder);
            var doc = Project(folder);
            // Create loads the family with just the named type. M1021's 宽度 reads back as 3.5 ft.
            var m1021 = new DbFamilySymbol(new DbFamily(rfa), "M1021").Create(doc);
            Assert.Equal("单扇门", m1021.Family.Name);
            Assert.Equal(3.5, m1021.LookupParameter("宽度").AsDouble());
            // A second Create returns the type already in the document instead of loading it
            // again.
            Assert.Equal(m1021.Id, new DbFamilySymbol(new DbFamily(rfa), "M1021").Create(doc).Id);
            // A type the .rfa does not define gives null.
            Assert.Null(new DbFamilySymbol(new DbFamily(rfa), "M1521").Create(doc));
            Assert.Equal(m1021.Family.Id, new DbFamily(rfa).Load(doc).Id);
            Assert.Equal(new[] { "M1021" }, Types(doc, "单扇门"));
            // Placed along a line of 10 ft (3048 mm) every 1000 mm from 500 mm: the type is activated first.
            PickQueue.EnqueuePoint(XYZ.Zero);
            PickQueue.EnqueuePoint(new XYZ(10, 0, 0));
            AtHome(folder, () => new DbFamilySymbol(new DbFamily(rfa), "M1021").Place(new UIDocument(doc), doc, new UIDocument(doc).Selection, FamilyLayWays.Line),
                "FormDrawLineLayout: txtSpace=1000; txtSpaceToStart=500");
            // 304.8 mm per ft. The line is 10 ft (3048 mm), so instances fall at 500, 1500 and
            // 2500 mm; a fourth at 3500 would pass the end.
            Assert.Equal("500,1500,2500", string.Join(",", new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(i => i.Symbol.Id == m1021.Id).Select(i => Math.Round(((LocationPoint)i.Location).Point.X * 304.8))));
            var other = Project(Folder());
            new DbFamily(rfa).Load(other);
            Assert.Equal(new[] { "M0921", "M1021" }, Types(other, "单扇门"));

            var files = Folder();
            foreach (var name in new[] { "双扇门", "推拉门", "卷帘门" }) Rfa(files, name, false);
            // The form is given the folder of three typeless families. Each must load with one
            // type named after itself.
            Run(new BatchLoad(), doc, folder, "frmBatchLoadFile: txtFolder=" + files + "; btnOK");
            foreach (var name in new[] { "双扇门", "推拉门", "卷帘门" }) Assert.Equal(new[] { name }, Types(doc, name));
        }

        [Fact]
        public void LoginRefusesAWrongPasswordAndSavesTheRightOne()
        {
            var work = Folder();
            File.Copy(TestEnv.Data("HYEZuClient.ini"), Path.Combine(work, "HYEZuClient.ini"));
            var user = NewUser();
            try
            {
                foreach (var (password, ok) in new[] { ("pW", false), ("pw", true) })
                {
                    var driver = TestEnv.Dialogs("frmLogin: txtUserName=" + user + "; txtPassword=" + password + "; btnOK");
                    using (var frm = new frmLogin(LocalHost.GetTicket(), work))
                    {
                        try { frm.ShowDialog(); }
                        finally { driver.Stop(); }
                        Assert.Equal(ok, frm.BLogin);
                        Assert.Equal("", frm.ErrorText);
                        Assert.Equal(ok ? Convert.ToInt32(Sql("SELECT Id FROM t_User WHERE Name=@0", user)) : -1, frm.UserId);
                    }
                    Assert.Equal(ok ? user : "", IniHelper.GetSetting("User", "Name", Path.Combine(work, "HYEZuClient.ini"), null));
                }
            }
            finally { RemoveUsers(user); }
        }

        [Fact]
        public void PricedCloudFamilyIsHandedOutOnlyOncePaidAndADownloadedFileIsNotUploadedAgain()
        {
            var home = Folder();
            var doc = Project(home);
            string seller = NewUser(), buyer = NewUser(), name = "门" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // Each cloud session chooses 云族360, logs in as user, opens 族库/建筑/门, runs the given
            // steps, and closes the main form.
            Func<string, string[], string[]> cloud = (user, then) => new[] { "FrmMain: cobDB=云族360", "frmLogin: txtUserName=" + user + "; txtPassword=pw; btnOK", "FrmMain: tvCat=族库/建筑/门" }.Concat(then).Concat(new[] { "FrmMain: btnCancel" }).ToArray();
            // The upload prices the family at 10 through txtDownloadValue.
            Func<string, string, string> upload = (rfa, family) => "frmUploadFamily: txtRFA=" + rfa + "; txtFamilyName=" + family + "; txtDownloadValue=10; btnOK";
            Func<int> wealth = () => Convert.ToInt32(Sql("SELECT Wealth FROM t_User WHERE Name=@0", buyer));
            try
            {
                Run(new FamilyManage(), doc, home, cloud(seller, new[] { "FrmMain: tsbUploadRfa", upload(Rfa(home), name) }));
                var found = new T_FamilyBLL(FamilyDbType.EZu, home, LocalHost.GetTicket());
                Assert.Contains(name, Names(found.SelectByCategoryId(7)).Split(','));
                Assert.Equal(name, Names(found.SelectByLikeName(name)));
                // The price is read from found.dt after the name search, which returned just this
                // family.
                Assert.Equal(10, Convert.ToInt32(found.dt.Rows[0]["DownloadValue"]));

                var buy = cloud(buyer, new[] { "FrmMain: lvFamily=" + name + "; tsbLoad" });
                // The buyer starts with 0 wealth, so the load is refused with a printed message,
                // nothing is loaded and nothing is charged.
                Assert.Contains("您的财富值不足", Run(new FamilyManage(), doc, home, buy));
                Assert.Empty(Types(doc, name));
                Assert.Equal(0, wealth());
                Sql("UPDATE t_User SET Wealth=25 WHERE Name=@0", buyer);
                // Wealth set to 25, a second identical session loads both types and leaves 25 − 10
                // = 15.
                Run(new FamilyManage(), doc, home, buy);
                Assert.Equal(new[] { "M0921", "M1021" }, Types(doc, name));
                Assert.Equal(15, wealth());

                // The download is kept under HOME/.HYEZu/Local by its file name 单扇门.rfa, not by
                // the cloud family name, and exactly one such file must exist.
                var downloaded = Directory.GetFiles(Path.Combine(home, ".HYEZu", "Local"), "单扇门.rfa", SearchOption.AllDirectories).Single();
                Assert.Contains("所选文件是从EZu360下载，请不要重复上传!", Run(new FamilyManage(), doc, home, cloud(buyer, new[] { "FrmMain: tsbUploadRfa", upload(downloaded, name + "再") })));
                // A null scalar means no family row was created for the second upload.
                Assert.Null(Sql("SELECT Id FROM t_Family WHERE Name=@0", name + "再"));
            }
            finally { RemoveUsers(seller, buyer); }
        }
    }
}

/*
 * Tests the standard-room library on two back ends: a temporary copy of the installed SQLite
 * library and a MariaDB database. AddRoom puts a category under the first subject, then adds a
 * room object and its file in one transaction. Paths and Node read these back through the tree
 * built by StandardRoomCategory.GetTree. Rows counts the records in the three tables, and Remove
 * deletes them in finally blocks so the server is left without test rows. Dialogs are answered
 * from scripted entries by the host's driver, and each driver is stopped in a finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LevelDatabase;
using PrisaLin;
using Xunit;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace WelviVio.Tests
{
    /// <summary>014's library and 010's standard rooms on a copy of the local library and on StandardRoom2016 in MariaDB (Data/StandardRoom.sql); rows made are removed.</summary>
    public class LevelDatabaseTests
    {
        static RelationDatabase Library(string kind)
        {
            // Any other kind gets a fresh copy of the installed file, so tests never write to the
            // shipped library.
            if (kind == "MariaDB") return RelationDatabase.GetMySqlDb(new ConnectData("127.0.0.1", "root", ""), "StandardRoom2016");
            var file = TestEnv.TempFile(".db");
            File.Copy(Path.Combine(TestEnv.Root, "FamilyLib", "StandardRoom2016.db"), file);
            return new SqliteDatabase(file);
        }

        static List<string> Paths(RelationDatabase db)
        {
            var paths = new List<string>();
            // Walk records every node's full path depth first, with backslashes turned into
            // slashes so asserts can use "a/b/c".
            void Walk(TreeNodeCollection nodes) { foreach (TreeNode n in nodes) { paths.Add(n.FullPath.Replace('\\', '/')); Walk(n.Nodes); } }
            Walk(StandardRoomCategory.GetTree(db).Nodes);
            return paths;
        }

        static TreeNode Node(RelationDatabase db, string path)
        {
            var tree = StandardRoomCategory.GetTree(db);
            // The first path segment is not compared; the walk simply starts at the first
            // top-level node. Each later segment must match exactly one child, or Single throws.
            return path.Split('/').Skip(1).Aggregate(tree.Nodes[0], (n, name) => n.Nodes.Cast<TreeNode>().Single(c => c.Text == name));
        }

        /// <summary>A category under the subject and in it a room whose file is a small project file, added as DlgMain adds them.</summary>
        static (DbCategory, DbStandardRoom) AddRoom(RelationDatabase db, string category, string room)
        {
            var file = TestEnv.TempFile(".rvt");
            File.WriteAllText(file, "<RevitDocument kind='Project' />");
            var c = new StandardRoomCategory(category).Category;
            var r = new DbStandardRoom(room, file);
            // Only the category is added outside the transaction. The room's object row and file
            // row are committed together.
            db.CategoryTable.Add(db.SubjectTable.AllSubject()[0], c);
            var tr = db.StartTransaction();
            db.ObjectTable.Add(c, r.DbObject, tr);
            db.ObjectFileTable.Add(r.DbObject, r.File, tr);
            db.CommitTransaction(tr);
            return (c, r);
        }

        static readonly string[] Tables = { "ObjectFileTable where ObjectGUID", "ObjectTable where GUID", "CategoryTable where GUID" };

        /// <summary>The rows of the object and the category in the three tables.</summary>
        static int Rows(RelationDatabase db, DbCategory c, DbObject o)
        {
            var ids = new[] { o.Guid, o.Guid, c.Guid };
            // The three counts are summed, so 3 means one row in each table and 0 means all are
            // gone.
            return Enumerable.Range(0, 3).Sum(i => System.Convert.ToInt32(db.ExecParamQuery("select count(*) from " + Tables[i] + "=@p0", ids[i].ToString()).Rows[0][0]));
        }

        static void Remove(RelationDatabase db, DbCategory c, params DbObject[] objects)
        {
            // For each object the file row is deleted before the object row, and the category goes
            // last.
            foreach (var o in objects)
                for (int i = 0; i < 2; i++) db.ExecuteParamCommand("delete from " + Tables[i] + "=@p0", null, o.Guid.ToString());
            db.ExecuteParamCommand("delete from " + Tables[2] + "=@p0", null, c.Guid.ToString());
        }

        static string FileText(DbObject o)
        {
            // GetObjectFile writes the stored content out to a file, which is deleted once it has
            // been read.
            var file = o.GetObjectFile("rvt");
            try { return File.ReadAllText(file.FullName); }
            finally { file.Delete(); }
        }

        [Theory]
        [InlineData("SQLite")]
        [InlineData("MariaDB")]
        public void RoomWithItsFileIsFoundInTheTreeRenamedAndRemoved(string kind)
        {
            using (var db = Library(kind))
            {
                var (category, room) = AddRoom(db, "测试类别", "测试房间");
                try
                {
                    // The tree node's Tag holds the room, so reading the file back proves the tree
                    // and the file table agree.
                    var found = (DbStandardRoom)Node(db, "标准房间/测试类别/测试房间").Tag;
                    Assert.Equal(File.ReadAllText(room.File.FullName), FileText(found.DbObject));

                    Assert.Equal(3, Rows(db, category, room.DbObject));
                    // a replace without a file leaves no transaction open
                    Assert.ThrowsAny<System.Exception>(() => db.ObjectFileTable.Replace(room.DbObject, null));
                    // Starting and committing a fresh transaction right after the failed replace
                    // shows that the connection accepts a new one.
                    db.CommitTransaction(db.StartTransaction());
                    // a search that ends today finds the room added today
                    var today = System.DateTime.Today;
                    // The date-range SearchFamily is reached through the concrete table class, so
                    // the table is cast to the SQLite type first and to the MySQL type when that
                    // cast gives null.
                    Assert.Contains("测试房间", ((db.ObjectTable as SqliteObjectTable)?.SearchFamily(today, today) ?? ((MySqlObjectTable)db.ObjectTable).SearchFamily(today, today)).Select(o => o.Name));
                    // a row that can't be read (here one without a date) fails a search, instead of being left out of its page
                    db.ExecuteParamCommand("update ObjectTable set Date=null where GUID=@p0", null, room.DbObject.Guid.ToString());
                    Assert.ThrowsAny<System.Exception>(() => (db.ObjectTable as SqliteObjectTable)?.SearchFamily("测试房间", 0, 10) ?? ((MySqlObjectTable)db.ObjectTable).SearchFamily("测试房间", 0, 10));
                    // The date is restored so the rename and the later removals work on a readable
                    // row.
                    db.ExecuteParamCommand("update ObjectTable set Date=@p0 where GUID=@p1", null, today, room.DbObject.Guid.ToString());
                    Assert.True(found.DbObject.Rename("测试客房"));
                    category.Name = "测试套房";
                    Assert.True(db.CategoryTable.Update(category));
                    // Both renames show up in a rebuilt tree, under the new category and room
                    // names.
                    Assert.Contains("标准房间/测试套房/测试客房", Paths(db));

                    var tr = db.StartTransaction();
                    // The file row is removed before the object row in one transaction, and the
                    // category is removed afterwards on its own.
                    Assert.True(db.ObjectFileTable.Remove(found.DbObject, tr));
                    Assert.True(db.ObjectTable.Remove(found.DbObject, tr));
                    db.CommitTransaction(tr);
                    Assert.True(db.CategoryTable.Remove(category));
                    Assert.DoesNotContain(Paths(db), p => p.Contains("测试"));
                    Assert.Equal(0, Rows(db, category, room.DbObject));
                }
                finally { Remove(db, category, room.DbObject); }
            }
        }

        [Fact]
        public void ExportCopiesTheServerLibraryIntoALocalFileUnlessCancelled()
        {
            using (var server = Library("MariaDB"))
            {
                var (category, room) = AddRoom(server, "测试类别", "测试房间");
                var target = TestEnv.TempFile(".db");
                try
                {
                    // cancelled, the new file is deleted
                    foreach (var (answer, copied) in new[] { ("btnCancel", false), ("btnOK", true) })
                    {
                        var driver = TestEnv.Dialogs("DlgCompare: " + answer);
                        try { Assert.Equal(copied, server.Export(target)); }
                        finally { driver.Stop(); }
                        Assert.Equal(copied, File.Exists(target));
                    }
                    // The exported file is opened as a local library and must hold the same GUID,
                    // all three rows and the same file content.
                    using (var local = new SqliteDatabase(target))
                    {
                        var found = (DbStandardRoom)Node(local, "标准房间/测试类别/测试房间").Tag;
                        Assert.Equal(room.DbObject.Guid, found.DbObject.Guid);
                        Assert.Equal(3, Rows(local, category, room.DbObject));
                        Assert.Equal(File.ReadAllText(room.File.FullName), FileText(found.DbObject));
                    }
                }
                finally { Remove(server, category, room.DbObject); }
            }
        }

        [Fact]
        public void ExportOntoAnEarlierExportThatIsCancelledKeepsTheEarlierFile()
        {
            using (var server = Library("MariaDB"))
            {
                var (category, room) = AddRoom(server, "测试类别", "测试房间");
                var target = TestEnv.TempFile(".db");
                try
                {
                    // Here a confirmed export comes first and a cancelled one follows onto the
                    // same path. The first file must survive and still show the room.
                    foreach (var (answer, copied) in new[] { ("btnOK", true), ("btnCancel", false) })
                    {
                        var driver = TestEnv.Dialogs("DlgCompare: " + answer);
                        try { Assert.Equal(copied, server.Export(target)); }
                        finally { driver.Stop(); }
                    }
                    Assert.True(File.Exists(target));
                    using (var local = new SqliteDatabase(target))
                        Assert.Equal(room.DbObject.Guid, ((DbStandardRoom)Node(local, "标准房间/测试类别/测试房间").Tag).DbObject.Guid);
                }
                finally { Remove(server, category, room.DbObject); }
            }
        }

        [Fact]
        public void RoomWithoutAPictureIsFoundAndARoomAddedAfterASearchIsKept()
        {
            // The file is copied by hand because it is reopened after disposal, to see which rows
            // were persisted.
            var file = TestEnv.TempFile(".db");
            File.Copy(Path.Combine(TestEnv.Root, "FamilyLib", "StandardRoom2016.db"), file);
            using (var db = new SqliteDatabase(file))
            {
                var (category, room) = AddRoom(db, "测试类别", "测试房间");
                // The second constructor argument is null, so this object has no picture, and it
                // is given no file.
                var bare = new DbObject("无图房间", null, System.Guid.NewGuid());
                var tr = db.StartTransaction();
                db.ObjectTable.Add(category, bare, tr);
                db.CommitTransaction(tr);
                Assert.Equal("无图房间", db.ObjectTable[bare.Guid]?.Name);
                // The search "房间" matches both rooms. Names are sorted ordinally because the
                // search's own order is not asserted.
                Assert.Equal(new[] { "无图房间", "测试房间" }, db.ObjectTable.SearchFamily("房间").Select(o => o.Name).OrderBy(n => n, System.StringComparer.Ordinal));
                // A room added after a search must still be on disk when the file is reopened.
                AddRoom(db, "测试类别2", "搜索后房间");
            }
            using (var db = new SqliteDatabase(file))
                Assert.Contains("标准房间/测试类别2/搜索后房间", Paths(db));
        }

        [Fact]
        public void CommandAddsTheSavedProjectAsARoomThatOpensAgain()
        {
            var app = new Application();
            // The active document is a new project that has never been saved.
            var ui = new UIApplication(app) { ActiveUIDocument = new UIDocument(app.NewProjectDocument((string)null)) };
            string message = "";
            // an unsaved project is refused with a message
            var driver = TestEnv.Dialogs("MessageBox: =OK");
            try { Assert.Equal(Result.Failed, new CmdStandardRoom().Execute(new ExternalCommandData(ui), ref message, new ElementSet())); }
            finally { driver.Stop(); }
            // A Remaining of 0 shows the message box entry was used.
            Assert.Equal(0, driver.Remaining);

            // saved, it is added under a new category (named by its title) and opened from the library
            var file = TestEnv.TempFile(".rvt");
            var doc = ui.ActiveUIDocument.Document;
            doc.SaveAs(file);
            // The script adds a category under the root, adds a room with an empty name field,
            // opens it, then closes the dialog. The room path takes the document title, as the
            // later assertion checks.
            driver = TestEnv.Dialogs("DlgMain: tvRoom=标准房间; txtName=测试类别; btnAddCategory", "DlgMain: tvRoom=标准房间/测试类别; txtName=; btnAddRoom",
                "DlgMain: tvRoom=标准房间/测试类别/" + doc.Title + "; btnOpen", "DlgMain: btnClose");
            List<string> paths;
            try { Assert.Equal(Result.Succeeded, new CmdStandardRoom().Execute(new ExternalCommandData(ui), ref message, new ElementSet())); }
            finally
            {
                driver.Stop();
                // The command used the installed library, so paths are captured first and then the
                // test category and its objects are deleted.
                using (var db = RelationDatabase.GetSqliteDB("StandardRoom2016.db", "2016"))
                {
                    paths = Paths(db);
                    var category = db.CategoryTable["测试类别"];
                    if (category != null) Remove(db, category, db.ObjectTable[category].ToArray());
                }
            }
            Assert.Equal(0, driver.Remaining);
            Assert.Contains("标准房间/测试类别/" + doc.Title, paths);
            var opened = ui.ActiveUIDocument.Document;
            Assert.Equal(doc.Title, opened.Title);
            // The opened document has the same content as the saved file but a different path, so
            // that copy is deleted.
            Assert.NotEqual(file, opened.PathName);
            Assert.Equal(File.ReadAllText(file), File.ReadAllText(opened.PathName));
            File.Delete(opened.PathName);
        }
    }
}

/*
 * Integration tests for the DBService data layer on BimServerDB.Default. The project tests write
 * projects with walls, openings, slabs, edge loops and removal records, count them with raw
 * COUNT(*) queries, call RemoveFromDb, and expect every count to reach zero. Each such test keeps
 * a list of (table-and-condition, parameter values) pairs, which serves both for counting and for
 * the DELETEs in its finally block. The remaining tests drive the login, inbox and role dialogs
 * through TestEnv.Dialogs scripts, against users created with NewUser.
 */
using System;
using System.IO;
using System.Linq;
using DialogResult = System.Windows.Forms.DialogResult;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using DBService;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>002 on LorneRo (Data/DBService.sql, Data/Config.xml); each test removes the rows it makes.</summary>
    public class DBServiceTests
    {
        /// <summary>Runs sql with its values as the parameters @p0, @p1, ...</summary>
        static object Run(string sql, object[] values, bool scalar)
        {
            // The shared default database is opened for each call and closed in finally, even when
            // the command throws. Parameter i is named @p{i}, so the SQL must refer to its values
            // as @p0, @p1 and so on, in array order.
            var db = BimServerDB.Default;
            db.Open();
            try
            {
                var cmd = db.Connection.CreateCommand();
                cmd.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                {
                    var p = cmd.CreateParameter();
                    p.ParameterName = "@p" + i;
                    p.Value = values[i];
                    cmd.Parameters.Add(p);
                }
                // A scalar result serves COUNT(*) queries; otherwise ExecuteNonQuery's
                // affected-row count comes back boxed.
                return scalar ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
            }
            finally { db.Close(); }
        }

        /// <summary>
        /// Convert.ToInt32 accepts whatever integer type the provider returns for COUNT(*).
        /// </summary>
        static int Count(string sql, params object[] values) { return Convert.ToInt32(Run(sql, values, true)); }

        static void Sql(string sql, params object[] values) { Run(sql, values, false); }

        static DbUser NewUser()
        {
            // The name is "t" plus 32 hex digits, so repeated or parallel runs never collide with
            // each other or with existing users.
            var user = new DbUser("t" + Guid.NewGuid().ToString("N"), DbUser.ToMd5("pw"), DbUserStatus.Registered);
            user.AddToDb(BimServerDB.Default);
            return user;
        }

        [Fact]
        public void ProjectFoundByTheDocumentPathIsDeletedWithItsElementRows()
        {
            var path = TestEnv.TempFile(".rvt");
            File.WriteAllText(path, "<RevitDocument kind='Project'></RevitDocument>");
            var doc = new Application().OpenDocumentFile(path);
            var project = new DbProject("测试项目", "", path, "", "");
            project.AddToDb(BimServerDB.Default);
            int p = project.Id;
            // The list is built before try so that finally can delete by it even if an insert
            // fails partway. Rows whose ids are only known later are appended inside the try.
            var rows = new[] { "tbproject WHERE Id=@p0", "tbwall WHERE ProjectId=@p0", "tbopening WHERE ProjectId=@p0", "tbelementforremove WHERE ProjectId=@p0" }
                .Select(r => (r, new object[] { p })).ToList();
            try
            {
                var wall = new DbWall(p, 1, 2, XYZ.Zero, new XYZ(10, 0, 0), 0, 0.6, 10);
                wall.AddToDb(project.Database);
                var opening = new DbOpening(p, DbEdgeLoop.CreatetRectLoop(XYZ.Zero, 2, 3), 1, 2, OpeningType.Rst);
                wall.AddOpening(opening);
                new DbElementForRemove(p, 3, 4).AddToDb(project.Database);
                var edges = opening.EdgeLoop.Select(e => (object)e.Id).ToArray();
                rows.Add(("tbopeningofwall WHERE WallId=@p0", new object[] { wall.Id }));
                rows.Add(("tbedgeloop WHERE LoopId=@p0", new object[] { opening.EdgeLoop.Id }));
                // Edge ids become one placeholder each. For a four-edge loop the condition reads
                // "Id IN (@p0,@p1,@p2,@p3)", with the ids as values in the same order.
                rows.Add(("tbedge WHERE Id IN (" + string.Join(",", edges.Select((e, i) => "@p" + i)) + ")", edges));
                // The expected 13 is tbproject 1, tbwall 1, tbopening 1, tbelementforremove 1 and
                // tbopeningofwall 1, plus 4 tbedgeloop rows and 4 tbedge rows for the rectangular
                // loop.
                Assert.Equal(13, rows.Sum(r => Count("SELECT COUNT(*) FROM " + r.Item1, r.Item2)));

                // The project must be found from the opened document alone, which matches it by
                // the .rvt path given to DbProject above.
                var found = DbProject.GetProjectByCurrentDoc(doc);
                Assert.Equal(p, found.Id);
                found.RemoveFromDb();
                // Zero means RemoveFromDb also deleted the wall, opening, link, loop, edge and
                // removal rows, not only tbproject.
                Assert.Equal(0, rows.Sum(r => Count("SELECT COUNT(*) FROM " + r.Item1, r.Item2)));
            }
            finally { foreach (var r in rows) Sql("DELETE FROM " + r.Item1, r.Item2); }
        }

        /// <summary>Rows given as "table WHERE ..." with their values, counted together.</summary>
        static int CountRows(System.Collections.Generic.IEnumerable<(string, object[])> rows)
        {
            // Same summation as in the first test. Each pair becomes one SELECT COUNT(*) with its
            // own parameters.
            return rows.Sum(r => Count("SELECT COUNT(*) FROM " + r.Item1, r.Item2));
        }

        static (string, object[]) EdgeRows(DbEdgeLoop loop)
        {
            var edges = loop.Select(e => (object)e.Id).ToArray();
            // Same placeholder scheme as above: one @p{i} per edge id of the given loop.
            return ("tbedge WHERE Id IN (" + string.Join(",", edges.Select((e, i) => "@p" + i)) + ")", edges);
        }

        [Fact]
        public void RemovedProjectTakesItsSlabsWithTheirEdgeLoops()
        {
            var project = new DbProject("测试项目", "", TestEnv.TempFile(".rvt"), "", "");
            project.AddToDb(BimServerDB.Default);
            int p = project.Id;
            // The tbslab condition counts both slabs, the one added through AddToDb and the raw
            // row inserted below.
            var rows = new[] { "tbproject WHERE Id=@p0", "tbslab WHERE ProjectId=@p0" }.Select(r => (r, new object[] { p })).ToList();
            try
            {
                var slab = new DbSlab(p, 1, 2, 0.2, DbEdgeLoop.CreatetRectLoop(XYZ.Zero, 2, 3), new System.Collections.Generic.List<DbOpening>());
                slab.AddToDb(project.Database);
                // A slab stored without an edge loop, as AddToDb stored slabs before it saved their loop.
                Sql("INSERT INTO tbslab (ProjectId,RacId,RstId,Thick) VALUES (@p0,3,4,0.2)", p);
                rows.Add(("tbedgeloopofslab WHERE SlabId=@p0", new object[] { slab.Id }));
                rows.Add(("tbedgeloop WHERE LoopId=@p0", new object[] { slab.EdgeLoop.Id }));
                rows.Add(EdgeRows(slab.EdgeLoop));
                // 12 is tbproject 1, tbslab 2 and tbedgeloopofslab 1, plus 4 tbedgeloop rows and 4
                // tbedge rows.
                Assert.Equal(12, CountRows(rows));
                // The slab with a loop is expected first with its 4 edges. The raw row has no
                // loop, and a null EdgeLoop counts as 0 here rather than being dereferenced.
                Assert.Equal(new[] { 4, 0 }, project.SlabToModify().Select(s => s.EdgeLoop?.Count ?? 0));

                // The loop-less slab must also be deleted with the project, even though it has no
                // loop rows to follow.
                project.RemoveFromDb();
                Assert.Equal(0, CountRows(rows));
            }
            finally { foreach (var r in rows) Sql("DELETE FROM " + r.Item1, r.Item2); }
        }

        [Fact]
        public void ProjectOpeningsReadBackWithTheirLoopAndGoWithTheProject()
        {
            var project = new DbProject("测试项目", "", TestEnv.TempFile(".rvt"), "", "");
            project.AddToDb(BimServerDB.Default);
            int p = project.Id;
            var rows = new[] { "tbproject WHERE Id=@p0", "tbwall WHERE ProjectId=@p0", "tbopening WHERE ProjectId=@p0" }.Select(r => (r, new object[] { p })).ToList();
            try
            {
                var wall = new DbWall(p, 1, 2, XYZ.Zero, new XYZ(10, 0, 0), 0, 0.6, 10);
                wall.AddToDb(project.Database);
                var inWall = new DbOpening(p, DbEdgeLoop.CreatetRectLoop(XYZ.Zero, 2, 3), 1, 2, OpeningType.Rst);
                wall.AddOpening(inWall);
                // An opening of the project in no wall or slab.
                var free = new DbOpening(p, DbEdgeLoop.CreateCircleLoop(new XYZ(20, 0, 0), 2), 5, 6, OpeningType.Rme);
                free.AddToDb(project.Database);
                rows.Add(("tbopeningofwall WHERE WallId=@p0", new object[] { wall.Id }));
                // Both openings' loops are counted under one condition, with @p0 and @p1 bound to
                // the two loop ids.
                rows.Add(("tbedgeloop WHERE LoopId IN (@p0,@p1)", new object[] { inWall.EdgeLoop.Id, free.EdgeLoop.Id }));
                rows.Add(EdgeRows(inWall.EdgeLoop));
                rows.Add(EdgeRows(free.EdgeLoop));
                // 17 is tbproject 1, tbwall 1, tbopening 2 and tbopeningofwall 1, with 6
                // tbedgeloop and 6 tbedge rows. Those 6 are the rectangle's 4 plus the 2 that the
                // total implies for the circle.
                Assert.Equal(17, CountRows(rows));
                // Read back, the wall carries only its own opening; the free one is not attached.
                // That opening's loop must return with its 4 edges.
                Assert.Equal(4, project.WallToModify().Single().OpeningList.Single().EdgeLoop.Count);

                project.RemoveFromDb();
                Assert.Equal(0, CountRows(rows));
            }
            finally { foreach (var r in rows) Sql("DELETE FROM " + r.Item1, r.Item2); }
        }

        [Fact]
        public void LoginRefusesAWrongPassword()
        {
            // The password check must be case-sensitive. "Admin" ends in Cancel through the
            // script's second entry, while "admin" is accepted and OK closes the dialog.
            foreach (var (password, result) in new[] { ("Admin", DialogResult.Cancel), ("admin", DialogResult.OK) })
            {
                var driver = TestEnv.Dialogs("DlgLogin: tbName=admin; tbPassword=" + password + "; btnOK", "DlgLogin: =Cancel");
                using (var dlg = new DlgLogin())
                {
                    try { Assert.Equal(result, dlg.ShowDialog()); }
                    finally { driver.Stop(); }
                    // User is expected only after a successful login; a refused one leaves it
                    // null.
                    Assert.Equal(result == DialogResult.OK ? "admin" : null, dlg.User?.Name);
                }
            }
        }

        [Fact]
        public void UserRightsComeFromTheRolesGivenToTheUser()
        {
            var user = NewUser();
            try
            {
                Assert.Empty(user.GetRightList());
                var roles = DbRole.GetAllRoles(BimServerDB.Default, "PM");
                user.SetRoles(roles.Where(r => r.Name == "设计师").ToList(), "PM");
                // The 设计师 role alone must grant exactly one right, 加入项目.
                Assert.Equal(new[] { "加入项目" }, user.GetRightList().Select(r => r.Name));
                user.SetRoles(roles, "PM");
                // Both sides are sorted names. Rights shared by several roles must therefore
                // appear only once, or the sequences differ in length.
                Assert.Equal(DbRight.GetAllRights(BimServerDB.Default, "PM").Select(r => r.Name).OrderBy(n => n), user.GetRightList().Select(r => r.Name).OrderBy(n => n));
            }
            finally { user.RemoveFromDb(); }
        }

        [Fact]
        public void MessageOpenedInTheInboxIsMarkedRead()
        {
            var user = NewUser();
            try
            {
                DbUser.GetUser("admin", BimServerDB.Default).SendMessage(user, "请加入项目");
                Assert.Equal(1, user.NewMessageCount);
                // The script selects the first message in lbMessages and closes with Cancel.
                // Selecting it alone must mark it read.
                var driver = TestEnv.Dialogs("DlgMessageBox: lbMessages=#0; btnCancel");
                try { new DlgMessageBox(user).ShowDialog(); }
                finally { driver.Stop(); }
                Assert.Equal(0, user.NewMessageCount);
                Assert.Equal(ReadStatus.Readed, user.GetMessages().Single().Status);
            }
            finally
            {
                // Messages are stored by the receiver's name, so they are deleted by user.Name
                // before the user row itself.
                Sql("DELETE FROM tbUserMessage WHERE ReceiverUid=@p0", user.Name);
                user.RemoveFromDb();
            }
        }
    }
}

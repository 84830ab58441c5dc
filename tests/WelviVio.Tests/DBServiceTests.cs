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
                return scalar ? cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
            }
            finally { db.Close(); }
        }

        static int Count(string sql, params object[] values) { return Convert.ToInt32(Run(sql, values, true)); }

        static void Sql(string sql, params object[] values) { Run(sql, values, false); }

        static DbUser NewUser()
        {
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
                rows.Add(("tbedge WHERE Id IN (" + string.Join(",", edges.Select((e, i) => "@p" + i)) + ")", edges));
                Assert.Equal(13, rows.Sum(r => Count("SELECT COUNT(*) FROM " + r.Item1, r.Item2)));

                var found = DbProject.GetProjectByCurrentDoc(doc);
                Assert.Equal(p, found.Id);
                found.RemoveFromDb();
                Assert.Equal(0, rows.Sum(r => Count("SELECT COUNT(*) FROM " + r.Item1, r.Item2)));
            }
            finally { foreach (var r in rows) Sql("DELETE FROM " + r.Item1, r.Item2); }
        }

        [Fact]
        public void LoginRefusesAWrongPassword()
        {
            foreach (var (password, result) in new[] { ("Admin", DialogResult.Cancel), ("admin", DialogResult.OK) })
            {
                var driver = TestEnv.Dialogs("DlgLogin: tbName=admin; tbPassword=" + password + "; btnOK", "DlgLogin: =Cancel");
                using (var dlg = new DlgLogin())
                {
                    try { Assert.Equal(result, dlg.ShowDialog()); }
                    finally { driver.Stop(); }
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
                Assert.Equal(new[] { "加入项目" }, user.GetRightList().Select(r => r.Name));
                user.SetRoles(roles, "PM");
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
                var driver = TestEnv.Dialogs("DlgMessageBox: lbMessages=#0; btnCancel");
                try { new DlgMessageBox(user).ShowDialog(); }
                finally { driver.Stop(); }
                Assert.Equal(0, user.NewMessageCount);
                Assert.Equal(ReadStatus.Readed, user.GetMessages().Single().Status);
            }
            finally
            {
                Sql("DELETE FROM tbUserMessage WHERE ReceiverUid=@p0", user.Name);
                user.RemoveFromDb();
            }
        }
    }
}

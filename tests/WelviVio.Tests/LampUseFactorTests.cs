/*
 * Tests the lamp utilization-factor store. Each test builds a fresh SQLite file through Db, which
 * points the static UtilizationFactor settings at it and writes the lamps with SaveLampTableData.
 * The tests then read factors back, copy one database onto another, edit the lamp list, and drive
 * the table dialog. Because ConnStr is static and shared, Rows and the inline queries set it again
 * before each query. Test parallelization is turned off for the assembly, so tests never race on
 * it.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using LampUseFactorManager;
using Xunit;

namespace WelviVio.Tests
{
    public class LampUseFactorTests
    {
        /// <summary>A new SQLite file holding the given lamps, written by SaveLampTableData.</summary>
        static string Db(params DataListLamp[] lamps)
        {
            // SaveLampTableData gets no connection argument, so the static database type and
            // connection string must be set before it runs. The returned string is what later
            // calls pass as their connection.
            UtilizationFactor.DatabaseType = DatabaseType.Local;
            UtilizationFactor.ConnStr = "Data Source=" + TestEnv.TempFile(".db");
            var lb = new ListBox();
            lb.Items.AddRange(lamps);
            // The ListBox items are the lamps to write. The empty list means there are no deleted
            // lamps to remove.
            Assert.True(DataPublicMethod.SaveLampTableData(lb, new List<DataListLamp>()));
            return UtilizationFactor.ConnStr;
        }

        static DataListLamp Lamp(int id, string name, params string[] rcrValue)
        {
            // Each rcrValue is "RCR=factor". For example, "1=0.8" gives RCR "1" and factor "0.8",
            // both under reflectances 70/50/20.
            var list = rcrValue.Select(s => new DataUtilizationStruct(new DataGroup("70", "50", "20"), s.Split('=')[0], s.Split('=')[1])).ToList();
            return new DataListLamp(id, name, "RCR", list, EditType.Add, null);
        }

        static string Rows(string conn, string sql)
        {
            UtilizationFactor.ConnStr = conn;
            // SqlLiteDatabase runs after ConnStr is set, so Database.ExecQuery reads the given
            // file. Rows are joined with ";" and fields with ",".
            SqLiteHelper.SqlLiteDatabase();
            return string.Join(";", Database.ExecQuery(sql).Rows.Cast<DataRow>().Select(r => string.Join(",", r.ItemArray)));
        }

        [Fact]
        public void FactorListKeepsEachReflectanceInItsField()
        {
            var conn = Db(Lamp(4, "筒灯", "1=0.8"));
            int id = UtilizationFactor.GetEidByLampName(DatabaseType.Local, conn, "筒灯");
            var f = UtilizationFactor.GetFactorList(DatabaseType.Local, conn, ref id).Single();
            // The three group strings land in ceiling, wall and group reflectance, and the pair
            // "1=0.8" lands in RCR and value.
            Assert.Equal(new[] { "70", "50", "20", "1", "0.8" }, new[] { f.CeiRef, f.WallRef, f.GroupRef, f.Rcr_ri, f.Value });
            Assert.Equal("RCR", UtilizationFactor.GetRcr_Ri(DatabaseType.Local, conn, ref id));
            Assert.Equal(-1, UtilizationFactor.GetEidByLampName(DatabaseType.Local, conn, "无"));
            // a result the table can't hold (a column named twice) is a failure, null to the callers, not an empty table
            UtilizationFactor.ConnStr = conn;
            SqLiteHelper.SqlLiteDatabase();
            Assert.Null(Database.ExecQuery("select ID, ID from Lamp"));
        }

        [Fact]
        public void DataDownloadServerReplacesTheTargetTables()
        {
            var source = Db(Lamp(1, "A", "1=0.5", "2=0.6"));
            var target = Db(Lamp(7, "旧", "1=0.1"));
            Assert.True(UtilizationFactor.DataDownloadServer(DatabaseType.Local, source, DatabaseType.User, target));
            // The target's own lamp 7 is gone. A Lamp row reads as ID, name and RCR marker, and a
            // UseFactor row as three reflectances, lamp ID, RCR and factor.
            Assert.Equal("1,A,RCR", Rows(target, "select * from Lamp"));
            Assert.Equal("70,50,20,1,1,0.5;70,50,20,1,2,0.6", Rows(target, "select * from UseFactor"));

            // A source that holds no lamp tables (another library's file) is not read: the target keeps its data.
            string other = TestEnv.TempFile(".db");
            // The data file is copied so the shipped file is never opened for writing.
            System.IO.File.Copy(TestEnv.Data("HYEZu.db"), other, true);
            Assert.False(UtilizationFactor.DataDownloadServer(DatabaseType.Local, "Data Source=" + other, DatabaseType.User, target));
            Assert.Equal("1,A,RCR", Rows(target, "select * from Lamp"));
            Assert.Equal("70,50,20,1,1,0.5;70,50,20,1,2,0.6", Rows(target, "select * from UseFactor"));
        }

        [Fact]
        public void SavingTheLampListAddsRenamesAndRemoves()
        {
            var conn = Db(Lamp(1, "A", "1=0.5"), Lamp(2, "B", "1=0.6"));
            var lb = new ListBox();
            // Lamps read back carry EditType.None and no factor list. Renaming the first lamp and
            // passing the second as removed covers update and delete, while lamp C (EditType.Add)
            // is inserted.
            var lamps = DataPublicMethod.SelectLampNameData().Rows.Cast<DataRow>()
                .Select(r => new DataListLamp(System.Convert.ToInt32(r["ID"]), r["LampName"].ToString(), "RCR", null, EditType.None, null)).ToList();
            lamps[0].LampName = "A2";
            lb.Items.AddRange(new object[] { lamps[0], Lamp(3, "C", "2=0.7") });

            Assert.True(DataPublicMethod.SaveLampTableData(lb, new List<DataListLamp> { lamps[1] }));
            Assert.Equal("1,A2,RCR;3,C,RCR", Rows(conn, "select * from Lamp"));
            // Lamp B's factor row goes with it, and C brings its RCR 2 row with factor 0.7.
            Assert.Equal("1,0.5;3,0.7", Rows(conn, "select LampID, UseFactor from UseFactor"));
        }

        [Fact]
        public void TableDialogEditsSavesAndReturnsTheChosenLamp()
        {
            var conn = Db(Lamp(1, "A", "1=0.5"), Lamp(2, "B", "10=0.6", "2=0.7"));
            // The script sets cell [1,0] to 0.9, saves, then confirms. With lamp 2 preselected,
            // that cell held B's 0.6.
            var driver = TestEnv.Dialogs("LYXSTableForm: dgvFactor[1,0]=0.9; btnSave; btnOK");
            try { Assert.Equal("B", UtilizationFactor.GetUtilizationFactorTableName(DatabaseType.Local, conn, 2)); }
            finally { driver.Stop(); }
            // In this query's order RCR "10" comes before "2", so B's edited 0.9 (formerly 0.6)
            // precedes its 0.7.
            Assert.Equal("0.5;0.9;0.7", Rows(conn, "select UseFactor from UseFactor order by LampID, RCR_RI"));

            driver = TestEnv.Dialogs("LYXSTableForm: =Cancel");
            // Cancelling the dialog yields the empty string.
            try { Assert.Equal("", UtilizationFactor.GetUtilizationFactorTableName(DatabaseType.Local, conn)); }
            finally { driver.Stop(); }
        }
    }
}

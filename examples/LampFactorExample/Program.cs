// A caller of 013's lamp utilization-factor tables (nothing in the suite calls its picker): puts one
// lamp table into a SQLite file that stands in for the server library, downloads it into the user's
// file, chooses the lamp in the picker LYXSTableForm and prints its factors. An empty name is added
// first and refused (the picker still lists one lamp). Dialogs are answered by the Revit host's
// DialogDriver.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using LampUseFactorManager;

namespace LampFactorExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string dir = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "LampFactorExample"));
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string server = "Data Source=" + Path.Combine(dir, "Server.db"), user = "Data Source=" + Path.Combine(dir, "User.db");
            const string lamp = "嵌入式格栅灯";

            // A new file gets the lamp tables from the library when first opened; the rows are the server's content.
            Console.WriteLine("server library: " + lamp + " has id " + UtilizationFactor.GetEidByLampName(DatabaseType.Local, server, lamp));
            using (var con = new SQLiteConnection(server))
            {
                con.Open();
                Exec(con, "insert into Lamp (ID, LampName, UseFactorType) values (@p0,@p1,@p2)", 1, lamp, "RCR");
                foreach (var g in new[] { new[] { "70", "50", "20", "0.66", "0.57" }, new[] { "50", "30", "20", "0.61", "0.50" } })
                    for (int rcr = 1; rcr <= 2; rcr++)
                        Exec(con, "insert into UseFactor (CeilingRef, WallRef, FloorRef, LampID, RCR_RI, UseFactor) values (@p0,@p1,@p2,@p3,@p4,@p5)",
                            g[0], g[1], g[2], 1, rcr.ToString(), g[2 + rcr]);
            }
            Console.WriteLine("server library: " + lamp + " has id " + UtilizationFactor.GetEidByLampName(DatabaseType.Local, server, lamp));

            bool copied = UtilizationFactor.DataDownloadServer(DatabaseType.Local, server, DatabaseType.User, user);
            Console.WriteLine("downloaded into " + Path.GetFileName(user) + ": " + copied);

            var dialogs = new RevitHost.DialogDriver(new[] { "LYXSTableForm: txtName=; btnAdd", "LYXSTableForm: lbLamp=" + lamp + "; btnOK" });
            string name = UtilizationFactor.GetUtilizationFactorTableName(DatabaseType.User, user);
            dialogs.Stop();
            Console.WriteLine("chosen lamp: " + name);

            int id = UtilizationFactor.GetEidByLampName(DatabaseType.User, user, name);
            Console.WriteLine(name + ": id " + id + ", room index " + UtilizationFactor.GetRcr_Ri(DatabaseType.User, user, ref id));
            foreach (DataGroup f in UtilizationFactor.GetFactorList(DatabaseType.User, user, ref id) ?? new List<DataGroup>()) // null: no rows
                Console.WriteLine("  ceiling " + f.CeiRef + " wall " + f.WallRef + " floor " + f.GroupRef + ", RCR " + f.Rcr_ri + ": " + f.Value);
        }

        static void Exec(SQLiteConnection con, string sql, params object[] values)
        {
            using (var cmd = new SQLiteCommand(sql, con))
            {
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                cmd.ExecuteNonQuery();
            }
        }
    }
}

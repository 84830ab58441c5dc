/*
 * Opens the shared Database connection against a SQLite file and, when that database has no schema
 * objects yet, runs an SQL script embedded in the assembly. It also reads an install location from
 * the local machine registry.
 */
using System.Data.SQLite;
using System.Windows.Forms;

namespace LampUseFactorManager
{
    public class SqLiteHelper : Database
    {

        /// <summary>
        /// Replaces Database.dbCon with a new connection built from UtilizationFactor.ConnStr, so
        /// ConnStr must be set before this call.
        /// </summary>
        public static void SqlLiteDatabase()
        {

            Database.dbCon = new SQLiteConnection(UtilizationFactor.ConnStr);
            if (Database.dbCon.State == System.Data.ConnectionState.Closed)
            {

                Database.dbCon.Open();
            }
            // A new, empty database gets the Lamp and UseFactor tables.
            using (System.Data.Common.DbCommand comm = Database.dbCon.CreateCommand())
            {
                // sqlite_master lists every table, index, view and trigger, so a count of 0 means
                // nothing exists yet; a database with any object skips the script.
                comm.CommandText = "select count(*) from sqlite_master";
                if (System.Convert.ToInt32(comm.ExecuteScalar()) == 0)
                {
                    // The manifest resource name must match exactly; the whole script text runs as
                    // one command.
                    comm.CommandText = new System.IO.StreamReader(typeof(SqLiteHelper).Assembly.GetManifestResourceStream("LampUseFactor.sql")).ReadToEnd();
                    comm.ExecuteNonQuery();
                }
            }
        }


        /// <summary>
        /// If any subkey is absent OpenSubKey returns null, and if Location is absent GetValue
        /// returns null, so the following call throws NullReferenceException.
        /// </summary>
        public static string GetRegistData(string version)
        {
            string path;
            Microsoft.Win32.RegistryKey aimpath = Microsoft.Win32.Registry.LocalMachine;
            // Each subkey is opened read-only. The value read is Location under
            // SOFTWARE\Welvivio\GalvoDor\<version>.
            Microsoft.Win32.RegistryKey aim = aimpath.OpenSubKey("SOFTWARE", false);
            Microsoft.Win32.RegistryKey aim2 = aim.OpenSubKey("Welvivio", false);
            Microsoft.Win32.RegistryKey aim3 = aim2.OpenSubKey("GalvoDor", false);
            Microsoft.Win32.RegistryKey aim4 = aim3.OpenSubKey(version, false);
            path = aim4.GetValue("Location").ToString();
            return path;
        }
    }
}

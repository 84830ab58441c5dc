/*
 * Points the shared Database.dbCon at a SQL Server connection built from UtilizationFactor.ConnStr
 * and opens it.
 */
using System.Data.SqlClient;

namespace LampUseFactorManager
{
    public class SqlServerHelper : Database
    {

        public static void SqlServerDatabsehelper()
        {
            Database.dbCon = new SqlConnection(UtilizationFactor.ConnStr);
            if (Database.dbCon.State == System.Data.ConnectionState.Closed)
            {
                Database.dbCon.Open();
            }
        }
    }

}

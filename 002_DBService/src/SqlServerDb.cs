/*
 * Creates a SQL Server connection from the given connection string, stores it in the inherited
 * conn field and opens it within the constructor.
 */
using DataBase;

namespace DBService
{
    public class SqlServerDb : BimServerDB
    {
            public SqlServerDb(string connectStr)
            {
                conn = new System.Data.SqlClient.SqlConnection();
                conn.ConnectionString = connectStr;
                this.Open();
            }

    }
}

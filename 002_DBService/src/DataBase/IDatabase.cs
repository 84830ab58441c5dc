/*
 * Defines the database contract: open and close the connection, start transactions, run commands,
 * and return query results as a DataTable.
 */
using System.Data;
using System.Data.Common;

namespace DataBase
{
    public interface IDatabase
    {
        void Open();

        void Close();

        DbConnection Connection { get; set; }

        // start a transaction
        DbTransaction StartTransaction();
        bool ExecuteCommand(string sql);
        /// <summary>
        /// Same as the overload above, but runs within a caller-supplied transaction.
        /// </summary>
        bool ExecuteCommand(string sql, DbTransaction tr);
        DataTable ExecQuery(string sql);
    }
}

using System;
using System.Data;
using System.Data.Common;

namespace WeldeRex
{
    /// <summary>
    /// One connection of a library; a command opens it when closed and leaves it as it is. A failed
    /// command throws, a failed query gives null (the commands and queries of 014's Database).
    /// </summary>
    public abstract class Database : IDisposable
    {
        public DbConnection Connection { get; set; }

        public abstract string ConnStr { get; }

        public bool ExecuteCommand(string commandStr)
        {
            return ExecParamCommand(commandStr, null);
        }

        public bool ExecuteCommand(string commandStr, DbTransaction tr)
        {
            return ExecParamCommand(commandStr, tr);
        }

        /// <summary>
        /// Values are bound in order as @p0, @p1, ...
        /// </summary>
        public bool ExecParamCommand(string commandStr, DbTransaction tr, params object[] values)
        {
            using (DbCommand comm = LevelDatabase.Database.NewCommand(Connection, commandStr, tr, values))
            {
                comm.ExecuteNonQuery();
            }
            return true;
        }

        public DataTable ExecQuery(string sqlStr)
        {
            return ExecParamQuery(sqlStr);
        }

        public DataTable ExecParamQuery(string sqlStr, params object[] values)
        {
            return LevelDatabase.Database.Query(Connection, sqlStr, null, values);
        }

        public DbTransaction StartTransaction()
        {
            return LevelDatabase.Database.BeginTransaction(Connection);
        }

        public void CommitTransaction(DbTransaction tr)
        {
            tr.Commit();
        }

        public void RollbackTransaction(DbTransaction tr)
        {
            if (tr != null)
            {
                tr.Rollback();
            }
        }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}

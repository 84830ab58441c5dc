using System;
using System.Data;
using System.Data.Common;

namespace WeldeRex
{
    /// <summary>
    /// One connection of a library; a command opens it when closed and leaves it as it is. A failed
    /// command throws, a failed query gives null.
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
            using (DbCommand comm = NewCommand(commandStr, tr, values))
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
            try
            {
                using (DbCommand comm = NewCommand(sqlStr, null, values))
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    DataTable table = new DataTable();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                    }
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        table.Rows.Add(row);
                    }
                    return table;
                }
            }
            catch
            {
                return null;
            }
        }

        private DbCommand NewCommand(string sql, DbTransaction tr, object[] values)
        {
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            DbCommand comm = Connection.CreateCommand();
            comm.Transaction = tr;
            comm.CommandText = sql;
            for (int i = 0; values != null && i < values.Length; i++)
            {
                var p = comm.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? DBNull.Value;
                comm.Parameters.Add(p);
            }
            return comm;
        }

        public DbTransaction StartTransaction()
        {
            if (Connection.State == ConnectionState.Closed)
            {
                Connection.Open();
            }
            return Connection.BeginTransaction();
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

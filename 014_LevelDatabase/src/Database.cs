/*
 * Wraps one DbConnection so that every query and command goes through NewCommand, which opens the
 * connection if it is closed and binds positional values. Queries are read fully into a DataTable
 * by Query, and commands run through ExecuteNonQuery and return its affected-row count. A
 * DbTransaction from StartTransaction is passed to each command that should join it, then finished
 * with CommitTransaction or RollbackTransaction. The static Query, NewCommand and BeginTransaction
 * take any connection, so they work without an instance.
 */
using System;
using System.Data;
using System.Data.Common;

namespace LevelDatabase
{
    /// <summary>
    /// One connection of a library; a command opens it when closed and leaves it as it is. A failed
    /// query gives null, a failed command throws.
    /// </summary>
    public abstract class Database : IDisposable
    {
        /// <summary>
        /// Assigned by subclasses; every instance method and Dispose act on it, so it must be set
        /// before any call.
        /// </summary>
        public DbConnection dbCon;

        public abstract string ConnStr { get; }

        public int ExecuteCommand(string commandStr)
        {
            return ExecuteCommand(commandStr, null);
        }

        public int ExecuteCommand(string commandStr, DbTransaction tr)
        {
            using (DbCommand comm = NewCommand(commandStr, tr, null))
            {
                return comm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Values are bound in order as @p0, @p1, ...
        /// </summary>
        public int ExecuteParamCommand(string commandStr, DbTransaction tr, params object[] values)
        {
            using (DbCommand comm = NewCommand(commandStr, tr, values))
            {
                return comm.ExecuteNonQuery();
            }
        }

        public DataTable ExecQuery(string sqlStr)
        {
            return ExecQuery(sqlStr, null, null);
        }

        public DataTable ExecQuery(string sqlStr, DbTransaction tr)
        {
            return ExecQuery(sqlStr, tr, null);
        }

        public DataTable ExecParamQuery(string sqlStr, params object[] values)
        {
            return ExecQuery(sqlStr, null, values);
        }

        private DataTable ExecQuery(string sqlStr, DbTransaction tr, object[] values)
        {
            return Query(dbCon, sqlStr, tr, values);
        }

        /// <summary>
        /// The rows of a query on the connection (007's libraries query the same way); null when it fails.
        /// </summary>
        public static DataTable Query(DbConnection con, string sqlStr, DbTransaction tr, object[] values)
        {
            try
            {
                // Both the command and the reader are disposed when the table is returned or when
                // an exception is caught.
                using (DbCommand comm = NewCommand(con, sqlStr, tr, values))
                using (DbDataReader reader = comm.ExecuteReader())
                {
                    DataTable table = new DataTable();
                    // Columns take the reader's names and field types, so a later row["Name"]
                    // lookup uses the SQL column name or alias.
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                    }
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        // GetValues fills the array in column order, with DBNull for null fields,
                        // and Rows.Add maps it onto the columns by position.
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
            return NewCommand(dbCon, sql, tr, values);
        }

        /// <summary>
        /// A command on the connection (opened when closed), its values bound in order as @p0, @p1, ...
        /// </summary>
        public static DbCommand NewCommand(DbConnection con, string sql, DbTransaction tr, object[] values)
        {
            if (con.State == ConnectionState.Closed)
            {
                con.Open();
            }
            DbCommand comm = con.CreateCommand();
            comm.Transaction = tr;
            comm.CommandText = sql;
            // values may be null for a plain command. Example: values {"a", null} binds @p0 = "a"
            // and @p1 = DBNull.Value, because providers take DBNull.Value, not null, as SQL NULL.
            for (int i = 0; values != null && i < values.Length; i++)
            {
                DbParameter p = comm.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? DBNull.Value;
                comm.Parameters.Add(p);
            }
            return comm;
        }

        public DbTransaction StartTransaction()
        {
            return BeginTransaction(dbCon);
        }

        public static DbTransaction BeginTransaction(DbConnection con)
        {
            // A closed connection is opened first, because BeginTransaction on a closed connection
            // throws.
            if (con.State == ConnectionState.Closed)
            {
                con.Open();
            }
            return con.BeginTransaction();
        }

        public void CommitTransaction(DbTransaction tr)
        {
            tr.Commit();
        }

        public void RollbackTransaction(DbTransaction tr)
        {
            // A null transaction is ignored, so callers can roll back without checking whether one
            // was started.
            if (tr != null)
            {
                tr.Rollback();
            }
        }

        public void Dispose()
        {
            dbCon.Dispose();
        }
    }
}

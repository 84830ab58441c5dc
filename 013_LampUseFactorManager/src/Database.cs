/*
 * Runs SQL text against one static DbConnection, dbCon, which all callers share, and turns query
 * results into DataTables. The query methods close and reopen dbCon before reading and return null
 * on any error. The command methods leave the connection as it is, so they can join a transaction
 * begun on it, and they let exceptions reach the caller. Parameters are bound by position as @p0,
 * @p1 and so on.
 */
using System;
using System.Data;

namespace LampUseFactorManager
{
    public class Database
    {
        public static System.Data.Common.DbConnection dbCon;

        /// <summary>
        /// Runs on dbCon without a transaction, returns the affected row count and rethrows any
        /// failure.
        /// </summary>
        public static int ExecuteCommand(string commandStr)
        {
            try
            {
                using (System.Data.Common.DbCommand comm = dbCon.CreateCommand())
                {
                    comm.CommandText = commandStr;
                    comm.CommandType = CommandType.Text;
                    return comm.ExecuteNonQuery();
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same as the one-argument form, but the command is bound to tr, which has to belong to
        /// dbCon.
        /// </summary>
        public static int ExecuteCommand(string commandStr, System.Data.Common.DbTransaction tr)
        {
            try
            {
                using (System.Data.Common.DbCommand comm = dbCon.CreateCommand())
                {
                    comm.Transaction = tr; 
                    comm.CommandText = commandStr;
                    comm.CommandType = CommandType.Text;
                    return comm.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closing before opening resets dbCon whatever state it was in, and closing also ends any
        /// transaction open on it. For that reason DataUpOrDownloadServer finishes its reads before
        /// BeginTransaction. Any exception, including a bad query, becomes a null result.
        /// </summary>
        public static DataTable ExecQuery(string sqlStr)
        {
            try 
            {
                DataTable RtnTable = new DataTable();
                dbCon.Close();
                dbCon.Open();
                using(System.Data.Common.DbCommand PDbCommand = dbCon.CreateCommand())
                {
                    PDbCommand.CommandText = sqlStr;
                    PDbCommand.CommandType = CommandType.Text;
                    IDataReader dataReader = PDbCommand.ExecuteReader();
                    RtnTable = DataReaderToDataTable(dataReader);

                    dataReader.Close();
                    dataReader.Dispose();
                    return RtnTable;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds one column per schema row, named by the trimmed ColumnName and typed by the
        /// DataType name, then copies each reader row by ordinal; a query with no rows gives a
        /// table with columns and no rows.
        /// </summary>
        private static DataTable DataReaderToDataTable(IDataReader dataReader)
        {
            DataTable tb = new DataTable();
            DataTable tmp_tbschema = dataReader.GetSchemaTable();
            try
            {
                for (int t = 1; t <= tmp_tbschema.Rows.Count; t++)
                {
                    tb.Columns.Add(tmp_tbschema.Rows[t - 1]["ColumnName"].ToString().Trim() , Type.GetType(tmp_tbschema.Rows[t - 1]["DataType"].ToString()));
                }
                while (dataReader.Read())
                {
                    DataRow tmp_datarow = tb.NewRow();
                    for (int i = 0; i < tmp_tbschema.Rows.Count; i++)
                    {
                        tmp_datarow[i] = dataReader[i];
                    }
                    tb.Rows.Add(tmp_datarow);
                    tmp_datarow = null;
                }
                 tmp_tbschema = null;
            }
            catch (Exception)
            {
                throw;
            }
            
            return tb;
        }

        /// <summary>
        /// 带数据库事物操作的搜索
        /// </summary>
        public DataTable ExecQuery(string sqlStr,System.Data.Common.DbTransaction tr)
        {
            // Unlike the static ExecQuery it does not reopen dbCon and sets tr on the command, so
            // it can read inside an open transaction; it needs a Database instance and returns
            // null on failure.
            try
            {
                DataTable RtnTable = new DataTable();
                System.Data.Common.DbCommand PDbCommand = dbCon.CreateCommand();
                PDbCommand.Transaction = tr;
                PDbCommand.CommandText = sqlStr;
                PDbCommand.CommandType = CommandType.Text;
                IDataReader dataReader = PDbCommand.ExecuteReader();
                RtnTable = DataReaderToDataTable(dataReader);
                dataReader.Close();
                dataReader.Dispose();
                PDbCommand.Dispose();
                return RtnTable;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Passes a null transaction, so the command runs outside any transaction.
        /// </summary>
        public static int ExecuteParamCommand(string commandStr, params object[] values)
        {
            return ExecuteParamCommand(null, commandStr, values);
        }

        public static int ExecuteParamCommand(System.Data.Common.DbTransaction tr, string commandStr, params object[] values)
        {
            // Does not reopen the connection, so it runs on whatever state the previous call left,
            // including an open transaction, which tr joins.
            using (System.Data.Common.DbCommand comm = dbCon.CreateCommand())
            {
                comm.Transaction = tr;
                comm.CommandText = commandStr;
                comm.CommandType = CommandType.Text;
                AddParameters(comm, values);
                return comm.ExecuteNonQuery();
            }
        }

        public static DataTable ExecParamQuery(string sqlStr, params object[] values)
        {
            try
            {
                dbCon.Close();
                dbCon.Open();
                using (System.Data.Common.DbCommand PDbCommand = dbCon.CreateCommand())
                {
                    PDbCommand.CommandText = sqlStr;
                    PDbCommand.CommandType = CommandType.Text;
                    AddParameters(PDbCommand, values);
                    using (IDataReader dataReader = PDbCommand.ExecuteReader())
                    {
                        return DataReaderToDataTable(dataReader);
                    }
                }
            }
            catch
            {
                return null;
            }
        }

        private static void AddParameters(System.Data.Common.DbCommand comm, object[] values)
        {
            if (values == null)
                return;

            for (int i = 0; i < values.Length; i++)
            {
                System.Data.Common.DbParameter p = comm.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? string.Empty;
                comm.Parameters.Add(p);
            }
        }

        /// <summary>
        /// Because dbCon is static, finalizing any Database instance disposes the connection that
        /// every caller shares; errors during dispose are ignored.
        /// </summary>
        ~Database()
        {
            if (dbCon != null)
            {
                try
                {
                    dbCon.Dispose();
                }
                catch { ; }
            }
        }
    }
}

/*
 * Wraps access to the local SQLite family library in static helpers. Each call opens its own
 * connection to DBFile and disposes it before returning, except ExecuteReader, whose connection
 * closes only when the caller closes the reader. Insert and update statements are finished from a
 * Hashtable of column names and values, with each non-null value passed as a named parameter.
 * DBFile must be set before any call.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace WelviVio.EZu.Client.DAL
{
    /// <summary>
    /// 本地族库（SQLite）公共的数据访问方法，与 AccessLocalPub 相同的用法
    /// </summary>
    public static class SQLiteLocalPub
    {
        /// <summary>
        /// 本地族库文件
        /// </summary>
        public static string DBFile { get; set; } = "";

        /// <summary>
        /// Backslashes are swapped for the platform separator so stored Windows paths also open
        /// elsewhere. FailIfMissing makes Open fail on a missing file instead of creating an empty
        /// database.
        /// </summary>
        private static SQLiteConnection GetConnection()
        {
            var cn = new SQLiteConnection("Data Source=" + DBFile.Replace('\\', Path.DirectorySeparatorChar) + ";FailIfMissing=true");
            cn.Open();
            return cn;
        }

        /// <summary>
        /// 执行SQL语句，成功返回0
        /// </summary>
        public static int ExecuteNonQuery(string strSQL)
        {
            // The affected-row count is discarded, so callers always get 0 unless an exception is
            // thrown.
            ExecuteNonQueryEx(strSQL);
            return 0;
        }

        /// <summary>
        /// 执行SQL语句，返回影响的行数
        /// </summary>
        public static int ExecuteNonQueryEx(string strSQL)
        {
            using (var cn = GetConnection())
            using (var cmd = new SQLiteCommand(strSQL, cn))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行插入语句
        /// </summary>
        /// <param name="strSQL">不完整的SQL正文（只有"insert into table"）</param>
        /// <param name="FieldValues">fieldName,field Value，null 值写为 null</param>
        public static int ExecuteInsertSQL(string strSQL, Hashtable FieldValues)
        {
            // With no fields the statement cannot be completed, so this is rejected before any
            // connection is opened.
            if (FieldValues.Count == 0) throw new Exception("没有要更新的数据!");
            var fields = new StringBuilder();
            var values = new StringBuilder();
            using (var cn = GetConnection())
            using (var cmd = new SQLiteCommand(cn))
            {
                foreach (DictionaryEntry de in FieldValues)
                {
                    // Columns and values are appended in the same pass, so they stay aligned
                    // whatever order the Hashtable yields. For example, {Name:"A", Note:null}
                    // gives "(Name,Note)" and " values(@Name,null)".
                    fields.Append(fields.Length == 0 ? "(" : ",").Append(de.Key);
                    values.Append(values.Length == 0 ? " values(" : ",");
                    if (de.Value == null)
                        values.Append("null");
                    else
                    {
                        values.Append("@").Append(de.Key);
                        cmd.Parameters.AddWithValue("@" + de.Key, de.Value);
                    }
                }
                // Adds the closing parentheses: "insert into t" + "(Name,Note" + ")" + "
                // values(@Name,null" + ")".
                cmd.CommandText = strSQL + fields + ")" + values + ")";
                cmd.ExecuteNonQuery();
                return 0;
            }
        }

        /// <summary>
        /// 执行修改语句
        /// </summary>
        /// <param name="strSQL">不完整的SQL（只有"update tablename"）</param>
        /// <param name="FieldValues">fieldName, field Value，null 或空串写为 null</param>
        /// <param name="strConditon">条件</param>
        public static int ExecuteUpdateSQL(string strSQL, Hashtable FieldValues, string strConditon)
        {
            if (FieldValues.Count == 0) throw new Exception("没有要更新的数据!");
            var sql = new StringBuilder(strSQL).Append("  set ");
            using (var cn = GetConnection())
            using (var cmd = new SQLiteCommand(cn))
            {
                var first = true;
                foreach (DictionaryEntry de in FieldValues)
                {
                    sql.Append(first ? "" : ",").Append(de.Key);
                    first = false;
                    // Unlike an insert, an empty string is also written as null here. For example,
                    // {Name:"", Code:5} gives "set Name=null,Code=@Code".
                    if (de.Value == null || de.Value.ToString().Length == 0)
                        sql.Append("=null");
                    else
                    {
                        sql.Append("=@").Append(de.Key);
                        cmd.Parameters.AddWithValue("@" + de.Key, de.Value);
                    }
                }
                // If the condition contains "where" anywhere, ignoring case, it is appended as is.
                // Otherwise " Where " is added first, so "Id=3" becomes "... Where Id=3".
                sql.Append(strConditon.ToLower().IndexOf("where") >= 0 ? " " : " Where ").Append(strConditon);
                cmd.CommandText = sql.ToString();
                cmd.ExecuteNonQuery();
                return 0;
            }
        }

        /// <summary>
        /// 执行SQL语句，返回的 DataReader 关闭时关闭连接
        /// </summary>
        public static IDataReader ExecuteReader(string strSQL)
        {
            // The connection is not disposed here. CloseConnection closes it when the reader is
            // closed, so the caller must close or dispose the reader.
            var cn = GetConnection();
            return new SQLiteCommand(strSQL, cn).ExecuteReader(CommandBehavior.CloseConnection);
        }

        /// <summary>
        /// 执行SQL语句，返回DataSet；values 依次为参数 @p0, @p1, ...
        /// </summary>
        public static DataSet ExecuteSQLToDataSet(string strSQL, params object[] values)
        {
            using (var cn = GetConnection())
            using (var adapter = new SQLiteDataAdapter(strSQL, cn))
            {
                // Values are bound by position, so values[0] fills @p0, values[1] fills @p1, and
                // so on.
                for (int i = 0; i < values.Length; i++)
                    adapter.SelectCommand.Parameters.AddWithValue("@p" + i, values[i]);
                var ds = new DataSet("ds");
                adapter.Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// 执行SQL语句，返回第1行第1列；无记录时返回 null
        /// </summary>
        public static object ExecuteScalar(string strSQL)
        {
            using (var cn = GetConnection())
            using (var cmd = new SQLiteCommand(strSQL, cn))
            {
                // Null when the query returns no rows; DBNull when the first column is null.
                return cmd.ExecuteScalar();
            }
        }

        /// <summary>
        /// 获得某个字段的最大值，空表为0
        /// </summary>
        public static int GetMaxID(string strTableName, string strFieldName)
        {
            object retObj = ExecuteScalar("select max(" + strFieldName + ") from " + strTableName);
            // max() on an empty table yields DBNull, which is mapped to 0. Otherwise the value is
            // parsed through its text, so a non-integer maximum makes int.Parse throw.
            return retObj == null || retObj == DBNull.Value ? 0 : int.Parse(retObj.ToString());
        }
    }
}

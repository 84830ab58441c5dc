/*
 * Holds one static SQLite connection and the helpers that run SQL on it. SetDataSource opens the
 * connection and must run before anything else; every helper builds its command on that shared
 * connection. Queries return a filled DataTable or null on a SQLite error, and commands return
 * true only when rows were affected. The count, delete and new-id helpers turn errors into 0,
 * false or -1, and the four table-name properties return fixed table names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.Data.Common;

namespace WelviVio.LIB
{
    /// <summary>
    /// SQLite数据库访问操作类
    /// </summary>
    public sealed class SQLiteDataOperate
    {
        /// <summary>
        /// 取得风管规格数据库表格名称
        /// </summary>
        public static string DuctSpecTableName
        {
            get { return "DuctSpec"; }
        }

        /// <summary>
        /// 取得水管规格数据库表格名称
        /// </summary>
        public static string PipeSpecTableName
        {
            get { return "PipeSpec"; }
        }
        /// <summary>
        ///取得管道流速选择参数数据库表格名称
        /// </summary>
        public static string WaterPropTableName
        {
            get { return "WaterProp"; }
        }
        /// <summary>
        ///取得管道材料热物理性质表格名称
        /// </summary>
        public static string MaterialTableName
        {
            get { return "Material"; }
        }
        private static String m_configFile = String.Empty;
        /// <summary>
        /// 取得或设置配置文件名
        /// </summary>
        public static string ConfigFile
        {
            get { return SQLiteDataOperate.m_configFile; }
            set { SQLiteDataOperate.m_configFile = value; }
        }

        private static String m_DataSource = String.Empty;
        /// <summary>
        /// 取得数据库文件名
        /// </summary>
        public static string DataSource
        {
            get { return m_DataSource; }
        }

        private static String m_ConnectionString = String.Empty;
        /// <summary>
        /// 取得数据库连接字符串
        /// </summary>
        private static String ConnectionString
        {
            get { return m_ConnectionString; }
        }

        private static SQLiteConnection m_Connection = null;
        /// <summary>
        /// 取得内部连接
        /// </summary>
        private static SQLiteConnection Connection
        {
            get { return m_Connection; }
        }
     
        /// <summary>
        /// 析构函数
        /// </summary>
        ~SQLiteDataOperate()
        {
            // 关闭数据库连接
            if (m_Connection != null)
            {
                // Closes the shared connection whenever any instance is finalized. A later
                // SetDataSource with the same path reopens it, because the connection is then
                // neither null nor open.
                m_Connection.Close();
            }
        }

        /// <summary>
        /// 设置数据库文件
        /// </summary>
        /// <param name="dataSource">数据文件路径</param>
        public static void SetDataSource(String dataSource)
        {
            // Plain string equality; the same path keeps the current connection while it is open.
            // The same file written with different case or separators counts as a new source and
            // reopens the connection.
            if (dataSource == m_DataSource && (m_Connection == null || m_Connection.State == ConnectionState.Open))
            {
                return;
            }

            // 连接字符串

            m_DataSource = dataSource;
            // Pooling and FailIfMissing are System.Data.SQLite options: connections are pooled,
            // and a missing file is created rather than reported.
            m_ConnectionString = string.Format("Data Source={0};Pooling=true;FailIfMissing=false", dataSource);
            //关闭原有连接
            if (m_Connection != null && m_Connection.State != ConnectionState.Closed)
                m_Connection.Close();
            // 打开数据库
            m_Connection = new SQLiteConnection(m_ConnectionString);
            // If Open throws, m_DataSource and m_Connection already hold the new path and the
            // unopened connection, so a repeat call with the same path tries to open again.
            m_Connection.Open();
        }

        /// <summary>
        /// 产生数据库命令
        /// </summary>
        public static SQLiteCommand NewCommand()
        {
            // The command is bound to whatever connection is current at the moment it is created.
            return new SQLiteCommand(Connection);

        }

        /// <summary>
        /// 执行查询返回datatable
        /// </summary>
        /// <param name="sqlStr">查询字符串</param>
        /// <returns>查询语句执行结果:datatable</returns>
        public static DataTable ExecQuery(String sqlStr)
        {
            DataTable table = new DataTable();
            using (SQLiteCommand cmd = NewCommand())
            {
                try
                {
                    cmd.CommandText = sqlStr;
                    cmd.CommandType = System.Data.CommandType.Text;
                    // Load reads every row into the table, so an empty result gives an empty
                    // table. Only SQLiteException is turned into null; other failures propagate.
                    IDataReader reader = cmd.ExecuteReader();
                    table.Load(reader);
                    return table;
                }
                catch (SQLiteException e)
                {
                    string s = e.Message;
                    return null;
                }

            }
        }

        /// <summary>
        /// 执行带参数的查询返回datatable
        /// </summary>
        /// <param name="sqlStr">查询字符串</param>
        /// <param name="parameters">查询参数</param>
        /// <returns>查询语句执行结果:datatable</returns>
        public static DataTable ExecQuery(String sqlStr, params SQLiteParameter[] parameters)
        {
            DataTable table = new DataTable();
            using (SQLiteCommand cmd = NewCommand())
            {
                try
                {
                    cmd.CommandText = sqlStr;
                    cmd.CommandType = System.Data.CommandType.Text;
                    // Parameters are added as given, and each name in sqlStr must match a
                    // ParameterName, such as @name in GetInfoByName.
                    cmd.Parameters.AddRange(parameters);
                    IDataReader reader = cmd.ExecuteReader();
                    table.Load(reader);
                    return table;
                }
                catch (SQLiteException e)
                {
                    string s = e.Message;
                    return null;
                }
            }
        }

        /// <summary>
        /// 执行查询返回Boolean
        /// </summary>
        /// <param name="sqlStr">查询字符串</param>
        /// <returns>查询语句执行结果:返回Boolean</returns>
        public static Boolean ExecuteCommand(string sqlStr)
        {
            using (SQLiteCommand cmd = NewCommand())
            {
                try
                {
                    cmd.CommandText = sqlStr;
                    cmd.CommandType = System.Data.CommandType.Text;
                    // ExecuteNonQuery returns the affected row count, so an UPDATE or DELETE that
                    // matches nothing reports false, just like a failed statement. Every exception
                    // is caught here, not only SQLiteException.
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    string t = ex.Message;
                    return false;
                }


            }
        }

        /// <summary>
        /// 获取数据库记录数
        /// </summary>
        /// <param name="sqlQueryString">查询字符串</param>
        /// <returns>查询到记录的条数</returns>
        internal static int GetRecordCount(string sqlQueryString)
        {
            using (SQLiteCommand cmd = NewCommand())
            {
                try
                {
                    cmd.CommandText = sqlQueryString;
                    SQLiteDataReader dr = cmd.ExecuteReader();
                    // Reads the first column of the first row as Int32. No row and a SQLite error
                    // both give 0, so 0 does not tell an empty result from a failure.
                    if (dr.Read())
                    {
                        return dr.GetInt32(0);
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (SQLiteException e)
                {
                    string s = e.Message;
                    return 0;
                }

            }
        }

        /// <summary>
        /// 获取某表记录总数
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>某表记录总数</returns>
        internal static int GetTableRecordCount(string tableName)
        {
            // For table Material this runs SELECT count(*) FROM Material and returns that count
            // through GetRecordCount.
            string sql = string.Format("SELECT count(*)  FROM {0}", tableName);
            return GetRecordCount(sql);
        }

        /// <summary>
        /// 按主键删除记录
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="id">记录主键</param>
        /// <returns>删除是否成功</returns>
        internal static Boolean DeleteTableRecordById(string tableName, int id)
        {
            try
            {

                SQLiteCommand cmd = new SQLiteCommand(Connection);
                // The table name is bracketed and the id formatted into the text: table DuctSpec
                // with id 4 gives DELETE FROM [DuctSpec] where [Id]=4. True means at least one row
                // was removed.
                cmd.CommandText = string.Format("DELETE FROM [{0}] where [Id]={1}", tableName, id);


                int rows = cmd.ExecuteNonQuery();
                return rows > 0;
            }
            catch (SQLiteException e)
            {
                string s = e.Message;
                return false;
            }
        }

        /// <summary>
        /// 按照主键删除多行数据
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="ids">主键数组</param>
        /// <returns>按照主键删除多行数据</returns>
        internal static Boolean DeleteTableRecordByIds(string tableName, int[] ids)
        {
            // The list starts with -1 so the IN clause is never empty: ids {3, 7} give in
            // (-1,3,7), and an empty array gives in (-1).
            StringBuilder strid = new StringBuilder("-1");

            for (int i = 0; i < ids.Length; i++)
            {
                strid.Append(",");
                strid.Append(ids[i].ToString());
            }
            try
            {

                SQLiteCommand cmd = new SQLiteCommand(Connection);
                // Deletes all listed ids in one statement and returns true if any row was removed;
                // it does not report how many of the ids existed.
                cmd.CommandText = "DELETE FROM " + tableName + " where [Id] in (" + strid.ToString() + ")";
                int rows = cmd.ExecuteNonQuery();
                return rows > 0;
            }
            catch (SQLiteException e)
            {
                string s = e.Message;
                return false;
            }
        }

        /// <summary>
        ///取得最后插入一条新构件的主键值
        /// </summary>
        /// <param name="cmd">数据库命令</param>
        /// <returns>最后插入一条新构件的主键值</returns>
        internal static int GetNewId(SQLiteCommand cmd)
        {
            int id = -1;
            try
            {

                // last_insert_rowid() reports the last insert on the command's connection, so cmd
                // must use the connection that ran the INSERT. The caller's CommandText is
                // overwritten.
                cmd.CommandText = "select last_insert_rowid()";
                SQLiteDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    id = Convert.ToInt32(reader[0]);
                }
                reader.Close();
            }
            catch (SQLiteException e)
            {
                string s = e.Message;
            }
            // -1 means either no row was read or SQLite raised an error.
            return id;
        }
    }
}

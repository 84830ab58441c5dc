/*
 * Keeps one process-wide OLE DB connection to an Access file in static fields and offers static
 * helpers that run SQL text on it. SetDataSource must be called first. It builds the connection
 * string, closes any earlier connection and opens the new one, and every other helper then uses
 * that shared connection. The helpers turn failures into null or false, except GetSingle, which
 * rethrows an OLE DB error as a plain exception.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using System.Data;
using System.Data.OleDb;

namespace WelviVio.LIB
{
    /// <summary>
    /// Access数据库访问操作类
    /// </summary>
    public class DataAccessOperate
    {
        private static string m_configFile = String.Empty;
        /// <summary>
        /// 取得或设置配置文件名
        /// </summary>
        public static string ConfigFile
        {
            get { return DataAccessOperate.m_configFile; }
            set { DataAccessOperate.m_configFile = value; }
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

        private static OleDbConnection m_Connection = null;
        /// <summary>
        /// 取得内部连接
        /// </summary>
        private static OleDbConnection Connection
        {
            get { return m_Connection; }
        }
     
        /// <summary>
        /// 析构函数
        /// </summary>
        ~DataAccessOperate()
        {
            // 关闭数据库连接
            if (m_Connection != null)
            {
                // Runs when any instance is finalized and closes the connection that all callers
                // share. The connection then stays closed until SetDataSource reopens it, and the
                // early return there is skipped because the connection is neither null nor open.
                m_Connection.Close ();
            }
        }

        /// <summary>
        /// 设置数据库文件
        /// </summary>
        /// <param name="dataSource">数据文件路径</param>
        public static void SetDataSource(String dataSource)
        {
            // The same path string keeps the current connection while it is open; otherwise it is reopened.
            if (dataSource == m_DataSource && (m_Connection == null || m_Connection.State == ConnectionState.Open))
            {
                return;
            }
            
            // 连接字符串

            m_DataSource = dataSource;
            // The provider is chosen by the operating system's bitness: a 64-bit OS gets ACE 12.0
            // and any other OS gets Jet 4.0. The path goes into the string as given.
            if (Environment.Is64BitOperatingSystem)
            {
                // 64位OS
                m_ConnectionString = string.Format("Provider=Microsoft.ACE.OLEDB.12.0;Data Source={0};Persist Security Info=False", dataSource);
            }
            else
            {
                // 32位OS
                m_ConnectionString = string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Persist Security Info=False", dataSource);
            }
           
            //关闭原有连接
            if (m_Connection != null && m_Connection.State != ConnectionState.Closed)
                    m_Connection.Close ();
           // 打开数据库
            m_Connection = new OleDbConnection(m_ConnectionString);
            // Open failures reach the caller. By then m_DataSource already holds the new path and
            // m_Connection the unopened connection, so a retry with the same path is not skipped.
            try
            {
                m_Connection.Open();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 产生数据库命令
        /// </summary>
        public static OleDbCommand NewCommand()
        {
                // Creates the command on the shared connection; before the first SetDataSource
                // that connection is null, and this throws NullReferenceException.
                return Connection.CreateCommand();
        }

        /// <summary>
        /// 执行查询并返回 DataSet 结果集
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <returns>DataSet 结果集</returns>
        public static DataSet GetDataset(String sqlStr)
        {
            DataSet ds = new DataSet();
            try
            {
               // Any exception yields null instead of a DataSet, so callers must test for null
               // before reading its tables.
               OleDbDataAdapter oda = new OleDbDataAdapter(sqlStr, Connection);
               oda.Fill(ds);
               return ds;
            }
            catch (System.Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// 执行语句返回 DataTable 结果集
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <returns>DataSet 结果集</returns>
        public static DataTable GetDataTable(String sqlStr)
        {
            DataSet ds = new DataSet();
            try
            {
                OleDbDataAdapter oda = new OleDbDataAdapter(sqlStr, Connection);
                oda.Fill(ds);
                // A statement that produces no result set leaves ds without tables, which also
                // returns null; when there are several tables, only the first is returned.
                if (ds.Tables.Count > 0)
                    return ds.Tables[0];
                else
                    return null;
            }
            catch (System.Exception )
            {
             return null;
            }
        }

        /// <summary>
        /// 执行查询返回Boolean
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <returns>查询语句执行结果:返回Boolean</returns>
        public static Boolean Query(String sqlStr)
        {
            OleDbCommand command = new OleDbCommand(sqlStr, Connection);
            try
            {
                // Returns true whenever execution does not throw, even if no row was affected;
                // SQLiteDataOperate.ExecuteCommand instead requires a positive row count.
                command.ExecuteNonQuery();
                return true;
            }
            catch (System.Exception )
            {
                return false;
            }
        }



        /// <summary>
        /// 只返回一个值
        /// </summary>
        /// <param name="sqlStr">查询语句</param>
        /// <returns>返回一个值，并将其他行与列丢弃</returns>
        public static object GetSingle(string sqlStr)
        {
            OleDbCommand command = new OleDbCommand(sqlStr, Connection);
            try
            {
                object obj = command.ExecuteScalar( );
                // A query with no rows and a database NULL in the first cell both come back as
                // null, so callers cannot tell them apart.
                if ((object.Equals(obj, null)) || (object.Equals(obj, DBNull.Value)))
                {
                    return null;
                }
                else
                {
                    return obj;
                }
            }
            catch (OleDbException e)
            {
                // Only OleDbException is rewrapped, keeping just its message; other exceptions
                // propagate unchanged.
                throw new Exception (e.Message);
            }
        }

    }
}

/*
 * Holds one shared DbConnection and runs commands, queries and transactions on it, copying query
 * results from a data reader into a DataTable. Default reads the server, database name, user and
 * password from the XML config file and returns a new MySqlDB built from them. ExecuteCommand and
 * ExecQuery never open the connection, so callers open it first and close it afterwards.
 * TestConnect instead builds a throwaway connection and reports failures in message boxes.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using Assist;
using DataBase;
using MySql.Data.MySqlClient;

namespace DBService{
    public class BimServerDB : IDatabase{
        public static string ConfigName = AssistFunc.GetAppRootPath() + "\\Data\\Config.xml";

        /// <summary>
        /// Each read re-reads the config entries and builds a new instance, so edits to the file
        /// take effect on the next access. The port is fixed in the string rather than read from
        /// config. A failure while building the instance is rethrown with a message asking the user
        /// to run the server connection configuration.
        /// </summary>
        public static BimServerDB Default{
            get{
                var Server = XmlUtils.GetDataFromConfigFile(ConfigName, "Server", "value");
                var DataName = XmlUtils.GetDataFromConfigFile(ConfigName, "DbName", "value");
                var Uid = XmlUtils.GetDataFromConfigFile(ConfigName, "Uid", "value");
                var Pwd = XmlUtils.GetDataFromConfigFile(ConfigName, "Pwd", "value");
                // Only the formatting and construction sit inside the try; errors from reading the
                // config file above propagate unwrapped.
                try{
                    var str = string.Format("Server ={0};Port={1};Charset=utf8;Database ={2}; Uid ={3}; Pwd ={4};",
                        Server, "3336", DataName, Uid, Pwd);
                    return new MySqlDB(str);
                }
                catch (Exception ex){
                    throw new Exception("服务器连接异常,请运行服务器连接配置设置服务器。\n" + ex.Message);
                }
            }
        }

        #region IDataBase

        /// <summary>
        /// The connection used by every instance method; it is set through Connection or by a
        /// derived type, and every method assumes it is non-null.
        /// </summary>
        protected DbConnection conn;

        public DbConnection Connection{
            get{ return conn; }
            set{ conn = value; }
        }

        /// <summary>
        ///     连接（打开）数据库
        /// </summary>
        public void Open(){
            // Rethrows any open failure with a message asking the user to check that the database
            // server is running, followed by the driver's own message.
            try{
                conn.Open();
            }
            catch (Exception ex){
                throw new Exception("连接失败，请检查数据库服务器是否正常运行。\n" + ex.Message);
            }
        }

        /// <summary>
        /// A closed connection is opened first because BeginTransaction needs an open one; other
        /// states, such as Broken, pass through unchanged. Commands meant to run inside the
        /// transaction go through ExecuteCommand(sql, tr).
        /// </summary>
        public DbTransaction StartTransaction(){
            if (Connection.State == ConnectionState.Closed){
                Connection.Open();
            }
            return conn.BeginTransaction();
        }

        public void CommitTransaction(DbTransaction tr){
            if (Connection.State == ConnectionState.Closed){
                Connection.Open();
            }
            tr.Commit();
        }

        public void RollbackTransaction(DbTransaction tr){
            if (Connection.State == ConnectionState.Closed){
                Connection.Open();
            }
            tr.Rollback();
        }

        /// <summary>
        /// Uses conn as it is, so the connection must already be open. Returns true on success and
        /// rethrows every failure, so it never returns false.
        /// </summary>
        public bool ExecuteCommand(string sql){
            try{
                var cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex){
                throw ex;
            }
        }

        public bool ExecuteCommand(string sql, DbTransaction tr){
            try{
                var cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                cmd.Transaction = tr;
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception ex){
                throw ex;
            }
        }

        /// <summary>
        /// Runs sqlStr as text on the already-open conn and converts the reader with
        /// DataReaderToDataTable. It then disposes the reader so the connection is free for the
        /// next command.
        /// </summary>
        public DataTable ExecQuery(string sqlStr){
            try{
                var dt = new DataTable();
                using (var cmdSelect = conn.CreateCommand()){
                    cmdSelect.CommandText = sqlStr;
                    cmdSelect.CommandType = CommandType.Text;
                    var dataReader = cmdSelect.ExecuteReader();
                    dt = DataReaderToDataTable(dataReader);
                    dataReader.Dispose();
                    return dt;
                }
            }
            catch (Exception ex){
                throw ex;
            }
        }

        /// <summary>
        /// Adds one column per schema-table row, named from ColumnName and typed from the DataType
        /// type name, then copies each data row by ordinal. For example, a three-column result
        /// gives three schema rows, three columns and fields 0 to 2 per row. Any exception inside
        /// the try is swallowed and the partly built table is returned, so a caller can get fewer
        /// columns or rows without seeing an error.
        /// </summary>
        public DataTable DataReaderToDataTable(IDataReader dataReader){
            var objDataTable = new DataTable();
            var dt = dataReader.GetSchemaTable();
            try{
                for (var i = 1; i <= dt.Rows.Count; i++){
                   objDataTable.Columns.Add(dt.Rows[i-1]["ColumnName"].ToString(), Type.GetType(dt.Rows[i-1]["DataType"].ToString()));
                }
                while (dataReader.Read()){
                    var objDataRow = objDataTable.NewRow();
                    for (var i = 0; i < dt.Rows.Count; i++){
                        objDataRow[i] = dataReader[i];
                    }
                    objDataTable.Rows.Add(objDataRow);
                    objDataRow = null;
                }
                dt = null;
                return objDataTable;
            }
            catch (Exception){
                return objDataTable;
            }
        }

        /// <summary>
        ///     测试数据库链接
        /// </summary>
        /// <param name="server"></param>
        /// <param name="dbName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool TestConnect(string server, string dbName, string userName, string password, string port,
            bool isSqlServer = false){
            // Opens and closes a throwaway connection to test the given settings. The SQL Server
            // string has no Port or Charset, so port is unused on that branch. A failure shows a
            // message box and returns false instead of throwing.
            if (isSqlServer){
                var conn = new SqlConnection();
                try{
                    var connStr = string.Format("Server ={0};Database ={1}; Uid ={2}; Pwd ={3};",
                        server, dbName, userName, password);
                    conn.ConnectionString = connStr;
                    conn.Open();
                    conn.Close();
                    conn.Dispose();
                    return true;
                }
                catch (Exception ex){
                    // The type check is exact, so only an exception whose type is MySqlException
                    // itself gets the specific messages. Number 1042 reports a wrong server
                    // address and 1045 a wrong user name or password; anything else shows the
                    // generic message with ex.Message.
                    if (ex.GetType() == typeof (MySqlException)){
                        var mysqlEx = ex as MySqlException;
                        if (mysqlEx.Number == 1042){
                            MessageBox.Show("连接失败\n服务器地址错误");
                            return false;
                        }
                        if (mysqlEx.Number == 1045){
                            MessageBox.Show("连接失败\n用户名或密码错误");
                            return false;
                        }
                    }
                    MessageBox.Show("连接失败\n" + ex.Message);
                    return false;
                }
            }
            else{
                try{
                    var conn = new MySqlConnection();
                    var connStr = string.Format("Server ={0};Port={1};Charset=utf8;Database ={2}; Uid ={3}; Pwd ={4};",
                        server, port, dbName, userName, password);
                    conn.ConnectionString = connStr;
                    conn.Open();
                    conn.Close();
                    conn.Dispose();
                    return true;
                }
                catch (Exception ex){
                    if (ex.GetType() == typeof (MySqlException)){
                        var mysqlEx = ex as MySqlException;
                        if (mysqlEx.Number == 1042){
                            MessageBox.Show("连接失败\n服务器地址错误");
                            return false;
                        }
                        if (mysqlEx.Number == 1045){
                            MessageBox.Show("连接失败\n用户名或密码错误");
                            return false;
                        }
                    }
                    MessageBox.Show("连接失败\n" + ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        ///     关闭数据库
        /// </summary>
        public void Close(){
            conn.Close();
        }

        #endregion
    }
}

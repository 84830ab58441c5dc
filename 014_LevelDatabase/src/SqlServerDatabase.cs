/*
 * Implements RelationDatabase for SQL Server. It builds a SQL-login connection string from a
 * ConnectData and the database name, opens a single SqlConnection in the constructor and passes
 * itself to the table classes it exposes. Each table property returns a new wrapper on every
 * access, and all of them share that connection. A static helper checks whether a server and
 * database accept a given login.
 */
using System;
using System.Data.SqlClient;
#pragma warning disable 108

namespace LevelDatabase
{
    /// <summary>
    /// SqlServerDatabase SQLServer数据库类
    /// </summary>
    public class SqlServerDatabase : RelationDatabase, IDisposable
    {
        /// <summary>
        /// 连接数据用到的IP，用户名和密码
        /// </summary>
        private ConnectData mConnectData;

        public ConnectData ConnectData { get => mConnectData; }

        /// <summary>
        /// 连接字符串
        /// </summary>
        public override string ConnStr
        {
            get
            {
                // The pieces are concatenated as they stand. For example, IP "srv", name "Db" and
                // user "u" give "Data Source=srv;Initial Catalog=Db;Integrated Security=False;User
                // ID=u;Password=…;Max Pool Size=10", which caps the pool at ten connections.
                return "Data Source=" + this.mConnectData.IP + ";Initial Catalog=" + this.mName + ";Integrated Security=False;User ID=" + this.mConnectData.UserName + ";Password=" + this.mConnectData.Password+";Max Pool Size=10";
            }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">数据库名称，完整名称</param>
        /// <param name="cd">连接数据库用到的IP,用户名和密码</param>
        public SqlServerDatabase(string name,ConnectData cd)
        {
            // mConnectData and mName must be set before ConnStr is read two lines below, because
            // ConnStr is built from them. Open connects at once, so a bad login throws out of the
            // constructor.
            this.mConnectData = cd;
            this.mName = name;
            this.dbCon = new SqlConnection(this.ConnStr);
           this.dbCon.Open();
        }
        /// <summary>
        /// 专业信息表
        /// </summary>
        public override ISubjectTable SubjectTable
        {
            get
            {
                // A new wrapper is created on every get. Wrappers hold only a reference to this
                // database, so no state carries between them.
                return new SqlServerSubjectTable(this);
            }
        }
        /// <summary>
        /// 分类信息表
        /// </summary>
        public override ICategoryTable CategoryTable
        {
            get
            {
                return new SqlServerCategoryTable(this);
            }
        }
        /// <summary>
        /// 族信息表
        /// </summary>
        public override IObjectTable ObjectTable
        {
            get 
            {
                return new SqlServerObjectTable(this);
            }
        }
        /// <summary>
        /// 族文件信息表
        /// </summary>
        public override IObjectFileTable ObjectFileTable
        {
            get 
            {
                return new SqlServerObjectFileTable(this);
            }
        }
        public void Download(string fileName)
        {

        }

        #region 测试

        /// <summary>
        /// A single connection object shared by every call to TestConnect.
        /// </summary>
        private readonly static SqlConnection tConn = new SqlConnection();

        /// <summary>
        /// 测试连接
        /// </summary>
        /// <param name="server"></param>
        /// <param name="dbName"></param>
        /// <param name="uId"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool TestConnect(string server, string dbName, string uId, string pwd)
        {
            // Uses SQL-login keywords (Server, Database, Uid, Pwd), opens the connection once and
            // closes it. Any exception, including a malformed string or a refused login, returns
            // false.
            string conn;
            try
            {
                conn = $"Server ={server};Database ={dbName}; Uid ={uId}; Pwd ={pwd};";
                tConn.ConnectionString = conn;
                tConn.Open();
                tConn.Close();
                tConn.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}

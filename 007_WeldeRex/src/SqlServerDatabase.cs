/*
 * Opens one SQL Server connection per instance, built from a ConnectData and the database name.
 * Each table property returns a new SQL Server table object bound to this instance, so all of them
 * share that single connection and nothing is cached between accesses. TestConnect checks a server
 * and its credentials on its own static connection, separate from any instance.
 */
using System.Data.SqlClient;
using LevelDatabase;

namespace WeldeRex
{
    /// <summary>
    /// sqlserver数据库
    /// </summary>
    public class SqlServerDatabase : FamilyLibDatabase
    {

        private ConnectData mConnectData;
        public ConnectData ConnectData
        {
            get { return mConnectData; }
        }
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public override string ConnStr
        {
            get
            {
                // For example, IP srv, name Lib and user u give "Data Source=srv;Initial
                // Catalog=Lib;Integrated Security=False;User ID=u;Password=...;Max Pool Size=10",
                // which uses SQL authentication and caps the pool at 10 connections.
                return "Data Source=" + mConnectData.IP + ";Initial Catalog=" + mName + @";Integrated Security=False;User ID=" + mConnectData.UserName + ";Password=" + mConnectData.Password + ";Max Pool Size=10";
            }
        }
        /// <summary>
        /// Shared by every TestConnect call in the process.
        /// </summary>
        static SqlConnection tConn = new SqlConnection();
        /// <summary>
        /// 数据库连接
        /// </summary>
        public SqlServerDatabase(string name, ConnectData cd)
        {
            // mConnectData and mName must be assigned before ConnStr is read on the next lines,
            // because ConnStr builds the string from both.
            mConnectData = cd;
            this.mName = name;
            this.Connection = new System.Data.SqlClient.SqlConnection(ConnStr);
            // The connection opens at once and stays open for the object's lifetime; a connection
            // failure throws out of the constructor.
            this.Connection.Open();
        }
        /// <summary>
        /// 主体分类库表
        /// </summary>
        public override ISubjectTable SubjectTable
        {
            // Each access creates a new wrapper, which only holds a reference to this database, so
            // repeated access costs little and shares the connection.
            get { return new SqlServerSubjectTable(this); }
        }
        /// <summary>
        /// 类型分类库表
        /// </summary>
        public override ICategoryTable CategoryTable
        {
            get
            {
                return new SqlServerCategoryTable(this);
            }
        }
        /// <summary>
        /// 类型分类参数库表
        /// </summary>
        public override ICategoryParamTable CategoryParamTable
        {
            get
            {
                return new SqlServerCategoryParamTable(this);
            }
        }
        /// <summary>
        /// 构件库表
        /// </summary>
        public override IFamilyTable FamilyTable
        {
            get
            {
                return new SqlServerFamilyTable(this);
            }
        }
        /// <summary>
        /// 构件参数库表
        /// </summary>
        public override IFamilyParamTable FamilyParamTable
        {
            get
            {
                return new SqlServerFamilyParamTable(this);
            }
        }
        /// <summary>
        /// 族类型库表
        /// </summary>
        public override ITypeTable TypeTable
        {
            get
            {
                return new SqlServerTypeTable(this);
            }
        }
        /// <summary>
        /// 构件文件库表
        /// </summary>
        public override IFamilyFileTable FamilyFileTable
        {
            get
            {
                return new SqlServerFamilyFileTable(this);
            }
        }

        public override IFamilyImgTable FamilyImgTable
        {
            get
            {
                return new SqlserverFamilyImgTable(this);
            }
        }


        /// <summary>
        /// 测试服务器是否连接成功
        /// </summary>
        public static bool TestConnect(string server, string dbName, string uId, string pwd)
        {
            //服务器连接字符串
            string strConn;
            // The string uses the Server, Database, Uid and Pwd keywords, a different form from
            // ConnStr, and the caller supplies the database name.
            try
            {
                //服务器连接字符串
                strConn = string.Format("Server ={0};Database ={1}; Uid ={2}; Pwd ={3};"
                    , server, dbName, uId, pwd);
                //服务器连接字符串
                tConn.ConnectionString = strConn;
                tConn.Open();
                tConn.Close();
                tConn.Dispose();
                return true;
            }
            catch
            {
                // Every failure, including a malformed connection string, is reported as false
                // with no detail.
                return false;
            }
        }
    }
}


/*
 * Builds a MySQL connection for one named database from a ConnectData object and exposes the four
 * table wrappers bound to it. Every table property returns a new wrapper object on each access,
 * and all of them share this instance's single dbCon.
 */
namespace LevelDatabase
{
    public class MySqlDatabase : RelationDatabase
    {
        /// <summary>
        /// Static SqlClient connection shared by all TestConnect calls; nothing else in this class
        /// uses it.
        /// </summary>
        private static System.Data.SqlClient.SqlConnection tConn = new System.Data.SqlClient.SqlConnection();
        private ConnectData mConnectData;
        public ConnectData ConnectData
        {
            get { return mConnectData; }
        }
        public override string ConnStr
        {
            get
            {
                // The connection string uses a fixed port and utf8 charset; only the server,
                // database name, user and password vary.
                string str = "Server ={0};"+
                "Port={1};" + "Charset=utf8;" + "Database ={2}; Uid ={3}; Pwd ={4};";

                return string.Format(str, this.mConnectData.IP, "3336", this.mName, this.mConnectData.UserName, this.mConnectData.Password);
            }
        }

        /// <summary>
        /// 用户名连接
        /// </summary>
        /// <param name="name">库名</param>
        /// <param name="cd">连接信息</param>
        public MySqlDatabase(string name, ConnectData cd)
        {
            // mName must be set before ConnStr is read two lines below, because ConnStr formats it
            // into the Database key.
            this.mConnectData = cd;
            this.mName = name;
            this.dbCon = new MySql.Data.MySqlClient.MySqlConnection();
            this.dbCon.ConnectionString = this.ConnStr;
        }

        /// <summary>
        /// 族库的主题表
        /// </summary>
        public override ISubjectTable SubjectTable
        {
            get
            {
                return new MySqlSubjectTable(this);
            }
        }

        /// <summary>
        /// 族库的子目录表
        /// </summary>
        public override ICategoryTable CategoryTable
        {
            get
            {
                return new MySqlCategoryTable(this);
            }
        }

        /// <summary>
        /// 族对象表
        /// </summary>
        public override IObjectTable ObjectTable
        {
            get
            {
                return new MySqlObjectTable(this);
            }
        }

        /// <summary>
        /// 族文件表
        /// </summary>
        public override IObjectFileTable ObjectFileTable
        {
            get
            {
                return new MySqlObjectFileTable(this);
            }
        }

        public void Download(string fileName)
        {

        }
        /// <summary>
        /// 测试数据库连接
        /// </summary>
        /// <param name="server">IP</param>
        /// <param name="dbName">库名</param>
        /// <param name="uId">用户</param>
        /// <param name="pwd">密码</param>
        /// <returns>是否连接成功</returns>
        public static bool TestConnect(string server, string dbName, string uId, string pwd)
        {
            // Returns true when Open succeeds; any exception, such as bad credentials or an
            // unreachable server, gives false.
            try
            {
                string con = string.Format("Server ={0};Database ={1}; Uid ={2}; Pwd ={3};", server, dbName, uId, pwd);
                tConn.ConnectionString = con;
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
    }
}

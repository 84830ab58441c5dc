/*
 * Implements FamilyLibDatabase on MySQL. It builds a connection string from ConnectData and the
 * database name and keeps one MySqlConnection for the life of the object. Each table property
 * creates a new table object around this database on every access. Those objects reach MySQL
 * through this one Connection, which is why they open and close it around their own calls.
 */
namespace WeldeRex
{
    using LevelDatabase;
    using MySql.Data.MySqlClient;

    public class MySqlDatabase : FamilyLibDatabase
    {
        private ConnectData mConnectData;

        /// <summary>
        /// The connection string is set once here from ConnStr, with name as the database part.
        /// </summary>
        public MySqlDatabase(string name, ConnectData cd)
        {
            this.mConnectData = cd;
            this.mName = name;
            this.Connection = new MySqlConnection();
            this.Connection.ConnectionString = this.ConnStr;
        }

        /// <summary>
        /// Tests credentials by opening and closing a temporary connection string built in the same
        /// format as ConnStr.
        /// </summary>
        public static bool TestConnect(string server, string dbName, string uId, string pwd)
        {
            bool flag;
            try
            {
                string str = string.Format("Server ={0};Port={1};Charset=utf8;Database ={2}; Uid ={3}; Pwd ={4};", new object[] { server, "3336", dbName, uId, pwd });
                MySqlConnection tConn = new MySqlConnection(str);
                tConn.Open();
                tConn.Close();
                tConn.Dispose();
                flag = true;
            }
            catch
            {
                // Any exception, such as a wrong server, database name or password, gives false
                // instead of propagating.
                flag = false;
            }
            return flag;
        }

        public ConnectData ConnectData
        {
            get
            {
                return this.mConnectData;
            }
        }

        public override string ConnStr
        {
            get
            {
                // Uses port 3336 and the utf8 charset. The server, user and password come from
                // ConnectData, and the database name comes from the constructor's name.
                return string.Format("Server ={0};Port={1};Charset=utf8;Database ={2}; Uid ={3}; Pwd ={4};", new object[] { this.mConnectData.IP, "3336", this.mName, this.mConnectData.UserName, this.mConnectData.Password });
            }
        }

        /// <summary>
        /// A new table object is created on each access, so nothing is cached between calls.
        /// </summary>
        public override ICategoryParamTable CategoryParamTable
        {
            get
            {
                return new MySqlCategoryParamTable(this);
            }
        }

        public override ICategoryTable CategoryTable
        {
            get
            {
                return new MySqlCategoryTable(this);
            }
        }

        public override IFamilyFileTable FamilyFileTable
        {
            get
            {
                return new MySqlFamilyFileTable(this);
            }
        }

        public override IFamilyImgTable FamilyImgTable
        {
            get
            {
                return new MySqlFamilyImgTable(this);
            }
        }

        public override IFamilyParamTable FamilyParamTable
        {
            get
            {
                return new MySqlFamilyParamTable(this);
            }
        }

        public override IFamilyTable FamilyTable
        {
            get
            {
                return new MySqlFamilyTable(this);
            }
        }

        public override ISubjectTable SubjectTable
        {
            get
            {
                return new MySqlSubjectTable(this);
            }
        }

        public override ITypeTable TypeTable
        {
            get
            {
                return new MySqlTypeTable(this);
            }
        }
    }
}

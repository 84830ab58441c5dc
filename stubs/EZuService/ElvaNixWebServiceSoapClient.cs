// Stand-in for the 云族360 web service: the generated SOAP proxy
// WelviVio.EZu.Client.EZuService.ElvaNixWebServiceSoapClient together with the server behind it.
// Only the operations that 004's Cloud DALs call; each takes the client's ticket first. The server's
// work is done here, on the MariaDB database of EZuService.sql (beside this file), reached with the
// connection string [WebService] Connection of Data\HYEZuClient.ini in the install folder (the
// parent of this assembly's folder). A ticket's session holds the RSA key pair of its login and the
// user who logged in. A family with a price is handed out only once paid: paying deducts the wealth.
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MySql.Data.MySqlClient;

namespace WelviVio.EZu.Client.EZuService
{
    public class ElvaNixWebServiceSoapClient
    {
        private const string Families = "SELECT f.* FROM t_Family f";
        private readonly string m_connection;

        /// <summary>
        /// A generated SOAP proxy sends its calls to a web service; this stub reaches no service
        /// and instead reads a MySQL connection string from the ini file, throwing
        /// InvalidOperationException when that line is missing.
        /// </summary>
        public ElvaNixWebServiceSoapClient()
        {
            string ini = Path.Combine(Path.GetDirectoryName(typeof(ElvaNixWebServiceSoapClient).Assembly.Location), "..", "Data", "HYEZuClient.ini");
            string section = "";
            foreach (string raw in File.ReadAllLines(ini))
            {
                string line = raw.Trim();
                if (line.StartsWith("[")) section = line;
                else if (section == "[WebService]" && line.StartsWith("Connection=")) m_connection = line.Substring(11);
            }
            if (m_connection == null) throw new InvalidOperationException(ini + ": [WebService] Connection is missing.");
        }

        #region 登录
        /// <summary>A new RSA key pair for the ticket's next login; the public key as a base64 CSP blob.</summary>
        public string GetRSAPublicKey(string ticket)
        {
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                Execute("INSERT INTO t_Session (Ticket, PrivateKey) VALUES (@0, @1) ON DUPLICATE KEY UPDATE PrivateKey=@1",
                    ticket, Convert.ToBase64String(rsa.ExportCspBlob(true)));
                return Convert.ToBase64String(rsa.ExportCspBlob(false));
            }
        }

        /// <summary>Name and password come encrypted with the ticket's public key; a wrong pair logs the ticket out.</summary>
        public bool UserLogin(string ticket, string userName, string userPWD, out int userId)
        {
            userId = 0;
            object key = Scalar("SELECT PrivateKey FROM t_Session WHERE Ticket=@0", ticket);
            if (key == null) return false;
            object id = null;
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportCspBlob(Convert.FromBase64String((string)key));
                try
                {
                    id = Scalar("SELECT Id FROM t_User WHERE Name=@0 AND PWD=SHA2(@1, 256)", Decrypt(rsa, userName), Decrypt(rsa, userPWD));
                }
                catch (Exception ex) when (ex is CryptographicException || ex is FormatException)
                {
                }
            }
            Execute("UPDATE t_Session SET UserId=@1 WHERE Ticket=@0", ticket, id);
            if (id == null) return false;
            userId = Convert.ToInt32(id);
            return true;
        }

        private static string Decrypt(RSACryptoServiceProvider rsa, string text)
        {
            return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), false));
        }

        public bool IsVipUser(string ticket)
        {
            return Convert.ToBoolean(Scalar("SELECT u.Vip FROM t_Session s JOIN t_User u ON u.Id=s.UserId WHERE s.Ticket=@0", ticket) ?? false);
        }
        #endregion

        #region 类别、字典
        public DataTable GetFamilyCategoryList(string ticket) { return Query("SELECT * FROM t_FamilyCategory"); }

        public DataTable GetFamilyCategoryListByLevelCode(string ticket, string levelCode)
        {
            return Query("SELECT * FROM t_FamilyCategory WHERE LevelCode=@0 ORDER BY Serial", levelCode);
        }

        public DataTable SelectDictByGroupId(string ticket, int groupId)
        {
            return Query("SELECT * FROM t_DataDict WHERE GroupId=@0 ORDER BY Serial", groupId);
        }

        public DataTable GetParamGroupDef(string ticket) { return Query("SELECT * FROM t_FamilyParamGroup"); }

        public DataTable GetFamilyParamTypeDef(string ticket) { return Query("SELECT * FROM t_FamilyParamTypeTranslation"); }

        public DataTable GetFamilyUnitDef(string ticket) { return Query("SELECT * FROM t_FamilyUnitTranslation"); }
        #endregion

        #region 族
        public DataTable GetFamilyListByCategoryId(string ticket, int categoryId)
        {
            return Query(Families + " WHERE f.CategoryId=@0", categoryId);
        }

        /// <summary>Families whose name or category name holds the text.</summary>
        public DataTable GetFamilyListByFamilyName(string ticket, string name)
        {
            return Query(Families + " JOIN t_FamilyCategory c ON c.Id=f.CategoryId WHERE f.Name LIKE CONCAT('%', @0, '%') OR c.Name LIKE CONCAT('%', @0, '%')", name);
        }

        public DataTable GetFamilyById(string ticket, int familyId) { return Query(Families + " WHERE f.Id=@0", familyId); }

        public DataTable GetDownloadFamilyList(string ticket)
        {
            return Query(Families + " JOIN t_Download d ON d.FamilyId=f.Id JOIN t_Session s ON s.UserId=d.UserId WHERE s.Ticket=@0", ticket);
        }

        public DataTable GetDownloadFamilyIds(string ticket)
        {
            return Query("SELECT d.FamilyId FROM t_Download d JOIN t_Session s ON s.UserId=d.UserId WHERE s.Ticket=@0", ticket);
        }

        public DataTable GetFamilyTypeListByFamilyId(string ticket, int familyId)
        {
            return Query("SELECT * FROM t_FamilyType WHERE FamilyId=@0 ORDER BY Id", familyId);
        }

        public DataTable GetFamilyFileListByFamilyId(string ticket, int familyId)
        {
            return Query("SELECT Id, FileName, FileType, Version, FamilyId, CategoryId, FileSize, OriName FROM t_File WHERE FamilyId=@0", familyId);
        }

        public byte[] GetSmallImageByFamilyId(string ticket, int familyId)
        {
            return Scalar("SELECT Data FROM t_File WHERE FamilyId=@0 AND FileType=2 LIMIT 1", familyId) as byte[];
        }

        /// <summary>The first picture, else the thumbnail.</summary>
        public byte[] GetLargeImageByFamilyId(string ticket, int familyId)
        {
            return Scalar("SELECT Data FROM t_File WHERE FamilyId=@0 AND FileType IN (2, 3) ORDER BY FileType DESC, Id LIMIT 1", familyId) as byte[];
        }

        /// <summary>The family's rfa file, or null when the user has not paid for it and cannot.</summary>
        public byte[] GetFamilyFileByFamilyId(string ticket, int familyId)
        {
            if (!BuyFamilyByFamilyId(ticket, familyId)) return null;
            Execute("UPDATE t_Family SET DownloadNumber=DownloadNumber+1 WHERE Id=@0", familyId);
            return Scalar("SELECT Data FROM t_File WHERE FamilyId=@0 AND FileType=1 LIMIT 1", familyId) as byte[] ?? new byte[0];
        }

        /// <summary>
        /// Free, the user's own, already handed out or a VIP: nothing to pay. Else the price is deducted
        /// from the user's wealth, or false when the wealth is short.
        /// </summary>
        public bool BuyFamilyByFamilyId(string ticket, int familyId)
        {
            using (var cn = Open())
            using (var tr = cn.BeginTransaction())
            {
                object user = Scalar(cn, "SELECT UserId FROM t_Session WHERE Ticket=@0", ticket);
                object price = Scalar(cn, "SELECT CASE WHEN u.Vip=1 OR f.UserId=u.Id OR d.FamilyId IS NOT NULL THEN 0 ELSE f.DownloadValue END " +
                    "FROM t_User u JOIN t_Family f ON f.Id=@1 LEFT JOIN t_Download d ON d.UserId=u.Id AND d.FamilyId=f.Id WHERE u.Id=@0 FOR UPDATE", user, familyId);
                if (price == null) return false;
                if (Convert.ToInt32(price) > 0 && Execute(cn, "UPDATE t_User SET Wealth=Wealth-@1 WHERE Id=@0 AND Wealth>=@1", user, price) == 0) return false;
                Execute(cn, "INSERT IGNORE INTO t_Download (UserId, FamilyId) VALUES (@0, @1)", user, familyId);
                tr.Commit();
                return true;
            }
        }
        #endregion

        #region 上传
        /// <summary>An upload waits under the ticket for AddUnPublishFamily; a new rfa drops the ones before.</summary>
        public bool UploadRFA(string ticket, byte[] fs, string fileName, int revitVersion)
        {
            Execute("DELETE FROM t_File WHERE Ticket=@0", ticket);
            return Upload(ticket, fs, fileName, 1, revitVersion.ToString());
        }

        public bool UploadThumbnail(string ticket, byte[] fs, string fileName) { return Upload(ticket, fs, fileName, 2, ""); }

        public bool UploadPic(string ticket, byte[] fs, string fileName) { return Upload(ticket, fs, fileName, 3, ""); }

        public bool UploadOther(string ticket, byte[] fs, string fileName) { return Upload(ticket, fs, fileName, 4, ""); }

        private bool Upload(string ticket, byte[] fs, string fileName, int fileType, string version)
        {
            if (Scalar("SELECT UserId FROM t_Session WHERE Ticket=@0", ticket) == null) return false;
            return Execute("INSERT INTO t_File (FileName, FileType, Version, FileSize, OriName, Ticket, Data) VALUES (@0, @1, @2, @3, @0, @4, @5)",
                fileName, fileType, version, fs.Length / 1024, ticket, fs) == 1;
        }

        /// <summary>The new family (the table's first row) of the logged-in user, with the files uploaded for it; its Id, 0 when not logged in.</summary>
        public int AddUnPublishFamily(string ticket, DataTable dt)
        {
            DataRow r = dt.Rows[0];
            using (var cn = Open())
            {
                object user = Scalar(cn, "SELECT UserId FROM t_Session WHERE Ticket=@0", ticket);
                if (user == null) return 0;
                Execute(cn, "INSERT INTO t_Family (CategoryId, Stage, Name, Version, DownloadValue, ComponentName, GBClassNo, GBClassTitle, Manufacturer, " +
                    "Brand, Descreption, ParamsDescription, ExtendData, ImgFileName, CreateTime, LastModifyTime, UserId, UserName) " +
                    "SELECT @0, @1, @2, @3, @4, @5, @6, @7, @8, @9, @10, @11, @12, (SELECT MAX(FileName) FROM t_File WHERE Ticket=@13 AND FileType=2), NOW(), NOW(), Id, Name " +
                    "FROM t_User WHERE Id=@14", r["CategoryId"], r["Stage"], r["Name"], r["Version"], r["DownloadValue"], r["ComponentName"], r["GBClassNo"],
                    r["GBClassTitle"], r["Manufacturer"], r["Brand"], r["Description"], r["ParamsDescription"], r["ExtendData"], ticket, user);
                int id = Convert.ToInt32(Scalar(cn, "SELECT LAST_INSERT_ID()"));
                Execute(cn, "UPDATE t_File SET FamilyId=@0, CategoryId=@1, Ticket=NULL WHERE Ticket=@2", id, r["CategoryId"], ticket);
                return id;
            }
        }

        /// <summary>The types (Name, FamilyParams, Manufacturer, FamilyCode) of a family the user uploaded.</summary>
        public bool AddUnPublishFamilyType(string ticket, int familyId, DataTable dt)
        {
            bool ok = true;
            foreach (DataRow r in dt.Rows)
            {
                ok &= Execute("INSERT INTO t_FamilyType (Name, FamilyParams, Manufacturer, FamilyCode, FamilyId) SELECT @0, @1, @2, @3, f.Id " +
                    "FROM t_Family f JOIN t_Session s ON s.UserId=f.UserId WHERE f.Id=@4 AND s.Ticket=@5",
                    r["Name"], r["FamilyParams"], r["Manufacturer"], r["FamilyCode"], familyId, ticket) == 1;
            }
            return ok;
        }

        public bool UnPublishFamilyExists(string ticket, string familyName, int categoryId)
        {
            return Scalar("SELECT 1 FROM t_Family WHERE Name=@0 AND CategoryId=@1 LIMIT 1", familyName, categoryId) != null;
        }
        #endregion

        #region 数据库
        private MySqlConnection Open()
        {
            var cn = new MySqlConnection(m_connection);
            cn.Open();
            return cn;
        }

        private static MySqlCommand Command(MySqlConnection cn, string sql, object[] values)
        {
            var cmd = new MySqlCommand(sql, cn);
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        private DataTable Query(string sql, params object[] values)
        {
            using (var cn = Open())
            {
                var dt = new DataTable("Table");
                new MySqlDataAdapter(Command(cn, sql, values)).Fill(dt);
                return dt;
            }
        }

        private object Scalar(string sql, params object[] values) { using (var cn = Open()) return Scalar(cn, sql, values); }

        private int Execute(string sql, params object[] values) { using (var cn = Open()) return Execute(cn, sql, values); }

        private static object Scalar(MySqlConnection cn, string sql, params object[] values)
        {
            object o = Command(cn, sql, values).ExecuteScalar();
            return o == DBNull.Value ? null : o;
        }

        private static int Execute(MySqlConnection cn, string sql, params object[] values) { return Command(cn, sql, values).ExecuteNonQuery(); }
        #endregion
    }
}

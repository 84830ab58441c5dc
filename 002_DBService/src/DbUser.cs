/*
 * Maps rows of tbuser to user objects and reaches from a user into its related tables: role links
 * in tbUserRoleRelation, rights granted through those roles, project links, the login count and
 * messages in tbUserMessage. The static lookups all go through Read, which builds objects with mId
 * and mDatabase set. The instance methods then use those fields, so they need a user that was read
 * or added with AddToDb. Messages are keyed by the user's Name, not its id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using DataBase;

namespace DBService
{
    /// <summary>
    /// 协同用户：tbuser 中的一行。Password 是密码的 MD5 值；权限来自用户的职位（tbUserRoleRelation）。
    /// </summary>
    public class DbUser : DbObject
    {
        /// <summary>
        /// Messages are stored and matched by this name, so a user renamed through UpdateToDb no
        /// longer sees messages sent under the old name.
        /// </summary>
        public string Name { get; set; }

        public string Password { get; set; }

        public DbUserStatus Status { get; set; }

        public DbUser(string name, string password, DbUserStatus status)
        {
            Name = name;
            Password = password;
            Status = status;
        }

        /// <summary>
        /// 未读消息数
        /// </summary>
        public int NewMessageCount
        {
            get
            {
                // Runs a query on every read, counting rows addressed to this Name that are still
                // unread.
                return Convert.ToInt32(Query(mDatabase, "SELECT COUNT(*) FROM tbUserMessage WHERE ReceiverUid=@p0 AND Status=@p1",
                    Name, (int)ReadStatus.Unread).Rows[0][0]);
            }
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of text, with null treated as empty, and writes each byte as two
        /// lowercase hex digits: byte 0x0A becomes "0a", giving 32 characters in all.
        /// </summary>
        public static string ToMd5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        private static List<DbUser> Read(IDatabase db, string where, params object[] values)
        {
            List<DbUser> list = new List<DbUser>();
            foreach (DataRow row in Query(db, "SELECT Id,Name,Password,Status FROM tbuser " + where, values).Rows)
            {
                list.Add(new DbUser(row["Name"].ToString(), row["Password"].ToString(), (DbUserStatus)Convert.ToInt32(row["Status"]))
                    { mId = Convert.ToInt32(row["Id"]), mDatabase = db });
            }
            return list;
        }

        /// <summary>
        /// 根据Id获取用户，没有找到返回null
        /// </summary>
        public static DbUser GetFromDB(int id, IDatabase db)
        {
            List<DbUser> list = Read(db, "WHERE Id=@p0", id);
            // When several rows match, the first row the query returns is used.
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 根据用户名获取用户，没有找到返回null
        /// </summary>
        public static DbUser GetUser(string name, IDatabase db)
        {
            List<DbUser> list = Read(db, "WHERE Name=@p0", name);
            return list.Count > 0 ? list[0] : null;
        }

        public static List<DbUser> GetAllUsers(IDatabase db)
        {
            return Read(db, "ORDER BY Id");
        }

        /// <summary>
        /// 登录次数加一
        /// </summary>
        public void IncreaseCount()
        {
            // The database adds one to the stored value; the object keeps no count of its own, and
            // GetCount reads it back.
            Execute(mDatabase, "UPDATE tbuser SET LoginCount=LoginCount+1 WHERE Id=@p0", mId);
        }

        /// <summary>
        /// 登录次数
        /// </summary>
        public int GetCount()
        {
            // Rows[0] assumes the user row still exists.
            return Convert.ToInt32(Query(mDatabase, "SELECT LoginCount FROM tbuser WHERE Id=@p0", mId).Rows[0][0]);
        }

        /// <summary>
        /// 用户所有职位的权限
        /// </summary>
        public List<DbRight> GetRightList()
        {
            List<DbRight> list = new List<DbRight>();
            // The joins go right to role-right link to role to user-role link, and DISTINCT keeps
            // a right granted by two of the user's roles from appearing twice.
            DataTable table = Query(mDatabase, "SELECT DISTINCT tbright.Id,tbright.Name,tbright.Description FROM tbright" +
                " INNER JOIN tbRoleRightRelation ON tbright.Id=tbRoleRightRelation.RightId" +
                " INNER JOIN tbRole ON tbRole.Id=tbRoleRightRelation.RoleId" +
                " INNER JOIN tbUserRoleRelation ON tbRole.Id=tbUserRoleRelation.RoleId WHERE tbUserRoleRelation.UserId=@p0", mId);
            foreach (DataRow row in table.Rows)
            {
                list.Add(new DbRight(Convert.ToInt32(row["Id"]), row["Name"].ToString(), row["Description"].ToString(), mDatabase));
            }
            return list;
        }

        public List<DbRole> GetRoles()
        {
            List<DbRole> list = new List<DbRole>();
            DataTable table = Query(mDatabase, "SELECT tbRole.Id,tbRole.Name,tbRole.Description FROM tbRole" +
                " INNER JOIN tbUserRoleRelation ON tbRole.Id=tbUserRoleRelation.RoleId WHERE tbUserRoleRelation.UserId=@p0", mId);
            foreach (DataRow row in table.Rows)
            {
                list.Add(new DbRole(Convert.ToInt32(row["Id"]), row["Name"].ToString(), row["Description"].ToString(), mDatabase));
            }
            return list;
        }

        /// <summary>
        /// 以roles替换用户在group组中的职位，其他组的职位不变
        /// </summary>
        public void SetRoles(List<DbRole> roles, string group)
        {
            // Only links to roles whose RoleGroup equals group are deleted: a user with A in group
            // X and B in group Y, given SetRoles([C], "X"), ends with B and C.
            Execute(mDatabase, "DELETE FROM tbUserRoleRelation WHERE UserId=@p0 AND RoleId IN (SELECT Id FROM tbRole WHERE RoleGroup=@p1)", mId, group);
            foreach (DbRole role in roles)
            {
                // An empty list only clears the group; each given role is linked whatever its own
                // group.
                Execute(mDatabase, "INSERT INTO tbUserRoleRelation (UserId,RoleId) VALUES (@p0,@p1)", mId, role.Id);
            }
        }

        public void SendMessage(DbUser receiver, string text)
        {
            // Sender and receiver are stored by name, with unread status and the local time.
            Execute(mDatabase, "INSERT INTO tbUserMessage (SenderUid,ReceiverUid,Message,Status,Date) VALUES (@p0,@p1,@p2,@p3,@p4)",
                Name, receiver.Name, text, (int)ReadStatus.Unread, DateTime.Now);
        }

        /// <summary>
        /// 收到的消息，新的在前
        /// </summary>
        public List<DbUserMessage> GetMessages()
        {
            List<DbUserMessage> list = new List<DbUserMessage>();
            // Ids come newest first, and each message is then loaded by its own GetDbMessage call.
            foreach (DataRow row in Query(mDatabase, "SELECT Id FROM tbUserMessage WHERE ReceiverUid=@p0 ORDER BY Id DESC", Name).Rows)
            {
                list.Add(DbUserMessage.GetDbMessage(Convert.ToInt32(row["Id"]), mDatabase));
            }
            return list;
        }

        public override void AddToDb(IDatabase db)
        {
            // LoginCount starts at 0, and the same query returns the new auto id.
            mId = Convert.ToInt32(Query(db, "INSERT INTO tbuser (Name,Password,Status,LoginCount) VALUES (@p0,@p1,@p2,0); SELECT LAST_INSERT_ID()", Name, Password, (int)Status).Rows[0][0]);
            mDatabase = db;
        }

        public override void UpdateToDb()
        {
            // LoginCount is not written here, so saving a user keeps its login count.
            Execute(mDatabase, "UPDATE tbuser SET Name=@p0,Password=@p1,Status=@p2 WHERE Id=@p3", Name, Password, (int)Status, mId);
        }

        /// <summary>
        /// 删除用户及其职位和项目关系
        /// </summary>
        public override void RemoveFromDb()
        {
            // Role and project links go before the user row; messages in tbUserMessage are left as
            // they are.
            Execute(mDatabase, "DELETE FROM tbUserRoleRelation WHERE UserId=@p0", mId);
            Execute(mDatabase, "DELETE FROM tbProjectUserRelation WHERE UserId=@p0", mId);
            Execute(mDatabase, "DELETE FROM tbuser WHERE Id=@p0", mId);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

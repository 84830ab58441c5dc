using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DataBase;

namespace DBService
{
    /// <summary>
    /// A role keeps its own id and database handle; links to rights are held in tbRoleRightRelation
    /// by RoleId and RightId.
    /// </summary>
    public class DbRole : DbObject
    {
        private String name;
        private String description;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        public String Group
        {
            get;
            set;
        }

        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        public DbRole(Int32 rID, String rName, String rDesc, IDatabase rdb)
        {
            mDatabase = rdb;
            mId = rID;
            name = rName;
            description = rDesc;
        }

        /// <summary>
        /// Used for new roles: id and database stay unset until AddToDb fills them.
        /// </summary>
        public DbRole(String rName, String rDesc,String rGroup)
        {
            name = rName;
            description = rDesc;
            Group = rGroup;
        }

        private static String EscapeSql(String value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        public List<DbRight> GetRights()
        {
            try
            {
                //--连接数据库--
                if (mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }
                //--操作数据库--
                List<DbRight> rightList = new List<DbRight>();
                // mId is an Int32, so it is appended straight into the query.
                String szQuery = @"SELECT tbright.Id,tbright.Name,tbright.Description FROM tbright INNER JOIN tbRoleRightRelation ON tbright.Id=tbRoleRightRelation.RightId where tbRoleRightRelation.RoleId="
                    + mId.ToString();

                DataTable table = mDatabase.ExecQuery(szQuery);

                //--关闭数据突--
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        rightList.Add(new DbRight(Convert.ToInt32(table.Rows[i]["Id"]), table.Rows[i]["Name"].ToString(),
                            table.Rows[i]["Description"].ToString(), mDatabase));
                    }
                }
                return rightList;
            }
            catch (Exception ex)
            {
                //--关闭数据突--
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        public override void AddToDb(IDatabase db)
        {
            try
            {
                //--连接数据库--
                if (db.Connection.State == System.Data.ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                //--操作数据库--
                String szQuery = String.Format("insert into tbRole (Name,Description,RoleGroup) VALUES ('{0}','{1}','{2}')",
                    EscapeSql(name), EscapeSql(description),EscapeSql(Group));               

                db.ExecuteCommand(szQuery);

                // The new id is taken as the highest Id in tbRole, which is correct only when no
                // other insert happens between these two statements.
                szQuery = szQuery = String.Format("select max(Id) from tbRole");
                DataTable table = db.ExecQuery(szQuery);
                // An empty table throws here, and the catch closes the connection.
                mId = Convert.ToInt32(table.Rows[0][0]);
                // The database is stored only after a successful insert, so later calls use the
                // same database the role was written to.
                mDatabase = db;

                //--关闭数据突--
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }

            }
            catch (Exception ex)
            {
                //--关闭数据突--
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 获取所有的角色
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static List<DbRole> GetAllRoles(IDatabase db)
        {
            try
            {
                //--连接数据库--
                if (db.Connection.State == System.Data.ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                //--操作数据库--
                List<DbRole> roleList = new List<DbRole>();
                // Group is not read back, so roles loaded here have a null Group.
                String szQuery = String.Format("select Id,Name,Description from tbRole");

                DataTable table = db.ExecQuery(szQuery);
                //--关闭数据突--
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        roleList.Add(new DbRole(Convert.ToInt32(table.Rows[i]["Id"]), table.Rows[i]["Name"].ToString(),
                            table.Rows[i]["Description"].ToString(), db));
                    }
                }
                return roleList;
            }
            catch (Exception ex)
            {
                //--关闭数据突--
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 获取所有的角色
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static List<DbRole> GetAllRoles(IDatabase db,string group)
        {
            try
            {
                //--连接数据库--
                if (db.Connection.State == System.Data.ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                //--操作数据库--
                List<DbRole> roleList = new List<DbRole>();
                // Matches on RoleGroup with the same quoting rule as insert, so the names stored
                // by AddToDb compare equal here.
                String szQuery = String.Format("select Id,Name,Description from tbRole where RoleGroup='{0}'",EscapeSql(group));

                DataTable table = db.ExecQuery(szQuery);
                //--关闭数据突--
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        roleList.Add(new DbRole(Convert.ToInt32(table.Rows[i]["Id"]), table.Rows[i]["Name"].ToString(),
                            table.Rows[i]["Description"].ToString(), db));
                    }
                }
                return roleList;
            }
            catch (Exception ex)
            {
                //--关闭数据突--
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Rows in tbRoleRightRelation for this role are not deleted here.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                //--连接数据库--
                if (mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                //--操作数据库--
                String szQuery = String.Format("DELETE FROM tbRole WHERE Id = {0}", mId);

                mDatabase.ExecuteCommand(szQuery);

                //--关闭数据突--
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                //--关闭数据突--
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Replaces the whole set of links: every existing link is deleted, then one row is
        /// inserted per right; an empty list leaves the role with no rights.
        /// </summary>
        public void UpdateRights(List<DbRight> rightList)
        {
            try
            {
                //--连接数据库--
                if (mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                //--操作数据库--
                String szQuery = String.Format("DELETE FROM tbRoleRightRelation WHERE RoleId = {0}", mId);

                // Deleting and inserting are separate commands with no transaction, so a failure
                // part way leaves only some links in place.
                mDatabase.ExecuteCommand(szQuery);

                // Duplicate rights in the list produce duplicate link rows.
                foreach (DbRight right in rightList)
                {
                    szQuery = String.Format("insert into tbRoleRightRelation (RoleId, RightId) VALUES ({0},{1})", mId, right.Id);
                    mDatabase.ExecuteCommand(szQuery);
                }
                //--关闭数据突--
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                //--关闭数据突--
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        public override void UpdateToDb()
        {                      
            
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// The base hash is used while Equals compares Id, so equal roles may hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is DbRole)
            {
                if (((DbRole)obj).Id == this.mId)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}

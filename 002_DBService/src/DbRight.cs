/*
 * Maps rows of the tbright table to DbRight objects that hold an id, name and description plus the
 * IDatabase they came from. Static lookups open the shared connection only if it is closed, run a
 * select, close the connection again and build objects from the returned DataTable; on failure
 * they close the connection before rethrowing. Instance methods write back: AddToDb inserts the
 * row, takes the generated id and keeps the database, after which UpdateToDb and RemoveFromDb act
 * on that id through the stored database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using DataBase;

namespace DBService
{
    public class DbRight : DbObject
    {
        String name;
        String description;
        
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        public override string ToString()
        {
            return name;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Two rights are equal when the other object is a DbRight whose Id matches this mId; name
        /// and description are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DbRight)
            {
                if (((DbRight)obj).Id == this.mId)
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

        /// <summary>
        /// The id is taken as given, so objects built from query rows already carry their table Id
        /// and can be updated or removed without calling AddToDb.
        /// </summary>
        public DbRight(int rID,String rName,String rDesc,IDatabase rdb)
        {
            this.mDatabase = rdb;
            this.mId = rID;
            this.name = rName;
            this.description = rDesc;
        }

        /// <summary>
        /// Doubles every backslash and single quote so the value can sit between single quotes in a
        /// SQL literal, e.g. a'b\c becomes a''b\\c; null passes through as null.
        /// </summary>
        private static String EscapeSql(String value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("\\", "\\\\").Replace("'", "''");
        }

        #region 静态方法
        /// <summary>
        /// 获取所有权限
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static List<DbRight> GetAllRights(IDatabase db)
        {
            try
            {
                //--连接数据库--
                if (db.Connection.State == System.Data.ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                //--操作数据库--
                List<DbRight> rightList = new List<DbRight>();
                String szQuery = String.Format("select Id,Name,Description from tbright");
                
                // The connection is closed right after the query and before any row is read,
                // because the rows are read from the returned DataTable.
                DataTable table = db.ExecQuery(szQuery);
                //--关闭数据突--
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                // A null table yields an empty list rather than null.
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        // Id must convert to int or Convert.ToInt32 throws, while a DBNull Name or
                        // Description becomes an empty string through ToString.
                        rightList.Add(new DbRight(Convert.ToInt32(table.Rows[i]["Id"]), table.Rows[i]["Name"].ToString(),
                            table.Rows[i]["Description"].ToString(), db));
                    }
                }
                return rightList;
            }
            catch (Exception ex)
            {
                //--关闭数据突--
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    // Closing only when the state is Open leaves the shared connection closed for
                    // the next caller before the exception is rethrown.
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 根据Id获取权限
        /// </summary>
        /// <param name="db"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DbRight GetRight(IDatabase db, Int32 id)
        {
            try
            {
                //--连接数据库--
                if (db.Connection.State == System.Data.ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                //--操作数据库--
                DbRight dbRight = null;
                // id is an integer, so it is formatted into the SQL without quotes.
                String szQuery = String.Format("select Id,Name,Description from tbright where Id={0}",id);
                
                DataTable table = db.ExecQuery(szQuery);
                //--关闭数据突--
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                // Only the first matching row is used; with no table or no rows the method returns
                // null.
                if (table != null && table.Rows.Count > 0)
                {
                    dbRight = new DbRight(Convert.ToInt32(table.Rows[0]["Id"]), table.Rows[0]["Name"].ToString(),
                        table.Rows[0]["Description"].ToString(),db);                    
                }
                return dbRight;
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
        /// 根据组获取权限
        /// </summary>
        /// <param name="db"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public static List<DbRight> GetAllRights(IDatabase db,string group)
        {
            try
            {
                //--连接数据库--
                if (db.Connection.State == System.Data.ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                //--操作数据库--
                List<DbRight> rightList = new List<DbRight>();
                // The group goes between quotes after EscapeSql; a null group formats as an empty
                // string, so the filter becomes RightGroup=''.
                String szQuery = String.Format("select Id,Name,Description from tbright where RightGroup='{0}'",EscapeSql(group));
                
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
                        rightList.Add(new DbRight(Convert.ToInt32(table.Rows[i]["Id"]), table.Rows[i]["Name"].ToString(),
                            table.Rows[i]["Description"].ToString(), db));
                    }
                }
                return rightList;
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
        #endregion

        /// <summary>
        /// Uses the stored Database and mId, so the object must have come from a query, from the
        /// constructor with a database, or from AddToDb.
        /// </summary>
        public override void RemoveFromDb()
        {
            //--连接数据库--
            if (Database.Connection.State == ConnectionState.Closed)
            {
                Database.Connection.Open();
            }
            //--操作数据库--
            String szQuery = String.Format("DELETE FROM tbright WHERE Id = {0}", mId);
            Database.ExecuteCommand(szQuery);
            //--关闭数据突--
            if (Database.Connection.State == System.Data.ConnectionState.Open)
                Database.Connection.Close();
        }

        public override void AddToDb(IDatabase db)
        {
            mId = Convert.ToInt32(Query(db, "INSERT INTO tbright (Name,Description) VALUES (@p0,@p1); SELECT LAST_INSERT_ID()", name, description).Rows[0][0]);
            // Keeping db lets later UpdateToDb and RemoveFromDb reach the same database.
            mDatabase = db;
        }

        public override void UpdateToDb()
        {
            // Rewrites both columns of the row whose Id is mId, through the database stored by the
            // constructor or AddToDb.
            Execute(Database, "UPDATE tbright SET Name=@p0,Description=@p1 WHERE Id=@p2", name, description, mId);
        }
    }
}

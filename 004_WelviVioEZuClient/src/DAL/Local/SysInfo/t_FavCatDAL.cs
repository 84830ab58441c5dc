/*
 * Reads and writes t_FavCat through SQLiteLocalPub by building SQL text, with mstrSysDBName
 * prefixed to the table name. String arguments have their single quotes doubled before being
 * wrapped in quotes, so O'Neil becomes O''Neil, while integer ids go in directly. Single-row
 * lookups return null when nothing matches.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;

namespace WelviVio.EZu.Client.DAL.Local.SysInfo
{
    internal class t_FavCatDAL : Interface.SysInfo.IT_FavCatDAL
    {
        private string mstrSysDBName = "";

        public int Insert(Hashtable fieldValues)
        {
            int retResult = SQLiteLocalPub.ExecuteInsertSQL(@"insert into " + mstrSysDBName + "t_FavCat",
                fieldValues);

            return retResult;
        }

        public DataTable Select()
        {
            return SQLiteLocalPub.ExecuteSQLToDataSet(string.Format($@"select * from {mstrSysDBName}t_FavCat"))
                .Tables[
                    0];
        }

        public DataRow SelectById(int id)
        {
            // The id is quoted here, as Id='5', while Update, Delete and GetNameById write Id=5.
            DataSet ds = SQLiteLocalPub.ExecuteSQLToDataSet(string.Format($@"select * from {mstrSysDBName}t_FavCat where Id='{id}'"));
            if (ds != null && ds.Tables[0].Rows.Count >= 1)
                return ds.Tables[0].Rows[0];
            return null;
        }

        public object SelectScalarByName(string name)
        {
            var strSQL = string.Format(@"select id from {0}t_FavCat where Name='{1}' limit 1", mstrSysDBName, name?.Replace("'", "''"));
            return SQLiteLocalPub.ExecuteScalar(strSQL);
        }

        public DataTable SelectByLevelCode(string levelCode)
        {
            // Rows come back ordered by Serial, or null rather than an empty table when nothing
            // matches.
            DataSet ds = SQLiteLocalPub.ExecuteSQLToDataSet(string.Format(@"select * from {0}t_FavCat where LevelCode='{1}' order by Serial ", mstrSysDBName, levelCode?.Replace("'", "''")));
            if (ds != null && ds.Tables[0].Rows.Count >= 1)
                return ds.Tables[0];
            return null;
        }

        public DataRow SelectByFieldKeyAndValue(string fieldKey, string fieldValue)
        {
            // fieldKey becomes the column name and fieldValue the quoted, escaped value.
            DataSet ds = SQLiteLocalPub.ExecuteSQLToDataSet(string.Format(@"select * from {0}t_FavCat where {1}='{2}'", mstrSysDBName, fieldKey, fieldValue?.Replace("'", "''")));
            if (ds != null && ds.Tables[0].Rows.Count >= 1)
                return ds.Tables[0].Rows[0];
            return null;
        }

        public int Update(int id, Hashtable fieldValues)
        {
            // The condition carries its own where, for example ' where Id=5' for id 5.
            int retResult = SQLiteLocalPub.ExecuteUpdateSQL(@"update " + mstrSysDBName + "t_FavCat",
                fieldValues, string.Format($@" where Id={id}"));

            return retResult;
        }

        public int Delete(int id)
        {
            int retResult = SQLiteLocalPub.ExecuteNonQueryEx(string.Format($@"Delete from {mstrSysDBName}t_FavCat where Id={id}"));
            return retResult;
        }

        public string GetNameById(int id)
        {
            string strSQL = string.Format($@"select Name from {mstrSysDBName}t_FavCat where Id={id}");
            // ToString is null-conditional, so a null scalar gives null rather than throwing.
            return SQLiteLocalPub.ExecuteScalar(strSQL)?.ToString();
        }

        public int GetMaxId()
        {
            return SQLiteLocalPub.GetMaxID(mstrSysDBName + "t_FavCat", "Id");
        }

        public int GetMaxSerialByLevelCode(string LevelCode)
        {
            string strSQL = string.Format(@"select Max(Serial) from {0}t_FavCat where LevelCode='{1}'", mstrSysDBName, LevelCode?.Replace("'", "''"));
            object UserRet = SQLiteLocalPub.ExecuteScalar(strSQL);
            int iRet = 0;
            // A null or DBNull result, as from MAX over no matching rows, maps to 0; for serials
            // 1, 2 and 5 the result is 5.
            if (UserRet != null && UserRet != DBNull.Value)
            {
                iRet = int.Parse(UserRet.ToString());
            }
            return iRet;
        }
    }
}

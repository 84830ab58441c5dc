/*
 * Maintains the t_FamilyCategory table in the local SQLite store. It can read all categories, read
 * the categories of one level code sorted by Serial, clear the table, or insert a row, each as one
 * SQL call through SQLiteLocalPub. The two reads differ when nothing is found: Select returns an
 * empty table, while SelectByLevelCode returns null.
 */
using System;
using System.Linq;
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using System.Collections;

namespace WelviVio.EZu.Client.DAL.Local.SysInfo
{
    /// <summary>
    /// T_FamilyCategory数据访问类:基于SQLite数据库。
    /// </summary>
    internal class T_FamilyCategoryDAL : IT_FamilyCategoryDAL
    {
        /// <summary>
        /// Prefix written directly before t_FamilyCategory in each statement; it carries no
        /// separator of its own.
        /// </summary>
        string mstrSysDBName = "";


        /// <summary>
        /// 获取所有构件类别
        /// </summary>
        /// <returns>构件类别数据表</returns>
        public DataTable Select()
        {
            string strSQLTxt = string.Format("select * from {0}t_FamilyCategory ",
                mstrSysDBName);
            DataSet lds = SQLiteLocalPub.ExecuteSQLToDataSet(strSQLTxt);
            if (lds != null && lds.Tables.Count >= 1)
            {
                return lds.Tables[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取指定层次码的构件类别
        /// </summary>
        /// <param name="levelCode">层次码</param>
        /// <returns>构件类别数据表</returns>
        public DataTable SelectByLevelCode(string levelCode)
        {
            // Quotes in levelCode are doubled so the value stays inside its literal, for example
            // a'1 becomes a''1; rows come back sorted by the Serial column.
            string strSQLTxt = string.Format("select * from {0}t_FamilyCategory where LevelCode='{1}' order by Serial ",
                mstrSysDBName, levelCode == null ? null : levelCode.Replace("'", "''"));
            DataSet lds = SQLiteLocalPub.ExecuteSQLToDataSet(strSQLTxt);
            if (lds != null && lds.Tables[0].Rows.Count >= 1)
            {
                return lds.Tables[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 清空构件类别表
        /// </summary>
        /// <returns>影响数据条目数</returns>
        public int DeleteAll()
        {
            string strSQLTxt = string.Format("delete from {0}t_FamilyCategory",
                mstrSysDBName);
            // Removes every category row, with no filter; the number returned is whatever
            // ExecuteNonQuery reports.
            return SQLiteLocalPub.ExecuteNonQuery(strSQLTxt);
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="fieldValues">需要添加的字段及值</param>
        /// <returns>结果码</returns>
        public int Insert(Hashtable fieldValues)
        {
            return SQLiteLocalPub.ExecuteInsertSQL(string.Format("insert into {0}t_FamilyCategory", mstrSysDBName), fieldValues);
        }
    }
}

/*
 * Reads the t_FamilyParamTypeTranslation table from the local SQLite store and exposes it as a
 * lookup from the RevitType column to the FieldType column.
 */
using System.Linq;
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using System.Collections;

namespace WelviVio.EZu.Client.DAL.Local.SysInfo
{
    /// <summary>
    /// T_FamilyParamTypeTranslationDAL数据访问类:基于SQLite数据库。
    /// </summary>
    internal class T_FamilyParamTypeTranslationDAL : IT_FamilyParamTypeTranslationDAL
    {
        string mstrSysDBName = "";


        #region IT_FamilyParamTypeTranslationDAL 成员
        /// <summary>
        /// 获取构件参数数据类型映射
        /// </summary>
        public DataTable Select()
        {
            string strSQLTxt = string.Format("select * from {0}t_FamilyParamTypeTranslation ",
                mstrSysDBName);
            DataSet lds = SQLiteLocalPub.ExecuteSQLToDataSet(strSQLTxt);
            // An empty table is reported as null, so GetHashTable also returns null, not an empty
            // Hashtable, when the table has no rows.
            if (lds != null && lds.Tables[0].Rows.Count >= 1)
            {
                return lds.Tables[0];
            }
            else
            {
                return null;
            }
        }

        public System.Collections.Hashtable GetHashTable()
        {
            try
            {
                DataTable dt = Select();
                if (dt != null)
                {
                    Hashtable ht = new Hashtable();
                    foreach (DataRow rw in dt.Rows)
                    {
                        // Each row adds one RevitType key. A repeated key or a missing column
                        // throws, and the catch then returns null for the whole lookup, discarding
                        // the rows already added.
                        ht.Add(rw["RevitType"], rw["FieldType"]);
                    }
                    return ht;
                }
                else
                return null;
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}

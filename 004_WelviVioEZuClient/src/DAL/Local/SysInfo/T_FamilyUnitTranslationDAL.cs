/*
 * Reads the t_FamilyUnitTranslation table from the local SQLite store and exposes it as a lookup
 * from the Name column to the Display column.
 */
using System.Linq;
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using System.Collections;

namespace WelviVio.EZu.Client.DAL.Local.SysInfo
{
    /// <summary>
    /// T_FamilyUnitTranslationDAL数据访问类:基于SQLite数据库。
    /// </summary>
    internal class T_FamilyUnitTranslationDAL : IT_FamilyUnitTranslationDAL
    {
        string mstrSysDBName = "";


        #region IT_FamilyUnitTranslationDAL 成员

        /// <summary>
        /// 获取构件参数单位映射
        /// </summary>
        /// <returns>构件参数单位数据表</returns>
        public DataTable Select()
        {
            string strSQLTxt = string.Format("select * from {0}t_FamilyUnitTranslation ",
                mstrSysDBName);
            DataSet lds = SQLiteLocalPub.ExecuteSQLToDataSet(strSQLTxt);
            // Here zero rows still return the table, so GetHashTable yields an empty Hashtable
            // rather than null when the table is empty; null comes only from a missing DataSet or
            // table.
            if (lds != null && lds.Tables.Count >= 1)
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
                        // A repeated Name or a missing column throws from Add or from the row
                        // indexer, and the catch returns null for the whole lookup.
                        ht.Add(rw["Name"], rw["Display"]);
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

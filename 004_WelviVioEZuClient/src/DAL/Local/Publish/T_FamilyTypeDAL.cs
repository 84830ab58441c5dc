/*
 * Reads and inserts t_FamilyType rows in the local SQLite store through SQLiteLocalPub. Each
 * method builds one SQL string, runs it, and returns either the first result table or the helper's
 * insert result.
 */
using WelviVio.EZu.Client.DAL.Interface.Publish;
using System.Linq;
using System.Data;

namespace WelviVio.EZu.Client.DAL.Local.Publish
{
    /// <summary>
    /// T_FamilyType数据访问类:基于SQLite数据库。
    /// </summary>
    internal class T_FamilyTypeDAL:IT_FamilyTypeDAL
    {
        /// <summary>
        /// Prepended to t_FamilyType with no separator in both statements of this class.
        /// </summary>
        string mstrSysDBName = "";

        #region IT_FamilyTypeDAL 成员

        /// <summary>
        /// 获取构件中包含的类型
        /// </summary>
        /// <param name="familyId">构件Id</param>
        /// <returns>构件包含的类型数据表</returns>
        public DataTable SelectByFamilyId(int familyId)
        {
            string strSQLTxt = string.Format("select * from {0}t_FamilyType where FamilyId={1}",
                mstrSysDBName, familyId);
            DataSet lds = SQLiteLocalPub.ExecuteSQLToDataSet(strSQLTxt);
            // An empty table comes back when the family has no types; null comes only when the
            // helper yields no DataSet or no table.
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
        /// 新增
        /// </summary>
        public int Insert(System.Collections.Hashtable fieldValues)
        {
            int result = SQLiteLocalPub.ExecuteInsertSQL("insert into " + mstrSysDBName + "t_FamilyType", fieldValues);
            return result;
        }

        #endregion
    }
}

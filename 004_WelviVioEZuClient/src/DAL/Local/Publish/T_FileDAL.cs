/*
 * Lists the t_File rows that belong to a family and inserts new ones in the local SQLite store,
 * passing SQL text to SQLiteLocalPub.
 */
using System.Linq;
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.Publish;
using System.Data.SQLite;

namespace WelviVio.EZu.Client.DAL.Local.Publish
{
    /// <summary>
    /// T_File数据访问类:基于SQLite数据库。
    /// </summary>
    internal class T_FileDAL : IT_FileDAL
    {
        /// <summary>
        /// Prepended directly to t_File in every statement of this class.
        /// </summary>
        string mstrSysDBName = "";



        #region IT_FileDAL 成员
        /// <summary>
        /// 获取构件中包含的文件
        /// </summary>
        /// <param name="FamilyId">构件Id</param>
        /// <returns>文件数据表</returns>
        public DataTable SelectByFamilyId(int FamilyId)
        {
            // The helper's result is not checked here: a null DataSet surfaces as a
            // NullReferenceException in the caller, while a family with no files gives an empty
            // table.
            DataTable dt = SQLiteLocalPub.ExecuteSQLToDataSet(string.Format("select * from {0}t_File where FamilyId={1}",
                mstrSysDBName,
                FamilyId.ToString())).Tables[0];
            return dt;
        }

        /// <summary>
        /// (不需要使用)获取构件
        /// </summary>
        /// <param name="FamilyId">构件Id</param>
        /// <returns>构件</returns>
        public byte[] GetRFAFileByFamilyId(int FamilyId)
        {
            return new byte[0];
        }

        /// <summary>
        /// 新增文件信息
        /// </summary>
        /// <param name="fieldValues">需要添加的字段及值</param>
        /// <returns>影响的条目数</returns>
        public int Insert(System.Collections.Hashtable fieldValues)
        {
            // Only the statement head is built here; fieldValues goes to ExecuteInsertSQL
            // unchanged, and its result is returned as is.
            int result = SQLiteLocalPub.ExecuteInsertSQL("insert into " + mstrSysDBName + "t_File", fieldValues);
            return result;
        }
        #endregion
    }
}

/*
 * Reads and writes rows of the t_Family table in the local SQLite store through the static
 * SQLiteLocalPub helper, turning each interface call into a single SQL string. A query returns the
 * first DataTable of the DataSet the helper gives back, or only that table's first row in
 * SelectById. A write returns whatever count the helper reports. Callers must handle two kinds of
 * empty result: SelectByCategoryId and SelectByFavCatId return an empty table when nothing
 * matches, while SelectByLikeName and SelectById return null.
 */
using WelviVio.EZu.Client.DAL.Interface.Publish;
using System;
using System.Data;
using System.Linq;

namespace WelviVio.EZu.Client.DAL.Local.Publish
{
    /// <summary>
    /// T_FamilyDAL 数据访问类:基于SQLite数据库。
    /// </summary>
    internal class T_FamilyDAL : IT_FamilyDAL
    {

        /// <summary>
        /// Text placed directly in front of every t_Family table name this class builds, with no
        /// separator added, so any value must carry its own qualifier punctuation; nothing in the
        /// class assigns it after construction.
        /// </summary>
        string mstrSysDBName = "";


        #region IT_FamilyDAL 成员

        /// <summary>
        /// 获取指定构件类别的所有构件
        /// </summary>
        /// <param name="categoryId">构件类别Id</param>
        /// <returns>构件数据表</returns>
        public DataTable SelectByCategoryId(int categoryId)
        {
            // The int is formatted straight into the statement, so a categoryId of 5 gives "where
            // CategoryId=5"; an integer needs no quoting.
            string strSQLTxt = string.Format("select * from {0}t_Family where CategoryId={1}",
                mstrSysDBName,
                categoryId);
            DataSet lds = SQLiteLocalPub.ExecuteSQLToDataSet(strSQLTxt);
            // A table is returned even when it has zero rows; null means only that the helper gave
            // no DataSet or one without tables.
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
        /// 获取收藏夹中指定收藏夹Id的构件
        /// </summary>
        /// <param name="FavCatId">收藏夹ID</param>
        public DataTable SelectByFavCatId(int FavCatId)
        {
            // Same shape as SelectByCategoryId but filtered on the FavId column, so a FavCatId of
            // 3 yields "where FavId=3".
            string strSQLTxt = string.Format("select * from {0}t_Family where FavId={1}",
                mstrSysDBName,
                FavCatId);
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

        public byte[] GetSmallImage(int familyId)
        {
            return new byte[0];
        }

        public byte[] GetLargeImage(int familyId)
        {
            return new byte[0];
        }


        /// <summary>
        /// 修改构件信息
        /// </summary>
        /// <param name="id">主键</param>
        /// <param name="fieldValues">需要修改的字段及新值</param>
        /// <returns>影响的条目数</returns>
        public int Update(int id, System.Collections.Hashtable fieldValues)
        {
            // Only the table clause and the where clause are built here; for id 7 the suffix is "
            // where Id=7". Turning fieldValues into the assignment list, and the count that comes
            // back, are left to ExecuteUpdateSQL.
            int result = SQLiteLocalPub.ExecuteUpdateSQL("update " + mstrSysDBName + "t_Family", fieldValues, string.Format(" where Id={0}", id));

            return result;

        }

        
        /// <summary>
        /// 通过名称关键字获取构件
        /// </summary>
        /// <param name="name">关键字</param>
        /// <returns>构件数据表</returns>
        public DataTable SelectByLikeName(string name)
        {
            // Single quotes are doubled so the keyword stays inside its quoted LIKE literal, for
            // example a'b becomes a''b. A null name formats as nothing, giving '%%', which matches
            // every non-null name. Any % or _ in the keyword still acts as a LIKE wildcard.
            string lstrName = name == null ? null : name.Replace("'", "''");
            // The inner join drops families whose CategoryId has no row in t_FamilyCategory, and a
            // row matches when either the family name or its category name contains the keyword.
            string lstrSqlTxt = string.Format("select * from t_Family inner join t_FamilyCategory on t_Family.CategoryId=t_FamilyCategory.Id where t_Family.Name like '%{0}%' or t_FamilyCategory.Name like '%{0}%'", lstrName);
            DataSet lds = SQLiteLocalPub.ExecuteSQLToDataSet(lstrSqlTxt);
            // Unlike the category and favorite queries, zero matching rows give null here rather
            // than an empty table.
            if (lds != null && lds.Tables[0].Rows.Count > 0)
                return lds.Tables[0];
            else
                return null;
        }
        /// <summary>
        /// 获取下载构件列表
        /// </summary>
        /// <returns>构件数据表</returns>
        public DataTable GetDownloadFamilyList()
        {
            return null;
        }
        /// <summary>
        /// 获取下载构件Id列表
        /// </summary>
        public DataTable GetDownloadFamilyIds()
        {
            return null;
        }

        /// <summary>
        /// 新增构件信息
        /// </summary>
        /// <param name="fieldValues">需要添加的字段及值</param>
        /// <returns>影响的条目数</returns>
        public int Insert(System.Collections.Hashtable fieldValues)
        {
            // Only the statement head naming the table is built here; fieldValues goes to
            // ExecuteInsertSQL unchanged, and its return value is passed straight back.
            int result = SQLiteLocalPub.ExecuteInsertSQL("insert into " + mstrSysDBName + "t_Family", fieldValues);
            return result;
        }

        /// <summary>
        /// 通过主键获取构件
        /// </summary>
        /// <param name="id">构件Id</param>
        /// <returns>构件</returns>
        public DataRow SelectById(int id)
        {
            // The query has no order by, so if several rows share an Id, the one returned is
            // simply the first the query yields; no rows give null.
            string strSQLTxt = string.Format("select * from {0}t_Family where Id={1}",
                mstrSysDBName,
                id.ToString());
            DataSet lds = SQLiteLocalPub.ExecuteSQLToDataSet(strSQLTxt);
            if (lds != null && lds.Tables[0].Rows.Count >= 1)
            {
                return lds.Tables[0].Rows[0];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 若成功,返回true;若失败,返回false。
        /// </summary>
        public bool BuyFamilyByFamilyId(int familyId)
        {
            return false;
        }

        #endregion
    }
}

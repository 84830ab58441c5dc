/*
 * Stores and retrieves component family files as binary blobs in FamilyFileTable, keyed by the
 * family's GUID. Add and Remove join a transaction the caller supplies, so they can be combined
 * with other table writes; both Replace overloads open and commit their own transaction. Reading
 * by family writes the blob back to disk next to the executing assembly, names it from
 * FamilyTable, and returns a FileInfo for that file. GetAllFileInfos returns every blob grouped by
 * GUID and family name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Assist;
using System.Data.SqlClient;
using System.Reflection;


namespace WeldeRex
{
    public class SqlServerFamilyFileTable : IFamilyFileTable
    {
        /// <summary>
        /// Typed as SqlServerDatabase; its Connection is cast to SqlConnection, and
        /// StartTransaction, ExecuteCommand and ExecQuery come from it.
        /// </summary>
        private SqlServerDatabase mDatabase;

        public SqlServerFamilyFileTable(SqlServerDatabase db)
        {
            this.mDatabase = db;
        }
        public void Update()
        {

        }
        #region IFamilyFileTable 接口实现
        /// <summary>
        /// 添加 构件文件
        /// </summary>
        /// <param name="family">所要添加构件文件对应的构件</param>
        /// <param name="fi">构件文件</param>
        /// <param name="tr">事务</param>
        public bool Add(DbFamily family, FileInfo fi, DbTransaction tr)
        {
            try
            {
                // The whole file is read into memory before the command is built. A read failure
                // throws and reaches the caller unchanged.
                byte[] fileBytes = FileUtil.ReadFile(fi.FullName);
                SqlConnection coon = (SqlConnection)mDatabase.Connection;

                using (SqlCommand com = coon.CreateCommand())
                {
                    // tr must be a SqlTransaction begun on this same connection so the insert
                    // commits or rolls back with the caller's other writes.
                    com.Transaction = (SqlTransaction)tr;
                    com.CommandText = string.Format("insert into [FamilyFileTable] ([FamilyGUID],[FamilyFile]) values ('{0}',{1})", family.Guid.ToString(), "@file");
                    SqlParameter par = new SqlParameter("@file", System.Data.DbType.Binary);
                    par.Value = fileBytes;
                    com.Parameters.Add(par);
                    com.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 移除 构件文件
        /// </summary>
        /// <param name="family">所要移除构件文件对应的构件</param>
        /// <param name="tr">事务</param>
        public bool Remove(DbFamily family, DbTransaction tr)
        {
            try
            {
                // Runs in the caller's transaction and returns true however many rows were
                // deleted, including none.
                mDatabase.ExecuteCommand("delete from [FamilyFileTable] where [FamilyGUID]='" + family.Guid.ToString() + "'", tr);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 根据构件类型查找 构件文件
        /// </summary>
        /// <param name="family">所要查找文件对应的构件</param>
        public FileInfo this[DbFamily family]
        {
            get
            {
                FileInfo fi = null;
                // Example: an assembly at C:\app\x.dll gives C:\app\, keeping the trailing
                // backslash.
                string currentPath = Assembly.GetExecutingAssembly().Location;
                int index = currentPath.LastIndexOf("\\");
                currentPath = currentPath.Substring(0, index + 1);


                byte[] bytes = null;
                DataTable dt = mDatabase.ExecQuery("select [FamilyFile] from [FamilyFileTable] where [FamilyGUID]='" + family.Guid.ToString() + "'");
                // The file is written only when both the blob row and the family name exist;
                // otherwise the indexer returns null.
                DataTable dtName = mDatabase.ExecQuery("select [FamilyName] from [FamilyTable] where [GUID]='" + family.Guid.ToString() + "'");
                if (dt != null && dtName != null && dt.Rows.Count > 0 && dtName.Rows.Count > 0)
                {
                    bytes = (byte[])dt.Rows[0][0];
                    // currentPath already ends in a backslash, so the path contains a doubled
                    // separator, as in C:\app\\HY_Name.rfa, which Windows treats as a single one.
                    string p = currentPath + "\\HY_" + dtName.Rows[0][0].ToString() + ".rfa";
                    FileUtil.WriteFile(bytes, p);
                    fi = new FileInfo(p);
                }
                return fi;
            }
        }
        /// <summary>
        /// 替换构件文件
        /// </summary>
        /// <param name="family">所要替换的构件文件对应的构件</param>
        /// <param name="fi">所要替换的构件文件</param>
        public bool Replace(DbFamily family, FileInfo fi)
        {
            // Uses its own transaction. An exception rolls the transaction back and is then
            // rethrown.
            DbTransaction tr = mDatabase.StartTransaction();
            // The transaction is started before the try block, so the catch block always has a
            // transaction to roll back.
            try
            {
                byte[] fileBytes = FileUtil.ReadFile(fi.FullName);
                SqlConnection coon = (SqlConnection)mDatabase.Connection;
                using (SqlCommand com = coon.CreateCommand())
                {
                    com.Transaction = (SqlTransaction)tr;
                    com.CommandText = string.Format("update [FamilyFileTable] set [FamilyFile]={0} where [FamilyGUID]='{1}'", "@file", family.Guid.ToString());
                    SqlParameter par = new SqlParameter("@file", System.Data.DbType.Binary);
                    par.Value = fileBytes;
                    com.Parameters.Add(par);
                    com.ExecuteNonQuery();

                }
                // The commit follows the update even when no row matched the GUID, so replacing
                // the file of a family with no stored file still returns true.
                tr.Commit();

                return true;
            }
            catch (Exception ex)
            {
                tr.Rollback();
                throw ex;
            }
        }

        public Dictionary<string, Dictionary<string, byte[]>> GetAllFileInfos()
        {
            Dictionary<string, Dictionary<string, byte[]>> dicOut = new Dictionary<string, Dictionary<string, byte[]>>();

            DataTable dt = mDatabase.ExecQuery("select [FamilyFile],[FamilyGUID] from [FamilyFileTable]");
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The cast requires FamilyGUID to come back as a string column; a GUID-typed
                    // column would throw InvalidCastException here.
                    string strGuid = (string)dt.Rows[i][1];

                    Dictionary<string, byte[]> dicTemp = new Dictionary<string, byte[]>();
                    byte[] bytes = null;
                    bytes = (byte[])dt.Rows[i][0];
                    // One extra query per blob. A blob whose GUID has no FamilyTable row makes
                    // Rows[0] throw.
                    DataTable dtName = mDatabase.ExecQuery("select [FamilyName]  from [FamilyTable]  where GUID='" + strGuid + "'");

                    dicTemp.Add((string)dtName.Rows[0][0], bytes);

                    // Each GUID maps to a one-entry dictionary of family name to file bytes. A
                    // GUID that appears in two rows makes Dictionary.Add throw ArgumentException.
                    dicOut.Add(strGuid, dicTemp);
                }
            }

            return dicOut;
            #endregion
        }

        public bool Replace(string guid, byte[] fileBytes)
        {
            DbTransaction tr = mDatabase.StartTransaction();
            try
            {
                SqlConnection coon = (SqlConnection)mDatabase.Connection;
                using (SqlCommand com = coon.CreateCommand())
                {
                    com.Transaction = (SqlTransaction)tr;
                    // Here the GUID is a parameter rather than formatted text, so it is compared
                    // as a string against FamilyGUID; a null guid becomes an empty string, which
                    // only matches an empty FamilyGUID.
                    com.CommandText = string.Format("update [FamilyFileTable] set [FamilyFile]={0} where [FamilyGUID]={1}", "@file", "@guid");
                    SqlParameter par = new SqlParameter("@file", System.Data.DbType.Binary);
                    par.Value = fileBytes;
                    com.Parameters.Add(par);
                    com.Parameters.AddWithValue("@guid", guid ?? string.Empty);
                    com.ExecuteNonQuery();
                }
                tr.Commit();
                return true;
            }
            catch (Exception ex)
            {
                tr.Rollback();
                throw ex;
            }

        }
    }
}

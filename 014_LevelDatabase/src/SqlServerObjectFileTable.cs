/*
 * Stores and fetches each object's binary file in ObjectFileTable, keyed by the object's GUID, on
 * the SqlServerDatabase's open connection. Add and Remove run inside a transaction supplied by the
 * caller, while Replace starts, commits or rolls back its own. The indexer writes the stored bytes
 * to a file beside the running assembly, named from the object's Name in ObjectTable plus the
 * given extension.
 */
using System;
using System.Linq;
using System.Reflection;//反射相关
using System.Data.SqlClient;
using System.Data.Common;
using System.Data;
using System.IO;
using System.Windows.Forms;


namespace LevelDatabase
{
    /// <summary>
    /// 族文件信息数据表
    /// </summary>
    public class SqlServerObjectFileTable : IObjectFileTable
    {
        private SqlServerDatabase mDatabase;

        public SqlServerObjectFileTable(SqlServerDatabase db)
        {
            this.mDatabase = db;
        }

        public void Update()
        {
        }
        /// <summary>
        /// 添加族文件
        /// </summary>
        /// <param name="dbObject">族对象</param>
        /// <returns></returns>
        public bool Add(DbObject dbObject, FileInfo fi, DbTransaction tr)
        {
            // The whole file is read into memory before any database work. A read failure throws
            // before the try block is entered.
            byte[] tFileArr = Assist.FileUtil.ReadFile(fi.FullName);
            
            try
            {
                SqlConnection tSqlConn = this.mDatabase.dbCon as SqlConnection;

                using (SqlCommand tCmd = tSqlConn.CreateCommand())
                {
                    // A null or non-SQL transaction leaves Transaction null. SqlClient rejects a
                    // command without one while the connection has a pending local transaction.
                    tCmd.Transaction = tr as SqlTransaction;
                    tCmd.CommandText = string.Format("insert into [ObjectFileTable] ([ObjectGUID],[ObjectFile]) values ('{0}',{1})",dbObject.Guid.ToString(),"@file");

                    SqlParameter tParam = new SqlParameter("@file", DbType.Binary);
                    tParam.Value = tFileArr;
                    tCmd.Parameters.Add(tParam);
                    tCmd.ExecuteNonQuery();
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 移除指定族文件
        /// </summary>
        /// <param name="dbObject">族对象</param>
        /// <returns>移除结果</returns>
        public bool Remove(DbObject dbObject, DbTransaction tr)
        {
            try
            {
                // Removes every file row for the object. Returns true even when none existed, and
                // returns false on any error instead of throwing, so the caller must check the
                // result before committing.
                this.mDatabase.ExecuteCommand(string.Format("delete from [ObjectFileTable] where [ObjectGUID]='{0}'",dbObject.Guid.ToString()),tr);

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 索引器，获得指定族对应的族文件
        /// </summary>
        /// <param name="dbObject">族对象</param>
        /// <returns>返回对应的族文件</returns>
        public FileInfo this[DbObject dbObject,string exeName]
        {
            get 
            {
                // Keeps the assembly's directory up to and including its final backslash.
                string tTempFileDir = System.Reflection.Assembly.GetExecutingAssembly().Location;
                int index = tTempFileDir.LastIndexOf("\\");
                tTempFileDir = tTempFileDir.Substring(0, index + 1);
                //创建临时文件

                byte[] tFileArr = null;

                FileInfo fi = null;

                DataTable fileData = this.mDatabase.ExecQuery("select [ObjectFile] from [ObjectFileTable] where [ObjectGUID]='" + dbObject.Guid.ToString() + "'");
                DataTable fileName = this.mDatabase.ExecQuery("select [Name] from [ObjectTable] where [GUID]='" + dbObject.Guid.ToString() + "'");

                // The file is returned only when both the file row and the object's Name row
                // exist. Otherwise the result is null.
                if(fileData != null && fileName != null && fileData.Rows.Count > 0 && fileName.Rows.Count > 0)
                {
                    tFileArr = (byte[])fileData.Rows[0][0];

                    // The extra backslash doubles the one kept above, so "C:\App\" with Name
                    // "Part" and extension "dat" gives "C:\App\\Part.dat", which Windows path
                    // handling accepts.
                    string filePath = tTempFileDir + @"\" + fileName.Rows[0][0].ToString() + "." + exeName;

                    Assist.FileUtil.WriteFile(tFileArr, filePath);

                    fi = new FileInfo(filePath);
                }

                return fi;
            }
        }
        /// <summary>
        /// 替换指定族的族文件
        /// </summary>
        /// <param name="dbObject">族对象</param>
        /// <param name="fi">族文件</param>
        /// <returns></returns>
        public bool Replace(DbObject dbObject,FileInfo fi) 
        {
            byte[] tFileArr = Assist.FileUtil.ReadFile(fi.FullName);

            // The update runs in its own transaction. If no row has this GUID, nothing changes,
            // yet the transaction still commits and the method returns true.
            DbTransaction trans = this.mDatabase.StartTransaction();

            try
            {
                SqlConnection tSqlConn = this.mDatabase.dbCon as SqlConnection;

                using (SqlCommand tCmd = tSqlConn.CreateCommand())
                {
                    tCmd.Transaction = trans as SqlTransaction;
                    tCmd.CommandText = string.Format("update [ObjectFileTable] set [ObjectFile]={0} where [ObjectGUID]='{1}'", "@file", dbObject.Guid.ToString());

                    SqlParameter tParam = new SqlParameter("@file", DbType.Binary);
                    tParam.Value = tFileArr;
                    tCmd.Parameters.Add(tParam);

                    tCmd.ExecuteNonQuery();
                }

                trans.Commit();

                return true;
            }
            catch (Exception ex)
            {
                // The rollback runs before the rethrow, so a failed update leaves the stored file
                // unchanged.
                this.mDatabase.RollbackTransaction(trans);
                throw ex;
            }
        }
    }
}

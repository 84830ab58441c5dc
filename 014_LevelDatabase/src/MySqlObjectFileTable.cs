/*
 * Stores, replaces, deletes and extracts one binary file per database object in the MySQL table
 * ObjectFileTable, keyed by the object's GUID. Add and Remove run on the transaction the caller
 * passes in. Replace starts and commits its own transaction and closes the connection afterwards.
 * The indexer opens the connection if needed and writes the stored bytes back to disk next to the
 * running assembly, named from the object's ObjectTable row.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using MySql.Data.MySqlClient;

namespace LevelDatabase
{
    /// <summary>
    /// Mysql的扩展专业数据文件表
    /// </summary>
    public class MySqlObjectFileTable : IObjectFileTable
    {
        /// <summary>
        /// Shared database wrapper; its connection is cast to MySqlConnection for commands and is
        /// opened or closed by Replace and the indexer.
        /// </summary>
        private MySqlDatabase mDatabase;

        /// <summary>
        /// 构造函数
        /// </summary>
        public MySqlObjectFileTable(MySqlDatabase db)
        {
            this.mDatabase = db;
        }

        public void Update()
        {
        }

        /// <summary>
        /// 增加记录
        /// </summary>
        public bool Add(DbObject dbObject, FileInfo fi, DbTransaction tr)
        {
            byte[] bytes = Assist.FileUtil.ReadFile(fi.FullName);
            // The connection is neither opened nor closed here, unlike Replace, so its state is
            // left as the caller set it.
            MySqlConnection con = (MySqlConnection)mDatabase.dbCon;
            try
            {
                using (MySqlCommand cmd = con.CreateCommand())
                {
                    cmd.Transaction = (MySqlTransaction)tr;
                    cmd.CommandText = string.Format("insert into ObjectFileTable (ObjectGUID,ObjectFile) values ('{0}',{1})",
                        dbObject.Guid.ToString(), "?file");
                    // The file bytes are bound through the ?file parameter as a Blob sized to
                    // their length, while the GUID is formatted into the SQL text.
                    MySqlParameter filePar = new MySqlParameter("?file", MySqlDbType.Blob, bytes.Length);
                    filePar.Value = bytes;
                    cmd.Parameters.Add(filePar);
                    cmd.ExecuteNonQuery();
                }
                // True is returned only after the insert runs; every exception is rethrown, so
                // this method never returns false.
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        public bool Remove(DbObject dbObject, DbTransaction tr)
        {
            try
            {
                // Deletes every row with this GUID; any exception is swallowed and reported as
                // false.
                mDatabase.ExecuteCommand(
                  "delete from ObjectFileTable where ObjectGUID='" + dbObject.Guid.ToString() + "'", tr);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public System.IO.FileInfo this[DbObject dbObject, string exeName]
        {
            get
            {
                string strExeFile = System.Reflection.Assembly.GetExecutingAssembly().Location;
                // Keeps the directory with its trailing separator; if the location has no
                // separator, idx is -1 and the path becomes empty, so the file is written relative
                // to the working directory.
                int idx = strExeFile.LastIndexOf(Path.DirectorySeparatorChar);
                strExeFile = strExeFile.Substring(0, idx + 1);
                byte[] bytes = null;
                System.IO.FileInfo fi = null;

                // The connection is opened if closed and closed afterwards when open, even if it
                // was already open on entry.
                if (mDatabase.dbCon.State == System.Data.ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                DataTable dt = mDatabase.ExecQuery(
                    "select ObjectFile from ObjectFileTable where ObjectGUID='" + dbObject.Guid.ToString() + "'");

                DataTable dt1 = mDatabase.ExecQuery(
                             "select Name from ObjectTable where GUID='" + dbObject.Guid.ToString() + "'");
                if (mDatabase.dbCon.State == System.Data.ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (dt != null && dt1 != null)
                {
                    bytes = (byte[])dt.Rows[0][0];
                    // For example, Name "Tower" and exeName "dwg" give the assembly directory plus
                    // "\Tower.dwg"; an existing file there is written over by WriteFile.
                    string exeFile = strExeFile + @"\" + dt1.Rows[0][0].ToString() + "." + exeName;
                    Assist.FileUtil.WriteFile(bytes, exeFile);
                    fi = new System.IO.FileInfo(exeFile);
                }
                // Null is returned when either query result is null.
                return fi;
            }
        }

        /// <summary>
        /// 替换文件
        /// </summary>
        public bool Replace(DbObject dbObject, FileInfo fi)
        {
            // The file is read before the transaction starts, so a missing file leaves no
            // transaction open.
            byte[] bytes = Assist.FileUtil.ReadFile(fi.FullName);
            // Replace runs in its own transaction instead of taking one from the caller.
            DbTransaction tr = mDatabase.StartTransaction();
            MySqlConnection con = (MySqlConnection)mDatabase.dbCon;
            try
            {

                if (con.State == ConnectionState.Closed)
                {
                    con.Open();
                }
                using (MySqlCommand cmd = con.CreateCommand())
                {

                    cmd.Transaction = (MySqlTransaction)tr;
                    cmd.CommandText = string.Format("update ObjectFileTable set ObjectFile={0} where ObjectGUID='{1}'",
                        "?file", dbObject.Guid.ToString());
                    MySqlParameter filePar = new MySqlParameter("?file", MySqlDbType.Blob, bytes.Length);
                    filePar.Value = bytes;
                    cmd.Parameters.Add(filePar);

                    // If no row has this GUID the update changes nothing, and true is still
                    // returned.
                    cmd.ExecuteNonQuery();
                }
                mDatabase.CommitTransaction(tr);
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                return true;
            }
            catch (Exception ex)
            {
                // On failure the connection is closed before the exception is rethrown, so callers
                // see the original error.
                if (con.State == ConnectionState.Open)
                {
                    con.Close();
                }
                throw ex;
            }
        }
    }
}

/*
 * Stores each object's file content as a blob keyed by the object's Guid string and writes it back
 * to disk on request. Add and Remove take the caller's transaction, while Replace opens its own
 * and then commits it or rolls it back.
 */
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using Assist;

namespace LevelDatabase
{
    /// <summary>
    /// The files of a SQLite library's objects, one per object. A file taken out is written beside
    /// the assembly as Name.exeName.
    /// </summary>
    public class SqliteObjectFileTable : IObjectFileTable
    {
        private SqliteDatabase mDatabase;

        public SqliteObjectFileTable(SqliteDatabase db)
        {
            mDatabase = db;
        }

        public bool Add(DbObject dbObject, FileInfo fi, DbTransaction tr)
        {
            mDatabase.ExecuteParamCommand("insert into [ObjectFileTable] ([ObjectGUID],[ObjectFile]) values (@p0,@p1)", tr,
                dbObject.Guid.ToString(), FileUtil.ReadFile(fi.FullName));
            return true;
        }

        public bool Remove(DbObject dbObject, DbTransaction tr)
        {
            try
            {
                // Any failure is turned into false rather than thrown, unlike in Add.
                mDatabase.ExecuteParamCommand("delete from [ObjectFileTable] where [ObjectGUID]=@p0", tr, dbObject.Guid.ToString());
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// null when the object has no file.
        /// </summary>
        public FileInfo this[DbObject dbObject, string exeName]
        {
            get
            {
                // The join supplies the object's current name from ObjectTable for the output file
                // name; only the first row is used.
                DataTable table = mDatabase.ExecParamQuery("select f.[ObjectFile],o.[Name] from [ObjectFileTable] f join [ObjectTable] o on o.[GUID]=f.[ObjectGUID] where f.[ObjectGUID]=@p0",
                    dbObject.Guid.ToString());
                if (table == null || table.Rows.Count == 0)
                {
                    return null;
                }
                string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // Example: an object named Door with exeName rfa is written as Door.rfa in the
                // assembly's folder.
                string fileName = Path.Combine(dir, table.Rows[0][1] + "." + exeName);
                FileUtil.WriteFile((byte[])table.Rows[0][0], fileName);
                return new FileInfo(fileName);
            }
        }

        public bool Replace(DbObject dbObject, FileInfo fi)
        {
            // On any failure the update is rolled back before the exception goes on to the caller,
            // so the stored file is either fully replaced or left unchanged.
            DbTransaction tr = mDatabase.StartTransaction();
            try
            {
                mDatabase.ExecuteParamCommand("update [ObjectFileTable] set [ObjectFile]=@p0 where [ObjectGUID]=@p1", tr,
                    FileUtil.ReadFile(fi.FullName), dbObject.Guid.ToString());
                mDatabase.CommitTransaction(tr);
                return true;
            }
            catch
            {
                mDatabase.RollbackTransaction(tr);
                throw;
            }
        }
    }
}

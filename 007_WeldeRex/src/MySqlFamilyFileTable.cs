/*
 * Stores Revit family files as blobs in FamilyFileTable, keyed by family GUID, and writes them
 * back to disk when asked. Add and Remove join a transaction supplied by the caller and leave
 * opening, committing and closing to that caller. Both Replace overloads open the connection, run
 * their own transaction, commit or roll back, and close again. Reading one file writes it next to
 * the running assembly under a name taken from FamilyTable. GetAllFileInfos returns every stored
 * blob grouped by family GUID and name.
 */
namespace WeldeRex
{
    using Assist;
    using MySql.Data.MySqlClient;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Reflection;

    public class MySqlFamilyFileTable : IFamilyFileTable
    {
        private FamilyLibDatabase mDatabase;

        public MySqlFamilyFileTable(FamilyLibDatabase db)
        {
            this.mDatabase = db;
        }

        /// <summary>
        /// Reads the whole file into memory before touching the database, then inserts it as a blob
        /// sized to the buffer. The connection must already be open. Returns true or rethrows the
        /// failure.
        /// </summary>
        public bool Add(DbFamily family, FileInfo fi, System.Data.Common.DbTransaction tr)
        {
            bool flag;
            byte[] buffer = FileUtil.ReadFile(fi.FullName);
            try
            {
                MySqlConnection connection = (MySqlConnection) this.mDatabase.Connection;
                using (MySqlCommand command = connection.CreateCommand())
                {
                    // The command joins tr, so the row is kept only when the caller commits.
                    command.Transaction = (MySqlTransaction) tr;
                    command.CommandText = string.Format("insert into FamilyFileTable (FamilyGUID,FamilyFile) values ('{0}',{1})", family.Guid.ToString(), "?file");
                    MySqlParameter item = new MySqlParameter("?file", MySqlDbType.Blob, buffer.Length) {
                        Value = buffer
                    };
                    command.Parameters.Add(item);
                    command.ExecuteNonQuery();
                }
                flag = true;
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return flag;
        }

        /// <summary>
        /// Deletes every file row of the family inside tr; nothing is removed until the caller
        /// commits.
        /// </summary>
        public bool Remove(DbFamily family, System.Data.Common.DbTransaction tr)
        {
            bool flag;
            try
            {
                this.mDatabase.ExecuteCommand("delete from FamilyFileTable where FamilyGUID='" + family.Guid.ToString() + "'", tr);
                flag = true;
            }
            catch (Exception exception)
            {
                throw exception;
            }
            return flag;
        }

        /// <summary>
        /// Extracts the family's stored file to disk and returns a FileInfo for it. Returns null
        /// only when one of the two queries returns null.
        /// </summary>
        public FileInfo this[DbFamily family]
        {
            get
            {
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                // Keeps the assembly path up to and including its last separator, which gives the
                // folder that holds the running assembly.
                string location = Assembly.GetExecutingAssembly().Location;
                int length = location.LastIndexOf(Path.DirectorySeparatorChar);
                location = location.Substring(0, length + 1);
                byte[] buffer = null;
                FileInfo info = null;
                // Both queries run while the connection is open; it is closed before their rows
                // are used.
                DataTable table = this.mDatabase.ExecQuery("select FamilyFile from FamilyFileTable where FamilyGUID='" + family.Guid.ToString() + "'");
                DataTable table2 = this.mDatabase.ExecQuery("select FamilyName from FamilyTable where GUID='" + family.Guid.ToString() + "'");
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                if ((table != null) && (table2 != null))
                {
                    // Only the first row of each result is read, so both tables need a row for
                    // this family, or Rows[0] throws.
                    buffer = (byte[]) table.Rows[0][0];
                    // The file is named HY_ plus the family name, with an .rfa extension. Since
                    // location already ends in a separator, the joined path contains a doubled
                    // separator, which GetFullPath below collapses.
                    string fn = location + @"\HY_" + table2.Rows[0][0].ToString() + ".rfa";
                    string baseFolder = Path.GetFullPath(location);
                    if (!baseFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        baseFolder += Path.DirectorySeparatorChar;
                    }
                    fn = Path.GetFullPath(fn);
                    // After normalising, the path must still begin with the assembly folder. A
                    // family name whose relative segments, such as ..\, lead outside that folder
                    // is refused with ArgumentException.
                    if (!fn.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ArgumentException("Invalid family name: " + table2.Rows[0][0].ToString());
                    }
                    string fileName = fn;
                    // The blob is written to the checked path, and the FileInfo below points at
                    // that file.
                    FileUtil.WriteFile(buffer, fileName);
                    info = new FileInfo(fn);
                }
                return info;
            }
        }

        /// <summary>
        /// Replaces the stored blob of family with the contents of fi, inside a transaction of its
        /// own.
        /// </summary>
        public bool Replace(DbFamily family, FileInfo fi)
        {
            if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            byte[] buffer = FileUtil.ReadFile(fi.FullName);
            // The transaction starts only after the file has been read, so a file that cannot be
            // read fails before any transaction exists.
            System.Data.Common.DbTransaction tr = this.mDatabase.StartTransaction();
            try
            {
                MySqlConnection connection = (MySqlConnection) this.mDatabase.Connection;
                using (MySqlCommand command = connection.CreateCommand())
                {
                    command.Transaction = (MySqlTransaction) tr;
                    command.CommandText = string.Format("update FamilyFileTable set FamilyFile={0} where FamilyGUID='{1}'", "?file", family.Guid.ToString());
                    MySqlParameter item = new MySqlParameter("?file", MySqlDbType.Blob) {
                        Value = buffer
                    };
                    command.Parameters.Add(item);
                    command.ExecuteNonQuery();
                }
                // Commits and returns true. An update that matches no row still commits and
                // returns true.
                this.mDatabase.CommitTransaction(tr);
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                return true;
            }
            catch (Exception exception)
            {
                // On any failure the transaction is rolled back and the connection closed before
                // the exception is rethrown.
                this.mDatabase.RollbackTransaction(tr);
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                throw exception;
            }
        }

        public void Update()
        {
        }

        /// <summary>
        /// Builds a map from family GUID to a one-entry map of family name to file bytes, e.g. {
        /// guid: { name: bytes } }. The connection stays open through the loop because each file
        /// row needs a FamilyTable lookup for its name.
        /// </summary>
        public Dictionary<string, Dictionary<string, byte[]>> GetAllFileInfos()
        {
            Dictionary<string, Dictionary<string, byte[]>> result = new Dictionary<string, Dictionary<string, byte[]>>();
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            // Unlike the single-file reader, this query returns the blobs of all families at once.
            DataTable dataTable = this.mDatabase.ExecQuery("select FamilyFile,FamilyGUID from FamilyFileTable");
            bool flag = dataTable != null;
            if (flag)
            {
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // FamilyGUID must come back as a string and FamilyFile as a byte array, or
                    // these casts throw.
                    string text = (string)dataTable.Rows[i][1];
                    Dictionary<string, byte[]> d = new Dictionary<string, byte[]>();
                    byte[] value = null;
                    value = (byte[])dataTable.Rows[i][0];
                    DataTable dataTable2 = this.mDatabase.ExecQuery("select FamilyName from FamilyTable where GUID='" + MySqlHelper.EscapeString(text ?? string.Empty) + "'");
                    // Each file row needs a FamilyTable row with the same GUID, otherwise Rows[0]
                    // throws. If a GUID appears twice in FamilyFileTable, result.Add throws on the
                    // second occurrence.
                    d.Add((string)dataTable2.Rows[0][0], value);
                    result.Add(text, d);
                }
            }
            if (this.mDatabase.Connection.State == ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Update FamilyFileTable
        /// </summary>
        /// <param name="guid">family guid</param>
        /// <param name="fileBytes">familyfile bytes</param>
        public bool Replace(string guid,byte[] fileBytes)
        {
            // Follows the same flow as the FileInfo overload, but takes the GUID as a string and
            // the bytes directly.
            if(mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }
            System.Data.Common.DbTransaction tr = mDatabase.StartTransaction();
            try
            {
                MySqlConnection mySqlConn = (MySqlConnection)mDatabase.Connection;
                using(MySqlCommand cmd = mySqlConn.CreateCommand())
                {
                    cmd.Transaction = (MySqlTransaction)tr;
                    // Unlike the other statements in this class, the GUID is bound through ?guid
                    // instead of being formatted into the SQL. A null guid is sent as an empty
                    // string.
                    cmd.CommandText = string.Format("update FamilyFileTable set FamilyFile={0} where FamilyGUID={1}",
                        "?file","?guid");
                    cmd.Parameters.AddWithValue("?guid", guid ?? string.Empty);
                    MySqlParameter pfam = new MySqlParameter("?file",MySqlDbType.Blob);
                    pfam.Value = fileBytes;
                    cmd.Parameters.Add(pfam);
                    cmd.ExecuteNonQuery();
                }
                mDatabase.CommitTransaction(tr);
                if(mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                return true;
            }
            catch(Exception ex)
            {
                mDatabase.RollbackTransaction(tr);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }
    }
}

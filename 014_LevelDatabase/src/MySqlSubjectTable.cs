/*
 * Reads subjects from SubjectTable into DbSubject objects tied to the MySQL database, and reads or
 * writes the Version column. Each method closes dbCon once its statement has run, and the next
 * call reopens it through Database.NewCommand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LevelDatabase
{
    /// <summary>
    /// The subjects of a MySQL library and the one version that the whole table shares; the
    /// connection is closed after each call.
    /// </summary>
    public class MySqlSubjectTable : ISubjectTable
    {
        private MySqlDatabase mDatabase;

        public MySqlSubjectTable(MySqlDatabase db)
        {
            mDatabase = db;
        }

        public DbSubject this[Guid id]
        {
            // GUID is matched against the Guid's string form; with no match the result is null.
            get { return Read(" where GUID=@p0", id.ToString()).FirstOrDefault(); }
        }

        public List<DbSubject> AllSubject()
        {
            return Read("");
        }

        private List<DbSubject> Read(string where, params object[] values)
        {
            List<DbSubject> list = new List<DbSubject>();
            DataTable table = mDatabase.ExecParamQuery("select Name,`Version`,GUID from SubjectTable" + where, values);
            // Closed before the rows are mapped, since the DataTable already holds them all.
            mDatabase.dbCon.Close();
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    // Name is trimmed. A GUID value that does not parse makes new Guid throw.
                    DbSubject subject = new DbSubject(row["Name"].ToString().Trim(), new Guid(row["GUID"].ToString()));
                    subject.Version = row["Version"].ToString();
                    subject.SetDatabase(mDatabase);
                    list.Add(subject);
                }
            }
            return list;
        }

        public string GetVersion()
        {
            DataTable table = mDatabase.ExecQuery("select `Version` from SubjectTable");
            mDatabase.dbCon.Close();
            // Takes the first row's version; an empty table or a failed query gives an empty
            // string.
            return table != null && table.Rows.Count > 0 ? table.Rows[0][0].ToString() : "";
        }

        /// <summary>
        /// Every subject row gets the version.
        /// </summary>
        public void SetVersion(string ver)
        {
            mDatabase.ExecuteParamCommand("update SubjectTable set `Version`=@p0", null, ver);
            mDatabase.dbCon.Close();
        }
    }
}

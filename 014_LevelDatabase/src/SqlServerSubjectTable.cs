/*
 * Reads subjects from [SubjectTable] through a SqlServerDatabase and keeps one version string in
 * its Version column. The lookups build DbSubject objects from row text and attach the database to
 * each with SetDatabase. GetVersion and SetVersion treat the version as a value shared by the
 * whole table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace LevelDatabase
{
    public class SqlServerSubjectTable :ISubjectTable
    {
        SqlServerDatabase mDatabase;
        public SqlServerSubjectTable(SqlServerDatabase db)
        {
            mDatabase = db;
        }


        public DbSubject this[Guid id]
        {
            get
            {
                // The columns are read by position, 0 for Name and 1 for Version, following this
                // select list, so reordering it would swap the fields.
                DataTable result = this.mDatabase.ExecQuery(string.Format("select [Name],[Version] from [SubjectTable] where [GUID]='{0}'", id.ToString()));
                if (result != null && result.Rows.Count > 0)
                {
                    string name = result.Rows[0][0].ToString().Trim();
                    DbSubject dbSubject = new DbSubject(name, id);
                    dbSubject.Version = result.Rows[0][1].ToString();
                    dbSubject.SetDatabase(mDatabase);
                    return dbSubject;
                }
                return null;
            }
        }

        public List<DbSubject> AllSubject()
        {
            List<DbSubject> lsss = new List<DbSubject>();
            DataTable result = this.mDatabase.ExecQuery(string.Format("select [Name],[Version],[GUID] from [SubjectTable]"));
            if (result != null)
            {
                for (int i = 0; i < result.Rows.Count; i++)
                {
                    string name = result.Rows[i][0].ToString().Trim();
                    // Position 2 is GUID in this select list and becomes the subject's identity.
                    DbSubject dbSubject = new DbSubject(name, new Guid(result.Rows[i][2].ToString()));
                    dbSubject.Version = result.Rows[i][1].ToString();
                    dbSubject.SetDatabase(mDatabase);
                    lsss.Add(dbSubject);
                }
            }
            return lsss;
        }

        /// <summary>
        /// Returns the first row's Version, or "0" when the table is empty or ExecQuery gives no
        /// table.
        /// </summary>
        public string GetVersion()
        {
            string result = "0";
            string sqlStr = string.Format("select Version from SubjectTable"); 
            DataTable resultSubject = this.mDatabase.ExecQuery(sqlStr);
            if (resultSubject != null && resultSubject.Rows.Count > 0)
            {
                result = resultSubject.Rows[0]["Version"].ToString();
            }
            return result;
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so ver is written into every row and whichever row
        /// GetVersion reads holds it. Single quotes are doubled just as EscapeSql does.
        /// </summary>
        public void SetVersion(string ver)
        {
            string sqlStr = string.Format("UPDATE SubjectTable SET Version = '{0}'", ver == null ? null : ver.Replace("'", "''"));
            mDatabase.ExecQuery(sqlStr);
        }
    }
}

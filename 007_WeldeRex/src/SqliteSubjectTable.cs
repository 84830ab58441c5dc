/*
 * Reads the subject rows of a library into DbSubject objects bound to that library, and reads and
 * writes the library version kept in those rows. Lookups by Guid and the full list share Read,
 * which expects the columns in the order name, version, Guid. SubjectType and the parentIsRoot
 * indexer of SqliteCategoryTable both treat the first subject as the library's own, so they need
 * at least one subject row.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace WeldeRex
{
    /// <summary>
    /// The subject rows of a SQLite library (SQL Server reads them the same way); the library's
    /// version is the Version column.
    /// </summary>
    public class SqliteSubjectTable : ISubjectTable
    {
        private FamilyLibDatabase mDatabase;

        public SqliteSubjectTable(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        public DbSubject this[Guid id]
        {
            get
            {
                // Returns the first match or null.
                List<DbSubject> list = Read(mDatabase.ExecParamQuery("select [SubjectName],[Version],[GUID] from [SubjectTable] where [GUID]=@p0", id.ToString()));
                return list.Count > 0 ? list[0] : null;
            }
        }

        public List<DbSubject> AllSubject()
        {
            return Read(mDatabase.ExecQuery("select [SubjectName],[Version],[GUID] from [SubjectTable]"));
        }

        private List<DbSubject> Read(DataTable dt)
        {
            List<DbSubject> list = new List<DbSubject>();
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                // Column 2 must hold a valid Guid, or the Guid constructor throws.
                DbSubject subject = new DbSubject(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][2].ToString()));
                subject.Version = dt.Rows[i][1].ToString();
                subject.SetDatabase(mDatabase);
                list.Add(subject);
            }
            return list;
        }

        /// <summary>
        /// Taken from the first subject's Guid, as MySqlSubjectTable does; an unknown Guid is
        /// Architecture.
        /// </summary>
        public SubjectType SubjectType
        {
            get
            {
                // Throws when there is no subject. Guid.ToString gives the lowercase hyphenated
                // form, which is compared with the fixed strings below.
                switch (AllSubject()[0].Guid.ToString())
                {
                    case "be10f82f-915a-4e0f-99d0-8f35b568e7aa": return SubjectType.Electric;
                    case "28bd20ce-8cc7-474c-a21b-db084ad93f77": return SubjectType.HVAC;
                    case "cc9eeaee-4273-4406-a35b-7903804829ad": return SubjectType.Plumbing;
                    case "1c7d0e47-274a-4aee-9827-866f6c62719a": return SubjectType.System;
                    case "3c5d6e47-274a-4aee-9827-866f6c62719a": return SubjectType.Project;
                    case "8b212901-9f74-43a0-8cee-3ceae00ef944": return SubjectType.Company;
                    default: return SubjectType.Architecture;
                }
            }
        }

        public string GetVersion()
        {
            DataTable dt = mDatabase.ExecQuery("select [Version] from [SubjectTable]");
            // With no subject row the version is an empty string; with several rows, only the
            // first row's value is returned.
            return dt != null && dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
        }

        public void SetVersion(string ver)
        {
            // There is no where clause, so every subject row gets the same version.
            mDatabase.ExecParamCommand("update [SubjectTable] set [Version]=@p0", null, ver);
        }
    }

    /// <summary>
    /// SQL Server's subject table: the same statements.
    /// </summary>
    public class SqlServerSubjectTable : SqliteSubjectTable
    {
        /// <summary>
        /// Accepts only a SqlServerDatabase, but reads and writes exactly as the base class does.
        /// </summary>
        public SqlServerSubjectTable(SqlServerDatabase db) : base(db)
        {
        }
    }
}

/*
 * Reads subjects from SubjectTable and gets or sets the version text held in its Version column,
 * using the SqliteDatabase given to the constructor. Each loaded DbSubject is attached to that
 * database through SetDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;

namespace LevelDatabase
{
    public class SqliteSubjectTable : ISubjectTable
    {
        SqliteDatabase mDatabase = null;
        public SqliteSubjectTable(SqliteDatabase db)
        {
            mDatabase = db;
        }
      
        /// <summary>
        /// Returns the subject whose GUID is id, built from the id passed in rather than the stored
        /// text. Name is trimmed and Version is kept as stored. Returns null when no row matches.
        /// </summary>
        public DbSubject this[Guid id]
        {
            get {
                DataTable table = mDatabase.ExecQuery(string.Format("select [Name],[Version] from [SubjectTable] where [GUID]='{0}'", id.ToString()));
                if (table != null && table.Rows.Count > 0)
                {
                    string Name = table.Rows[0][0].ToString().Trim();
                    
                    DbSubject sub = new DbSubject(Name,id);
                    sub.Version = table.Rows[0][1].ToString();
                    sub.SetDatabase(mDatabase);
                    return sub;
                }
                return null;
            }
        }

        /// <summary>
        /// One DbSubject per row, read by column position: 0 is Name and 1 is Version.
        /// </summary>
        public List<DbSubject> AllSubject()
        {
            List<DbSubject> list = new List<DbSubject>();
            // Position 2 is parsed as the GUID.
            DataTable table = mDatabase.ExecQuery(string.Format("select [Name],[Version],[GUID] from [SubjectTable]"));
            if (table != null)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    string Name = table.Rows[i][0].ToString().Trim();
                  
                    DbSubject sub = new DbSubject(Name,new Guid(table.Rows[i][2].ToString()));
                    sub.Version = table.Rows[i][1].ToString();
                    sub.SetDatabase(mDatabase);
                    list.Add(sub);
                }
            }

            return list;
        }
     

        //=======================版本管理======================
        /// <summary>
        /// 获取当前最新版本号
        /// </summary>
        public string GetVersion()
        {
            // Returns Version from the first row SQLite gives back. Returns an empty string when
            // the table has no rows or the query returns null.
            string ver = "";
            string state = string.Format("select Version from SubjectTable");
            DataTable table = mDatabase.ExecQuery(state);
            if (table != null && table.Rows.Count > 0)
            {
                ver = table.Rows[0]["Version"].ToString();
            }

            return ver;
        }

        /// <summary>
        /// 设置当前中心库版本号
        /// </summary>
        public void SetVersion(string ver)
        {
            // The update has no where clause, so every row of SubjectTable gets the same Version.
            // Quotes are doubled, and a null ver writes ''. It runs through ExecQuery, whose
            // result is not used.
            string state = string.Format("UPDATE SubjectTable SET Version = '{0}'", ver == null ? null : ver.Replace("'", "''"));
            mDatabase.ExecQuery(state);
        }
    }
}

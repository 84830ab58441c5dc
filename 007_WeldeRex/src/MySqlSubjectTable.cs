/*
 * Reads and updates the MySQL SubjectTable, which holds subject records with a name, version and
 * GUID, and wraps each row in a DbSubject bound to the database. Each method opens the shared
 * connection if closed, runs one query through ExecQuery and closes the connection again.
 * SubjectType derives a fixed enum value from the first subject's GUID, and GetVersion and
 * SetVersion treat the version as one value held on every row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using System.Data.Common;

namespace WeldeRex
{
    //专业表
    public class MySqlSubjectTable : ISubjectTable
    {
        /// <summary>
        /// The shared MySqlDatabase whose connection every method here opens and closes.
        /// </summary>
        private MySqlDatabase mDatabase;

        public MySqlSubjectTable(MySqlDatabase db)
        {
            this.mDatabase = db;
        }

        //转义字符串
        private static string EscapeSql(string value)
        {
            // A null passes through as null, which string.Format renders as an empty string.
            if (value == null) return null;
            return MySqlHelper.EscapeString(value);
        }

        //获取数据
        public DbSubject this[Guid id]
        {
            get
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                DataTable dt = mDatabase.ExecQuery(string.Format("select SubjectName,`Version` from SubjectTable where GUID='{0}'",
                    id.ToString()));
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                // Only a null table is checked, so an unknown GUID gives zero rows and Rows[0]
                // throws IndexOutOfRangeException rather than returning null.
                if (dt != null)
                {
                    string s = dt.Rows[0][0].ToString().Trim();

                    DbSubject subject = new DbSubject(s, id);
                    subject.Version = dt.Rows[0][1].ToString();
                    
                    subject.SetDatabase(this.mDatabase);

                    return subject;
                }

                return null;
            }
        }

        //获取专业
        public List<DbSubject> AllSubject()
        {
            if (mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }

            List<DbSubject> sublist = new List<DbSubject>();
            // The columns are read by position, so their order matters: 0 is the name, 1 the
            // version, 2 the GUID.
            DataTable dt = mDatabase.ExecQuery(string.Format("select SubjectName,`Version`,GUID from SubjectTable"));
            if (mDatabase.Connection.State == ConnectionState.Open)
            {
                mDatabase.Connection.Close();
            }
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string s = dt.Rows[i][0].ToString().Trim();

                    DbSubject subject = new DbSubject(s, new Guid(dt.Rows[i][2].ToString()));
                    subject.Version = dt.Rows[i][1].ToString();
                    subject.SetDatabase(this.mDatabase);
                    sublist.Add(subject);
                }
            }

            return sublist;
        }

        public SubjectType SubjectType
        {
            get
            {
                // Only the first subject's GUID decides, after lowercasing for the fixed
                // comparisons below. An empty table makes the [0] index throw
                // ArgumentOutOfRangeException.
                string gui = this.AllSubject()[0].Guid.ToString().Trim().ToLower();
                switch (gui)
                {
                    case "d27c7e1b-40cd-4b2f-83e2-c5c14b98a80a":
                        return global::WeldeRex.SubjectType.Architecture;
                    case "be10f82f-915a-4e0f-99d0-8f35b568e7aa":
                        return global::WeldeRex.SubjectType.Electric;
                    case "28bd20ce-8cc7-474c-a21b-db084ad93f77":
                        return global::WeldeRex.SubjectType.HVAC;
                    case "cc9eeaee-4273-4406-a35b-7903804829ad":
                        return global::WeldeRex.SubjectType.Plumbing;
                    case "1c7d0e47-274a-4aee-9827-866f6c62719a":
                        return global::WeldeRex.SubjectType.System;
                    case "3c5d6e47-274a-4aee-9827-866f6c62719a":
                        return global::WeldeRex.SubjectType.Project;
                    case "8b212901-9f74-43a0-8cee-3ceae00ef944":
                        return global::WeldeRex.SubjectType.Company;
                    // Any GUID not listed falls back to Architecture.
                    default:
                        return global::WeldeRex.SubjectType.Architecture;
                        
                }
            }
        }


        //获取版本
        public string GetVersion()
        {
            if (mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }
            string ver = "";

            string str = string.Format("select `Version` from SubjectTable");
            DataTable dt = mDatabase.ExecQuery(str);
            if (mDatabase.Connection.State == ConnectionState.Open)
            {
                mDatabase.Connection.Close();
            }
            // Returns the first row's version, or "" when the table is empty.
            if (dt != null&&dt.Rows.Count>0)
            {
               ver =  dt.Rows[0]["Version"].ToString();
            }
            return ver;
        }

        //设置版本
        public void SetVersion(string ver)
        {
            if (mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }
            // With no WHERE clause, the new version is written to every row of the table.
            string str = string.Format("UPDATE SubjectTable SET `Version` = '{0}'", EscapeSql(ver));
            mDatabase.ExecQuery(str);
            if (mDatabase.Connection.State == ConnectionState.Open)
            {
                mDatabase.Connection.Close();
            }
        }
    }
}

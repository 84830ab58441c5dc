/*
 * Base for objects stored as database rows. It holds the row Id and the database the object is
 * bound to, and declares the add, update and remove operations each subclass implements. Its Query
 * and Execute helpers bind values as parameters through Command instead of formatting them into
 * the SQL.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using DataBase;

namespace DBService
{
    public abstract class DbObject : IDbObject
    {
        /// <summary>
        /// The row id, which stays 0 until a subclass sets it after loading or inserting; Id
        /// exposes it read-only.
        /// </summary>
        protected int mId;
        protected IDatabase mDatabase;


        #region Properties
        [Browsable(false)]
        public int Id
        {
            get { return mId; }
        }

        [Browsable(false)]
        public IDatabase Database
        {
            get { return mDatabase; }
        }
        #endregion

        public abstract void AddToDb(IDatabase db);

        public abstract void UpdateToDb();

        public abstract void RemoveFromDb();

        /// <summary>
        /// Runs sql with values bound as @p0, @p1, ...; opens the connection when closed and closes
        /// it afterwards, as the other methods do.
        /// </summary>
        protected static DataTable Query(IDatabase db, string sql, params object[] values)
        {
            // The finally closes the connection after success or failure, even when the caller had
            // it open before the call.
            try
            {
                var table = new DataTable();
                using (var reader = Command(db, sql, values).ExecuteReader())
                {
                    // Columns take the reader's field names and types. The row buffer can be
                    // reused because Rows.Add copies its values into a new DataRow.
                    for (int i = 0; i < reader.FieldCount; i++) table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                    var row = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(row);
                        table.Rows.Add(row);
                    }
                }
                return table;
            }
            finally { db.Connection.Close(); }
        }

        protected static int Execute(IDatabase db, string sql, params object[] values)
        {
            // Returns the affected row count reported by ExecuteNonQuery; the connection is closed
            // afterwards either way.
            try { return Command(db, sql, values).ExecuteNonQuery(); }
            finally { db.Connection.Close(); }
        }

        private static DbCommand Command(IDatabase db, string sql, object[] values)
        {
            if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
            DbCommand cmd = db.Connection.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = values[i] ?? DBNull.Value;
                cmd.Parameters.Add(p);
            }
            return cmd;
        }
    }
}

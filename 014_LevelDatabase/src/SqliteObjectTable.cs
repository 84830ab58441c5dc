/*
 * Stores and loads DbObject items as rows of ObjectTable in a SQLite database reached through the
 * SqliteDatabase given to the constructor. Writes build SQL text with string.Format and double
 * single quotes in text fields through EscapeText, while the image bytes and the date travel as
 * parameters whose type is created by reflection from mDatabase.Sqlite. Every read runs a select
 * through mDatabase.ExecQuery and turns each DataTable row into a DbObject the same way, then
 * attaches the database with SetDatabase. The search methods open a transaction with
 * StartTransaction, pass it to ExecQuery and dispose it when done. The paged variants turn a start
 * and end index into limit and offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

namespace LevelDatabase
{
    public class SqliteObjectTable : IObjectTable
    {
        /// <summary>
        /// Source of the connection for the commands built here and target of the ExecQuery,
        /// ExecuteCommand and StartTransaction calls. It is set once by the constructor and shared
        /// by all methods.
        /// </summary>
        SqliteDatabase mDatabase = null;
        public SqliteObjectTable(SqliteDatabase db)
        {
            mDatabase = db;
        }

        /// <summary>
        /// Doubles each single quote so a value stays one SQL string literal, e.g. O'Neil becomes
        /// O''Neil inside '{0}'. A null value stays null, and string.Format renders null as empty
        /// text, so the column gets ''.
        /// </summary>
        private static string EscapeText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts one row for dbObject under the given category inside transaction tr, then binds
        /// the object to this database. Errors from encoding or execution reach the caller.
        /// </summary>
        public bool Add(DbCategory category, DbObject dbObject, DbTransaction tr)
        {
            bool result = false;
            byte[] img = null;
            // The image is encoded as JPEG bytes. With no image, img stays null and the @img
            // parameter carries null.
            if (dbObject.Image != null)
            {
                MemoryStream stream = new MemoryStream();
                dbObject.Image.Save(stream, ImageFormat.Jpeg);
                img = stream.ToArray();
            }

            try
            {
                // The command is created on mDatabase.dbCon and enlisted in tr, so the insert
                // commits or rolls back with the caller's transaction.
                using (DbCommand cmd = mDatabase.dbCon.CreateCommand())
                {
                    cmd.Transaction = tr;
                    // Limit is stored as 1 or 0 and written inside quotes, as '1' or '0'.
                    int l = 0;
                    if (dbObject.Limit)
                    {
                        l = 1;
                    }
                    else
                    {
                        l = 0;
                    }
                    // The texts "@img" and "@date" fill the unquoted {1} and {7} slots, so the SQL
                    // names parameters there that are bound below. The category Guid becomes
                    // ParentId. Eid2 fills the unquoted {9}, while Eid1 is quoted.
                    cmd.CommandText = string.Format("insert into [ObjectTable]([Name],[Img],[ParentId],[Limit],[Version],[Description],[GUID],[Date],[eID1],[eID2],[tag1],[tag2]) values ('{0}',{1},'{2}','{3}','{4}','{5}','{6}',{7},'{8}',{9},'{10}','{11}')",
            EscapeText(dbObject.Name),"@img",category.Guid.ToString(), l,EscapeText(dbObject.Version),
            EscapeText(dbObject.Description), dbObject.Guid.ToString(), "@date",dbObject.ExData.Eid1,
            dbObject.ExData.Eid2,EscapeText(dbObject.ExData.Tag1),EscapeText(dbObject.ExData.Tag2));
                    // Builds a parameter by calling the two-argument (name, value) constructor of
                    // the type named by SqliteDatabase.SQLiteParameter in the mDatabase.Sqlite
                    // assembly. The name must match the placeholder in the SQL text.
                    object para = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter,
                        true, BindingFlags.CreateInstance, null, new object[] { "@img", img }, null, new object[] { });
                    cmd.Parameters.Add(para);
                    object para2 = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter,
                        true, BindingFlags.CreateInstance, null, new object[] { "@date", dbObject.Date }, null, new object[] { });
                    cmd.Parameters.Add(para2);
                    cmd.ExecuteNonQuery();

                    // Reached only after the insert ran without throwing, so the object is tied to
                    // the database only once its row exists.
                    dbObject.SetDatabase(mDatabase);
                }
                result = true;
            }
            catch (Exception e)
            {
                result = false;
                throw e;
            }

            return result;
        }
        /// <summary>
        /// Counts by fetching the GUID of every child of parent and counting the returned rows.
        /// </summary>
        public int Count(Parent parent)
        {
            DataTable table = mDatabase.ExecQuery(string.Format("select [GUID] from [ObjectTable] where [ParentId]='{0}'", parent.Guid.ToString()));
            return table.Rows.Count;
        }
        public int Count()
        {
            // Counts every row of ObjectTable the same way, by fetching all GUIDs.
            DataTable table = mDatabase.ExecQuery(string.Format("select [GUID] from [ObjectTable]"));
            return table.Rows.Count;
        }

        /// <summary>
        /// Rewrites every column of the row whose GUID equals family.Guid except GUID and Date.
        /// Date changes only through Add and ReDateByNow. This command runs without a transaction.
        /// </summary>
        public bool Update(DbObject family)
        {
            int l = 0;
            if (family.Limit)
            {
                l = 1;
            }
         
             using (DbCommand cmd = mDatabase.dbCon.CreateCommand())
             {
                // Img again takes the @img parameter bound below, and eID1 and eID2 are written
                // unquoted here.
                cmd.CommandText = string.Format("update [ObjectTable] set [Name]='{0}',[ParentId]='{1}',[Limit]='{2}',[Version]='{3}',[Description]='{4}',[Img]={5},[eID1]={6},[eID2]={7},[tag1]='{8}',[tag2]='{9}' where [GUID]='{10}'",
                           EscapeText(family.Name),family.ParentId.ToString(),l,EscapeText(family.Version),EscapeText(family.Description),"@img",family.ExData.Eid1,family.ExData.Eid2,
                           EscapeText(family.ExData.Tag1),EscapeText(family.ExData.Tag2),family.Guid.ToString());
                // Same JPEG encoding as in Add. A null image writes NULL into Img and so clears
                // any stored picture.
                byte[] img = null;

                if (family.Image != null)
                {
                    MemoryStream m = new MemoryStream();
                    family.Image.Save(m, System.Drawing.Imaging.ImageFormat.Jpeg);
                    img = m.ToArray();
                }

                object para = mDatabase.Sqlite.CreateInstance(SqliteDatabase.SQLiteParameter,
   true, BindingFlags.CreateInstance, null, new object[] { "@img",img}, null, new object[] { });
                cmd.Parameters.Add(para);

                // ExecuteNonQuery gives the number of changed rows, so a GUID with no row yields 0
                // and still returns true. Only -1 returns false.
                int r = cmd.ExecuteNonQuery();
                if (r != -1)
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Sets Date to the current local time as text of the form yyyy-MM-dd HH:mm:ss. The
        /// zero-padded, 24-hour layout makes text order match time order, which the date searches
        /// below rely on.
        /// </summary>
        public void ReDateByNow(DbObject family)
        {
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            using (DbCommand cmd = mDatabase.dbCon.CreateCommand())
            {
                cmd.CommandText = string.Format("update [ObjectTable] set [Date]='{0}' where [GUID]='{1}'", time, family.Guid.ToString());

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads the row whose GUID equals id. Returns null when there is no such row or ExecQuery
        /// returns null.
        /// </summary>
        public DbObject this[Guid id]
        {
            get {
                DataTable table = mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [GUID]='" + id.ToString() + "'");
                if (table != null&&table.Rows.Count>0)
                {
                    // Img holds a blob. A row stored with a NULL image reads as DBNull here and
                    // gives an item with no image.
                    byte[] img = table.Rows[0]["Img"] as byte[];
                    // The MemoryStream is left open because System.Drawing needs the stream behind
                    // a Bitmap to stay open while the image is in use.
                    System.Drawing.Image r = img == null ? null : new Bitmap(new MemoryStream(img));


                    // Name, Version and Description are trimmed, while tag1 and tag2 are kept as
                    // stored. Limit goes through its string form and Convert.ToBoolean, and Date
                    // through Convert.ToDateTime of its text.
                    DbObject family = new DbObject(table.Rows[0]["Name"].ToString().Trim(), r,new Guid(table.Rows[0]["GUID"].ToString()));
                    family.Limit = Convert.ToBoolean(table.Rows[0]["Limit"].ToString());
                    family.Version = table.Rows[0]["Version"].ToString().Trim();
                    family.SetDate(Convert.ToDateTime(table.Rows[0]["Date"].ToString()));
                    family.Description = table.Rows[0]["Description"].ToString().Trim();
                    family.SetParentId(new Guid(table.Rows[0]["ParentId"].ToString()));
                    family.SetDatabase(mDatabase);

                    // A NULL eID1 reads as DBNull, whose text is empty, so the field keeps its
                    // DbObject default instead of reaching Convert.ToInt32.
                    if (table.Rows[0]["eID1"].ToString() != "")
                    {
                        family.ExData.Eid1 = Convert.ToInt32(table.Rows[0]["eID1"].ToString());
                    }
                    if(table.Rows[0]["eID2"].ToString()!="")
                    {
                        family.ExData.Eid2 = Convert.ToInt32(table.Rows[0]["eID2"].ToString());
                    }
                    family.ExData.Tag1 = table.Rows[0]["tag1"].ToString();
                    family.ExData.Tag2 = table.Rows[0]["tag2"].ToString();
                    return family;
                }

                return null;
            }
        }
      

        /// <summary>
        /// Returns the first row whose Name equals the quote-escaped name. When several rows share
        /// a name, SQLite decides which comes first. Returns null on no match.
        /// </summary>
        public DbObject this[string name]
        {
           get {
                DataTable table = mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Name]='" + EscapeText(name) + "'");
                if (table != null && table.Rows.Count > 0)
                {
                    byte[] img = table.Rows[0]["Img"] as byte[];
                    System.Drawing.Image r = img == null ? null : new Bitmap(new MemoryStream(img));


                    DbObject family = new DbObject(table.Rows[0]["Name"].ToString().Trim(), r,new Guid(table.Rows[0]["GUID"].ToString()));
                    family.Limit = Convert.ToBoolean(table.Rows[0]["Limit"].ToString());
                    family.Version = table.Rows[0]["Version"].ToString().Trim();
                    family.SetDate(Convert.ToDateTime(table.Rows[0]["Date"].ToString()));
                    family.Description = table.Rows[0]["Description"].ToString().Trim();
                    family.SetParentId(new Guid(table.Rows[0]["ParentId"].ToString()));
                    family.SetDatabase(mDatabase);

                    if (table.Rows[0]["eID1"].ToString() != "")
                    {
                        family.ExData.Eid1 = Convert.ToInt32(table.Rows[0]["eID1"].ToString());
                    }
                    if (table.Rows[0]["eID2"].ToString() != "")
                    {
                        family.ExData.Eid2 = Convert.ToInt32(table.Rows[0]["eID2"].ToString());
                    }
                    family.ExData.Tag1 = table.Rows[0]["tag1"].ToString();
                    family.ExData.Tag2 = table.Rows[0]["tag2"].ToString();
                    return family;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns every item whose ParentId equals parent.Guid, one DbObject per row, in the order
        /// SQLite returns them. No match gives an empty list, not null.
        /// </summary>
        public List<DbObject> this[Parent parent]
        {
            get {
                List<DbObject> list = new List<DbObject>();
                DataTable table = mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [ParentId]='" + parent.Guid.ToString() + "'");
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        byte[] img = table.Rows[i]["Img"] as byte[];
                        System.Drawing.Image r = img == null ? null : new Bitmap(new MemoryStream(img));


                        DbObject family = new DbObject(table.Rows[i]["Name"].ToString().Trim(), r,new Guid(table.Rows[i]["GUID"].ToString()));
                        family.Limit = Convert.ToBoolean(table.Rows[i]["Limit"].ToString());
                        family.Version = table.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(table.Rows[i]["Date"].ToString()));
                        family.Description = table.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(table.Rows[i]["ParentId"].ToString()));
                        family.SetDatabase(mDatabase);
                        if (table.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(table.Rows[i]["eID1"].ToString());
                        }
                        if (table.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(table.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = table.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = table.Rows[i]["tag2"].ToString();
                        list.Add(family);
                    }
                }
               
                return list;
            }
        }
        /// <summary>
        /// 分页查询
        /// </summary>
         public List<DbObject> this[Parent parent, int start, int end]
        {
            get {
                List<DbObject> list = new List<DbObject>();
                // The page holds end - start rows, starting at zero-based row start. For example,
                // start 20 and end 30 give limit 10 offset 20, which are the 21st through 30th
                // children, so end is exclusive.
                DataTable table = mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [ParentId]='" + parent.Guid.ToString()
                    + "' limit " + (end-start) + " offset " + start);
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        byte[] img = table.Rows[i]["Img"] as byte[];
                        System.Drawing.Image r = img == null ? null : new Bitmap(new MemoryStream(img));


                        DbObject family = new DbObject(table.Rows[i]["Name"].ToString().Trim(), r,new Guid(table.Rows[i]["GUID"].ToString()));
                        family.Limit = Convert.ToBoolean(table.Rows[i]["Limit"].ToString());
                        family.Version = table.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(table.Rows[i]["Date"].ToString()));
                        family.Description = table.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(table.Rows[i]["ParentId"].ToString()));
                        family.SetDatabase(mDatabase);
                        if (table.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(table.Rows[i]["eID1"].ToString());
                        }
                        if (table.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(table.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = table.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = table.Rows[i]["tag2"].ToString();
                        list.Add(family);
                    }
                }

                return list;
            }
        }
        /// <summary>
        /// Loads every row of ObjectTable, images included. Unlike the indexers, it trims the GUID
        /// and ParentId text before parsing.
        /// </summary>
        public List<DbObject> GetAll()
        {
            List<DbObject> list = new List<DbObject>();
            DataTable table = mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable]");
            if (table != null)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    byte[] img = table.Rows[i]["Img"] as byte[];
                    System.Drawing.Image r = img == null ? null : new Bitmap(new MemoryStream(img));


                    DbObject family = new DbObject(table.Rows[i]["Name"].ToString().Trim(), r,new Guid( table.Rows[i]["GUID"].ToString().Trim()));
                    family.Limit = Convert.ToBoolean(table.Rows[i]["Limit"].ToString());
                    family.Version = table.Rows[i]["Version"].ToString().Trim();
                    family.SetDate(Convert.ToDateTime(table.Rows[i]["Date"].ToString()));
                    family.Description = table.Rows[i]["Description"].ToString().Trim();
                    family.SetParentId(new Guid(table.Rows[i]["ParentId"].ToString().Trim()));
                    family.SetDatabase(mDatabase);
                    if (table.Rows[i]["eID1"].ToString() != "")
                    {
                        family.ExData.Eid1 = Convert.ToInt32(table.Rows[i]["eID1"].ToString());
                    }
                    if (table.Rows[i]["eID2"].ToString() != "")
                    {
                        family.ExData.Eid2 = Convert.ToInt32(table.Rows[i]["eID2"].ToString());
                    }
                    family.ExData.Tag1 = table.Rows[i]["tag1"].ToString();
                    family.ExData.Tag2 = table.Rows[i]["tag2"].ToString();
                    list.Add(family);
                }
            }

            return list;
        }

        /// <summary>
        /// Deletes the row with family's GUID through ExecuteCommand within tr. Any exception is
        /// caught and reported as false, while a GUID with no row still gives true.
        /// </summary>
        public bool Remove(DbObject family, DbTransaction  tr)
        {
            try
            {
                mDatabase.ExecuteCommand("delete from [ObjectTable] where [GUID]='" + family.Guid.ToString()+"'", tr);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Paged name search: matches rows whose Name contains familyName anywhere and pages them
        /// with limit end - start and offset start, as the paged indexer does.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName,int start,int end)
        {
            List<DbObject> list = new List<DbObject>();
            // The transaction opened here is disposed, without a commit, when the search ends.
            DbTransaction tr = mDatabase.StartTransaction();
            using (tr)
            try
            {
                // Only quotes are escaped, so % and _ in familyName still act as LIKE wildcards.
                // An empty familyName gives %%, which matches every non-null Name. SQLite's LIKE
                // ignores case for ASCII letters by default.
                DataTable table = mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Name] like'%" + EscapeText(familyName) + "%' limit "
                    + (end - start) + " offset " + start,tr);
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        byte[] img = table.Rows[i]["Img"] as byte[];
                        System.Drawing.Image r = img == null ? null : new Bitmap(new MemoryStream(img));

                        DbObject family = new DbObject(table.Rows[i]["Name"].ToString().Trim(), r,new Guid( table.Rows[i]["GUID"].ToString().Trim()));
                        family.Limit = Convert.ToBoolean(table.Rows[i]["Limit"].ToString());
                        family.Version = table.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(table.Rows[i]["Date"].ToString()));
                        family.Description = table.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(table.Rows[i]["ParentId"].ToString().Trim()));
                        family.SetDatabase(mDatabase);

                        if (table.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(table.Rows[i]["eID1"].ToString());
                        }
                        if (table.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(table.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = table.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = table.Rows[i]["tag2"].ToString();
                        list.Add(family);
                    }
                }
            }
            catch
            {
                // A bare throw keeps the original stack trace, and the using block still disposes
                // tr on the way out.
                throw;
            }

            return list;
        }

        /// <summary>
        /// Same substring match as the paged overload, without limit or offset, so all matches load
        /// at once.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName)
        {
            List<DbObject> list = new List<DbObject>();
            DbTransaction tr = mDatabase.StartTransaction();
            using (tr)
            try
            {
                DataTable table = mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Name] like'%" + EscapeText(familyName) + "%'", tr);
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        byte[] img = table.Rows[i]["Img"] as byte[];
                        System.Drawing.Image r = img == null ? null : new Bitmap(new MemoryStream(img));

                        DbObject family = new DbObject(table.Rows[i]["Name"].ToString().Trim(), r,new Guid( table.Rows[i]["GUID"].ToString().Trim()));
                        family.Limit = Convert.ToBoolean(table.Rows[i]["Limit"].ToString());
                        family.Version = table.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(table.Rows[i]["Date"].ToString()));
                        family.Description = table.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(table.Rows[i]["ParentId"].ToString().Trim()));
                        family.SetDatabase(mDatabase);

                        if (table.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(table.Rows[i]["eID1"].ToString());
                        }
                        if (table.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(table.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = table.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = table.Rows[i]["tag2"].ToString();
                        list.Add(family);
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }
        /// <summary>
        /// Counts name matches by loading the full matching rows and taking their count. This
        /// select also lists a KeyName column that the other queries do not read.
        /// </summary>
        public int SearchFamilyCount(string familyName)
        {
            List<DbObject> list = new List<DbObject>();
            DbTransaction tr = mDatabase.StartTransaction();
            // result stays 0 unless a table comes back. Exceptions are caught below, so a failed
            // query and a search with no match both return 0.
            int result = 0;
            using (tr)
            try
            {
                DataTable table = mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[KeyName],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Name] like'%" + EscapeText(familyName) + "%'", tr);
                if (table != null)
                {
                    result = table.Rows.Count;
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Paged date search: returns items whose Date text lies between the start of startTime's
        /// day and the last second of endTime's day, with limit end - start and offset start.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime, int start, int end)
        {
            List<DbObject> list = new List<DbObject>();
            DbTransaction tr = mDatabase.StartTransaction();
            using (tr)
            try
            {
                // The dates are compared as text. The end bound 2024-03-05 23:59:59 sorts after a
                // Date stored as 2024-03-05 14:07:09, so items from the end day itself are found.
                DataTable table = mDatabase.ExecQuery(string.Format("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Date] BETWEEN '{0}' AND '{1}' limit {2} offset {3}",startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59"),(end-start),start), tr);
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        byte[] img = table.Rows[i]["Img"] as byte[];
                        System.Drawing.Image r = img == null ? null : new Bitmap(new MemoryStream(img));

                        DbObject family = new DbObject(table.Rows[i]["Name"].ToString().Trim(), r,new Guid( table.Rows[i]["GUID"].ToString().Trim()));
                        family.Limit = Convert.ToBoolean(table.Rows[i]["Limit"].ToString());
                        family.Version = table.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(table.Rows[i]["Date"].ToString()));
                        family.Description = table.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(table.Rows[i]["ParentId"].ToString().Trim()));
                        family.SetDatabase(mDatabase);

                        if (table.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(table.Rows[i]["eID1"].ToString());
                        }
                        if (table.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(table.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = table.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = table.Rows[i]["tag2"].ToString();
                        list.Add(family);
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Unpaged date search with the same day bounds as the paged overload.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime)
        {
            List<DbObject> list = new List<DbObject>();
            DbTransaction tr = mDatabase.StartTransaction();
            using (tr)
            try
            {
                // The start bound is only yyyy-MM-dd. It is a prefix of every Date text on that
                // day, so it sorts before them and the whole start day is included. If startTime's
                // day falls after endTime's day, nothing matches.
                DataTable table = mDatabase.ExecQuery(string.Format("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Date] BETWEEN '{0}' AND '{1}'", startTime.ToString("yyyy-MM-dd"),endTime.ToString("yyyy-MM-dd 23:59:59")), tr);
                if (table != null)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        byte[] img = table.Rows[i]["Img"] as byte[];
                        System.Drawing.Image r = img == null ? null : new Bitmap(new MemoryStream(img));

                        DbObject family = new DbObject(table.Rows[i]["Name"].ToString().Trim(), r,new Guid( table.Rows[i]["GUID"].ToString().Trim()));
                        family.Limit = Convert.ToBoolean(table.Rows[i]["Limit"].ToString());
                        family.Version = table.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(table.Rows[i]["Date"].ToString()));
                        family.Description = table.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(table.Rows[i]["ParentId"].ToString().Trim()));
                        family.SetDatabase(mDatabase);

                        if (table.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(table.Rows[i]["eID1"].ToString());
                        }
                        if (table.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(table.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = table.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = table.Rows[i]["tag2"].ToString();
                        list.Add(family);
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Counts date matches by loading the matching rows. As with the name count, any exception
        /// yields 0.
        /// </summary>
        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            List<DbObject> list = new List<DbObject>();
            DbTransaction tr = mDatabase.StartTransaction();
            int result = 0;
            using (tr)
            try
            {
                DataTable table = mDatabase.ExecQuery(string.Format("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[KeyName],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Date] BETWEEN '{0}' AND '{1}'", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59")), tr);
                if (table != null)
                {
                    result = table.Rows.Count;
                }
            }
            catch
            {
            }

            return result;
        }
    }
}

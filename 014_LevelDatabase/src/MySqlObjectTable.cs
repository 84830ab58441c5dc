/*
 * Maps rows of the MySQL ObjectTable to DbObject instances and back, over the one connection held
 * by the RelationDatabase passed in. Add and Remove run inside a transaction the caller supplies.
 * Update, ReDateByNow and every read open the shared connection when it is closed and close it
 * again afterwards. Each object-returning read runs a full select through ExecQuery into a
 * DataTable, then rebuilds each row as a DbObject: the image bytes become a Bitmap and the other
 * columns are copied across. The paged overloads fetch every matching row and slice the result in
 * memory, and every object built or inserted is bound back to the same database through
 * SetDatabase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using MySql.Data.MySqlClient;
using System.Drawing.Imaging;
using System.IO;
using System.Drawing;
using System.Data.Common;
namespace LevelDatabase
{
    /// <summary>
    /// Holds no state beyond the database reference, so instances built on one RelationDatabase
    /// share its connection and its open or closed state.
    /// </summary>
    public class MySqlObjectTable : IObjectTable
    {
        /// <summary>
        /// Supplies the shared connection dbCon and the ExecQuery and ExecuteCommand helpers, and
        /// is handed to every DbObject this class builds or inserts.
        /// </summary>
        private RelationDatabase mDatabase;
        /// <summary>
        /// Stores the reference, not a copy, so every later call reads db.dbCon at the moment it
        /// runs.
        /// </summary>
        public MySqlObjectTable(RelationDatabase db)
        {
            mDatabase = db;
        }

        /// <summary>
        /// Escapes quotes and other special characters for a MySQL string literal. Null stays null,
        /// and string.Format or concatenation then renders null as empty text, so a null Name is
        /// written and matched as ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        public bool Add(DbCategory category, DbObject dbObject,DbTransaction tr)
        {         
            bool res = false;            
            // The image is encoded as JPEG before the connection is touched, so an image that
            // fails to save throws before any SQL runs. With no image the buffer stays null, and
            // null is what gets bound to the parameter.
            byte[] imgbuf = null;
            if (dbObject.Image != null)
            {
                MemoryStream imgms = new MemoryStream();
                dbObject.Image.Save(imgms, ImageFormat.Jpeg);
                imgbuf = imgms.ToArray();                
            }
            // There is no Open here. The command runs on the connection that the caller's
            // transaction belongs to, so tr must come from this same connection and that
            // connection must already be open.
            MySqlConnection conn = (MySqlConnection)mDatabase.dbCon;
            try
            {                                           
                // The using disposes only the command; the connection and the transaction stay
                // with the caller.
                using(MySqlCommand com = conn.CreateCommand())
                {
                    com.Transaction = (MySqlTransaction)tr;
                    // Limit is written as the quoted digit '1' for true and '0' for false.
                    int limt = 0;
                    if (dbObject.Limit)
                    {
                        limt = 1;
                    }
                    else
                    {
                        limt = 0;
                    }
                    // Img receives the text ?img rather than a literal, so the JPEG bytes travel
                    // through the bound blob parameter instead of the SQL string. The category's
                    // Guid is stored as ParentId, the column the Parent-based reads filter on.
                    // Date keeps whole seconds, so any fraction of a second is dropped.
                    com.CommandText=string.Format("insert into ObjectTable(Name,Img,ParentId,`Limit`,`Version`,Description,GUID,Date,eID1,eID2,tag1,tag2) values ('{0}',{1},'{2}','{3}','{4}','{5}','{6}','{7}','{8}',{9},'{10}','{11}')", 
                        EscapeSql(dbObject.Name),
                        "?img",
                        category.Guid.ToString(),
                        limt,
                        EscapeSql(dbObject.Version),
                        EscapeSql(dbObject.Description),
                        dbObject.Guid.ToString(),
                        dbObject.Date.ToString("yyyy-MM-dd HH:mm:ss"),
                        dbObject.ExData.Eid1,
                        dbObject.ExData.Eid2,
                        EscapeSql(dbObject.ExData.Tag1),
                        EscapeSql(dbObject.ExData.Tag2));
                    MySqlParameter imgpara = new MySqlParameter("?img", MySqlDbType.Blob);   
                    imgpara.Value = imgbuf;
                    com.Parameters.Add(imgpara);
                    // Any exception from here goes to the catch and is thrown again, so the method
                    // either returns true or throws; it never returns false.
                    com.ExecuteNonQuery();
                    // The object is bound to this database only once the insert has run without
                    // throwing.
                    dbObject.SetDatabase(mDatabase);
                }
                res = true;
            }
            catch (Exception ex1)
            {
                throw ex1;
            }
            return res;
        }                                       
        
        /// <summary>
        /// Counts by fetching every GUID under the parent and taking the row count in memory. The
        /// connection is closed afterwards even when it was already open before the call.
        /// </summary>
        public int Count(Parent parent)
        {
            if (mDatabase.dbCon.State == ConnectionState.Closed)
            {
                mDatabase.dbCon.Open();
            }
            // Guid.ToString() gives the same hyphenated text that Add stores in ParentId, which is
            // what the equality match relies on.
            DataTable tbRes = mDatabase.ExecQuery(string.Format(@"select GUID from ObjectTable where ParentId='{0}'", parent.Guid.ToString()));
            if (mDatabase.dbCon.State == ConnectionState.Open)
            {
                mDatabase.dbCon.Close();
            }
            return tbRes.Rows.Count;
        }
        /// <summary>
        /// Same approach as the parent overload, but over the whole table.
        /// </summary>
        public int Count()
        {
            if (mDatabase.dbCon.State == ConnectionState.Closed)
            {
                mDatabase.dbCon.Open();
            }
            DataTable tbRes = mDatabase.ExecQuery(string.Format(@"select GUID from ObjectTable"));
            if (mDatabase.dbCon.State == ConnectionState.Open)
            {
                mDatabase.dbCon.Close();
            }
            return tbRes.Rows.Count;
        }

        /// <summary>
        /// Rewrites every stored column of the row whose GUID matches, apart from GUID and Date;
        /// only ReDateByNow changes Date. Unlike Add, this method opens the shared connection
        /// itself and runs outside any transaction.
        /// </summary>
        public bool Update(DbObject family)
        {
            int limit = 0;
            if (family.Limit)
            {
                limit = 1;
            }
            MySqlConnection conn = (MySqlConnection)mDatabase.dbCon;
            if(conn.State == ConnectionState.Closed)                
            {
                conn.Open();            
            }
            using(MySqlCommand com = conn.CreateCommand())
            {
                // ParentId comes from the object's own ParentId rather than from a category
                // argument, so moving an object means changing its ParentId before this call. eID1
                // and eID2 are written unquoted, as numbers.
                com.CommandText = string.Format(@"update ObjectTable set Name='{0}',ParentId='{1}',`Limit`='{2}',`Version`='{3}',Description='{4}',Img={5},eID1={6},eID2={7},tag1='{8}',tag2='{9}' where GUID='{10}'", 
                    EscapeSql(family.Name),
                    family.ParentId.ToString(),
                    limit,
                    EscapeSql(family.Version),
                    EscapeSql(family.Description),
                    "?img",
                    family.ExData.Eid1,
                    family.ExData.Eid2,
                    EscapeSql(family.ExData.Tag1),
                    EscapeSql(family.ExData.Tag2),
                    family.Guid.ToString());
                MySqlParameter imgpara = new MySqlParameter("?img", MySqlDbType.Blob);
                byte[] buff = null;
                // With no Image the buffer stays null and that value is bound, while Img stays in
                // the SET list either way.
                if (family.Image != null)
                {
                    MemoryStream imgms = new MemoryStream();
                    family.Image.Save(imgms, ImageFormat.Jpeg);
                    buff = imgms.ToArray();
                }
                imgpara.Value = buff;                
                com.Parameters.Add(imgpara);
                // ExecuteNonQuery returns the number of affected rows, so a GUID with no matching
                // row gives 0 and still returns true; only -1 gives false. Both branches close the
                // connection before returning.
                if (com.ExecuteNonQuery() != -1)
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                    return true;
                }
                else
                {
                    if (conn.State == ConnectionState.Open)
                    {
                        conn.Close();
                    }
                    return false;
                }
            }            
        }

        /// <summary>
        /// Stamps the row's Date with the local clock, to whole seconds and in the same text form
        /// Add writes. The in-memory object's Date is not touched, so the caller's copy keeps its
        /// old value.
        /// </summary>
        public void ReDateByNow(DbObject family)
        {
            string time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); 
            MySqlConnection conn = (MySqlConnection)mDatabase.dbCon;
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            // Disposed in the finally so the command is released even when the update throws.
            MySqlCommand command = conn.CreateCommand();
            try
            {
                command.CommandText = string.Format(@"update ObjectTable set Date='{0}' where GUID='{1}'", time, family.Guid.ToString());
                command.ExecuteNonQuery();
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
            if (conn.State == ConnectionState.Open)
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Looks up one object by GUID and returns null when no row matches; the connection is
        /// closed again before the row is converted.
        /// </summary>
        public DbObject this[Guid id]
        {
            get 
            {
                if (mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open(); 
                }
                // The GUID text from Guid.ToString() matches the form Add stores, which the
                // equality comparison depends on.
                DataTable tbFamily = mDatabase.ExecQuery("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable where GUID='" + id.ToString() + "'");
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamily != null && tbFamily.Rows.Count > 0)
                {
                    // A row stored with no image holds DBNull in Img and gives an object without a
                    // picture.
                    byte[] imgbuf = tbFamily.Rows[0]["Img"] as byte[];
                    // Bitmap throws when the bytes are not a readable image, and that exception
                    // leaves the getter.
                    Image img = imgbuf == null ? null : new Bitmap(new MemoryStream(imgbuf));
                    // Name, Version and Description are trimmed of surrounding whitespace, while
                    // tag1 and tag2 are copied untrimmed.
                    DbObject family = new DbObject(tbFamily.Rows[0]["Name"].ToString().Trim(), img, new Guid(tbFamily.Rows[0]["GUID"].ToString()));
                    // Convert.ToBoolean accepts only the texts True and False (in any case), so
                    // the Limit column must come back in that form for the parse to succeed.
                    family.Limit = Convert.ToBoolean(tbFamily.Rows[0]["Limit"].ToString());
                    family.Version = tbFamily.Rows[0]["Version"].ToString().Trim();
                    // Date goes through its text form and is parsed by Convert.ToDateTime under
                    // the current culture.
                    family.SetDate(Convert.ToDateTime(tbFamily.Rows[0]["Date"].ToString()));
                    family.Description = tbFamily.Rows[0]["Description"].ToString().Trim();
                    family.SetParentId(new Guid(tbFamily.Rows[0]["ParentId"].ToString()));
                    family.SetDatabase(mDatabase);
                    // A NULL column yields DBNull, whose ToString() is empty, so Eid1 and Eid2
                    // keep whatever ExData already holds. tag1 and tag2, by contrast, become empty
                    // strings when NULL.
                    if (tbFamily.Rows[0]["eID1"].ToString() != "")
                    {
                        family.ExData.Eid1 = Convert.ToInt32(tbFamily.Rows[0]["eID1"].ToString());
                    }
                    if (tbFamily.Rows[0]["eID2"].ToString() != "")
                    {
                        family.ExData.Eid2 = Convert.ToInt32(tbFamily.Rows[0]["eID2"].ToString());
                    }
                    family.ExData.Tag1 = tbFamily.Rows[0]["tag1"].ToString();
                    family.ExData.Tag2 = tbFamily.Rows[0]["tag2"].ToString();
                    return family;
                }
                else
                {
                    return null;
                }
            }     
        }

        /// <summary>
        /// Exact match on Name. When several rows share a name only the first row the server
        /// returns is used, and with no ORDER BY that choice is not fixed.
        /// </summary>
        public DbObject this[String name]
        {
            get 
            {
                if(mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                // A null name escapes to null and concatenates as empty text, so it matches rows
                // whose Name is ''.
                DataTable tbFamily = mDatabase.ExecQuery("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable where Name='" + EscapeSql(name) + "'");
                if(mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamily != null && tbFamily.Rows.Count > 0)
                {
                    byte[] imgbuf = tbFamily.Rows[0]["Img"] as byte[];
                    Image img = imgbuf == null ? null : new Bitmap(new MemoryStream(imgbuf));
                    DbObject family = new DbObject(tbFamily.Rows[0]["Name"].ToString().Trim(), img, new Guid(tbFamily.Rows[0]["GUID"].ToString()));
                    family.Limit = Convert.ToBoolean(tbFamily.Rows[0]["Limit"].ToString());
                    family.Version = tbFamily.Rows[0]["Version"].ToString().Trim();
                    family.SetDate(Convert.ToDateTime(tbFamily.Rows[0]["Date"].ToString()));
                    family.Description = tbFamily.Rows[0]["Description"].ToString().Trim();
                    family.SetParentId(new Guid(tbFamily.Rows[0]["ParentId"].ToString()));
                    family.SetDatabase(mDatabase);
                    if (tbFamily.Rows[0]["eID1"].ToString() != "")
                    {
                        family.ExData.Eid1 = Convert.ToInt32(tbFamily.Rows[0]["eID1"].ToString());
                    }
                    if (tbFamily.Rows[0]["eID2"].ToString() != "")
                    {
                        family.ExData.Eid2 = Convert.ToInt32(tbFamily.Rows[0]["eID2"].ToString());
                    }
                    family.ExData.Tag1 = tbFamily.Rows[0]["tag1"].ToString();
                    family.ExData.Tag2 = tbFamily.Rows[0]["tag2"].ToString();
                    return family;
                }
                else
                {
                    return null;
                }
            }  
        }

        /// <summary>
        /// Returns every object whose ParentId equals the parent's GUID, in the order the server
        /// returns them. The result is a new list, empty rather than null when nothing matches.
        /// </summary>
        public List<DbObject> this[Parent parent]
        {
            get
            {
                List<DbObject> familiesObj = new List<DbObject>();
                if(mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                DataTable tbFamilies = mDatabase.ExecQuery("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable where ParentId='" + parent.Guid.ToString() + "'");
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamilies != null)
                {
                    for (int i = 0; i < tbFamilies.Rows.Count; i++)
                    {
                        byte[] imgbuf = tbFamilies.Rows[i]["Img"] as byte[];
                        Image img = imgbuf == null ? null : new Bitmap(new MemoryStream(imgbuf));
                        DbObject family = new DbObject(tbFamilies.Rows[i]["Name"].ToString().Trim(), img, new Guid(tbFamilies.Rows[i]["GUID"].ToString()));
                        family.Limit = Convert.ToBoolean(tbFamilies.Rows[i]["Limit"].ToString());
                        family.Version = tbFamilies.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(tbFamilies.Rows[i]["Date"].ToString()));
                        family.Description = tbFamilies.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(tbFamilies.Rows[i]["ParentId"].ToString()));
                        family.SetDatabase(mDatabase);
                        if (tbFamilies.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(tbFamilies.Rows[i]["eID1"].ToString());
                        }
                        if (tbFamilies.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(tbFamilies.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = tbFamilies.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = tbFamilies.Rows[i]["tag2"].ToString();
                        familiesObj.Add(family);
                    }

                }
                return familiesObj;
            }
            
        }        

        /// <summary>
        /// Loads the whole table, every image included, into memory in one query, and decodes each
        /// image before returning.
        /// </summary>
        public List<DbObject> GetAll()
        {
            List<DbObject> familiesObj = new List<DbObject>();
            if (mDatabase.dbCon.State == ConnectionState.Closed)
            {
                mDatabase.dbCon.Open();
            }
            DataTable tbFamilies = mDatabase.ExecQuery("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable");
            if (mDatabase.dbCon.State == ConnectionState.Open)
            {
                mDatabase.dbCon.Close();
            }
            if (tbFamilies != null)
            {
                for (int i = 0; i < tbFamilies.Rows.Count; i++)
                {
                    byte[] imgbuf = tbFamilies.Rows[i]["Img"] as byte[];
                    Image img = imgbuf == null ? null : new Bitmap(new MemoryStream(imgbuf));
                    DbObject family = new DbObject(tbFamilies.Rows[i]["Name"].ToString().Trim(), img, new Guid(tbFamilies.Rows[i]["GUID"].ToString()));
                    family.Limit = Convert.ToBoolean(tbFamilies.Rows[i]["Limit"].ToString());
                    family.Version = tbFamilies.Rows[i]["Version"].ToString().Trim();
                    family.SetDate(Convert.ToDateTime(tbFamilies.Rows[i]["Date"].ToString()));
                    family.Description = tbFamilies.Rows[i]["Description"].ToString().Trim();
                    family.SetParentId(new Guid(tbFamilies.Rows[i]["ParentId"].ToString()));
                    family.SetDatabase(mDatabase);
                    if (tbFamilies.Rows[i]["eID1"].ToString() != "")
                    {
                        family.ExData.Eid1 = Convert.ToInt32(tbFamilies.Rows[i]["eID1"].ToString());
                    }
                    if (tbFamilies.Rows[i]["eID2"].ToString() != "")
                    {
                        family.ExData.Eid2 = Convert.ToInt32(tbFamilies.Rows[i]["eID2"].ToString());
                    }
                    family.ExData.Tag1 = tbFamilies.Rows[i]["tag1"].ToString();
                    family.ExData.Tag2 = tbFamilies.Rows[i]["tag2"].ToString();
                    familiesObj.Add(family);
                }

            }
            return familiesObj;            
        }

        /// <summary>
        /// Deletes by GUID within the caller's transaction. Any exception is swallowed, the shared
        /// connection is closed if open, and false is returned. True means only that ExecuteCommand
        /// did not throw, not that a row existed.
        /// </summary>
        public bool Remove(DbObject family,DbTransaction tr)
        {
            try
            {                               
                mDatabase.ExecuteCommand("delete from ObjectTable where GUID='" + family.Guid.ToString() + "'",tr);               
                return true;
            }
            catch
            {
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                return false;
            }
        }

        /// <summary>
        /// Pages over the parent's children, with start inclusive and end exclusive and end capped
        /// at the row count. With 25 rows, start 10 and end 20 give rows 10 to 19 (10 objects), end
        /// 40 gives rows 10 to 24 (15 objects), and start 30 gives an empty list. Every matching
        /// row, images included, is fetched before slicing.
        /// </summary>
        public List<DbObject> this[Parent parent, int start, int end]
        {
            get
            {
                List<DbObject> familiesObj = new List<DbObject>();
                if (mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                DataTable tbFamilies = mDatabase.ExecQuery("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable where ParentId='" + parent.Guid.ToString() + "'");
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamilies != null)
                {
                    // start must be zero or more, since a negative index makes Rows[i] throw. With
                    // no ORDER BY, which rows land on a page follows the server's row order.
                    for (int i = start; i < (tbFamilies.Rows.Count > end ? end : tbFamilies.Rows.Count); i++)
                    {
                        byte[] imgbuf = tbFamilies.Rows[i]["Img"] as byte[];
                        Image img = imgbuf == null ? null : new Bitmap(new MemoryStream(imgbuf));
                        DbObject family = new DbObject(tbFamilies.Rows[i]["Name"].ToString().Trim(), img, new Guid(tbFamilies.Rows[i]["GUID"].ToString()));
                        family.Limit = Convert.ToBoolean(tbFamilies.Rows[i]["Limit"].ToString());
                        family.Version = tbFamilies.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(tbFamilies.Rows[i]["Date"].ToString().Trim()));
                        family.Description = tbFamilies.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(tbFamilies.Rows[i]["ParentId"].ToString().Trim()));
                        family.SetDatabase(mDatabase);
                        if (tbFamilies.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(tbFamilies.Rows[i]["eID1"].ToString());
                        }
                        if (tbFamilies.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(tbFamilies.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = tbFamilies.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = tbFamilies.Rows[i]["tag2"].ToString();
                        familiesObj.Add(family);
                    }

                }
                return familiesObj;
            }
        }

        /// <summary>
        /// Any failure inside the try, including an undecodable image on one row, closes the
        /// connection and is rethrown, so no partial list is returned.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName, int start, int end)
        {
            List<DbObject> families = new List<DbObject>();
            try
            {
                if (mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                // Substring match: the escaped name is wrapped in % wildcards. An empty or null
                // name becomes '%%', which matches every row whose Name is not NULL.
                DataTable tbFamilies = mDatabase.ExecQuery("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable where Name like'%" + EscapeSql(familyName) + "%'");
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamilies != null)
                {
                    
                    // Same paging rule as the parent indexer: start inclusive, end exclusive and
                    // capped at the row count.
                    for (int i = start; i < (tbFamilies.Rows.Count > end ? end : tbFamilies.Rows.Count); i++)
                    {
                        byte[] imgbuf = tbFamilies.Rows[i]["Img"] as byte[];
                        Image img = imgbuf == null ? null : new Bitmap(new MemoryStream(imgbuf));
                        DbObject family = new DbObject(tbFamilies.Rows[i]["Name"].ToString().Trim(), img, new Guid(tbFamilies.Rows[i]["GUID"].ToString()));
                        family.Limit = Convert.ToBoolean(tbFamilies.Rows[i]["Limit"].ToString());
                        family.Version = tbFamilies.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(tbFamilies.Rows[i]["Date"].ToString().Trim()));
                        family.Description = tbFamilies.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(tbFamilies.Rows[i]["ParentId"].ToString().Trim()));
                        family.SetDatabase(mDatabase);
                        if (tbFamilies.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(tbFamilies.Rows[i]["eID1"].ToString());
                        }
                        if (tbFamilies.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(tbFamilies.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = tbFamilies.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = tbFamilies.Rows[i]["tag2"].ToString();
                        families.Add(family);
                    }

                }
            }
            catch
            {
                // Closes the connection if the failure came after it was opened, then rethrows
                // with the original stack trace.
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                throw;
            }
            return families;
        }

        /// <summary>
        /// Unpaged form of the name search; every matching row is returned, and failures close the
        /// connection and are rethrown just as in the paged form.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName)
        {
            List<DbObject> families = new List<DbObject>();
            try
            {
                if (mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                DataTable tbFamilies = mDatabase.ExecQuery("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable where Name like'%" + EscapeSql(familyName) + "%'");
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamilies != null)
                {
                    for (int i = 0; i < tbFamilies.Rows.Count; i++)
                    {
                        byte[] imgbuf = tbFamilies.Rows[i]["Img"] as byte[];
                        Image img = imgbuf == null ? null : new Bitmap(new MemoryStream(imgbuf));
                        DbObject family = new DbObject(tbFamilies.Rows[i]["Name"].ToString().Trim(), img, new Guid(tbFamilies.Rows[i]["GUID"].ToString().Trim()));
                        family.Limit = Convert.ToBoolean(tbFamilies.Rows[i]["Limit"].ToString());
                        family.Version = tbFamilies.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(tbFamilies.Rows[i]["Date"].ToString()));
                        family.Description = tbFamilies.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(tbFamilies.Rows[i]["ParentId"].ToString().Trim()));
                        family.SetDatabase(mDatabase);
                        if (tbFamilies.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(tbFamilies.Rows[i]["eID1"].ToString());
                        }
                        if (tbFamilies.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(tbFamilies.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = tbFamilies.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = tbFamilies.Rows[i]["tag2"].ToString();
                        families.Add(family);
                    }

                }
            }
            catch
            {
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                throw;
            }
            return families;
        }

        /// <summary>
        /// Counts name matches by fetching the matching rows, images included, and taking the row
        /// count. Unlike the search methods, any exception is swallowed and 0 returned, so a result
        /// of 0 cannot tell no matches apart from a failed query.
        /// </summary>
        public int SearchFamilyCount(string familyName)
        {
            int count = 0;
            try
            {
                if (mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                DataTable tbFamilies = mDatabase.ExecQuery("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,KeyName,eID1,eID2,tag1,tag2 from ObjectTable where Name like'%" + EscapeSql(familyName) + "%'");
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamilies != null)
                {
                    count = tbFamilies.Rows.Count;

                }
            }
            catch
            {
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
            }
            return count;
        }

        /// <summary>
        /// Date-range search using the same paging rule as the other paged overloads, applied to
        /// the rows in whatever order the range query returns them.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime, int start, int end)
        {
            List<DbObject> families = new List<DbObject>();
            try
            {
                if (mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                // The start is midnight of its day and the end the last second of its day, so with
                // a start of 2 March and an end of 5 March an entry dated 5 March at 14:00 is found.
                DataTable tbFamilies = mDatabase.ExecQuery(string.Format("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable where Date BETWEEN '{0}' AND '{1}'",startTime.ToString("yyyy-MM-dd"),endTime.ToString("yyyy-MM-dd 23:59:59")));
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamilies != null)
                {
                    for (int i = start; i < (tbFamilies.Rows.Count > end ? end : tbFamilies.Rows.Count); i++)
                    {
                        byte[] imgbuf = tbFamilies.Rows[i]["Img"] as byte[];
                        Image img = imgbuf == null ? null : new Bitmap(new MemoryStream(imgbuf));
                        DbObject family = new DbObject(tbFamilies.Rows[i]["Name"].ToString().Trim(), img, new Guid(tbFamilies.Rows[i]["GUID"].ToString()));
                        family.Limit = Convert.ToBoolean(tbFamilies.Rows[i]["Limit"].ToString());
                        family.Version = tbFamilies.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(tbFamilies.Rows[i]["Date"].ToString().Trim()));
                        family.Description = tbFamilies.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(tbFamilies.Rows[i]["ParentId"].ToString().Trim()));
                        family.SetDatabase(mDatabase);
                        if (tbFamilies.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(tbFamilies.Rows[i]["eID1"].ToString());
                        }
                        if (tbFamilies.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(tbFamilies.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = tbFamilies.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = tbFamilies.Rows[i]["tag2"].ToString();
                        families.Add(family);
                    }

                }
            }
            catch
            {
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                throw;
            }
            return families;
        }

        /// <summary>
        /// Only the date parts of the arguments matter: startTime's time of day is dropped and
        /// endTime is widened to 23:59:59, and BETWEEN includes both bounds. A start day later than
        /// the end day matches nothing, and an empty list is returned.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime)
        {
            List<DbObject> families = new List<DbObject>();
            try
            {
                if (mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                // Both bounds are sent as text and compared by MySQL against the stored Date
                // column.
                DataTable tbFamilies = mDatabase.ExecQuery(string.Format("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable where Date BETWEEN '{0}' AND '{1}'", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59")));
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamilies != null)
                {

                    for (int i = 0; i < tbFamilies.Rows.Count; i++)
                    {
                        byte[] imgbuf = tbFamilies.Rows[i]["Img"] as byte[];
                        Image img = imgbuf == null ? null : new Bitmap(new MemoryStream(imgbuf));
                        DbObject family = new DbObject(tbFamilies.Rows[i]["Name"].ToString().Trim(), img, new Guid(tbFamilies.Rows[i]["GUID"].ToString().Trim()));
                        family.Limit = Convert.ToBoolean(tbFamilies.Rows[i]["Limit"].ToString());
                        family.Version = tbFamilies.Rows[i]["Version"].ToString().Trim();
                        family.SetDate(Convert.ToDateTime(tbFamilies.Rows[i]["Date"].ToString()));
                        family.Description = tbFamilies.Rows[i]["Description"].ToString().Trim();
                        family.SetParentId(new Guid(tbFamilies.Rows[i]["ParentId"].ToString().Trim()));
                        family.SetDatabase(mDatabase);
                        if (tbFamilies.Rows[i]["eID1"].ToString() != "")
                        {
                            family.ExData.Eid1 = Convert.ToInt32(tbFamilies.Rows[i]["eID1"].ToString());
                        }
                        if (tbFamilies.Rows[i]["eID2"].ToString() != "")
                        {
                            family.ExData.Eid2 = Convert.ToInt32(tbFamilies.Rows[i]["eID2"].ToString());
                        }
                        family.ExData.Tag1 = tbFamilies.Rows[i]["tag1"].ToString();
                        family.ExData.Tag2 = tbFamilies.Rows[i]["tag2"].ToString();
                        families.Add(family);
                    }

                }
            }
            catch
            {
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                throw;
            }
            return families;
        }

        /// <summary>
        /// Counts rows in the same inclusive day range as the date searches. As with the name
        /// count, any exception is swallowed and 0 returned.
        /// </summary>
        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            int count = 0;
            try
            {
                if (mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    mDatabase.dbCon.Open();
                }
                // Fetches full rows, images included, only to take their count.
                DataTable tbFamilies = mDatabase.ExecQuery(string.Format("select Img,`Limit`,Name,ParentId,`Version`,Date,Description,GUID,eID1,eID2,tag1,tag2 from ObjectTable where Date BETWEEN '{0}' AND '{1}'", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59")));
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
                if (tbFamilies != null)
                {
                    count = tbFamilies.Rows.Count;
                }
            }
            catch
            {
                if (mDatabase.dbCon.State == ConnectionState.Open)
                {
                    mDatabase.dbCon.Close();
                }
            }
            return count;
        }
    }
}

/*
 * Maps DbObject instances to rows of [ObjectTable] over the SQL Server connection held by a
 * RelationDatabase. Add, Update and ReDateByNow build their command text with string.Format,
 * doubling single quotes in text fields through EscapeSql. Only the picture goes in as a
 * parameter, a VarBinary holding JPEG bytes. Each method that returns DbObjects runs a query
 * through ExecQuery, turns each DataTable row into a DbObject by the same field-by-field steps,
 * and attaches the database with SetDatabase. The paged readers fetch every matching row and
 * decode only the index window [start, end). Add and Remove take a transaction from the caller,
 * while Update and ReDateByNow run on the shared connection with no transaction set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.IO;

namespace LevelDatabase
{
    public class SqlServerObjectTable :IObjectTable
    {
        /// <summary>
        /// Supplies ExecQuery and ExecuteCommand for reads and deletes, and the raw dbCon
        /// connection that Add, Update and ReDateByNow cast to SqlConnection, so it must hold a SQL
        /// Server connection or those casts throw.
        /// </summary>
        RelationDatabase mDatabase;
        public SqlServerObjectTable(RelationDatabase db)
        {
            this.mDatabase = db;
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a '...' literal in the SQL: it's
        /// becomes it''s. A null passes through, and string.Format then writes it as an empty
        /// string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #region IObjectTable 成员

        /// <summary>
        /// Inserts one row for dbObject, with category.Guid stored as its ParentId and
        /// dbObject.Guid as its GUID. The insert runs inside tr, which this method neither commits
        /// nor rolls back.
        /// </summary>
        public bool Add(DbCategory category, DbObject dbObject, System.Data.Common.DbTransaction tr)
        {
            // 初始化变量
            bool result = false;
            // Stays null when the object has no picture; the parameter below turns that null into
            // DBNull.
            byte[] imgBytes = null;

            if (dbObject.Image != null)
            {
                MemoryStream ms = new MemoryStream();
                // Re-encodes the picture as JPEG whatever its source format, so the readers always
                // rebuild a Bitmap from JPEG bytes.
                dbObject.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                imgBytes = ms.ToArray();
            }


            try
            {

                SqlConnection sqlconn = (SqlConnection)mDatabase.dbCon;

                // A tr that is not a SqlTransaction becomes null through the as cast, and the
                // command then carries no transaction.
                using (SqlCommand com = sqlconn.CreateCommand())
                {
                    // 设置绑定的事务
                    com.Transaction = tr as SqlTransaction;


                    // Limit is written as 1 for true and 0 for false.
                    int limitnum = 0;

                    if (dbObject.Limit)
                    {
                        limitnum = 1;
                    }
                    else
                    {
                        limitnum = 0;
                    }

                    // Slot {1} receives the bare text @img rather than a value, so the SQL names
                    // the parameter added below. Date is written with the parameterless
                    // DateTime.ToString, whose text follows the current culture, while ReDateByNow
                    // writes a fixed yyyy-MM-dd HH:mm:ss pattern.
                    com.CommandText = string.Format("insert into [ObjectTable]([Name],[Img],[ParentId],[Limit],[Version],[Description],[GUID],[Date],[eID1],[eID2],[tag1],[tag2]) values ('{0}',{1},'{2}','{3}','{4}','{5}','{6}','{7}','{8}',{9},'{10}','{11}')"
                        , EscapeSql(dbObject.Name), "@img", category.Guid.ToString(), limitnum, EscapeSql(dbObject.Version), EscapeSql(dbObject.Description), dbObject.Guid.ToString(), dbObject.Date.ToString(),
                        dbObject.ExData.Eid1,dbObject.ExData.Eid2,EscapeSql(dbObject.ExData.Tag1),EscapeSql(dbObject.ExData.Tag2));

                    SqlParameter p = new SqlParameter("@img", System.Data.SqlDbType.VarBinary);
                    // The cast to object lets ?? choose DBNull.Value when there are no bytes, so
                    // the Img column receives SQL NULL.
                    p.Value = (object)imgBytes ?? DBNull.Value;

                    com.Parameters.Add(p);
                    com.ExecuteNonQuery();
                    // Reached only after ExecuteNonQuery returns without throwing, so only a
                    // stored object gets linked to this database.
                    dbObject.SetDatabase(mDatabase);
                }


                // The method returns only here with true. Every failure leaves through the catch
                // as an exception, so it never returns false.
                result = true;
            }
            catch (Exception e)
            {
                throw e;
            }
            return result;
        }

        /// <summary>
        /// Counts the objects whose ParentId is parent's Guid by fetching their GUIDs and counting
        /// the returned rows in memory.
        /// </summary>
        public int Count(Parent parent)
        {
            // 用给定的父类条件来查询所属的对象
            DataTable result = this.mDatabase.ExecQuery(string.Format("select [GUID] from [ObjectTable] where [ParentId]='{0}'", parent.Guid.ToString()));
            return result.Rows.Count;
        }

        /// <summary>
        /// Counts every row in the table, whatever its parent.
        /// </summary>
        public int Count()
        {
            DataTable result = this.mDatabase.ExecQuery(string.Format("select [GUID] from [ObjectTable]"));
            return result.Rows.Count;
        }

        /// <summary>
        /// Rewrites every editable column of the row whose GUID is family.Guid, ParentId included,
        /// so moving an object to another category happens here. [Date] is left unchanged;
        /// ReDateByNow stamps it separately.
        /// </summary>
        public bool Update(DbObject family)
        {
            int limitnum = 0;
            if (family.Limit == true)
            {
                limitnum = 1;
            }

            // 只有图片需要参数化
            SqlConnection sqlcon = (SqlConnection)mDatabase.dbCon;
            using (SqlCommand com = sqlcon.CreateCommand())
            {
                // As in Add, slot {5} is the literal @img naming the parameter. The picture is
                // always rewritten, so an object whose Image is null clears the stored picture to
                // NULL.
                com.CommandText = string.Format("update [ObjectTable] set [Name]='{0}',[ParentId]='{1}',[Limit]='{2}',[Version]='{3}',[Description]='{4}',[Img]={5},[eID1]={6},[eID2]={7},[tag1]='{8}',[tag2]='{9}' where [GUID]='{10}'", EscapeSql(family.Name),
                    family.ParentId.ToString(), limitnum, EscapeSql(family.Version), EscapeSql(family.Description),"@img",family.ExData.Eid1,family.ExData.Eid2,EscapeSql(family.ExData.Tag1),EscapeSql(family.ExData.Tag2), family.Guid.ToString());
                SqlParameter p = new SqlParameter("@img", System.Data.SqlDbType.VarBinary);

                // 初始化
                byte[] imgArr = null;

                if(family.Image!=null)
                {
                    MemoryStream ms = new MemoryStream();
                    family.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    imgArr = ms.ToArray();
                }

                p.Value = (object)imgArr ?? DBNull.Value;
                com.Parameters.Add(p);

                if (com.ExecuteNonQuery() != -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Sets the row's [Date] to the current local time. The in-memory object's date is not
        /// changed, so it must be re-read to see the new value.
        /// </summary>
        public void ReDateByNow(DbObject family)
        {
            // A fixed 24-hour year-month-day pattern, so the text sent does not depend on the
            // culture's default date layout.
            string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            SqlConnection sqlcon = (SqlConnection)mDatabase.dbCon;
            using (SqlCommand com = sqlcon.CreateCommand())
            {
                com.CommandText = string.Format("update [ObjectTable] set [Date]='{0}' where [GUID]='{1}'", now, family.Guid.ToString());
                com.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads one object by GUID. It returns null when no row matches or when ExecQuery gives no
        /// table.
        /// </summary>
        public DbObject this[Guid id]
        {
            get
            {
                DataTable result = this.mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [GUID]='" + id.ToString() + "'");
                if (result != null && result.Rows.Count > 0)
                {
                    // A row whose Img is DBNull gives an object without a picture; the same holds
                    // for all the readers below.
                    byte[] imgArr = result.Rows[0]["Img"] as byte[];
                    Image image = imgArr == null ? null : new Bitmap(new MemoryStream(imgArr));
                    DbObject obj = new DbObject(result.Rows[0]["Name"].ToString().Trim(), image, new Guid(result.Rows[0]["GUID"].ToString()));
                    // Parses the cell's text with Convert.ToBoolean, which accepts True or False
                    // in any letter case.
                    obj.Limit = Convert.ToBoolean(result.Rows[0]["Limit"].ToString());
                    obj.Version = result.Rows[0]["Version"].ToString().Trim();
                    // The date comes back by parsing the cell's text with Convert.ToDateTime under
                    // the current culture.
                    obj.SetDate(Convert.ToDateTime(result.Rows[0]["Date"].ToString()));
                    obj.Description = result.Rows[0]["Description"].ToString().Trim();
                    // Each row must have a ParentId. A NULL cell prints as an empty string, which
                    // new Guid rejects with a FormatException that fails the whole read.
                    obj.SetParentId(new Guid((result.Rows[0]["ParentId"].ToString())));
                    obj.SetDatabase(mDatabase);

                    // A NULL eID cell prints as an empty string, so it leaves ExData.Eid1 at the
                    // value DbObject starts with. The same check guards Eid2, and every reader
                    // below repeats both checks.
                    if (result.Rows[0]["eID1"].ToString() != "")
                    {
                        obj.ExData.Eid1 = Convert.ToInt32(result.Rows[0]["eID1"].ToString());
                    }
                    if (result.Rows[0]["eID2"].ToString() != "")
                    {
                        obj.ExData.Eid2 = Convert.ToInt32(result.Rows[0]["eID2"].ToString());
                    }
                    // The tags are copied without trimming, and a NULL tag becomes an empty
                    // string.
                    obj.ExData.Tag1 = result.Rows[0]["tag1"].ToString();
                    obj.ExData.Tag2 = result.Rows[0]["tag2"].ToString();
                    return obj;
                }
                return null;
            }
        }

        /// <summary>
        /// Exact-name lookup that returns only the first row. With no ORDER BY, the server decides
        /// which of several same-named objects comes back. The name is escaped, so a name
        /// containing a quote still matches.
        /// </summary>
        public DbObject this[string name]
        {
            get
            {
                DataTable result = this.mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Name]='" + EscapeSql(name) + "'");
                if (result != null && result.Rows.Count > 0)
                {
                    byte[] imgArr = result.Rows[0]["Img"] as byte[];
                    Image image = imgArr == null ? null : new Bitmap(new MemoryStream(imgArr));
                    DbObject obj = new DbObject(result.Rows[0]["Name"].ToString().Trim(), image, new Guid(result.Rows[0]["GUID"].ToString()));
                    obj.Limit = Convert.ToBoolean(result.Rows[0]["Limit"].ToString());
                    obj.Version = result.Rows[0]["Version"].ToString().Trim();
                    obj.SetDate(Convert.ToDateTime(result.Rows[0]["Date"].ToString()));
                    obj.Description = result.Rows[0]["Description"].ToString().Trim();
                    obj.SetParentId(new Guid((result.Rows[0]["ParentId"].ToString())));
                    obj.SetDatabase(mDatabase);

                    if (result.Rows[0]["eID1"].ToString() != "")
                    {
                        obj.ExData.Eid1 = Convert.ToInt32(result.Rows[0]["eID1"].ToString());
                    }
                    if (result.Rows[0]["eID2"].ToString() != "")
                    {
                        obj.ExData.Eid2 = Convert.ToInt32(result.Rows[0]["eID2"].ToString());
                    }
                    obj.ExData.Tag1 = result.Rows[0]["tag1"].ToString();
                    obj.ExData.Tag2 = result.Rows[0]["tag2"].ToString();
                    return obj;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns all objects whose ParentId is parent's Guid, in the row order the server gives.
        /// </summary>
        public List<DbObject> this[Parent parent]
        {
            get
            {
                List<DbObject> list = new List<DbObject>();

                DataTable result = this.mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [ParentId]='" + parent.Guid.ToString() + "'");
                // A null table gives an empty list, not null; the list readers below behave the
                // same way.
                if (result != null)
                {
                    for (int i = 0; i < result.Rows.Count; i++)
                    {
                        byte[] imgArr = result.Rows[i]["Img"] as byte[];
                        Image image = imgArr == null ? null : new Bitmap(new MemoryStream(imgArr));
                        DbObject obj = new DbObject(result.Rows[i]["Name"].ToString().Trim(), image, new Guid(result.Rows[i]["GUID"].ToString()));
                        obj.Limit = Convert.ToBoolean(result.Rows[i]["Limit"].ToString());
                        obj.Version = result.Rows[i]["Version"].ToString().Trim();
                        obj.SetDate(Convert.ToDateTime(result.Rows[i]["Date"].ToString()));
                        obj.Description = result.Rows[i]["Description"].ToString().Trim();
                        obj.SetParentId(new Guid((result.Rows[i]["ParentId"].ToString())));
                        obj.SetDatabase(mDatabase);

                        if (result.Rows[i]["eID1"].ToString() != "")
                        {
                            obj.ExData.Eid1 = Convert.ToInt32(result.Rows[i]["eID1"].ToString());
                        }
                        if (result.Rows[i]["eID2"].ToString() != "")
                        {
                            obj.ExData.Eid2 = Convert.ToInt32(result.Rows[i]["eID2"].ToString());
                        }
                        obj.ExData.Tag1 = result.Rows[i]["tag1"].ToString();
                        obj.ExData.Tag2 = result.Rows[i]["tag2"].ToString();
                        list.Add(obj);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Decodes every row in the table, pictures included, so the cost grows with the whole
        /// table.
        /// </summary>
        public List<DbObject> GetAll()
        {
            List<DbObject> list = new List<DbObject>();
            DataTable result = this.mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable]");
            if (result != null)
            {
                for (int i = 0; i < result.Rows.Count; i++)
                {
                    byte[] imgArr = result.Rows[i]["Img"] as byte[];
                    Image image = imgArr == null ? null : new Bitmap(new MemoryStream(imgArr));
                    DbObject obj = new DbObject(result.Rows[i]["Name"].ToString().Trim(), image, new Guid(result.Rows[i]["GUID"].ToString()));
                    obj.Limit = Convert.ToBoolean(result.Rows[i]["Limit"].ToString());
                    obj.Version = result.Rows[i]["Version"].ToString().Trim();
                    obj.SetDate(Convert.ToDateTime(result.Rows[i]["Date"].ToString()));
                    obj.Description = result.Rows[i]["Description"].ToString().Trim();
                    obj.SetParentId(new Guid((result.Rows[i]["ParentId"].ToString())));
                    obj.SetDatabase(mDatabase);

                    if (result.Rows[i]["eID1"].ToString() != "")
                    {
                        obj.ExData.Eid1 = Convert.ToInt32(result.Rows[i]["eID1"].ToString());
                    }
                    if (result.Rows[i]["eID2"].ToString() != "")
                    {
                        obj.ExData.Eid2 = Convert.ToInt32(result.Rows[i]["eID2"].ToString());
                    }
                    obj.ExData.Tag1 = result.Rows[i]["tag1"].ToString();
                    obj.ExData.Tag2 = result.Rows[i]["tag2"].ToString();
                    list.Add(obj);
                }
            }
            return list;
        }

        /// <summary>
        /// Deletes the row whose GUID is family.Guid inside tr. Any exception is caught and
        /// reported as false, and tr is left to the caller to commit or roll back.
        /// </summary>
        public bool Remove(DbObject family, System.Data.Common.DbTransaction tr)
        {
            try
            {
                this.mDatabase.ExecuteCommand("delete from [ObjectTable] where [GUID]='" + family.Guid.ToString() + "'", tr);
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Returns the window [start, end) of the parent's objects. The query still fetches every
        /// matching row with its picture, but only rows start to end-1 are decoded into objects.
        /// </summary>
        public System.Collections.Generic.List<DbObject> this[Parent parent, int start, int end]
        {
            get
            {
                List<DbObject> list = new List<DbObject>();

                DataTable result = this.mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [ParentId]='" + parent.Guid.ToString() + "'");
                if (result != null)
                {
                    // The upper bound is the smaller of end and the row count. For example, with
                    // 25 rows, start 20 and end 30 give rows 20 to 24, five objects. With the same
                    // 25 rows, start 30 gives an empty list because the loop never runs.
                    for (int i = start; i < (result.Rows.Count > end ? end : result.Rows.Count); i++)
                    {
                        byte[] imgArr = result.Rows[i]["Img"] as byte[];
                        Image image = imgArr == null ? null : new Bitmap(new MemoryStream(imgArr));
                        DbObject obj = new DbObject(result.Rows[i]["Name"].ToString().Trim(), image, new Guid(result.Rows[i]["GUID"].ToString()));
                        obj.Limit = Convert.ToBoolean(result.Rows[i]["Limit"].ToString());
                        obj.Version = result.Rows[i]["Version"].ToString().Trim();
                        obj.SetDate(Convert.ToDateTime(result.Rows[i]["Date"].ToString().Trim()));
                        obj.Description = result.Rows[i]["Description"].ToString().Trim();
                        obj.SetParentId(new Guid((result.Rows[i]["ParentId"].ToString().Trim())));
                        obj.SetDatabase(mDatabase);

                        if (result.Rows[i]["eID1"].ToString() != "")
                        {
                            obj.ExData.Eid1 = Convert.ToInt32(result.Rows[i]["eID1"].ToString());
                        }
                        if (result.Rows[i]["eID2"].ToString() != "")
                        {
                            obj.ExData.Eid2 = Convert.ToInt32(result.Rows[i]["eID2"].ToString());
                        }
                        obj.ExData.Tag1 = result.Rows[i]["tag1"].ToString();
                        obj.ExData.Tag2 = result.Rows[i]["tag2"].ToString();

                        list.Add(obj);
                    }
                }
                
                return list;
            }
        }
        
        /// <summary>
        /// Matches any name that contains the text; '%' and '_' typed by the user still act as LIKE
        /// wildcards. A row that fails to decode throws, so no partial list is returned.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName, int start, int end)
        {
            List<DbObject> list = new List<DbObject>();
            try
            {
                DataTable result = this.mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Name] like'%" + EscapeSql(familyName) + "%'");
                if (result != null)
                {
                    // Uses the same [start, end) window as the parent pager, taken over all name
                    // matches in server order.
                    for (int i = start; i < (result.Rows.Count > end ? end : result.Rows.Count); i++)
                    {
                        byte[] imgArr = result.Rows[i]["Img"] as byte[];
                        Image image = imgArr == null ? null : new Bitmap(new MemoryStream(imgArr));
                        DbObject obj = new DbObject(result.Rows[i]["Name"].ToString().Trim(), image, new Guid(result.Rows[i]["GUID"].ToString()));
                        obj.Limit = Convert.ToBoolean(result.Rows[i]["Limit"].ToString());
                        obj.Version = result.Rows[i]["Version"].ToString().Trim();
                        obj.SetDate(Convert.ToDateTime(result.Rows[i]["Date"].ToString().Trim()));
                        obj.Description = result.Rows[i]["Description"].ToString().Trim();
                        obj.SetParentId(new Guid((result.Rows[i]["ParentId"].ToString().Trim())));
                        obj.SetDatabase(mDatabase);

                        if (result.Rows[i]["eID1"].ToString() != "")
                        {
                            obj.ExData.Eid1 = Convert.ToInt32(result.Rows[i]["eID1"].ToString());
                        }
                        if (result.Rows[i]["eID2"].ToString() != "")
                        {
                            obj.ExData.Eid2 = Convert.ToInt32(result.Rows[i]["eID2"].ToString());
                        }
                        obj.ExData.Tag1 = result.Rows[i]["tag1"].ToString();
                        obj.ExData.Tag2 = result.Rows[i]["tag2"].ToString();

                        list.Add(obj);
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
        /// Unpaged form of the name search, which decodes every match. An empty familyName yields
        /// the pattern %%, which matches every row whose Name is not NULL.
        /// </summary>
        public List<DbObject> SearchFamily(string familyName)
        {
            List<DbObject> list = new List<DbObject>();
            try
            {
                DataTable result = this.mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Name] like'%" + EscapeSql(familyName) + "%'");
                if (result != null)
                {
                    for (int i = 0; i < result.Rows.Count; i++)
                    {
                        byte[] imgArr = result.Rows[i]["Img"] as byte[];
                        Image image = imgArr == null ? null : new Bitmap(new MemoryStream(imgArr));
                        DbObject obj = new DbObject(result.Rows[i]["Name"].ToString().Trim(), image, new Guid(result.Rows[i]["GUID"].ToString().Trim()));
                        obj.Limit = Convert.ToBoolean(result.Rows[i]["Limit"].ToString());
                        obj.Version = result.Rows[i]["Version"].ToString().Trim();
                        obj.SetDate(Convert.ToDateTime(result.Rows[i]["Date"].ToString()));
                        obj.Description = result.Rows[i]["Description"].ToString().Trim();
                        obj.SetParentId(new Guid((result.Rows[i]["ParentId"].ToString().Trim())));
                        obj.SetDatabase(mDatabase);

                        if (result.Rows[i]["eID1"].ToString() != "")
                        {
                            obj.ExData.Eid1 = Convert.ToInt32(result.Rows[i]["eID1"].ToString());
                        }
                        if (result.Rows[i]["eID2"].ToString() != "")
                        {
                            obj.ExData.Eid2 = Convert.ToInt32(result.Rows[i]["eID2"].ToString());
                        }
                        obj.ExData.Tag1 = result.Rows[i]["tag1"].ToString();
                        obj.ExData.Tag2 = result.Rows[i]["tag2"].ToString();

                        list.Add(obj);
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
        /// Counts the matches of the name search, which the paged SearchFamily windows over. Any
        /// exception is caught and the method returns 0, so 0 stands for either no match or a
        /// failed query.
        /// </summary>
        public int SearchFamilyCount(string familyName)
        {
            int result = 0;
            try
            {
                DataTable tableresult = this.mDatabase.ExecQuery("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[KeyName],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Name] like'%" + EscapeSql(familyName) + "%'");
                if (tableresult != null)
                {
                    result = tableresult.Rows.Count;
                }
            }
            catch
            {

            }
            return result;
        }

        /// <summary>
        /// endTime is taken as the last second of its day, so items dated later that same day are
        /// found. For example, 2020-01-31 12:00 is inside 2020-01-01 to 2020-01-31.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime, int start, int end)
        {
            // Pages over the objects whose Date falls in the day range, with the same [start, end)
            // window as the other pagers.
            List<DbObject> list = new List<DbObject>();
            try
            {
                // startTime is sent as a date only, so the server reads it as midnight and its
                // time of day is dropped. A start at 15:30 still includes items from 00:00 that
                // day.
                DataTable result = this.mDatabase.ExecQuery(string.Format("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Date] BETWEEN '{0}' AND '{1}'",startTime.ToString("yyyy-MM-dd"),endTime.ToString("yyyy-MM-dd 23:59:59")));
                if (result != null)
                {
                    for (int i = start; i < (result.Rows.Count > end ? end : result.Rows.Count); i++)
                    {
                        byte[] imgArr = result.Rows[i]["Img"] as byte[];
                        Image image = imgArr == null ? null : new Bitmap(new MemoryStream(imgArr));
                        DbObject obj = new DbObject(result.Rows[i]["Name"].ToString().Trim(), image, new Guid(result.Rows[i]["GUID"].ToString()));
                        obj.Limit = Convert.ToBoolean(result.Rows[i]["Limit"].ToString());
                        obj.Version = result.Rows[i]["Version"].ToString().Trim();
                        obj.SetDate(Convert.ToDateTime(result.Rows[i]["Date"].ToString().Trim()));
                        obj.Description = result.Rows[i]["Description"].ToString().Trim();
                        obj.SetParentId(new Guid((result.Rows[i]["ParentId"].ToString().Trim())));
                        obj.SetDatabase(mDatabase);

                        if (result.Rows[i]["eID1"].ToString() != "")
                        {
                            obj.ExData.Eid1 = Convert.ToInt32(result.Rows[i]["eID1"].ToString());
                        }
                        if (result.Rows[i]["eID2"].ToString() != "")
                        {
                            obj.ExData.Eid2 = Convert.ToInt32(result.Rows[i]["eID2"].ToString());
                        }
                        obj.ExData.Tag1 = result.Rows[i]["tag1"].ToString();
                        obj.ExData.Tag2 = result.Rows[i]["tag2"].ToString();

                        list.Add(obj);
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
        /// Unpaged form of the date-range search, with both ends widened to whole days as in the
        /// paged form.
        /// </summary>
        public List<DbObject> SearchFamily(DateTime startTime, DateTime endTime)
        {
            List<DbObject> list = new List<DbObject>();
            try
            {
                DataTable result = this.mDatabase.ExecQuery(string.Format("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Date] BETWEEN '{0}' AND '{1}'", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59")));
                if (result != null)
                {
                    for (int i = 0; i < result.Rows.Count; i++)
                    {
                        byte[] imgArr = result.Rows[i]["Img"] as byte[];
                        Image image = imgArr == null ? null : new Bitmap(new MemoryStream(imgArr));
                        DbObject obj = new DbObject(result.Rows[i]["Name"].ToString().Trim(), image, new Guid(result.Rows[i]["GUID"].ToString().Trim()));
                        obj.Limit = Convert.ToBoolean(result.Rows[i]["Limit"].ToString());
                        obj.Version = result.Rows[i]["Version"].ToString().Trim();
                        obj.SetDate(Convert.ToDateTime(result.Rows[i]["Date"].ToString()));
                        obj.Description = result.Rows[i]["Description"].ToString().Trim();
                        obj.SetParentId(new Guid((result.Rows[i]["ParentId"].ToString().Trim())));
                        obj.SetDatabase(mDatabase);

                        if (result.Rows[i]["eID1"].ToString() != "")
                        {
                            obj.ExData.Eid1 = Convert.ToInt32(result.Rows[i]["eID1"].ToString());
                        }
                        if (result.Rows[i]["eID2"].ToString() != "")
                        {
                            obj.ExData.Eid2 = Convert.ToInt32(result.Rows[i]["eID2"].ToString());
                        }
                        obj.ExData.Tag1 = result.Rows[i]["tag1"].ToString();
                        obj.ExData.Tag2 = result.Rows[i]["tag2"].ToString();

                        list.Add(obj);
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
        /// Counts the objects in the same whole-day range the date searches use. Any exception
        /// gives 0.
        /// </summary>
        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            int result = 0;
            try
            {
                DataTable tableresult = this.mDatabase.ExecQuery(string.Format("select [Img],[Limit],[Name],[ParentId],[Version],[Date],[Description],[GUID],[eID1],[eID2],[tag1],[tag2] from [ObjectTable] where [Date] BETWEEN '{0}' AND '{1}'", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59")));
                if (tableresult != null)
                {
                    result = tableresult.Rows.Count;
                }
            }
            catch
            {

            }
            return result;
        }
        #endregion


    }
}

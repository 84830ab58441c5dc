/*
 * Reads and writes family records in the MySQL FamilyTable, including each family's JPEG preview
 * image, and turns result rows into DbFamily objects. Most public members follow one pattern on
 * the shared connection held by mDatabase: open it if closed, run one query through ExecQuery or a
 * MySqlCommand, close it if open, then pass the DataTable to DatatableToDbFamilyList. Add does not
 * open or close anything and runs inside the caller's transaction, so the caller must already hold
 * an open connection and a transaction on it. Remove starts its own transaction and clears the
 * file, image, parameter and type tables for the family along with its FamilyTable row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;

using System.Drawing;
using System.Drawing.Imaging;
using System.Data.OleDb;
using System.Data.Common;
using MySql.Data.MySqlClient;

using DB = Autodesk.Revit.DB;


namespace WeldeRex
{
    //族表
    public class MySqlFamilyTable : IFamilyTable
    {
        /// <summary>
        /// Shared database object: its Connection is the single connection these methods open and
        /// close, and it also exposes the related tables that Remove clears.
        /// </summary>
        private FamilyLibDatabase mDatabase;

        public MySqlFamilyTable(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        //转义字符串
        private static string EscapeSql(string value)
        {
            // A null passes through as null, which string.Format renders as an empty string, so a
            // null field is stored as '' rather than SQL NULL.
            if (value == null) return null;
            return MySqlHelper.EscapeString(value);
        }

        //添加族
        public bool Add(DbCategory category,DbFamily family, DbTransaction tr)
        {
            // b becomes true only after the insert succeeds, and the catch rethrows, so the method
            // either returns true or throws.
            bool b = false;

            byte[] img = null;

            // The preview is always re-encoded as JPEG, whatever format the image was loaded from.
            if (family.Image != null)
            {
                MemoryStream ms = new MemoryStream();//创建内存流

                family.Image.Save(ms, ImageFormat.Jpeg);

                img = ms.ToArray();//将内存流转换成字节数组赋给img
            }
            try
            {
                MySqlConnection conn = (MySqlConnection)mDatabase.Connection;

                using (MySqlCommand com = conn.CreateCommand())
                {
                    // tr must be a MySqlTransaction on this same connection, or the cast throws
                    // InvalidCastException.
                    com.Transaction = (MySqlTransaction)tr;

                    // Limit is stored as 1 or 0.
                    int nLimit = 0;
                    if (family.Limit) nLimit = 1;

                    // ParentId and KeyName come from the category, not from the family, and eID1
                    // and eID2 go in unquoted as numbers; the image travels separately through the
                    // ?img parameter.
                    com.CommandText = string.Format("insert into FamilyTable(FamilyName,FamilyImg,ParentId,`Limit`,`Version`,Description,GUID,`Date`,KeyName,eID1,eID2,tag1,tag2) values ('{0}',{1},'{2}','{3}','{4}','{5}','{6}','{7}','{8}',{9},{10},'{11}','{12}')", EscapeSql(family.Name), "?img", category.Guid.ToString(), nLimit, EscapeSql(family.Version), EscapeSql(family.Description), family.Guid.ToString(), family.Date.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(category.KeyName), family.ExData.Eid1, family.ExData.Eid2, EscapeSql(family.ExData.Tag1), EscapeSql(family.ExData.Tag2));
                    // A null img (family without an image) is sent as SQL NULL, which the readers
                    // in DatatableToDbFamilyList read back as a null image.
                    MySqlParameter param = new MySqlParameter("?img", MySqlDbType.LongBlob);
                    param.Value = img;
                    com.Parameters.Add(param);
                    com.ExecuteNonQuery();
                    // The in-memory family is brought in line with the new row: it takes the
                    // category's key name and is bound to this database.
                    family.KeyName = category.KeyName;
                    family.SetDatabase(mDatabase);
                }

                

                b = true;
            }
            catch (Exception ex)
            {
                throw ex;

            }


            return b;
        }


        //统计总数
        public int Count(Parent parent,CheckType checkType)
        {
            // Counting fetches every matching GUID and counts the rows on the client.
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }

            string s = "";
            // All filters only by parent; True keeps rows whose Check equals 1; any other
            // CheckType keeps rows where Check differs from 1. Rows whose Check is NULL match
            // neither comparison under SQL rules.
            if (checkType == CheckType.All) s = string.Format("select GUID from FamilyTable where ParentId='{0}'", parent.Guid.ToString());
            else if (checkType == CheckType.True) s = string.Format("select GUID from FamilyTable where ParentId='{0}' and `Check`='{1}'", parent.Guid.ToString(), 1);
            else s = string.Format("select GUID from FamilyTable where ParentId='{0}' and `Check`!='{1}'", parent.Guid.ToString(), 1);

            DataTable dt = mDatabase.ExecQuery(s);

            // The connection is closed even if it was already open before the call, so calling
            // this while a transaction is active on the same connection would close it underneath
            // that transaction.
            if (this.mDatabase.Connection.State == ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }

            return dt.Rows.Count;
        }

        /// <summary>
        /// Same counting as the parent overload, over the whole table.
        /// </summary>
        public int Count(CheckType checkType)
        {
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }

            string s = "";
            if (checkType == CheckType.All) s = string.Format("select GUID from FamilyTable");
            else if (checkType == CheckType.True) s = string.Format("select GUID from FamilyTable where `Check`='{0}'", 1); 
            else s = string.Format("select GUID from FamilyTable where `Check`!='{0}'", 1);
            
            DataTable dt = mDatabase.ExecQuery(s);

            if (this.mDatabase.Connection.State == ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }

            return dt.Rows.Count;
        }

        //更新族
        public bool Update(DbFamily family)
        {
            // Update runs without a transaction and opens and closes the connection itself.
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }

            // Limit and Check are written as 1 or 0.
            int nLimit = 0;
            if (family.Limit) nLimit = 1;

            int nCheck = 0;
            if (family.Check) nCheck = 1;

            try
            {
                MySqlConnection conn = (MySqlConnection)this.mDatabase.Connection;

                // Every column is rewritten from the in-memory family and matched by GUID, so a
                // field left unset on the object overwrites the stored value. Unlike Add, ParentId
                // and KeyName come from the family itself.
                using (MySqlCommand com = conn.CreateCommand())
                {
                    
                    // Dates are written as "yyyy-MM-dd HH:mm:ss" so MySQL parses them regardless
                    // of the machine's culture, as in Add.
                    com.CommandText = string.Format("update FamilyTable set FamilyName='{0}',ParentId='{1}',`Limit`='{2}',`Version`='{3}',Description='{4}',FamilyImg={5},KeyName='{6}',eID1={7},eID2={8},tag1='{9}',tag2='{10}',`Date`='{11}',`Check`='{12}',`Count`='{13}',`UseDate`='{14}' where GUID='{15}'", 
                        EscapeSql(family.Name), 
                        family.ParentId.ToString(), 
                        nLimit, 
                        EscapeSql(family.Version), 
                        EscapeSql(family.Description), 
                        "?img", 
                        EscapeSql(family.KeyName),
                        family.ExData.Eid1,
                        family.ExData.Eid2,
                        EscapeSql(family.ExData.Tag1),
                        EscapeSql(family.ExData.Tag2),
                        family.Date.ToString("yyyy-MM-dd HH:mm:ss"),
                        nCheck,
                        family.Count,
                        family.UseDate.ToString("yyyy-MM-dd HH:mm:ss"),
                        family.Guid.ToString());
                    // FamilyImg is always overwritten: a family whose Image is null clears the
                    // stored image to NULL.
                    MySqlParameter param = new MySqlParameter("?img", MySqlDbType.LongBlob);
                    byte[] img = null;
                    if (family.Image != null)
                    {
                        MemoryStream ms = new MemoryStream();//创建内存流

                        family.Image.Save(ms, ImageFormat.Jpeg);

                        img = ms.ToArray();//将内存流转换成字节数组赋给img
                    }
                    param.Value = img;
                    com.Parameters.Add(param);
                    int i = com.ExecuteNonQuery();

                    // Only -1 counts as failure. An update whose GUID matches no row affects 0
                    // rows and still returns true.
                    if (i != -1)
                    {
                        if (this.mDatabase.Connection.State == ConnectionState.Open)
                        {
                            this.mDatabase.Connection.Close();
                        }
                        return true;
                    }
                    else
                    {
                        if (this.mDatabase.Connection.State == ConnectionState.Open)
                        {
                            this.mDatabase.Connection.Close();
                        }
                        return false;
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception closes the connection and returns false. Only when the server
                // message contains "Duplicate entry", which MySQL reports for a unique-key clash,
                // does the user also see a fixed message box.
                string s =  ex.Message;
                if(ex.Message.Contains("Duplicate entry"))
                {
                    s = "族名称重复！";
                    System.Windows.Forms.MessageBox.Show(s);
                }
                
                this.mDatabase.Connection.Close();
                return false;
            }
        }

        /// <summary>
        /// Stamps the row's Date with the current local time. The DbFamily's own Date is not
        /// changed, so the object and the row differ until the family is reloaded.
        /// </summary>
        public void ReDateByNow(DbFamily family)
        {
            if (this.mDatabase.Connection.State == ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }

            string StrDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            MySqlConnection conn = (MySqlConnection)this.mDatabase.Connection;
            // The command is disposed in the finally block, so it is released even when the update
            // throws.
            MySqlCommand com = conn.CreateCommand();

            try
            {
                com.CommandText = string.Format("update FamilyTable set `Date`='{0}' where GUID='{1}'",
                    StrDate,
                    family.Guid.ToString());

                com.ExecuteNonQuery();
            }

            finally
            {
                if (com != null)
                    com.Dispose();
            }

            if (this.mDatabase.Connection.State == ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
        }

        //获取数据
        public DbFamily this[Guid id]
        {
            get
            {
                // Lookup by GUID: returns the first mapped row, or null when no row matches.
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                DataTable dt = mDatabase.ExecQuery("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where GUID='" + id.ToString() + "'");
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                if (dt != null && dt.Rows.Count > 0)
                {
                    DbFamily family = DatatableToDbFamilyList(dt)[0];

                    return family;
                }

                return null;
            }
        }
        public DbFamily this[string name]
        {
            get
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }


                // Exact, escaped name match. If several families share a name, the first returned
                // row wins, and without ORDER BY that row is not fixed.
                DataTable dt = mDatabase.ExecQuery("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where FamilyName='" + EscapeSql(name) + "'");
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                if (dt != null && dt.Rows.Count > 0)
                {
                    DbFamily family = DatatableToDbFamilyList(dt)[0];

                    return family;
                }

                return null;
            }
        }

        /// <summary>
        /// Lists the families under a parent, filtered by check state. The result is an empty list,
        /// not null, when nothing matches.
        /// </summary>
        public List<DbFamily> this[Parent parent,CheckType checkType]
        {
            get
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string s = "";
                if (checkType == CheckType.All)
                {
                    s = string.Format("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where ParentId='{0}' ", parent.Guid.ToString());
                }
                else if (checkType == CheckType.True)
                {
                    s = string.Format("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where ParentId='{0}' and `Check`='{1}'", parent.Guid.ToString(), 1);
                }
                else
                {
                    s = string.Format("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where ParentId='{0}' and `Check`=!'{1}'", parent.Guid.ToString(), 1);
                }
                DataTable dt = mDatabase.ExecQuery(s);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                return DatatableToDbFamilyList(dt);
            }
        }

        
        //设置数据
        private List<DbFamily> DatatableToDbFamilyList(DataTable dt)
        {
            // Builds one DbFamily per row and reads columns by name, so any query that feeds this
            // must select all sixteen columns used below. A null or empty table gives an empty
            // list.
            List<DbFamily> familyList = new List<DbFamily>();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //获取图片
                    // A family stored without an image (NULL) gets a null image. The MemoryStream is
                    // not disposed because a Bitmap needs its source stream to stay open.
                    Image family_img = SqliteCategoryTable.FromBytes(dt.Rows[i]["FamilyImg"]);

                    // The name is trimmed, and the GUID text must parse or the Guid constructor
                    // throws FormatException.
                    DbFamily family = new DbFamily(dt.Rows[i]["FamilyName"].ToString().Trim(), family_img, new Guid(dt.Rows[i]["GUID"].ToString()));

                    // Convert.ToBoolean on a string accepts only "True" or "False", ignoring case,
                    // so the Limit column's text must take one of those forms.
                    family.Limit = Convert.ToBoolean(dt.Rows[i]["Limit"].ToString());
                    family.Version = dt.Rows[i]["Version"].ToString().Trim();
                    family.SetDate(Convert.ToDateTime(dt.Rows[i]["Date"].ToString()));
                    family.Description = dt.Rows[i]["Description"].ToString().Trim();
                    // The parent and database are set through setters rather than the constructor,
                    // so each returned family is tied to this database.
                    family.SetParentId(new Guid(dt.Rows[i]["ParentId"].ToString()));
                    family.SetDatabase(this.mDatabase);
                    // KeyName is taken as stored, not trimmed like the name, version and
                    // description.
                    family.KeyName = dt.Rows[i]["KeyName"].ToString();
                    // A NULL column reads back as DBNull, whose ToString() is "", so NULL eID
                    // values leave ExData's defaults in place.
                    if(dt.Rows[i]["eID1"].ToString()!="")
                        family.ExData.Eid1 = Convert.ToInt32(dt.Rows[i]["eID1"].ToString());
                    if(dt.Rows[i]["eID2"].ToString()!="")
                        family.ExData.Eid2 = Convert.ToInt32(dt.Rows[i]["eID2"].ToString());
                    family.ExData.Tag1 = dt.Rows[i]["tag1"].ToString();
                    family.ExData.Tag2 = dt.Rows[i]["tag2"].ToString();
                    // The direct cast needs the provider to return a Boolean for Check; any other
                    // runtime type throws InvalidCastException.
                    family.Check = (bool)dt.Rows[i]["Check"];
                    family.Count = Convert.ToInt32(dt.Rows[i]["Count"].ToString());
                    // A NULL UseDate leaves the family's use date unset.
                    if (dt.Rows[i]["UseDate"].ToString() != "") family.SetUseDate(Convert.ToDateTime(dt.Rows[i]["UseDate"].ToString()));

                    
                    familyList.Add(family);

                }
            }

            return familyList;
        }

        /// <summary>
        /// Loads every family, including each image blob, in a single query.
        /// </summary>
        public List<DbFamily> GetAll()
        {
            if (mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }

            DataTable dt = mDatabase.ExecQuery("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable");
            if (mDatabase.Connection.State == ConnectionState.Open)
            {
                mDatabase.Connection.Close();
            }

            return DatatableToDbFamilyList(dt);

        }


        //删除族
        public bool Remove(DbFamily family)
        {
            
            if (mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }
            // All five deletes share this transaction, so they commit together or not at all.
            DbTransaction tr = mDatabase.StartTransaction();
            try
            {
                // The FamilyTable row goes first; then the family's file, image, parameter and
                // type records are cleared in the related tables through the same transaction.
                mDatabase.ExecuteCommand("delete from FamilyTable where GUID='" + family.Guid.ToString() + "'",tr);

                mDatabase.FamilyFileTable.Remove(family, tr);

                mDatabase.FamilyImgTable.Remove(family, tr);

                mDatabase.FamilyParamTable.Remove(family, tr);

                mDatabase.TypeTable.Drop(family,tr);

                mDatabase.CommitTransaction(tr);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                return true;
            }
            catch
            {
                // Any exception from any step rolls back every delete and is swallowed, so callers
                // only see false.
                mDatabase.RollbackTransaction(tr);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                return false;
            }
            
        }

        //加载族
        public FileInfo GetFamilyFile(DbFamily family)
        {
            if (mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }
            //文件名字
            string name_str = Assembly.GetExecutingAssembly().Location;
            // Keeps the assembly's folder with its trailing separator: a location of
            // C:\Addins\WeldeRex.dll gives C:\Addins\.
            int index = name_str.LastIndexOf(Path.DirectorySeparatorChar);
            name_str = name_str.Substring(0, index + 1);

            byte[] btyeArray = null;
            FileInfo file = null;
            // The .rfa bytes come from the FamilyFile column of the family's own FamilyTable row.
            DataTable dt = mDatabase.ExecQuery("select FamilyName,FamilyFile from FamilyTable where GUID='" + family.Guid.ToString() + "'");
            if (mDatabase.Connection.State == ConnectionState.Open)
            {
                mDatabase.Connection.Close();
            }
            // Only a null table is checked, so the family's GUID must exist: with zero rows,
            // Rows[0] throws IndexOutOfRangeException.
            if (dt != null)
            {
                btyeArray = (byte[])dt.Rows[0][1];
                // The file is written next to the assembly as HY_ followed by the family name and
                // .rfa, and the FileInfo for that path is returned.
                string filename = name_str + "\\HY_" + dt.Rows[0][0].ToString() + ".rfa";
                Assist.FileUtil.WriteFile(btyeArray, filename);
                file = new FileInfo(filename);
            }

            return file;
        }
       
        //根据关键字搜索族
        public List<DbFamily> SearchFamily(List<string> keys)
        {

            // Builds one LIKE pattern with the keys in the given order: keys pipe and steel give
            // '%pipe%steel%', which matches "pipe-steel" but not "steel pipe". An empty list
            // throws at keys[0].
            string str = "'%" + EscapeSql(keys[0]);
            for (int i = 1; i < keys.Count; i++)
            {
                str = str + "%" + EscapeSql(keys[i]);
            }

            str = str + "%'";

            List<DbFamily> familyList = new List<DbFamily>();

            try
            {
                if (this.mDatabase.Connection.State == ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                // Only tag1 is searched, not the family name or description.
                string s = "select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where tag1 like "+str;

                DataTable dt = mDatabase.ExecQuery(s);

                if (this.mDatabase.Connection.State == ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }

                return DatatableToDbFamilyList(dt);
            }
            catch
            {
                // On failure the connection is closed and the original exception is rethrown.
                if (this.mDatabase.Connection.State == ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                throw;
            }

            return familyList;
        }


        /// <summary>
        /// Page of a parent's families: end is exclusive, so start 20 and end 30 give LIMIT 10
        /// OFFSET 20, which is rows 21 to 30. Without ORDER BY, the row order across pages is not
        /// fixed.
        /// </summary>
        public List<DbFamily> this[Parent parent, int start, int end,CheckType checkType]
        {
            get
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }

                string s = "";
                if (checkType == CheckType.All)
                {
                    s = string.Format("select FamilyImg,`Limit`,`FamilyName`,`ParentId`,`Version`,`Date`,`Description`,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where ParentId='{0}' limit {1} offset {2}", parent.Guid.ToString(), end - start, start);
                    
                }
                else if (checkType == CheckType.True)
                {        
                    s = string.Format("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where ParentId='{0}'  and `Check`='{1}' limit {2} offset {3}"
                        , parent.Guid.ToString(), 1, end - start, start);

                }
                else
                {
                    s = string.Format("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where ParentId='{0}'  and `Check`=!'{1}' limit {2} offset {3}"
                        , parent.Guid.ToString(), 1, end - start, start); 

                }
               

                DataTable dt = mDatabase.ExecQuery(s);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                return DatatableToDbFamilyList(dt);
            }
        }

        //根据名称搜索
        public List<DbFamily> SearchFamily(string familyName, int start, int end)
        {
            if (mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }

            List<DbFamily> familyList = new List<DbFamily>();

            try
            {
                // Substring match on FamilyName, paged with the same start and end rules as the
                // parent indexer.
                DataTable dt = mDatabase.ExecQuery(@"select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where 
                                                     FamilyName like'%" + EscapeSql(familyName) + "%' limit " + (end - start).ToString() + " offset " + start.ToString());
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                familyList = DatatableToDbFamilyList(dt);
                return familyList;
            }
            catch
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw;
            }

            return familyList;
        }

        //根据名称搜索
        public List<DbFamily> SearchFamily(string familyName)
        {
            if (mDatabase.Connection.State == ConnectionState.Closed)
            {
                mDatabase.Connection.Open();
            }

            List<DbFamily> familyList = new List<DbFamily>();

            try
            {
                // Unpaged form of the name search. It returns every family whose name contains the
                // text.
                DataTable dt = mDatabase.ExecQuery("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where FamilyName like'%" + EscapeSql(familyName) + "%'");
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                familyList = DatatableToDbFamilyList(dt);
                return familyList;
            }
            catch
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw;
            }

            return familyList;
        }

        //搜索总数
        public int SearchFamilyCount(string familyName)
        {
            // Counts name matches by fetching whole rows, image and file blobs included, and
            // counting them on the client.
            int count = 0;
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }
                DataTable dt = mDatabase.ExecQuery("select * from FamilyTable where FamilyName like'%" + EscapeSql(familyName) + "%'");
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                if (dt != null)
                {
                    count = dt.Rows.Count;
                }
                return count;
            }
            catch
            {
                // Exceptions are swallowed here, so a failed query looks the same as zero matches.
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }

            return count;
        }

        public List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime, int start, int end)
        {
            // Only the date part of startTime is used, so the range starts at midnight; a start
            // value with a 15:00 time still includes rows from that morning.
            List<DbFamily> familyList = new List<DbFamily>();
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }
                // The end bound is the last second of its day, so rows from the whole end day are
                // found: BETWEEN '2020-01-01' AND '2020-01-31 23:59:59'.
                DataTable dt = mDatabase.ExecQuery(string.Format(@"select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where 
                                                     Date BETWEEN '{0}' AND '{1}' limit {2} offset {3}",
                                                     startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59"), (end - start).ToString(), start.ToString()));
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                familyList = DatatableToDbFamilyList(dt);
                return familyList;
            }
            catch
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw;
            }

            return familyList;
        }

        public List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime)
        {
            // Unpaged date-range search, with the same day bounds as the paged overload.
            List<DbFamily> familyList = new List<DbFamily>();

            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }
                DataTable dt = mDatabase.ExecQuery(string.Format("select FamilyImg,`Limit`,FamilyName,ParentId,`Version`,`Date`,Description,GUID,KeyName,eID1,eID2,tag1,tag2,`Check`,`Count`,`UseDate` from FamilyTable where Date BETWEEN '{0}' AND '{1}'", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59")));
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }

                familyList = DatatableToDbFamilyList(dt);
                return familyList;
            }
            catch
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw;
            }

            return familyList;
        }

        /// <summary>
        /// Counts the same date range as the searches by fetching whole rows. Failures are
        /// swallowed and give 0.
        /// </summary>
        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            int count = 0;
            try
            {
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }
                DataTable dt = mDatabase.ExecQuery(string.Format("select * from FamilyTable where Date BETWEEN '{0}' AND '{1}'", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59")));
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                if (dt != null)
                {
                    count = dt.Rows.Count;
                }
                return count;
            }
            catch
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }

            return count;    
        }
    }
}

/*
 * Maps category records between DbCategory objects and the CategoryTable rows of a SQL Server
 * database, running every command on the single open connection held by the RelationDatabase given
 * to the constructor. Inserts and updates build their SQL with string.Format. GUIDs and the Limit
 * flag go into the text, while name, version, description and image are passed as parameters.
 * Images are encoded as JPEG bytes on the way in and decoded into Bitmaps on the way out. The
 * lookups by GUID, by name, by parent and over the whole table rebuild each DbCategory the same
 * way and attach the database to it through SetDatabase. Errors from the insert and update paths
 * are rethrown as a plain Exception that carries the original message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Drawing;


namespace LevelDatabase
{
    /// <summary>
    /// 分类信息数据表
    /// </summary>
    public class SqlServerCategoryTable : ICategoryTable
    {
        /// <summary>
        /// The database whose dbCon connection every command here runs on. The as-cast to
        /// SqlConnection yields null for any other connection type, and CreateCommand then fails.
        /// </summary>
        private RelationDatabase mDatabase;
        public SqlServerCategoryTable(RelationDatabase db)
        {
            this.mDatabase = db;
        }
        /// <summary>
        /// 添加分类
        /// </summary>
        /// <param name="category">需要添加的分类对象</param>
        /// <returns>是否添加成功</returns>
        public bool Add(DbCategory category)
        {
            byte[] imgArr = null;

            // A null Image leaves imgArr null, which becomes DBNull for the IMG column below. Any
            // image is re-encoded as JPEG whatever its source format.
            if (category.Image != null)
            {
                MemoryStream ms = new MemoryStream();
                category.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                imgArr = ms.ToArray();
            }

            try
            {
                SqlConnection tSqlConn = this.mDatabase.dbCon as SqlConnection;

                using(SqlCommand tCmd = tSqlConn.CreateCommand())
                {
                    // Limit is written into the statement as a quoted '1' or '0'.
                    int tLimit = 0;

                    if(category.Limit == true)
                    {
                        tLimit = 1;
                    }
                    else
                    {
                        tLimit = 0;
                    }

                    tCmd.CommandText = string.Format("insert into [CategoryTable] ([Name],[ParentId],[Limit],[GUID],[IMG]) values ({0},'{1}','{2}','{3}',{4})",
                        "@name",
                        category.ParentId.ToString(),
                        tLimit,
                        category.Guid.ToString(),
                        "@img"//当需要保存的字符串大于8000时需要这样
                        );

                    // A null Name is stored as an empty string rather than NULL. The name indexer
                    // relies on this when it looks up a null name as an empty one.
                    tCmd.Parameters.AddWithValue("@name", category.Name ?? string.Empty);

                    // The parameter is declared as VarBinary instead of being added with
                    // AddWithValue, so the DBNull case is still sent with a binary type.
                    SqlParameter param = new SqlParameter("@img", SqlDbType.VarBinary);
                    // When the category has no image, the parameter value is DBNull.
                    param.Value = (object)imgArr ?? DBNull.Value;
                    tCmd.Parameters.Add(param);
                    tCmd.ExecuteNonQuery();

                    // The category is linked to this database only after the insert succeeds. If
                    // ExecuteNonQuery throws, the object stays unattached.
                    category.SetDatabase(this.mDatabase);

                    // The row count is not checked, so failure shows only as an exception and
                    // never as false.
                    return true;
                }
            }
            catch(Exception ex)
            {
                // Wrapping keeps only the original message text. The inner exception's type and
                // stack trace are not attached.
                throw new Exception("添加分类出错！\n" + ex.Message);
            }
        }
        /// <summary>
        /// 添加分类到父类
        /// </summary>
        /// <param name="parent">父类</param>
        /// <param name="category">子类</param>
        /// <returns></returns>
        public bool Add(Parent parent, DbCategory category)
        {
            // The insert matches the single-argument Add, except that ParentId takes parent.Guid
            // instead of category.ParentId. The object's own ParentId is brought in line only
            // after the row is written.
            try
            {
                SqlConnection tSqlConn = this.mDatabase.dbCon as SqlConnection;

                using(SqlCommand tCmd = tSqlConn.CreateCommand())
                {
                    int tLimit = 0;

                    if(category.Limit == true)
                    {
                        tLimit = 1;
                    }
                    else
                    {
                        tLimit = 0;
                    }

                    tCmd.CommandText = string.Format("insert into [CategoryTable] ([Name],[ParentId],[Limit],[GUID],[IMG]) values ({0},'{1}','{2}','{3}',{4})",
                        "@name",
                        parent.Guid.ToString(),
                        tLimit,
                        category.Guid.ToString(),
                        "@img"//当需要保存的字符串大于8000时需要这样
                        );

                    tCmd.Parameters.AddWithValue("@name", category.Name ?? string.Empty);

                    // The parameter starts as DBNull and is replaced by the JPEG bytes only when
                    // an image exists.
                    SqlParameter param = new SqlParameter("@img", SqlDbType.VarBinary) { Value = DBNull.Value };

                    byte[] imgArr = null;


                    if (category.Image != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        category.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        imgArr = ms.ToArray();
                        param.Value = imgArr;
                    }

                    tCmd.Parameters.Add(param);

                    tCmd.ExecuteNonQuery();

                    // This makes the in-memory ParentId match the row just stored. Before this
                    // line it may still hold an unrelated value.
                    category.SetParentId(parent.Guid);
                    category.SetDatabase(this.mDatabase);

                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("添加分类出错！\n" + ex.Message);
            }
        }
        /// <summary>
        /// 移除分类
        /// </summary>
        /// <param name="category">需要移除的分类</param>
        /// <returns></returns>
        public bool Remove(DbCategory category)
        {
            // A row is deleted only when both GUID and ParentId match, so a category whose
            // in-memory ParentId differs from the stored one deletes nothing and returns false.
            // Rows whose ParentId is this category's GUID are left in place.
            if(this.mDatabase.ExecuteCommand(string.Format("delete  from CategoryTable where [GUID]='{0}' and [ParentId]='{1}'", category.Guid.ToString(), category.ParentId)) > 0)
            return true;

            return false;

        }
        /// <summary>
        /// 更新分类内容
        /// </summary>
        /// <param name="category">需要更新的分类</param>
        /// <returns></returns>
        public bool Update(DbCategory category)
        {
            try
            {
                int tLimit = 0;

                if (category.Limit == true)
                {
                    tLimit = 1;
                }
                else
                {
                    tLimit = 0;
                }

                SqlConnection tSqlConn = this.mDatabase.dbCon as SqlConnection;
                using (SqlCommand tCmd = tSqlConn.CreateCommand())
                {
                    // Every column of the row matched by GUID is rewritten, including IMG, so a
                    // category with a null Image clears the stored picture.
                    tCmd.CommandText = string.Format("update [CategoryTable] set [Name]={0},[ParentId]='{1}',[Limit]='{2}',[Version]={3},[Description]={4},[IMG]={5} where [GUID]='{6}'",
                        "@name",
                        category.ParentId.ToString(),
                        tLimit,
                        "@version",
                        "@description",
                        "@img",
                        category.Guid.ToString()
                        );

                    tCmd.Parameters.AddWithValue("@name", category.Name ?? string.Empty);
                    // A null Version or Description is stored as an empty string.
                    tCmd.Parameters.AddWithValue("@version", (object)category.Version ?? string.Empty);
                    tCmd.Parameters.AddWithValue("@description", (object)category.Description ?? string.Empty);

                    SqlParameter param = new SqlParameter("@img", SqlDbType.VarBinary) { Value = DBNull.Value };

                    byte[] imgArr = null;

                    if (category.Image != null)
                    {
                        MemoryStream ms = new MemoryStream();
                        category.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                        imgArr = ms.ToArray();
                        param.Value = imgArr;
                    }

                    tCmd.Parameters.Add(param);

                    int tVal = tCmd.ExecuteNonQuery();

                    // An UPDATE reports its affected-row count. A GUID that matches no row
                    // therefore yields 0, which is not -1, and the method still returns true.
                    if(tVal != -1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("更新分类出错！\n" + ex.Message);
            }
        }
        /// <summary>
        /// 索引器,返回Guid对应的分类信息
        /// </summary>
        /// <param name="id">分类的guid</param>
        /// <returns>分类对象</returns>
        public DbCategory this[Guid id]
        {
            get 
            {
                // Columns are read by position: 0 Limit, 1 Name, 2 ParentId, 3 GUID, 4 IMG.
                // Description and Version are read by name. The name indexer uses the same order,
                // while this[Parent] and GetAll put Name before Limit, so any change to a select
                // list must be matched in its index reads.
                DataTable tbClassify = this.mDatabase.ExecQuery(string.Format("select [Limit],[Name],[ParentId],[GUID],[IMG],[Description],[Version] from [CategoryTable] where [GUID]='{0}'", id.ToString()));

                if(tbClassify != null && tbClassify.Rows.Count>0)
                {
                    // Name is trimmed to drop padding. A NULL ParentId turns into an empty string,
                    // and new Guid then throws a FormatException.
                    DbCategory tCategory = new DbCategory(tbClassify.Rows[0][1].ToString().Trim(),new Guid(tbClassify.Rows[0][2].ToString()));

                    // A NULL IMG arrives as DBNull, so the as-cast gives null.
                    byte[] imgArr = tbClassify.Rows[0][4] as byte[];
                    Image image = null;
                    if(imgArr != null)
                    {
                        // GDI+ needs a Bitmap's source stream to stay open for the Bitmap's
                        // lifetime, so the MemoryStream is not disposed here.
                        image = new Bitmap(new MemoryStream(imgArr));
                    }
                    else
                    {
                        // With no stored image, a blank 200×200 bitmap is supplied, so these
                        // lookups never hand back a null Image.
                        image = new Bitmap(200, 200);
                    }
                    tCategory.Image = image;

                    tCategory.SetId(new Guid(tbClassify.Rows[0][3].ToString()));
                    tCategory.Limit = Convert.ToBoolean(tbClassify.Rows[0][0]);
                    tCategory.Description = tbClassify.Rows[0]["Description"].ToString();
                    tCategory.Version = tbClassify.Rows[0]["Version"].ToString();
                    tCategory.SetDatabase(this.mDatabase);

                    return tCategory;
                }
                else
                {
                    // Returns null when no row matches. If several rows shared a GUID, only the
                    // first would be used.
                    return null;
                }
            }
        }
        /// <summary>
        /// 索引器，返回分类名称对应的分类
        /// </summary>
        /// <param name="name">分类的名称</param>
        /// <returns>返回分类对象</returns>
        public DbCategory this[string name]
        {
            get 
            {
                DbCategory category = null;

                // Single quotes are doubled before the name is placed in the text, so a'b is
                // searched as 'a''b'. A null name searches for the empty string. When several rows
                // share a name, only the first returned is used, and with no ORDER BY which one
                // that is is not fixed.
                DataTable tbClassify = this.mDatabase.ExecQuery(string.Format("select [Limit],[Name],[ParentId],[GUID],[IMG],[Description],[Version]  from [CategoryTable] where [Name]='{0}'", (name ?? string.Empty).Replace("'", "''")));

                if (tbClassify != null && tbClassify.Rows.Count > 0)
                {
                    category = new DbCategory(tbClassify.Rows[0][1].ToString().Trim(),new Guid(tbClassify.Rows[0][2].ToString()));

                    byte[] imgArr = tbClassify.Rows[0][4] as byte[];
                    Image image = null;
                    if(imgArr != null)
                    {
                        image = new Bitmap(new MemoryStream(imgArr));
                    }
                    else
                    {
                        image = new Bitmap(200, 200);
                    }
                    category.Image = image;

                    category.SetId(new Guid(tbClassify.Rows[0][3].ToString()));
                    category.Limit = Convert.ToBoolean(tbClassify.Rows[0][0]);
                    category.Description = tbClassify.Rows[0]["Description"].ToString();
                    category.Version = tbClassify.Rows[0]["Version"].ToString();
                    category.SetDatabase(this.mDatabase);
                }

                // Stays null when no row matched.
                return category;
            }
        }
        /// <summary>
        /// 索引器，返回指定父分类下的所有分类的数组
        /// </summary>
        /// <param name="parent">父分类</param>
        /// <returns>数组</returns>
        public List<DbCategory> this[Parent parent]
        {
            get 
            {
                List<DbCategory> tCategories = new List<DbCategory>();

                // Only direct children whose ParentId equals parent.Guid are returned. When there
                // are none the result is an empty list, never null.
                DataTable tbClassify = this.mDatabase.ExecQuery(string.Format("select [Name],[Limit],[ParentId],[GUID],[IMG],[Description],[Version]  from [CategoryTable] where [ParentId]='{0}'",parent.Guid.ToString()));

                if(tbClassify != null && tbClassify.Rows.Count>0)
                {
                    for(int i=0; i<tbClassify.Rows.Count; i++)
                    {
                        DbCategory category = new DbCategory(tbClassify.Rows[i][0].ToString().Trim(),new Guid(tbClassify.Rows[i][2].ToString()));

                        byte[] imgArr = tbClassify.Rows[i][4] as byte[];
                        Image image = null;
                        if(imgArr != null)
                        {
                            image = new Bitmap(new MemoryStream(imgArr));
                        }
                        else
                        {
                            image = new Bitmap(200, 200);
                        }
                        category.Image = image;

                        category.SetId(new Guid(tbClassify.Rows[i][3].ToString()));
                        // Limit is column 1 here because this select list puts Name first.
                        category.Limit = Convert.ToBoolean(tbClassify.Rows[i][1]);
                        category.Description = tbClassify.Rows[i]["Description"].ToString();
                        category.Version = tbClassify.Rows[i]["Version"].ToString();
                        category.SetDatabase(this.mDatabase);
                        tCategories.Add(category);
                    }
                }

                return tCategories;
            }
        }
        /// <summary>
        /// 获得所有分类列表
        /// </summary>
        /// <returns></returns>
        public List<DbCategory> GetAll()
        {
            List<DbCategory> tCategories = new List<DbCategory>();
            // Every row is loaded in one query, image blobs included, and each image is decoded
            // into its own Bitmap.
            DataTable tbClassify = this.mDatabase.ExecQuery("select [Name],[Limit],[ParentId],[GUID],[IMG],[Description],[Version]  from [CategoryTable]");

            if (tbClassify != null && tbClassify.Rows.Count > 0)
            {
                for (int i = 0; i < tbClassify.Rows.Count; i++)
                {
                    DbCategory category = new DbCategory(tbClassify.Rows[i][0].ToString().Trim(), new Guid(tbClassify.Rows[i][2].ToString()));

                    byte[] imgArr = tbClassify.Rows[i][4] as byte[];
                    Image image = null;
                    if(imgArr != null)
                    {
                        image = new Bitmap(new MemoryStream(imgArr));
                    }
                    else
                    {
                        image = new Bitmap(200, 200);
                    }
                    category.Image = image;

                    category.SetId(new Guid(tbClassify.Rows[i][3].ToString()));
                    category.Limit = Convert.ToBoolean(tbClassify.Rows[i][1]);
                    // Only this method trims Description. The indexers keep any padding.
                    category.Description = tbClassify.Rows[i]["Description"].ToString().Trim();
                    category.Version = tbClassify.Rows[i]["Version"].ToString();
                    category.SetDatabase(this.mDatabase);
                    tCategories.Add(category);
                }
            }

            return tCategories;
        }
    }
}

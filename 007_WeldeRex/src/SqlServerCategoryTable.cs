/*
 * Maps component-type categories between DbCategory objects and rows of CategoryTable, using the
 * SQL Server connection held by the shared FamilyLibDatabase. Writes store Limit as 0 or 1 and
 * encode any Image as JPEG bytes for the IMG column. Both Add overloads insert the category row
 * first, then bind the category to the database, and then pass its parameter definitions to
 * CategoryParamTable, so the category row exists before its parameter rows are written. Reads run
 * a select through ExecQuery and rebuild each row into a DbCategory bound to the same database. A
 * blank 200 by 200 bitmap fills in when IMG holds no bytes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;


namespace WeldeRex
{
    /// <summary>
    /// 类型分类库表
    /// </summary>
    public class SqlServerCategoryTable : ICategoryTable
    {
        /// <summary>
        /// Every write casts this database's Connection to SqlConnection, and reads and deletes go
        /// through its ExecQuery and ExecuteCommand. It also supplies the CategoryParamTable that
        /// the Add overloads call.
        /// </summary>
        private FamilyLibDatabase mDatabase;

        public SqlServerCategoryTable(FamilyLibDatabase db)
        {
            // No null check is made, so a null db fails only on the first member that touches it.
            this.mDatabase = db;
        }

        #region ICategoryTable 接口实现
        /// <summary>
        /// 在数据库中添加构件类型分类
        /// </summary>
        /// <param name="category">所要添加的构件类型分类</param>
        /// <param name="cpdl">类型参数定义列表</param>
        public bool Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            // Stays null when the category has no picture; the parameter below then turns it into
            // DBNull, so IMG is stored as NULL.
            byte[] Image_Binary = null;
            if (category.Image != null)
            {
                System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                // JPEG re-encoding is lossy, so an image read back later may differ slightly from
                // the one saved, whatever its original format.
                category.Image.Save(mStream, ImageFormat.Jpeg);
                Image_Binary = mStream.ToArray();
            }
            try
            {
                // The cast requires the database's connection to be an open SqlConnection. The
                // insert runs outside any transaction.
                System.Data.SqlClient.SqlConnection coon = (System.Data.SqlClient.SqlConnection)this.mDatabase.Connection;
                using (System.Data.SqlClient.SqlCommand com = coon.CreateCommand())
                {
                    // Limit true becomes 1 and false becomes 0, and the number is written as the
                    // quoted literal '1' or '0'.
                    int limit = 0;
                    if (category.Limit)
                    {
                        limit = 1;
                    }
                    else
                    {
                        limit = 0;
                    }
                    // Only name, key name and image go through command parameters; ParentId, limit
                    // and Guid are formatted straight into the text as quoted literals. For
                    // example, Limit true gives values (@name,'<parent guid>','1','<category
                    // guid>',@keyName,@img).
                    com.CommandText = string.Format("insert into [CategoryTable] ([CategoryName],[ParentId],[Limit],[GUID],[KeyName],[IMG]) values ({0},'{1}','{2}','{3}',{4},{5})"
                        , "@name", category.ParentId.ToString(), limit, category.Guid.ToString(), "@keyName", "@img");
                    // A null Name or KeyName is stored as an empty string rather than NULL.
                    com.Parameters.AddWithValue("@name", category.Name ?? string.Empty);
                    com.Parameters.AddWithValue("@keyName", category.KeyName ?? string.Empty);

                    System.Data.SqlClient.SqlParameter par = new System.Data.SqlClient.SqlParameter("@img", System.Data.SqlDbType.VarBinary);
                    par.Value = (object)Image_Binary ?? DBNull.Value;
                    com.Parameters.Add(par);
                    // Any exception from here on, including from CategoryParamTable.Add, reaches
                    // the caller as a plain Exception whose message is the prefix plus the inner
                    // message.
                    com.ExecuteNonQuery();
                    // The category is bound only after the insert succeeds, so a failed insert
                    // leaves the object unattached.
                    category.SetDatabase(this.mDatabase);

                    // The parameter rows are written in a separate step. If this step throws, the
                    // category row inserted above stays, because no transaction spans both steps.
                    this.mDatabase.CategoryParamTable.Add(category, cpdl);
                    // Success always returns true; failure surfaces only as an exception, never as
                    // false.
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("添加分类出错！\n" + ex.Message);
            }
        }


        /// <summary>
        /// 在数据库中添加构件类型分类
        /// </summary>
        /// <param name="category">所要添加的构件类型分类</param>
        public bool Add(Parent parent, DbCategory category)
        {
            try
            {
                System.Data.SqlClient.SqlConnection coon = (System.Data.SqlClient.SqlConnection)this.mDatabase.Connection;
                using (System.Data.SqlClient.SqlCommand com = coon.CreateCommand())
                {
                    int limit = 0;
                    if (category.Limit)
                    {
                        limit = 1;
                    }
                    else
                    {
                        limit = 0;
                    }
                    // Same insert as the other overload, but ParentId is taken from parent.Guid,
                    // and category.ParentId is not used for the row.
                    com.CommandText = string.Format("insert into [CategoryTable] ([CategoryName],[ParentId],[Limit],[GUID],[KeyName],[IMG]) values ({0},'{1}','{2}','{3}',{4},{5})"
                        , "@name", parent.Guid.ToString(), limit, category.Guid.ToString(), "@keyName", "@img");
                    com.Parameters.AddWithValue("@name", category.Name ?? string.Empty);
                    com.Parameters.AddWithValue("@keyName", category.KeyName ?? string.Empty);

                    // The parameter starts as DBNull, so a category without an image stores NULL.
                    System.Data.SqlClient.SqlParameter par = new System.Data.SqlClient.SqlParameter("@img", System.Data.SqlDbType.VarBinary);
                    par.Value = DBNull.Value;
                    byte[] bytes = null;
                    if (category.Image != null)
                    {
                        System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                        category.Image.Save(mStream, ImageFormat.Jpeg);
                        bytes = mStream.ToArray();
                        par.Value = bytes;
                    }
                    com.Parameters.Add(par);
                    com.ExecuteNonQuery();
                    // Syncs the object's ParentId with the stored row. The other Add overload
                    // leaves ParentId as the caller set it.
                    category.SetParentId(parent.Guid);
                    category.SetDatabase(this.mDatabase);
                    // Takes the definitions from the category's own ParamDefinitionList instead of
                    // a separately passed list.
                    this.mDatabase.CategoryParamTable.Add(category, category.ParamDefinitionList);
                    return true;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("添加分类出错！\n" + ex.Message);
            }
        }


        /// <summary>
        /// 在数据库中移除构件类型分类
        /// </summary>
        /// <param name="category">所要移除构件类型分类</param>
        public bool Remove(DbCategory category)
        {
            // A row is deleted only when both GUID and ParentId match, so a category whose
            // in-memory ParentId differs from the stored one is not removed. The return value is
            // whatever ExecuteCommand reports.
            if (this.mDatabase.ExecuteCommand(string.Format("delete  from CategoryTable where [GUID]='{0}' and [ParentId]='{1}'", category.Guid.ToString(), category.ParentId)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 在数据库中更新构件类型分类
        /// </summary>
        /// <param name="category">所要更新构件类型分类</param>
        public bool Update(DbCategory category)
        {
            try
            {
                int limit = 0;
                if (category.Limit)
                {
                    limit = 1;
                }
                else
                {
                    limit = 0;
                }
                System.Data.SqlClient.SqlConnection coon = (System.Data.SqlClient.SqlConnection)this.mDatabase.Connection;
                using (System.Data.SqlClient.SqlCommand com = coon.CreateCommand())
                {
                    // Rewrites every column except GUID, matching on GUID alone. Version and
                    // Description, which neither Add writes, are set here.
                    com.CommandText = string.Format("update [CategoryTable] set [CategoryName]={0},[ParentId]='{1}',[Limit]='{2}',[Version]={3},[Description]={4},[IMG]={5},[KeyName]={6} where [GUID]='{7}'", "@name", category.ParentId.ToString(), limit, "@version", "@description", "@img", "@keyName", category.Guid.ToString());
                    com.Parameters.AddWithValue("@name", category.Name ?? string.Empty);
                    // Version is cast to object before ?? so that a null Version becomes an empty
                    // string.
                    com.Parameters.AddWithValue("@version", (object)category.Version ?? string.Empty);
                    com.Parameters.AddWithValue("@description", category.Description ?? string.Empty);
                    com.Parameters.AddWithValue("@keyName", category.KeyName ?? string.Empty);
                    System.Data.SqlClient.SqlParameter par = new System.Data.SqlClient.SqlParameter("@img", System.Data.SqlDbType.VarBinary);
                    par.Value = DBNull.Value;
                    byte[] bytes = null;
                    // With no picture, par.Value stays DBNull and the IMG column is set to NULL,
                    // as in the parent-based Add.
                    if (category.Image != null)
                    {
                        System.IO.MemoryStream mStream = new System.IO.MemoryStream();
                        category.Image.Save(mStream, ImageFormat.Jpeg);
                        bytes = mStream.ToArray();
                        par.Value = bytes;
                    }
                    com.Parameters.Add(par);
                    // ExecuteNonQuery returns the affected row count, so an update that matches no
                    // GUID gives 0 and still returns true; false comes only from a count of -1.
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
            catch (Exception ex)
            {

                throw new Exception("更新分类出错！\n" + ex.Message);
            }

        }

        /// <summary>
        /// 根据类型id 获取构件类型分类
        /// </summary>
        /// <param name="id">所要查找构件类型分类的id</param>
        public DbCategory this[Guid id]
        {
            get
            {
                // Positions 0 Limit, 1 CategoryName, 2 ParentId, 3 GUID and 4 IMG are read by
                // index below, so this column order must stay as it is; the remaining columns are
                // read by name.
                DataTable dt = mDatabase.ExecQuery(string.Format("select [Limit],[CategoryName],[ParentId],[GUID],[IMG],[Description],[Version],[KeyName] from [CategoryTable] where [GUID]='{0}'", id.ToString()));
                if (dt != null && dt.Rows.Count > 0)
                {
                    // ParentId must hold a parseable GUID string. A NULL converts to an empty
                    // string, and new Guid then throws FormatException.
                    DbCategory category = new DbCategory(dt.Rows[0][1].ToString().Trim(), new Guid(dt.Rows[0][2].ToString()));
                    // A NULL IMG arrives as DBNull, so the as-cast yields null and the placeholder
                    // branch is taken.
                    byte[] byts = dt.Rows[0][4] as byte[];
                    Image img = null;
                    if (byts != null)
                    {
                        // The Bitmap is built over the MemoryStream, which GDI+ needs to stay
                        // alive for the bitmap's lifetime, so the stream is not disposed here.
                        img = new Bitmap(new System.IO.MemoryStream(byts));
                    }
                    else
                    {
                        // With this placeholder, every category these readers return has a
                        // non-null Image, even when none was stored.
                        img = new Bitmap(200, 200);
                    }
                    category.Image = img;
                    category.SetId(new Guid(dt.Rows[0][3].ToString()));
                    // The stored 1 or 0 written by Add and Update converts back to true or false.
                    category.Limit = System.Convert.ToBoolean(dt.Rows[0][0]);
                    category.Description = dt.Rows[0]["Description"].ToString();
                    category.Version = dt.Rows[0]["Version"].ToString();
                    category.SetDatabase(mDatabase);
                    category.KeyName = dt.Rows[0]["KeyName"].ToString();
                    return category;
                }
                // Returns null when no row has this GUID; with several matches only the first row
                // is used.
                return null;
            }
        }


        /// <summary>
        /// 根据类型名字获取构件类型分类
        /// </summary>
        /// <param name="name">所要查找构件类型分类的名字</param>
        public DbCategory this[string name]
        {
            get
            {
                DbCategory category = null;
                // Single quotes are doubled so the name stays inside the SQL literal; for example,
                // a'b becomes a''b. A null name formats as an empty literal.
                DataTable dt = mDatabase.ExecQuery(string.Format("select [Limit],[CategoryName],[ParentId],[GUID],[IMG],[Description],[Version],[KeyName]  from [CategoryTable] where [CategoryName]='{0}'", name == null ? null : name.Replace("'", "''")));
                if (dt != null && dt.Rows.Count > 0)
                {
                    // CategoryName is not a key, so when several rows share a name only the first
                    // returned row is used, and the query sets no order.
                    category = new DbCategory(dt.Rows[0][1].ToString().Trim(), new Guid(dt.Rows[0][2].ToString()));
                    byte[] byts = dt.Rows[0][4] as byte[];
                    Image img = null;
                    if (byts != null)
                    {
                        img = new Bitmap(new System.IO.MemoryStream(byts));
                    }
                    else
                    {
                        img = new Bitmap(200, 200);
                    }
                    category.Image = img;
                    category.SetId(new Guid(dt.Rows[0][3].ToString()));
                    category.Limit = System.Convert.ToBoolean(dt.Rows[0][0]);
                    category.Description = dt.Rows[0]["Description"].ToString();
                    category.Version = dt.Rows[0]["Version"].ToString();
                    category.KeyName = dt.Rows[0]["KeyName"].ToString();
                    category.SetDatabase(mDatabase);
                }
                // Stays null when no row has this name.
                return category;
            }
        }

        /// <summary>
        /// 根据类型名字获取构件类型分类
        /// </summary>
        /// <param name="name">所要查找构件类型分类的名字</param>
        /// <param name="parentIsRoot">指名该分类的父节点是否是根节点
        /// </param>
        public DbCategory this[string name, bool parentIsRoot]
        {
            get
            {
                DbCategory category = null;
                // Same query and row mapping as the name-only indexer.
                DataTable dt = mDatabase.ExecQuery(string.Format("select [Limit],[CategoryName],[ParentId],[GUID],[IMG],[Description],[Version],[KeyName]  from [CategoryTable] where [CategoryName]='{0}'", name == null ? null : name.Replace("'", "''")));
                if (dt != null && dt.Rows.Count > 0)
                {
                    category = new DbCategory(dt.Rows[0][1].ToString().Trim(), new Guid(dt.Rows[0][2].ToString()));
                    byte[] byts = dt.Rows[0][4] as byte[];
                    Image img = null;
                    if (byts != null)
                    {
                        img = new Bitmap(new System.IO.MemoryStream(byts));
                    }
                    else
                    {
                        img = new Bitmap(200, 200);
                    }
                    category.Image = img;
                    category.SetId(new Guid(dt.Rows[0][3].ToString()));
                    category.Limit = System.Convert.ToBoolean(dt.Rows[0][0]);
                    category.Description = dt.Rows[0]["Description"].ToString();
                    category.Version = dt.Rows[0]["Version"].ToString();
                    category.KeyName = dt.Rows[0]["KeyName"].ToString();
                    category.SetDatabase(mDatabase);
                }
                return category;
            }
        }


        /// <summary>
        /// 根据父节点 获取构件类型分类
        /// </summary>
        /// <param name="parent">所要查找构件类型分类的父节点</param>
        public List<DbCategory> this[Parent parent]
        {
            get
            {
                List<DbCategory> category = new List<DbCategory>();
                // Here CategoryName comes first and Limit second, swapping positions 0 and 1
                // relative to the single-category readers. Keep the index reads below in step with
                // this column list.
                DataTable dt = mDatabase.ExecQuery(string.Format("select [CategoryName],[Limit],[ParentId],[GUID],[IMG],[Description],[Version],[KeyName]  from [CategoryTable] where [ParentId]='{0}'", parent.Guid.ToString()));
                if (dt != null && dt.Rows.Count > 0)
                {
                    // When the parent has no children the loop is skipped, and an empty list is
                    // returned rather than null.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        DbCategory cate = new DbCategory(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][2].ToString()));
                        byte[] byts = dt.Rows[i][4] as byte[];
                        Image img = null;
                        if (byts != null)
                        {
                            img = new Bitmap(new System.IO.MemoryStream(byts));
                        }
                        else
                        {
                            img = new Bitmap(200, 200);
                        }
                        cate.Image = img;
                        cate.SetId(new Guid(dt.Rows[i][3].ToString()));
                        cate.Limit = System.Convert.ToBoolean(dt.Rows[i][1]);
                        cate.Description = dt.Rows[i]["Description"].ToString();
                        cate.Version = dt.Rows[i]["Version"].ToString();
                        cate.KeyName = dt.Rows[i]["KeyName"].ToString();
                        cate.SetDatabase(mDatabase);
                        category.Add(cate);

                    }
                }
                return category;
            }
        }
        #endregion



        /// <summary>
        /// 获取所有的构件类型分类
        /// </summary>
        public List<DbCategory> GetAll()
        {
            List<DbCategory> category = new List<DbCategory>();
            // Uses the same column order as the parent query, so CategoryName is at 0 and Limit at
            // 1.
            DataTable dt = mDatabase.ExecQuery("select [CategoryName],[Limit],[ParentId],[GUID],[IMG],[Description],[Version],[KeyName]  from [CategoryTable]");
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DbCategory cate = new DbCategory(dt.Rows[i][0].ToString().Trim(), new Guid(dt.Rows[i][2].ToString()));
                    byte[] byts = dt.Rows[i][4] as byte[];
                    Image img = null;
                    if (byts != null)
                    {
                        img = new Bitmap(new System.IO.MemoryStream(byts));
                    }
                    else
                    {
                        img = new Bitmap(200, 200);
                    }
                    cate.Image = img;
                    cate.SetId(new Guid(dt.Rows[i][3].ToString()));
                    cate.Limit = System.Convert.ToBoolean(dt.Rows[i][1]);
                    // Unlike the indexers, GetAll trims Description and KeyName, so it can return
                    // shorter strings than the indexers do for the same row.
                    cate.Description = dt.Rows[i]["Description"].ToString().Trim();
                    cate.Version = dt.Rows[i]["Version"].ToString();
                    cate.KeyName = dt.Rows[i]["KeyName"].ToString().Trim();
                    cate.SetDatabase(mDatabase);
                    category.Add(cate);

                }
            }
            return category;
        }
    }
}

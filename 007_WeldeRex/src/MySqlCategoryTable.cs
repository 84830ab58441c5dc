/*
 * Maps DbCategory objects to rows of CategoryTable in MySQL. Categories can be inserted, updated
 * and deleted, and read by GUID, by name or by parent. Every method opens the database's
 * connection if it is closed and closes it once its statement has run. Results are read from the
 * returned DataTable after the close. Images are written as JPEG blobs, and a row with no image is
 * read back as a blank 200×200 bitmap. Both Add overloads then call CategoryParamTable.Add to
 * store the category's parameter definitions once the category row exists.
 */
namespace WeldeRex
{
    using MySql.Data.MySqlClient;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    public class MySqlCategoryTable : ICategoryTable
    {
        private FamilyLibDatabase mDatabase;

        public MySqlCategoryTable(FamilyLibDatabase db)
        {
            this.mDatabase = db;
        }

        /// <summary>
        /// Inserts the category under the parent already held in category.ParentId, then stores
        /// cpdl as its parameter definitions. It returns true on success. Any failure is rethrown
        /// inside a new Exception that carries the original message, so this method never returns
        /// false.
        /// </summary>
        public bool Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            // The image is encoded before the connection opens. Without an image the blob
            // parameter stays null and IMG is written as NULL.
            byte[] buffer = null;
            if (category.Image != null)
            {
                MemoryStream stream = new MemoryStream();
                category.Image.Save(stream, ImageFormat.Jpeg);
                buffer = stream.ToArray();
            }
            try
            {
                MySqlConnection connection = (MySqlConnection) this.mDatabase.Connection;
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                using (MySqlCommand command = connection.CreateCommand())
                {
                    int num = 0;
                    if (category.Limit)
                    {
                        num = 1;
                    }
                    else
                    {
                        num = 0;
                    }
                    // Only the name and key name go through command parameters. The parent GUID,
                    // the category GUID and the 1/0 Limit flag are formatted straight into the
                    // SQL. The ?name, ?key and ?img placeholders are themselves inserted through
                    // string.Format as the {0}, {4} and {5} values.
                    command.CommandText = string.Format("insert into CategoryTable (CategoryName,ParentId,`Limit`,GUID,KeyName,IMG) values ({0},'{1}','{2}','{3}',{4},{5})", new object[] { "?name", category.ParentId.ToString(), num, category.Guid.ToString(), "?key", "?img" });
                    command.Parameters.AddWithValue("?name", category.Name ?? string.Empty);
                    command.Parameters.AddWithValue("?key", category.KeyName ?? string.Empty);
                    MySqlParameter item = new MySqlParameter("?img", MySqlDbType.Blob) {
                        Value = buffer
                    };
                    command.Parameters.Add(item);
                    command.ExecuteNonQuery();
                    // The connection is closed before the parameter rows are added, because
                    // CategoryParamTable.Add opens the connection again when it finds it closed.
                    if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                    {
                        this.mDatabase.Connection.Close();
                    }
                    // The category is bound to this database only after its row has been inserted,
                    // and before its parameters are stored.
                    category.SetDatabase(this.mDatabase);
                    this.mDatabase.CategoryParamTable.Add(category, cpdl);
                    return true;
                }
            }
            catch (Exception exception)
            {
                // If the failure left the connection open, it is closed here so the next call
                // finds it closed.
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                throw new Exception("添加分类出错！\n" + exception.Message);
            }
        }

        /// <summary>
        /// Runs the same insert as the other Add with two differences: the parent GUID comes from
        /// parent instead of category.ParentId, and the definitions come from
        /// category.ParamDefinitionList. It returns true or throws a wrapped exception.
        /// </summary>
        public bool Add(Parent parent, DbCategory category)
        {
            try
            {
                MySqlConnection connection = (MySqlConnection) this.mDatabase.Connection;
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                using (MySqlCommand command = connection.CreateCommand())
                {
                    int num = 0;
                    if (category.Limit)
                    {
                        num = 1;
                    }
                    else
                    {
                        num = 0;
                    }
                    command.CommandText = string.Format("insert into CategoryTable (CategoryName,ParentId,`Limit`,GUID,KeyName,IMG) values ({0},'{1}','{2}','{3}',{4},{5})", new object[] { "?name", parent.Guid.ToString(), num, category.Guid.ToString(), "?key", "?img" });
                    command.Parameters.AddWithValue("?name", category.Name ?? string.Empty);
                    command.Parameters.AddWithValue("?key", category.KeyName ?? string.Empty);
                    // The blob value is assigned only when the category has an image. Otherwise
                    // the parameter has no value and IMG is stored as NULL.
                    MySqlParameter item = new MySqlParameter("?img", MySqlDbType.Blob);
                    byte[] array = null;
                    if (category.Image != null)
                    {
                        MemoryStream stream = new MemoryStream();
                        category.Image.Save(stream, ImageFormat.Jpeg);
                        array = stream.ToArray();
                        item.Value = array;
                    }
                    command.Parameters.Add(item);
                    command.ExecuteNonQuery();
                    if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                    {
                        this.mDatabase.Connection.Close();
                    }
                    // After the insert, the in-memory ParentId is set to parent.Guid so the object
                    // matches the stored row.
                    category.SetParentId(parent.Guid);
                    category.SetDatabase(this.mDatabase);
                    this.mDatabase.CategoryParamTable.Add(category, category.ParamDefinitionList);
                    return true;
                }
            }
            catch (Exception exception)
            {
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                throw new Exception("添加分类出错！\n" + exception.Message);
            }
        }

        /// <summary>
        /// Deletes only the row whose GUID and ParentId both match the category's current values.
        /// It returns what ExecuteCommand reports and closes the connection on either branch.
        /// Parameter rows in CategoryParamTable are not touched.
        /// </summary>
        public bool Remove(DbCategory category)
        {
            if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            if (this.mDatabase.ExecuteCommand(string.Format("delete  from CategoryTable where GUID='{0}' and ParentId='{1}'", category.Guid.ToString(), category.ParentId)))
            {
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                return true;
            }
            if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
            return false;
        }

        /// <summary>
        /// Rewrites the name, parent, Limit, version, description, image and key name of the row
        /// with this GUID.
        /// </summary>
        public bool Update(DbCategory category)
        {
            bool flag;
            try
            {
                int num = 0;
                if (category.Limit)
                {
                    num = 1;
                }
                else
                {
                    num = 0;
                }
                MySqlConnection connection = (MySqlConnection) this.mDatabase.Connection;
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                using (MySqlCommand command = connection.CreateCommand())
                {
                    // As in Add, the GUIDs and the Limit flag are formatted into the SQL while
                    // text fields and the image go through parameters. A category without an image
                    // sets IMG to NULL.
                    command.CommandText = string.Format("update CategoryTable set CategoryName={0},ParentId='{1}',`Limit`='{2}',Version={3},Description={4},IMG={5},KeyName={6} where GUID='{7}'", new object[] { "?name", category.ParentId.ToString(), num, "?version", "?desc", "?img", "?key", category.Guid.ToString() });
                    command.Parameters.AddWithValue("?name", category.Name ?? string.Empty);
                    command.Parameters.AddWithValue("?version", category.Version ?? string.Empty);
                    command.Parameters.AddWithValue("?desc", category.Description ?? string.Empty);
                    command.Parameters.AddWithValue("?key", category.KeyName ?? string.Empty);
                    MySqlParameter item = new MySqlParameter("?img", MySqlDbType.Blob);
                    byte[] array = null;
                    if (category.Image != null)
                    {
                        MemoryStream stream = new MemoryStream();
                        category.Image.Save(stream, ImageFormat.Jpeg);
                        array = stream.ToArray();
                        item.Value = array;
                    }
                    command.Parameters.Add(item);
                    // ExecuteNonQuery returns the number of affected rows. Any value other than -1
                    // counts as success, so an update that matches no row (0 affected) still
                    // returns true.
                    if (command.ExecuteNonQuery() != -1)
                    {
                        if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                        {
                            this.mDatabase.Connection.Close();
                        }
                        flag = true;
                    }
                    else
                    {
                        if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                        {
                            this.mDatabase.Connection.Close();
                        }
                        flag = false;
                    }
                }
            }
            catch (Exception exception)
            {
                string str = exception.Message;
                // MySQL reports a unique-key clash with a message containing "Duplicate entry".
                // That case is replaced with a fixed duplicate-name text before wrapping; any
                // other message is passed on unchanged.
                if (exception.Message.Contains("Duplicate entry"))
                {
                    str = "分类名重复！";
                }
                // The connection is closed here without first checking its state.
                this.mDatabase.Connection.Close();
                throw new Exception("更新分类出错！" + str);
            }
            return flag;
        }

        /// <summary>
        /// Looks up a category by GUID and returns null when no row matches. The columns are Limit,
        /// CategoryName, ParentId, GUID, IMG, so index 0 is Limit and index 1 is the name. The
        /// parent and GetAll queries use the opposite order.
        /// </summary>
        public DbCategory this[Guid id]
        {
            get
            {
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                DataTable table = this.mDatabase.ExecQuery(string.Format("select `Limit`,CategoryName,ParentId,GUID,IMG,Description,Version,KeyName from CategoryTable where GUID='{0}'", id.ToString()));
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                DbSubject subject = this.mDatabase.SubjectTable.AllSubject()[0];
                if ((table != null) && (table.Rows.Count > 0))
                {
                    // The constructor takes the name and the parent GUID. ParentId must parse as a
                    // GUID, otherwise this line throws FormatException.
                    DbCategory category = new DbCategory(table.Rows[0][1].ToString().Trim(), new Guid(table.Rows[0][2].ToString()));
                    // A NULL IMG column comes back as DBNull, so the cast yields null and a blank
                    // 200×200 bitmap is used instead.
                    byte[] buffer = table.Rows[0][4] as byte[];
                    Image img = null;
                    if (buffer != null)
                    {
                        img = new Bitmap(new MemoryStream(buffer));
                    }
                    else
                    {
                        img = new Bitmap(200, 200);
                    }
                    category.Image = img;
                    // The stored GUID replaces whatever id the constructor gave the category.
                    category.SetId(new Guid(table.Rows[0][3].ToString()));
                    // In this query the Limit value sits in column 0.
                    category.Limit = Convert.ToBoolean(table.Rows[0][0]);
                    category.Description = table.Rows[0]["Description"].ToString();
                    category.Version = table.Rows[0]["Version"].ToString();
                    category.SetDatabase(this.mDatabase);
                    category.KeyName = table.Rows[0]["KeyName"].ToString();
                    return category;
                }
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Looks up a category by name, escaping the name into the SQL. If several categories share
        /// the name, only the first row returned is used. Returns null when no row matches.
        /// </summary>
        public DbCategory this[string name]
        {
            get
            {
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                DbCategory category = null;
                DataTable table = this.mDatabase.ExecQuery(string.Format("select `Limit`,CategoryName,ParentId,GUID,IMG,Description,Version,KeyName  from CategoryTable where CategoryName='{0}'", MySqlHelper.EscapeString(name ?? string.Empty)));
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                if ((table != null) && (table.Rows.Count > 0))
                {
                    category = new DbCategory(table.Rows[0][1].ToString().Trim(), new Guid(table.Rows[0][2].ToString()));
                    byte[] buffer = table.Rows[0][4] as byte[];
                    Image img = null;
                    if (buffer != null)
                    {
                        img = new Bitmap(new MemoryStream(buffer));
                    }
                    else
                    {
                        img = new Bitmap(200, 200);
                    }
                    category.Image = img;
                    category.SetId(new Guid(table.Rows[0][3].ToString()));
                    category.Limit = Convert.ToBoolean(table.Rows[0][0]);
                    category.Description = table.Rows[0]["Description"].ToString();
                    category.Version = table.Rows[0]["Version"].ToString();
                    category.KeyName = table.Rows[0]["KeyName"].ToString();
                    category.SetDatabase(this.mDatabase);
                }
                return category;
            }
        }

        /// <summary>
        /// Looks up a category by name like the one-argument indexer, but walks every matching row.
        /// When parentIsRoot is true, it skips rows whose ParentId is not the GUID of the first
        /// subject in SubjectTable. Each accepted row overwrites category, so the last accepted row
        /// wins, and null is returned when none is accepted.
        /// </summary>
        public DbCategory this[string name, bool parentIsRoot]
        {
            get
            {
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                DbCategory category = null;
                DataTable table = this.mDatabase.ExecQuery(string.Format("select `Limit`,CategoryName,ParentId,GUID,IMG,Description,Version,KeyName  from CategoryTable where CategoryName='{0}'", MySqlHelper.EscapeString(name ?? string.Empty)));
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                // Indexing [0] needs at least one subject; with none, this throws before any row
                // is examined.
                DbSubject subject = this.mDatabase.SubjectTable.AllSubject()[0];
                if ((table != null) && (table.Rows.Count > 0))
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        // Example: two rows named Pipe, one whose ParentId equals the first
                        // subject's GUID and one under another category. With parentIsRoot true
                        // only the first is built. With false both are built, and the one the
                        // query returned later is the one kept.
                        if (parentIsRoot && (table.Rows[i][2].ToString() != subject.Guid.ToString()))
                        {
                            continue;
                        }
                        // Rows are built the same way as in the other readers, using the loop
                        // index i instead of row 0.
                        category = new DbCategory(table.Rows[i][1].ToString().Trim(), new Guid(table.Rows[i][2].ToString()));
                        byte[] buffer = table.Rows[i][4] as byte[];
                        Image img = null;
                        if (buffer != null)
                        {
                            img = new Bitmap(new MemoryStream(buffer));
                        }
                        else
                        {
                            img = new Bitmap(200, 200);
                        }
                        category.Image = img;
                        category.SetId(new Guid(table.Rows[i][3].ToString()));
                        category.Limit = Convert.ToBoolean(table.Rows[i][0]);
                        category.Description = table.Rows[i]["Description"].ToString();
                        category.Version = table.Rows[i]["Version"].ToString();
                        category.KeyName = table.Rows[i]["KeyName"].ToString();
                        category.SetDatabase(this.mDatabase);
                    }
                }
                // Returns the last category built by the loop, or null if none was built.
                return category;
            }
        }

        /// <summary>
        /// Returns the direct children of parent, meaning rows whose ParentId equals parent.Guid.
        /// When there are none the list is empty, not null.
        /// </summary>
        public List<DbCategory> this[Parent parent]
        {
            get
            {
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
                {
                    this.mDatabase.Connection.Open();
                }
                List<DbCategory> list = new List<DbCategory>();
                DataTable table = this.mDatabase.ExecQuery(string.Format("select CategoryName,`Limit`,ParentId,GUID,IMG,Description,Version,KeyName  from CategoryTable where ParentId='{0}'", parent.Guid.ToString()));
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
                {
                    this.mDatabase.Connection.Close();
                }
                if ((table != null) && (table.Rows.Count > 0))
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        // This query selects CategoryName first and Limit second, so the name is
                        // column 0 here.
                        DbCategory item = new DbCategory(table.Rows[i][0].ToString().Trim(), new Guid(table.Rows[i][2].ToString()));
                        byte[] buffer = table.Rows[i][4] as byte[];
                        Image img = null;
                        if (buffer != null)
                        {
                            img = new Bitmap(new MemoryStream(buffer));
                        }
                        else
                        {
                            img = new Bitmap(200, 200);
                        }
                        item.Image = img;
                        item.SetId(new Guid(table.Rows[i][3].ToString()));
                        // Limit is read from column 1 because of that column order.
                        item.Limit = Convert.ToBoolean(table.Rows[i][1]);
                        item.Description = table.Rows[i]["Description"].ToString();
                        item.Version = table.Rows[i]["Version"].ToString();
                        item.KeyName = table.Rows[i]["KeyName"].ToString();
                        item.SetDatabase(this.mDatabase);
                        list.Add(item);
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Reads every category in the table with no filter, using the same column order as the
        /// parent indexer.
        /// </summary>
        public List<DbCategory> GetAll()
        {
            if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed)
            {
                this.mDatabase.Connection.Open();
            }
            List<DbCategory> list = new List<DbCategory>();
            DataTable table = this.mDatabase.ExecQuery("select CategoryName,`Limit`,ParentId,GUID,IMG,Description,Version,KeyName  from CategoryTable");
            if (this.mDatabase.Connection.State == System.Data.ConnectionState.Open)
            {
                this.mDatabase.Connection.Close();
            }
            if ((table != null) && (table.Rows.Count > 0))
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DbCategory item = new DbCategory(table.Rows[i][0].ToString().Trim(), new Guid(table.Rows[i][2].ToString()));
                    byte[] buffer = table.Rows[i][4] as byte[];
                    Image img = null;
                    if (buffer != null)
                    {
                        img = new Bitmap(new MemoryStream(buffer));
                    }
                    else
                    {
                        img = new Bitmap(200, 200);
                    }
                    item.Image = img;
                    item.SetId(new Guid(table.Rows[i][3].ToString()));
                    item.Limit = Convert.ToBoolean(table.Rows[i][1]);
                    // Description and KeyName are trimmed here; the other readers keep them as
                    // stored.
                    item.Description = table.Rows[i]["Description"].ToString().Trim();
                    item.Version = table.Rows[i]["Version"].ToString();
                    item.KeyName = table.Rows[i]["KeyName"].ToString().Trim();
                    item.SetDatabase(this.mDatabase);
                    list.Add(item);
                }
            }
            return list;
        }
    }
}

/*
 * Reads and writes category rows in the MySQL table `CategoryTable` through the connection held by
 * a RelationDatabase. Each method opens that shared connection if it is closed, runs one statement
 * and closes it again, so it ends up closed even if the caller had opened it. Inserts and updates
 * encode the category image as JPEG bytes for the IMG column. The readers rebuild a Bitmap from
 * those bytes, or use a blank 200×200 bitmap when the column holds no bytes. Every DbCategory that
 * is inserted or read is linked back to the database through SetDatabase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using MySql.Data.MySqlClient;

namespace LevelDatabase
{
    /// <summary>
    /// 族库的子目录对象，包含当前目录的名字和子目录列表。
    /// </summary>
    public class MySqlCategoryTable : ICategoryTable
    {
        /// <summary>
        /// Database whose dbCon and query helpers every method here uses; the constructor only
        /// stores the reference, so connection state is shared with all other table objects built
        /// on the same database.
        /// </summary>
        private RelationDatabase mDatabase;

        /// <summary>
        /// 构造函数，建立数据库对象。
        /// </summary>
        /// <param name="db"></param>
        public MySqlCategoryTable(RelationDatabase db)
        {
            this.mDatabase = db;
        }

        /// <summary>
        /// 添加子分类
        /// </summary>
        /// <param name="category">子类</param>
        /// <returns></returns>
        public bool Add(DbCategory category)
        {
            // The JPEG encoding runs before the try block, so an encoding failure reaches the
            // caller as the original exception rather than the wrapped "添加分类出错" one, and the
            // connection is never touched.
            byte[] img = null;
            if (category.Image != null)
            {
                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                category.Image.Save(ms, ImageFormat.Jpeg);
                img = ms.ToArray();
            }

            // The cast relies on the database having been built with a MySqlConnection, as
            // MySqlDatabase's constructor does.
            MySqlConnection sqlCon = mDatabase.dbCon as MySqlConnection;

            try
            {
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                }
                using (MySqlCommand sqlCmd = sqlCon.CreateCommand())
                {
                    // Limit is stored as the integer 1 or 0 and read back with Convert.ToBoolean.
                    int lit = 0;
                    if (category.Limit)
                        lit = 1;
                    else
                        lit = 0;
                    sqlCmd.CommandText = "insert into `CategoryTable` (`Name`,`ParentId`,`Limit`,`GUID`,`IMG`) values (@name,@parentId,@limit,@guid,@img)";
                    // A null name is stored as an empty string, not NULL.
                    sqlCmd.Parameters.AddWithValue("@name", category.Name ?? "");
                    // ParentId and GUID are stored as GUID strings; the lookups below compare them
                    // against quoted GUID strings.
                    sqlCmd.Parameters.AddWithValue("@parentId", category.ParentId.ToString());
                    sqlCmd.Parameters.AddWithValue("@limit", lit);
                    sqlCmd.Parameters.AddWithValue("@guid", category.Guid.ToString());
                    // img is still null here when the category has no image.
                    MySqlParameter para = new MySqlParameter("@img", DbType.Binary);
                    para.Value = img;
                    sqlCmd.Parameters.Add(para);
                    sqlCmd.ExecuteNonQuery();
                    // The category is linked to the database only after the insert has succeeded.
                    category.SetDatabase(mDatabase);
                    if (sqlCon.State == ConnectionState.Open)
                    {
                        sqlCon.Close();
                    }
                    return true;
                }


            }
            catch (Exception ex)
            {
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                // Only the message text of the original exception is kept; any failure, including
                // opening the connection, surfaces as a plain Exception.
                throw new Exception("添加分类出错！\n" + ex.Message);
            }
        }

        /// <summary>
        /// Inserts under an explicit parent: the ParentId column is taken from parent.Guid and not
        /// from category.ParentId, and after the insert the object's ParentId is set to match.
        /// Unlike the overload above, image encoding runs inside the try, so its failures are
        /// wrapped too.
        /// </summary>
        public bool Add(Parent parent, DbCategory category)
        {
            MySqlConnection sqlCon = mDatabase.dbCon as MySqlConnection;

            try
            {
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                }
                using (MySqlCommand sqlCmd = sqlCon.CreateCommand())
                {
                    int lit = 0;
                    if (category.Limit)
                        lit = 1;
                    else
                        lit = 0;
                    sqlCmd.CommandText = "insert into `CategoryTable` (`Name`,`ParentId`,`Limit`,`GUID`,`IMG`) values (?name,?parentId,?limit,?guid,?img)";
                    sqlCmd.Parameters.AddWithValue("?name", category.Name ?? "");
                    sqlCmd.Parameters.AddWithValue("?parentId", parent.Guid.ToString());
                    sqlCmd.Parameters.AddWithValue("?limit", lit);
                    sqlCmd.Parameters.AddWithValue("?guid", category.Guid.ToString());
                    // The parameter's Value is assigned only when there is an image; otherwise it
                    // is added with no value set.
                    MySqlParameter para = new MySqlParameter("?img", MySqlDbType.LongBlob);
                    byte[] img = null;
                    if (category.Image != null)
                    {
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        category.Image.Save(ms, ImageFormat.Jpeg);
                        img = ms.ToArray();
                        para.Value = img;
                    }
                    sqlCmd.Parameters.Add(para);
                    sqlCmd.ExecuteNonQuery();
                    // Keeps the in-memory object consistent with the row that was just written.
                    category.SetParentId(parent.Guid);
                    category.SetDatabase(mDatabase);
                    if (sqlCon.State == ConnectionState.Open)
                    {
                        sqlCon.Close();
                    }
                    return true;
                }


            }
            catch (Exception ex)
            {
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                throw new Exception("添加分类出错！\n" + ex.Message);
            }
        }

        /// <summary>
        /// Deletes only the row whose GUID and ParentId both match the object. If the object's
        /// ParentId differs from the stored one, no row matches and the result is false. There is
        /// no try block here, so exceptions from ExecuteCommand reach the caller directly.
        /// </summary>
        public bool Remove(DbCategory category)
        {
            MySqlConnection sqlCon = mDatabase.dbCon as MySqlConnection;

            if (sqlCon.State == ConnectionState.Closed)
            {
                sqlCon.Open();
            }
            // True only when the affected-row count from ExecuteCommand is above zero.
            if (mDatabase.ExecuteCommand(string.Format("delete  from CategoryTable where GUID='{0}' and ParentId='{1}'", category.Guid.ToString(), category.ParentId)) > 0)
            {
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                return true;
            }
            if (sqlCon.State == ConnectionState.Open)
            {
                sqlCon.Close();
            }
            return false;
        }

        /// <summary>
        /// 更新子目录信息
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        public bool Update(DbCategory category)
        {
            MySqlConnection sqlCon = mDatabase.dbCon as MySqlConnection;

            try
            {
                int lit = 0;
                if (category.Limit)
                    lit = 1;
                else
                    lit = 0;
                if (sqlCon.State == ConnectionState.Closed)
                {
                    sqlCon.Open();
                }
                using (MySqlCommand sqlCmd = sqlCon.CreateCommand())
                {
                    // `Limit` is backquoted because LIMIT is a reserved word in MySQL.
                    sqlCmd.CommandText = "update CategoryTable set Name=?name,ParentId=?parentId,`Limit`=?limit,`Version`=?version,Description=?description,IMG=?img where GUID=?guid";
                    sqlCmd.Parameters.AddWithValue("?name", category.Name ?? "");
                    sqlCmd.Parameters.AddWithValue("?parentId", category.ParentId.ToString());
                    sqlCmd.Parameters.AddWithValue("?limit", lit);
                    sqlCmd.Parameters.AddWithValue("?version", category.Version ?? "");
                    sqlCmd.Parameters.AddWithValue("?description", category.Description ?? "");
                    sqlCmd.Parameters.AddWithValue("?guid", category.Guid.ToString());
                    // The image parameter is added even when there is no image, with its Value
                    // left unassigned.
                    MySqlParameter para = new MySqlParameter("?img", MySqlDbType.LongBlob);
                    byte[] img = null;
                    if (category.Image != null)
                    {
                        System.IO.MemoryStream ms = new System.IO.MemoryStream();
                        category.Image.Save(ms, ImageFormat.Jpeg);
                        img = ms.ToArray();
                        para.Value = img;
                    }
                    sqlCmd.Parameters.Add(para);

                    // The connection is closed on both result branches before returning, and again
                    // in the catch.
                    if (sqlCmd.ExecuteNonQuery() != -1)
                    {
                        if (sqlCon.State == ConnectionState.Open)
                        {
                            sqlCon.Close();
                        }
                        return true;
                    }
                    else
                    {
                        if (sqlCon.State == ConnectionState.Open)
                        {
                            sqlCon.Close();
                        }
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                if (sqlCon.State == ConnectionState.Open)
                {
                    sqlCon.Close();
                }
                throw new Exception("更新分类出错！\n" + ex.Message);
            }
        }


        /// <summary>
        /// 根据类目的编号查找到相应的类目
        /// </summary>
        public DbCategory this[Guid id]
        {
            // The query result is buffered into a DataTable, so the connection can be closed
            // before the rows are read. Columns are read by position (0 Limit, 1 Name, 2 ParentId,
            // 3 GUID, 4 IMG), while Description and Version are read by name. Only the first
            // matching row is used, and null is returned when nothing matches.
            get
            {
                if (this.mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    this.mDatabase.dbCon.Open();
                }
                DataTable table = this.mDatabase.ExecQuery(string.Format("select `Limit`,`Name`,ParentId,GUID,IMG,Description,`Version` from CategoryTable where GUID='{0}'", id.ToString()));

                if (this.mDatabase.dbCon.State == ConnectionState.Open)
                {
                    this.mDatabase.dbCon.Close();
                }
                if (table != null && table.Rows.Count > 0)
                {
                    // The DbCategory constructor gets the trimmed name and the parent GUID; new
                    // Guid throws a FormatException if the stored text is not a GUID.
                    DbCategory category = new DbCategory(table.Rows[0][1].ToString().Trim(), new Guid(table.Rows[0][2].ToString()));
                    // The `as` cast yields null for a DBNull IMG value, which leads to the blank
                    // 200×200 bitmap, so a returned category never has a null Image.
                    byte[] image = table.Rows[0][4] as byte[];
                    Image img = null;
                    if (image != null)
                        img = new Bitmap(new MemoryStream(image));
                    else
                        img = new Bitmap(200, 200);
                    category.Image = img;
                    category.SetId(new Guid(table.Rows[0][3].ToString()));
                    // A stored 0 maps to false and any other number to true.
                    category.Limit = Convert.ToBoolean(table.Rows[0][0]);
                    category.Description = table.Rows[0]["Description"].ToString();
                    category.Version = table.Rows[0]["Version"].ToString();
                    category.SetDatabase(this.mDatabase);
                    return category;
                }
                if (this.mDatabase.dbCon.State == ConnectionState.Open)
                {
                    this.mDatabase.dbCon.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// 根据类目名称查找到相应的类目
        /// </summary>
        /// <param name="name">名字</param>
        /// <returns></returns>            
        public DbCategory this[string name]
        {
            // The name is escaped with MySqlHelper.EscapeString before it goes inside the quoted
            // literal, and a null name searches for "". If several rows share a name, only the
            // first returned row is used. Returns null when nothing matches.
            get
            {
                DbCategory category = null;
                if (this.mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    this.mDatabase.dbCon.Open();
                }
                DataTable table = this.mDatabase.ExecQuery(string.Format("select `Limit`,Name,ParentId,GUID,IMG,Description,`Version`  from CategoryTable where Name='{0}'", MySqlHelper.EscapeString(name ?? "")));

                if (this.mDatabase.dbCon.State == ConnectionState.Open)
                {
                    this.mDatabase.dbCon.Close();
                }
                if (table != null && table.Rows.Count > 0)
                {
                    category = new DbCategory(table.Rows[0][1].ToString().Trim(), new Guid(table.Rows[0][2].ToString()));
                    byte[] image = table.Rows[0][4] as byte[];
                    Image img = null;
                    if (image != null)
                        img = new Bitmap(new MemoryStream(image));
                    else
                        img = new Bitmap(200, 200);
                    category.Image = img;
                    category.SetId(new Guid(table.Rows[0][3].ToString()));
                    category.Limit = Convert.ToBoolean(table.Rows[0][0]);
                    category.Description = table.Rows[0]["Description"].ToString();
                    category.Version = table.Rows[0]["Version"].ToString();
                    category.SetDatabase(this.mDatabase);
                }
                return category;

            }


        }

        /// <summary>
        /// 根据父级类目获得所有子类目
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public List<DbCategory> this[Parent parent]
        {
            get
            {
                List<DbCategory> category = new List<DbCategory>();

                if (this.mDatabase.dbCon.State == ConnectionState.Closed)
                {
                    this.mDatabase.dbCon.Open();
                }
                // This query puts Name at index 0 and `Limit` at index 1, the reverse of the
                // single-row lookups above, so the index reads below differ from theirs.
                DataTable table = this.mDatabase.ExecQuery(string.Format("select Name,`Limit`,ParentId,GUID,IMG,Description,`Version`  from CategoryTable where ParentId='{0}'", parent.Guid.ToString()));

                if (this.mDatabase.dbCon.State == ConnectionState.Open)
                {
                    this.mDatabase.dbCon.Close();
                }
                // Returns an empty list, not null, when the parent has no children.
                if (table != null && table.Rows.Count > 0)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DbCategory cat = new DbCategory(table.Rows[i][0].ToString().Trim(), new Guid(table.Rows[i][2].ToString()));
                        byte[] image = table.Rows[i][4] as byte[];
                        Image img = null;
                        if (image != null)
                            img = new Bitmap(new MemoryStream(image));
                        else
                            img = new Bitmap(200, 200);
                        cat.Image = img;
                        cat.SetId(new Guid(table.Rows[i][3].ToString()));
                        cat.Limit = Convert.ToBoolean(table.Rows[i][1]);
                        cat.Description = table.Rows[i]["Description"].ToString();
                        cat.Version = table.Rows[i]["Version"].ToString();
                        cat.SetDatabase(this.mDatabase);
                        category.Add(cat);
                    }
                }
                return category;
            }
        }




        /// <summary>
        /// Loads every category row, using the same column order as the parent lookup. It is used
        /// to build category trees by matching ParentId values in memory.
        /// </summary>
        public List<DbCategory> GetAll()
        {
            List<DbCategory> category = new List<DbCategory>();

            if (this.mDatabase.dbCon.State == ConnectionState.Closed)
            {
                this.mDatabase.dbCon.Open();
            }
            DataTable table = this.mDatabase.ExecQuery("select Name,`Limit`,ParentId,GUID,IMG,Description,Version  from CategoryTable");

            if (this.mDatabase.dbCon.State == ConnectionState.Open)
            {
                this.mDatabase.dbCon.Close();
            }
            if (table != null && table.Rows.Count > 0)
            {
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    DbCategory cat = new DbCategory(table.Rows[i][0].ToString().Trim(), new Guid(table.Rows[i][2].ToString()));
                    byte[] image = table.Rows[i][4] as byte[];
                    Image img = null;
                    if (image != null)
                        img = new Bitmap(new MemoryStream(image));
                    else
                        img = new Bitmap(200, 200);
                    cat.Image = img;
                    cat.SetId(new Guid(table.Rows[i][3].ToString()));
                    cat.Limit = Convert.ToBoolean(table.Rows[i][1]);
                    // Only here is Description trimmed; the other readers keep it as stored.
                    cat.Description = table.Rows[i]["Description"].ToString().Trim();
                    cat.Version = table.Rows[i]["Version"].ToString();
                    cat.SetDatabase(this.mDatabase);
                    category.Add(cat);
                }
            }
            return category;
        }
    }
}

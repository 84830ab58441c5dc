/*
 * Maps category rows to DbCategory objects and back. Each lookup appends a where clause to the
 * shared Select and binds its value as @p0, and each write binds the category's fields by
 * position. Guids are stored as strings and images as bytes from ToJpeg. Every category that is
 * read or inserted is bound to the database, so its own lookups work.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace LevelDatabase
{
    /// <summary>
    /// The categories of a SQLite library. Images are kept as JPEG; a category read without one
    /// gets a blank 200x200 bitmap.
    /// </summary>
    public class SqliteCategoryTable : ICategoryTable
    {
        private const string Select = "select [Name],[Limit],[ParentId],[GUID],[IMG],[Description],[Version] from [CategoryTable]";
        private SqliteDatabase mDatabase;

        public SqliteCategoryTable(SqliteDatabase db)
        {
            mDatabase = db;
        }

        public bool Add(DbCategory category)
        {
            return Insert(category.ParentId, category);
        }

        /// <summary>
        /// The row is written under the given parent, and only then is the in-memory ParentId
        /// changed to match it.
        /// </summary>
        public bool Add(Parent parent, DbCategory category)
        {
            Insert(parent.Guid, category);
            category.SetParentId(parent.Guid);
            return true;
        }

        private bool Insert(Guid parentId, DbCategory category)
        {
            mDatabase.ExecuteParamCommand("insert into [CategoryTable] ([Name],[ParentId],[Limit],[GUID],[IMG]) values (@p0,@p1,@p2,@p3,@p4)", null,
                category.Name ?? "", parentId.ToString(), category.Limit, category.Guid.ToString(), ToJpeg(category.Image));
            category.SetDatabase(mDatabase);
            return true;
        }

        /// <summary>
        /// Only the row with both the category's Guid and its ParentId goes.
        /// </summary>
        public bool Remove(DbCategory category)
        {
            // A count above zero means a row matched. A category whose ParentId differs from the
            // stored one stays in the table.
            return mDatabase.ExecuteParamCommand("delete from [CategoryTable] where [GUID]=@p0 and [ParentId]=@p1", null,
                category.Guid.ToString(), category.ParentId.ToString()) > 0;
        }

        public bool Update(DbCategory category)
        {
            // The row is found by GUID alone, so this update also moves a category to a new
            // parent.
            mDatabase.ExecuteParamCommand("update [CategoryTable] set [Name]=@p0,[ParentId]=@p1,[Limit]=@p2,[Version]=@p3,[Description]=@p4,[IMG]=@p5 where [GUID]=@p6", null,
                category.Name ?? "", category.ParentId.ToString(), category.Limit, category.Version ?? "", category.Description ?? "",
                ToJpeg(category.Image), category.Guid.ToString());
            return true;
        }

        public List<DbCategory> this[Parent parent]
        {
            get { return Read(" where [ParentId]=@p0", parent.Guid.ToString()); }
        }

        public DbCategory this[Guid id]
        {
            get { return Read(" where [GUID]=@p0", id.ToString()).FirstOrDefault(); }
        }

        public DbCategory this[string name]
        {
            // A null name is searched as an empty one; with several matches, the first returned
            // row wins.
            get { return Read(" where [Name]=@p0", name ?? "").FirstOrDefault(); }
        }

        public List<DbCategory> GetAll()
        {
            return Read("");
        }

        private List<DbCategory> Read(string where, params object[] values)
        {
            List<DbCategory> list = new List<DbCategory>();
            // A failed query gives null from ExecParamQuery, and this code turns that into an
            // empty list.
            DataTable table = mDatabase.ExecParamQuery(Select + where, values);
            if (table == null)
            {
                return list;
            }
            foreach (DataRow row in table.Rows)
            {
                DbCategory category = new DbCategory(row["Name"].ToString().Trim(), new Guid(row["ParentId"].ToString()));
                byte[] image = row["IMG"] as byte[];
                // A DBNull image is not a byte array, so it yields the blank bitmap. The stream is
                // not disposed, because a Bitmap made from a stream needs that stream for its
                // lifetime.
                category.Image = image != null ? new Bitmap(new MemoryStream(image)) : new Bitmap(200, 200);
                category.SetId(new Guid(row["GUID"].ToString()));
                // Convert.ToBoolean accepts the stored value whether it reads back as a number,
                // with nonzero meaning true, or as a bool.
                category.Limit = Convert.ToBoolean(row["Limit"]);
                category.Description = row["Description"].ToString();
                category.Version = row["Version"].ToString();
                category.SetDatabase(mDatabase);
                list.Add(category);
            }
            return list;
        }

        private static byte[] ToJpeg(Image image)
        {
            if (image == null)
            {
                return null;
            }
            MemoryStream ms = new MemoryStream();
            image.Save(ms, ImageFormat.Jpeg);
            return ms.ToArray();
        }
    }
}

/*
 * Maps DbCategory objects to rows of CategoryTable and back, storing the category picture as JPEG
 * bytes. Insert writes the row first. Only then does it tie the object to its parent and this
 * library and pass the definitions to CategoryParamTable, so a failed row insert adds no parameter
 * rows. All lookups go through Read, which rebuilds a category from the columns of each matching
 * row. The single-result indexers return the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace WeldeRex
{
    /// <summary>
    /// The category rows of a SQLite library, the picture kept as a JPEG blob.
    /// </summary>
    public class SqliteCategoryTable : ICategoryTable
    {
        private FamilyLibDatabase mDatabase;

        public SqliteCategoryTable(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        /// <summary>
        /// A null picture gives null bytes. Any other image is re-encoded as JPEG, which can lose
        /// quality.
        /// </summary>
        internal static byte[] ToJpeg(Image img)
        {
            if (img == null)
            {
                return null;
            }
            MemoryStream ms = new MemoryStream();
            img.Save(ms, ImageFormat.Jpeg);
            return ms.ToArray();
        }

        internal static Image FromBytes(object bytes)
        {
            byte[] buffer = bytes as byte[];
            // Anything that is not a byte array, such as DBNull for an empty column, gives null.
            return buffer == null ? null : new Bitmap(new MemoryStream(buffer));
        }

        public bool Add(DbCategory category, List<DbParamDefinition> cpdl)
        {
            // Keeps the parent that the category already names in ParentId.
            return Insert(category.ParentId, category, cpdl);
        }

        public bool Add(Parent parent, DbCategory category)
        {
            // Places the category under the given parent and uses the category's own
            // ParamDefinitionList.
            return Insert(parent.Guid, category, category.ParamDefinitionList);
        }

        private bool Insert(Guid parentId, DbCategory category, List<DbParamDefinition> cpdl)
        {
            try
            {
                // Version and Description are not part of this insert; only Update writes them.
                mDatabase.ExecParamCommand("insert into [CategoryTable] ([CategoryName],[ParentId],[Limit],[GUID],[KeyName],[IMG]) values (@p0,@p1,@p2,@p3,@p4,@p5)", null,
                    category.Name, parentId.ToString(), category.Limit ? 1 : 0, category.Guid.ToString(), category.KeyName ?? "", ToJpeg(category.Image));
            }
            catch (Exception e)
            {
                // The provider's message is kept, but it is wrapped in a plain Exception, so
                // callers cannot catch the provider's exception type.
                throw new Exception("添加分类出错！\n" + e.Message);
            }
            // Runs only after the insert succeeds, so a failed insert leaves the object unchanged.
            category.SetParentId(parentId);
            category.SetDatabase(mDatabase);
            mDatabase.CategoryParamTable.Add(category, cpdl);
            return true;
        }

        public bool Remove(DbCategory category)
        {
            // Matches ParentId as well, so a category whose ParentId was changed in memory but not
            // saved deletes nothing.
            return mDatabase.ExecParamCommand("delete from [CategoryTable] where [GUID]=@p0 and [ParentId]=@p1", null, category.Guid.ToString(), category.ParentId.ToString());
        }

        public bool Update(DbCategory category)
        {
            try
            {
                return mDatabase.ExecParamCommand("update [CategoryTable] set [CategoryName]=@p0,[ParentId]=@p1,[Limit]=@p2,[Version]=@p3,[Description]=@p4,[IMG]=@p5,[KeyName]=@p6 where [GUID]=@p7", null,
                    category.Name, category.ParentId.ToString(), category.Limit ? 1 : 0, category.Version ?? "", category.Description ?? "", ToJpeg(category.Image), category.KeyName ?? "", category.Guid.ToString());
            }
            catch (Exception e)
            {
                // A message containing UNIQUE, as a unique-constraint violation gives, is reported
                // as a duplicate category name.
                throw new Exception("更新分类出错！" + (e.Message.Contains("UNIQUE") ? "分类名重复！" : e.Message));
            }
        }

        public List<DbCategory> this[Parent parent]
        {
            get { return Read("where [ParentId]=@p0", parent.Guid.ToString()); }
        }

        public DbCategory this[Guid id]
        {
            get
            {
                List<DbCategory> list = Read("where [GUID]=@p0", id.ToString());
                return list.Count > 0 ? list[0] : null;
            }
        }

        public DbCategory this[string name]
        {
            get
            {
                // When several categories share the name, the first row the query returns wins.
                List<DbCategory> list = Read("where [CategoryName]=@p0", name);
                return list.Count > 0 ? list[0] : null;
            }
        }

        /// <summary>
        /// With parentIsRoot only a category right under the first subject.
        /// </summary>
        public DbCategory this[string name, bool parentIsRoot]
        {
            get
            {
                if (!parentIsRoot)
                {
                    return this[name];
                }
                // Needs at least one subject row; with none, indexing [0] throws.
                List<DbCategory> list = Read("where [CategoryName]=@p0 and [ParentId]=@p1", name, mDatabase.SubjectTable.AllSubject()[0].Guid.ToString());
                return list.Count > 0 ? list[0] : null;
            }
        }

        public List<DbCategory> GetAll()
        {
            // An empty where clause reads every row.
            return Read("");
        }

        private List<DbCategory> Read(string where, params object[] values)
        {
            List<DbCategory> list = new List<DbCategory>();
            DataTable dt = mDatabase.ExecParamQuery("select * from [CategoryTable] " + where, values);
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                // ParentId and GUID must hold valid Guid text, or the Guid constructor throws.
                // Limit goes through Convert.ToBoolean, so the 0 and 1 written by Insert and
                // Update become false and true.
                DbCategory category = new DbCategory(row["CategoryName"].ToString().Trim(), new Guid(row["ParentId"].ToString()));
                category.SetId(new Guid(row["GUID"].ToString()));
                category.Image = FromBytes(row["IMG"]);
                category.Limit = Convert.ToBoolean(row["Limit"]);
                category.Description = row["Description"].ToString();
                category.Version = row["Version"].ToString();
                category.KeyName = row["KeyName"].ToString();
                // Each category that is read is bound to this library, as Insert does.
                category.SetDatabase(mDatabase);
                list.Add(category);
            }
            return list;
        }
    }
}

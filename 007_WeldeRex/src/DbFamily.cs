using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LevelDatabase;

namespace WeldeRex
{
    /// <summary>
    /// A family of the library with its row's values. Two families are equal when Guid, Name and Date
    /// are: a renamed or newer copy of a family is not the family another library already has.
    /// </summary>
    public class DbFamily
    {
        private Guid mGuid;
        private Guid mParentId;
        private DateTime mDate = DateTime.Now;
        private DateTime mUseDate = DateTime.Now;
        private FamilyLibDatabase mDatabase;

        public string Name { get; set; }
        public Image Image { get; set; }
        public bool Limit { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public string KeyName { get; set; }
        public bool Check { get; set; }
        public int Count { get; set; }
        public ExData ExData { get; } = new ExData();

        /// <summary>
        /// The definitions that TypeTable.Create(family, tr) makes columns of.
        /// </summary>
        public List<DbParamDefinition> ParamDefinitionList { get; set; } = new List<DbParamDefinition>();

        public Guid Guid
        {
            get { return mGuid; }
        }

        public Guid ParentId
        {
            get { return mParentId; }
        }

        public DateTime Date
        {
            get { return mDate; }
        }

        public DateTime UseDate
        {
            get { return mUseDate; }
        }

        public DbFamily(string name, Image image, Guid id)
        {
            Name = name;
            Image = image;
            mGuid = id;
        }

        public void SetParentId(Guid parentId)
        {
            mParentId = parentId;
        }

        public void SetDate(DateTime date)
        {
            mDate = date;
        }

        public void SetUseDate(DateTime date)
        {
            mUseDate = date;
        }

        public void SetDatabase(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        public bool Rename(string name)
        {
            Name = name;
            return mDatabase.FamilyTable.Update(this);
        }

        /// <summary>
        /// The family of this name in the document; when there is none, the library's file is loaded
        /// (the document must be in a transaction).
        /// </summary>
        public Family Load(Document doc)
        {
            Family family = new FilteredElementCollector(doc).OfClass(typeof(Family)).Cast<Family>().FirstOrDefault(f => f.Name == Name);
            if (family == null)
            {
                FileInfo fi = mDatabase.FamilyFileTable[this];
                string file = Path.Combine(Path.GetTempPath(), Name + ".rfa");
                fi.CopyTo(file, true);
                fi.Delete();
                doc.LoadFamily(file, out family);
                File.Delete(file);
            }
            return family;
        }

        public override bool Equals(object obj)
        {
            DbFamily other = obj as DbFamily;
            return other != null && other.mGuid == mGuid && other.Name == Name && other.mDate == mDate;
        }

        public override int GetHashCode()
        {
            return mGuid.GetHashCode();
        }
    }
}

using System;
using System.Drawing;
using System.IO;

namespace LevelDatabase
{
    /// <summary>
    /// An object of the library (a family, a standard room), kept with its file. Two objects are
    /// the same object when their Guids are.
    /// </summary>
    public class DbObject
    {
        private Guid mGuid = Guid.NewGuid();
        private Guid mParentId;
        private DateTime mDate = DateTime.Now;
        private RelationDatabase mDatabase;

        public string Name { get; set; }
        public Image Image { get; set; }
        public bool Limit { get; set; }
        public string Version { get; set; }
        public string Description { get; set; }
        public ExData ExData { get; } = new ExData();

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

        public DbObject()
        {
        }

        public DbObject(string name, Image image, Guid id)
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

        public void SetDatabase(RelationDatabase db)
        {
            mDatabase = db;
        }

        public bool Rename(string name)
        {
            Name = name;
            return mDatabase.ObjectTable.Update(this);
        }

        /// <summary>
        /// The object's file taken out of the library, as Name.exeName.
        /// </summary>
        public FileInfo GetObjectFile(string exeName)
        {
            return mDatabase.ObjectFileTable[this, exeName];
        }

        public override bool Equals(object obj)
        {
            DbObject other = obj as DbObject;
            return other != null && other.mGuid == mGuid;
        }

        public override int GetHashCode()
        {
            return mGuid.GetHashCode();
        }
    }

    /// <summary>
    /// Extra columns of an object: two ids and two tags.
    /// </summary>
    public class ExData
    {
        public int Eid1 { get; set; }
        public int Eid2 { get; set; }
        public string Tag1 { get; set; }
        public string Tag2 { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace LevelDatabase
{
    /// <summary>
    /// What categories and objects hang under, by its Guid: a subject or a category.
    /// </summary>
    public abstract class Parent
    {
        protected string mName = "";
        protected Guid mGuid = Guid.NewGuid();
        protected RelationDatabase mDatabase;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public Guid Guid
        {
            get { return mGuid; }
        }

        public void SetDatabase(RelationDatabase db)
        {
            mDatabase = db;
        }

        /// <summary>
        /// The objects directly under this parent; with allLevels also those of every category below.
        /// </summary>
        public List<DbObject> GetAllObject(bool allLevels)
        {
            List<DbObject> list = mDatabase.ObjectTable[this];
            if (allLevels)
            {
                foreach (DbCategory category in mDatabase.CategoryTable[this])
                {
                    list.AddRange(category.GetAllObject(true));
                }
            }
            return list;
        }

        public override string ToString()
        {
            return mName;
        }
    }
}

using System;

namespace WeldeRex
{
    /// <summary>
    /// What categories and families hang under, by its Guid: a subject or a category.
    /// </summary>
    public abstract class Parent
    {
        protected string mName = "";
        protected Guid mGuid = Guid.NewGuid();
        protected FamilyLibDatabase mDatabase;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public Guid Guid
        {
            get { return mGuid; }
        }

        public string Version { get; set; }

        public FamilyLibDatabase Database
        {
            get { return mDatabase; }
        }

        public void SetDatabase(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        public override string ToString()
        {
            return mName;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;

namespace WeldeRex
{
    /// <summary>
    /// A category of the library, under the subject or under another category (ParentId), with the
    /// parameter definitions that its families share.
    /// </summary>
    public class DbCategory : Parent
    {
        private Guid mParentId;

        public Image Image { get; set; }
        public bool Limit { get; set; }
        public string Description { get; set; }
        public string KeyName { get; set; }

        /// <summary>
        /// The definitions that CategoryTable.Add(parent, category) stores with a new category.
        /// </summary>
        public List<DbParamDefinition> ParamDefinitionList { get; set; } = new List<DbParamDefinition>();

        public Guid ParentId
        {
            get { return mParentId; }
        }

        public DbCategory(string name, Guid parentId)
        {
            mName = name;
            mParentId = parentId;
        }

        public void SetParentId(Guid parentId)
        {
            mParentId = parentId;
        }

        public void SetId(Guid id)
        {
            mGuid = id;
        }

        /// <summary>
        /// The definitions stored for this category in its library.
        /// </summary>
        public List<DbParamDefinition> GetParamDefinitionList()
        {
            return mDatabase.CategoryParamTable[this];
        }

        public string GetNameAndCount(CheckType checkType)
        {
            return mName + "(" + mDatabase.FamilyTable.Count(this, checkType).ToString() + ")";
        }
    }
}

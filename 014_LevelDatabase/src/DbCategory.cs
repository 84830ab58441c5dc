/*
 * Holds one category row. Its name and Guid come from Parent, and its parent's Guid comes from the
 * constructor or SetParentId. SetId replaces the fresh Guid that Parent assigns, so a category
 * read from a table keeps its stored identity.
 */
using System;
using System.Drawing;

namespace LevelDatabase
{
    /// <summary>
    /// A category of the library, under the subject or under another category (ParentId).
    /// </summary>
    public class DbCategory : Parent
    {
        private Guid mParentId;

        public Image Image { get; set; }
        public bool Limit { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }

        public Guid ParentId
        {
            get { return mParentId; }
        }

        public DbCategory()
        {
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
    }
}

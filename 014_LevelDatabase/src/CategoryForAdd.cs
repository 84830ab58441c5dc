using System.Collections.Generic;

namespace LevelDatabase
{
    /// <summary>
    /// A category offered for import, with the objects that the target library lacks.
    /// </summary>
    public class CategoryForAdd
    {
        public DbCategory Category;
        public List<ObjectForAdd> FamilyList = new List<ObjectForAdd>();

        public CategoryForAdd(DbCategory category)
        {
            Category = category;
        }
    }
}

/*
 * Wraps database categories and families in selectable objects. Each CategoryForSelect holds a
 * list of the families under it, and each FamilyForSelect refers back to its category and carries
 * a selection flag.
 */
namespace WeldeRex
{
    using System.Collections.Generic;

    public class CategoryForSelect
    {
        public List<FamilyForSelect> FamilyList { get; set; }
        public DbCategory Parent { get; set; }
        public DbCategory Category { get; set; }


        public CategoryForSelect(DbCategory category)
        {
            this.Category = category;
            this.FamilyList = new List<FamilyForSelect>();
        }

        public override string ToString()
        {
            return this.Category.Name;
        }
    }

    public class FamilyForSelect
    {
        public CategoryForSelect Category { get; set; }
        public DbFamily Family { get; set; }
        public bool Selected { get; set; }

        public FamilyForSelect(DbFamily family)
        {
            this.Family = family;
            // New families start selected, so any family whose flag is never touched counts as
            // chosen.
            this.Selected = true;
        }

        public override string ToString()
        {
            return this.Family.Name;
        }
    }

}

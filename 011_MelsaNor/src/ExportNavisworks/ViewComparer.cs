/*
 * Supplies IComparer implementations for sorting plan views, LevelInfo items, levels and
 * categories. Each compares one property of the two items, except FloorComparer, which ranks plan
 * views by where their levels sit in a list handed to it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MelsaNor.ExportNavisworks
{
    public class FloorComparer : IComparer<ViewPlan>
    {
        private List<Level> m_SortedLevels = null;

        public FloorComparer(List<Level> sortedLevels)
        {
            m_SortedLevels = sortedLevels;
        }

        /// <summary>
        /// Ranks two plans by the position of each one's GenLevel in m_SortedLevels, matched by
        /// integer id; a level missing from the list gets index -1 and sorts before every listed
        /// one, so indexes 2 and -1 put the second plan first.
        /// </summary>
        public int Compare(ViewPlan lhv, ViewPlan rhv)
        {
            int nId1 = lhv.GenLevel.Id.IntegerValue;
            int nIndex1 = m_SortedLevels.FindIndex((Level value) => { return value.Id.IntegerValue == nId1; });

            int nId2 = rhv.GenLevel.Id.IntegerValue;
            int nIndex2 = m_SortedLevels.FindIndex((Level value) => { return value.Id.IntegerValue == nId2; });

            return nIndex1.CompareTo(nIndex2);
        }
    }

    public class FloorElevationInfoComparer : IComparer<LevelInfo>
    {
        public FloorElevationInfoComparer()
        {
            
        }

        /// <summary>
        /// Orders by floor name with culture-sensitive string comparison, not by elevation.
        /// </summary>
        public int Compare(LevelInfo lhv, LevelInfo rhv)
        {
            return lhv.m_FloorName.CompareTo(rhv.m_FloorName);
        }
    }

    public class FloorNameComparer : IComparer<ViewPlan>
    {
        public FloorNameComparer()
        {
        }

        public int Compare(ViewPlan lhv, ViewPlan rhv)
        {
            return lhv.Name.CompareTo(rhv.Name);
        }
    }

    public class LevelComparer : IComparer<Level>
    {
        public LevelComparer()
        {
        }
        /// <summary>
        /// Ascending by level elevation.
        /// </summary>
        public int Compare(Level x, Level y)
        {
            return x.Elevation.CompareTo(y.Elevation);
        }
    }

    public class CategoryComparer : IComparer<Category>
    {
        public CategoryComparer()
        {

        }
        /// <summary>
        /// Alphabetical by category name.
        /// </summary>
        public int Compare(Category category1, Category category2)
        {
            return category1.Name.CompareTo(category2.Name);
        }
    }

}

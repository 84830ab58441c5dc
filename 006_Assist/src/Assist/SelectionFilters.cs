/*
 * Revit selection filters, each of which limits interactive picking to one kind of element. Revit
 * calls AllowElement for each candidate element during a pick. Most filters compare the element's
 * exact runtime type with GetType(), so subclasses of the named type are not matched. The door,
 * window and column filters instead require a FamilyInstance in a specific built-in category.
 * Every AllowReference returns false, so sub-element references such as faces or edges are never
 * pickable, and no filter keeps any state between calls.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;

namespace Assist
{
    public class AxisAndWallFilter : ISelectionFilter
    {
        public AxisAndWallFilter() { }

        public bool AllowElement(Element elem)
        {
            // The test is exact type equality rather than an "is" check, so an element counts only
            // when its runtime type is exactly Grid or Wall.
            if (typeof(Grid) == elem.GetType() || typeof(Wall) == elem.GetType())
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returning false rejects every reference, so the user can pick only whole elements and
        /// never a face, edge or point on them.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class WallFilter : ISelectionFilter
    {
        public WallFilter() { }

        public bool AllowElement(Element elem)
        {
            if (typeof(Wall) == elem.GetType())
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class LevelFilter : ISelectionFilter
    {
        public LevelFilter() { }

        public bool AllowElement(Element elem)
        {
            if (typeof(Level) == elem.GetType())
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class AxisFilter : ISelectionFilter
    {
        public AxisFilter() { }

        public bool AllowElement(Element elem)
        {
            if (typeof(Grid) == elem.GetType())
            {
                return true;
            }
            // MultiSegmentGrid is accepted in addition to plain Grid, so the user can pick a whole
            // multi-segment grid. SingleAxisFilter accepts only Grid.
            if (typeof(MultiSegmentGrid) == elem.GetType())
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class SingleAxisFilter : ISelectionFilter
    {
        public SingleAxisFilter() { }

        public bool AllowElement(Element elem)
        {
            if (typeof(Grid) == elem.GetType())
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class RoomFilter : ISelectionFilter
    {
        public RoomFilter() { }

        public bool AllowElement(Element elem)
        {
            if (typeof(Autodesk.Revit.DB.Architecture.Room) == elem.GetType())
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class ColumnFilter : ISelectionFilter
    {
        public ColumnFilter() { }

        public bool AllowElement(Element elem)
        {
            bool is_family_st = typeof(FamilyInstance) == elem.GetType();
            // The null check comes before Category.Id is read. Elements without a category are
            // rejected here instead of throwing.
            if (elem.Category == null)
                return false;
            // The category's integer id is cast to BuiltInCategory. A category whose id is not one
            // of the two column values fails the comparison below.
            BuiltInCategory bic = (BuiltInCategory)elem.Category.Id.IntegerValue;
            bool is_in_cat = (
                bic == BuiltInCategory.OST_Columns ||
                bic == BuiltInCategory.OST_StructuralColumns
            );

            // Both conditions must hold. A FamilyInstance in another category is rejected, and so
            // is a non-FamilyInstance element in a column category.
            if (is_family_st)
            {
                if (is_in_cat)
                    return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class CeilingFilter : ISelectionFilter
    {
        public CeilingFilter() { }

        public bool AllowElement(Element elem)
        {
            if (typeof(Ceiling) == elem.GetType())
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class DoorFilter : ISelectionFilter
    {
        public DoorFilter() { }

        public bool AllowElement(Element elem)
        {
            // There is no explicit null check on Category. Any exception raised inside this block,
            // for example from a missing category, is swallowed and the element falls through to
            // false.
            try
            {
                bool is_family_doors = typeof(FamilyInstance) == elem.GetType();
                BuiltInCategory bic = (BuiltInCategory)elem.Category.Id.IntegerValue;
                bool is_in_cat = (bic == BuiltInCategory.OST_Doors);

                if (is_family_doors)
                {
                    if (is_in_cat)
                        return true;
                }
            }
            catch
            {
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class WinFilter : ISelectionFilter
    {
        public WinFilter() { }

        public bool AllowElement(Element elem)
        {
            try
            {
                // The logic matches DoorFilter but uses the windows category: the element must be
                // exactly a FamilyInstance and its category must be OST_Windows, and any exception
                // yields false.
                bool is_family_win = typeof(FamilyInstance) == elem.GetType();
                BuiltInCategory bic = (BuiltInCategory)elem.Category.Id.IntegerValue;
                bool is_in_cat = (bic == BuiltInCategory.OST_Windows);

                if (is_family_win)
                {
                    if (is_in_cat)
                        return true;
                }
            }
            catch
            {

            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class TextFilter : ISelectionFilter
    {
        public TextFilter() { }

        public bool AllowElement(Element elem)
        {
            // Only elements whose runtime type is exactly TextNote are pickable.
            if (typeof(TextNote) == elem.GetType())
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    public class GridFilter : ISelectionFilter
    {
        public GridFilter() { }

        public bool AllowElement(Element elem)
        {
            // This filter accepts every Grid, including grids that are segments of a multi-segment
            // grid. SingleGridFilter excludes those segments.
            if (typeof(Grid) == elem.GetType())
            {
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }
    /// <summary>
    /// Accepts only standalone grids, meaning Grid elements that belong to no MultiSegmentGrid in
    /// the same document.
    /// </summary>
    public class SingleGridFilter : ISelectionFilter
    {
        public SingleGridFilter() { }
        public bool AllowElement(Element elem)
        {
            if (typeof(Grid) == elem.GetType())
            {
                // All multi-segment grids in the document are collected again on every
                // AllowElement call, so the cost grows with the number of such grids and their
                // segments.
                FilteredElementCollector collector = new FilteredElementCollector(elem.Document);
                // The foreach below casts each collected element to MultiSegmentGrid. OfClass
                // limits the results to that class, so the cast holds.
                IList<Element> elements = collector.OfClass(typeof(MultiSegmentGrid)).ToElements();
                foreach (MultiSegmentGrid msg in elements)
                    foreach (ElementId eid in msg.GetGridIds())
                    {
                        // A grid listed as a segment of any multi-segment grid is rejected. For
                        // example, if one MultiSegmentGrid returns ids 101 and 102, grid 101
                        // returns false and grid 205 reaches the return true below.
                        if (eid.Equals(elem.Id))
                            return false;
                    }
                return true;
            }
            return false;
        }
        public bool AllowReference(Reference reference, XYZ pos)
        {
            return false;
        }
    }


}

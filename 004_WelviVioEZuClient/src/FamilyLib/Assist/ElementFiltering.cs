/*
 * Static helpers search a Revit Document with FilteredElementCollector. They narrow the search by
 * element class, by built-in category and, for instances, by a given set of element ids, then
 * compare names in plain loops. The family-name and type-name searches call the class-and-category
 * overload first, then filter its result with ordinal, case-sensitive string equality. Lookups for
 * one item return the first match or null, and list lookups return an empty list when nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace WelviVio.EZu.Client.FamilyLib.Assist
{
    class ElementFiltering
    {
        public static IList<Element> FindSpecialElements(Document doc, System.Type targetType)
        {
            // A collector built from the whole document starts with every element; OfClass narrows
            // it in place, so its return value does not need to be kept.
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(targetType);
            IList<Element> elementsCol = collector.ToElements();
            return elementsCol;
        }

        public static IList<Element> FindSpecialElements(Document doc, System.Type targetType, BuiltInCategory catagory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(targetType);
            if (collector != null)
            {
                // OfCategory adds to the class filter, so only elements that pass both remain; for
                // example, FamilySymbol with OST_Doors leaves only door types.
                collector.OfCategory(catagory);
            }
            IList<Element> elementsCol = collector.ToElements();
            return elementsCol;
        }

        /// <summary>
        /// 查找指定类型和类别
        /// </summary>
        public static List<T> FindSpecialElements<T>(Document doc, BuiltInCategory catagory)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(T));
            if (collector != null)
            {
                collector.OfCategory(catagory);
            }
            // Every element left has passed OfClass(typeof(T)), so Cast<T> converts each one to
            // the requested type.
            return collector.ToElements().Cast<T>().ToList();
        }

        public static IList<Element> FindSpecialInstance(Document doc, ICollection<ElementId> idCol, BuiltInCategory catagory, string symbolName)
        {
            IList<Element> instanceCol = new List<Element>();

            // Passing idCol limits the search to those ids, and the class and category filters
            // then apply within that set.
            FilteredElementCollector collector = new FilteredElementCollector(doc, idCol);
            collector.OfClass(typeof(FamilyInstance));
            if (collector != null)
            {
                collector.OfCategory(catagory);
            }
            IList<Element> elementsCol = collector.ToElements();

            // The foreach casts each element to FamilyInstance, which holds because the collector
            // kept only that class.
            foreach (FamilyInstance item in elementsCol)
            {
                // The match uses the type's name alone, case-sensitive, so instances of different
                // families that share a type name all match.
                if (item.Symbol.Name == symbolName)
                {
                    instanceCol.Add(item);
                }
            }
            return instanceCol;
        }

        /// <summary>
        /// 查找家族内符合类型的所有元素
        /// </summary>
        public static IList<Element> FindTypesInFamily(Document doc, System.Type targetType, string familyName, BuiltInCategory catagory)
        {
            IList<Element> col = FindSpecialElements(doc, targetType, catagory);
            List<Element> col_res = new List<Element>();
            foreach (var item in col)
            {
                // The family name comes from each element's SYMBOL_FAMILY_NAME_PARAM value and
                // must equal familyName exactly.
                if (item.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM).AsString().Equals(familyName))
                {
                    col_res.Add(item);
                }
            }
            return col_res;
        }

        /// <summary>
        /// 查找符合条件的元素类型
        /// </summary>
        public static Element FindElementType(Document doc, System.Type targetType, string familyName, string typeName, BuiltInCategory catagory)
        {
            IList<Element> col = FindSpecialElements(doc, targetType, catagory);
            Element element = null;
            foreach (var item in col)
            {
                // Both names must match exactly, and the loop stops at the first element that
                // does, so with duplicates the collector's order decides which one is returned.
                if (item.Name.Equals(typeName) && item.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM).AsString().Equals(familyName))
                {
                    element = item;
                    break;
                }
            }
            return element;
        }

        /// <summary>
        /// 查找项目中指定族
        /// </summary>
        public static Family FindFamily(Document doc, string familyName)
        {
            FilteredElementCollector collector = new FilteredElementCollector(doc);
            collector.OfClass(typeof(Family));
            if (collector != null)
            {
                IList<Element> flist = collector.ToElements();
                foreach (var item in flist)
                {
                    // Returns the first Family whose Name equals familyName, or null when none
                    // does.
                    if (((Family)item).Name == familyName)
                    {
                        return (Family)item;
                    }
                }

            }
            return null;
        }
    }
}

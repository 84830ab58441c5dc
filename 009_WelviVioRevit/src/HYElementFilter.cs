/*
 * Collects document elements by built-in category, by class, or by both, and returns either lists
 * or the collector itself. Category selection is handed to HYSystemElementFilter. The class filter
 * is chained onto that collector, so the overload that takes a type returns only elements matching
 * both.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit
{
    /// <summary>
    /// 按类别、按类过滤文档中的元素
    /// </summary>
    public static class HYElementFilter
    {
        public static List<Element> GetElementByCategory(Document doc, BuiltInCategory builtInCategory)
        {
            return new HYSystemElementFilter(doc).GetElementsByBICategory(builtInCategory).ToList();
        }

        public static List<Element> GetElementByCategory(Document doc, Type type, BuiltInCategory builtInCategory)
        {
            return GetElementsOfType(doc, type, builtInCategory).ToList();
        }

        /// <summary>
        /// Unlike the other methods, this one takes the type before the document.
        /// </summary>
        public static List<Element> GetElementByClass(Type type, Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(type).ToList();
        }

        public static FilteredElementCollector GetElementsOfType(Document doc, Type type, BuiltInCategory builtInCategory)
        {
            return new HYSystemElementFilter(doc).GetElementsByBICategory(builtInCategory).OfClass(type);
        }
    }
}

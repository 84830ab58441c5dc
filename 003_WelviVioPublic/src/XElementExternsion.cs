/*
 * Extension helpers for reading menu and ribbon definitions from XML. Missing attributes become an
 * empty string, a missing or invalid Index becomes int.MaxValue, and child elements can be found
 * by their Name attribute or ordered by Index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

namespace WelviVio.Public
{
    internal static class XElementExternsion
    {
        public static string GetAttribute(this XElement elem, string attName)
        {
            try
            {
                // A missing attribute makes Attribute return null, and the resulting exception
                // becomes an empty string.
                return elem.Attribute(attName).Value;
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetName(this XElement elem)
        {
            return elem.GetAttribute("Name");
        }

        public static string GetText(this XElement elem)
        {
            return GetRibbonText(elem.GetAttribute("Text"));
        }

        public static string GetTooltip(this XElement elem)
        {
            return GetRibbonText(elem.GetAttribute("ToolTip"));
        }

        public static string GetExpandedContent(this XElement elem)
        {
            return GetRibbonText(elem.GetAttribute("ExpandedContent"));
        }

        public static string GetImage(this XElement elem)
        {
            return elem.GetAttribute("MenuImage");
        }

        public static string GetRibbonText(string text)
        {
            string result = text;
            // Replaces the two-character sequence backslash-n with a real line break, so an
            // attribute value "A\nB" renders on two lines.
            result = text.Replace("\\n", Environment.NewLine);
            return result;
        }

        public static int GetIndex(this XElement elem)
        {
            try
            {
                // The explicit conversion throws for a missing or non-integer Index, so such
                // elements sort after all indexed ones.
                return (int)elem.Attribute("Index");
            }
            catch
            {
                return int.MaxValue;
            }
        }

        public static XElement GetChildElementByName(this XElement elem, string name)
        {
            var elements =
                from xe in elem.Elements()
                where xe.GetName() == name
                select xe;
            // Matching uses the Name attribute, not the element tag, and the first match in
            // document order is returned.
            if (elements == null || elements.Count() == 0)
            {
                return null;
            }

            return elements.First();
        }

        public static IEnumerable<XElement> GetSortedChildElements(this XElement elem)
        {
            try
            {
                // Returns null rather than an empty sequence when there are no children, so
                // callers must check for null.
                if (!elem.HasElements)
                {
                    return null;
                }

                // The query is deferred, so it runs when enumerated, outside this try. OrderBy is
                // stable, so equal indexes keep document order.
                var sortedChildren =
                    from child in elem.Elements()
                    orderby child.GetIndex()
                    select child;

                return sortedChildren;
            }
            catch
            {
                return null;
            }
        }
    }
}

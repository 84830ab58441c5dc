// Stand-in for Revit's API element collection and filters (Autodesk.Revit.DB.
// FilteredElementCollector, ElementFilter and its kinds): they really filter the document's
// elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : IDisposable
    {
        public bool Inverted { get; protected set; }
        internal abstract bool Matches(Element e);
        internal bool Passes(Element e) { return Matches(e) != Inverted; }
        public bool PassesFilter(Element element) { return Passes(element); }
        public bool PassesFilter(Document document, ElementId id) { var e = document.GetElement(id); return e != null && Passes(e); }
        /// <summary>
        /// Dispose does nothing in this stub, unlike Revit's filter, whose Dispose releases the
        /// native object behind it.
        /// </summary>
        public void Dispose() { }
    }

    public abstract class ElementQuickFilter : ElementFilter { }
    public abstract class ElementSlowFilter : ElementFilter { }

    public class ElementClassFilter : ElementQuickFilter
    {
        private readonly Type m_type;
        public ElementClassFilter(Type type) : this(type, false) { }
        public ElementClassFilter(Type type, bool inverted) { m_type = type; Inverted = inverted; }
        internal override bool Matches(Element e) { return m_type.IsInstanceOfType(e); }
    }

    public class ElementMulticlassFilter : ElementQuickFilter
    {
        private readonly IList<Type> m_types;
        public ElementMulticlassFilter(IList<Type> types) : this(types, false) { }
        public ElementMulticlassFilter(IList<Type> types, bool inverted) { m_types = types; Inverted = inverted; }
        internal override bool Matches(Element e) { return m_types.Any(t => t.IsInstanceOfType(e)); }
    }

    public class ElementCategoryFilter : ElementQuickFilter
    {
        private readonly int m_category;
        public ElementCategoryFilter(BuiltInCategory category) : this(category, false) { }
        public ElementCategoryFilter(BuiltInCategory category, bool inverted) { m_category = (int)category; Inverted = inverted; }
        public ElementCategoryFilter(ElementId categoryId) : this(categoryId, false) { }
        public ElementCategoryFilter(ElementId categoryId, bool inverted) { m_category = categoryId.IntegerValue; Inverted = inverted; }
        internal override bool Matches(Element e) { return (int)e.m_category == m_category; }
    }

    public class ElementMulticategoryFilter : ElementQuickFilter
    {
        private readonly List<int> m_categories;
        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories) : this(categories, false) { }
        public ElementMulticategoryFilter(ICollection<BuiltInCategory> categories, bool inverted) { m_categories = categories.Select(c => (int)c).ToList(); Inverted = inverted; }
        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds) : this(categoryIds, false) { }
        public ElementMulticategoryFilter(ICollection<ElementId> categoryIds, bool inverted) { m_categories = categoryIds.Select(c => c.IntegerValue).ToList(); Inverted = inverted; }
        internal override bool Matches(Element e) { return m_categories.Contains((int)e.m_category); }
    }

    public class ElementIsElementTypeFilter : ElementQuickFilter
    {
        public ElementIsElementTypeFilter() : this(false) { }
        public ElementIsElementTypeFilter(bool inverted) { Inverted = inverted; }
        internal override bool Matches(Element e) { return e is ElementType; }
    }

    public class ElementLevelFilter : ElementQuickFilter
    {
        private readonly ElementId m_level;
        public ElementLevelFilter(ElementId levelId) : this(levelId, false) { }
        public ElementLevelFilter(ElementId levelId, bool inverted) { m_level = levelId; Inverted = inverted; }
        internal override bool Matches(Element e) { return e.LevelId == m_level; }
    }

    public class ElementOwnerViewFilter : ElementQuickFilter
    {
        private readonly ElementId m_view;
        public ElementOwnerViewFilter(ElementId viewId) : this(viewId, false) { }
        public ElementOwnerViewFilter(ElementId viewId, bool inverted) { m_view = viewId; Inverted = inverted; }
        internal override bool Matches(Element e) { return e.OwnerViewId == m_view; }
    }

    public class ExclusionFilter : ElementQuickFilter
    {
        private readonly ICollection<ElementId> m_ids;
        public ExclusionFilter(ICollection<ElementId> idsToExclude) { m_ids = idsToExclude; }
        internal override bool Matches(Element e) { return !m_ids.Contains(e.Id); }
    }

    public class FamilySymbolFilter : ElementQuickFilter
    {
        private readonly ElementId m_family;
        public FamilySymbolFilter(ElementId familyId) { m_family = familyId; }
        internal override bool Matches(Element e) { return e is ElementType && e.GetData("FamilyId", ElementId.InvalidElementId) == m_family; }
    }

    public class FamilyInstanceFilter : ElementSlowFilter
    {
        private readonly ElementId m_symbol;
        /// <summary>
        /// The document is ignored and the id is never checked here, unlike Revit, which throws an
        /// ArgumentException when the id is not a family symbol in that document.
        /// </summary>
        public FamilyInstanceFilter(Document document, ElementId familySymbolId) { m_symbol = familySymbolId; }
        /// <summary>
        /// Here any element that is not a type and has this type id passes, whereas Revit's filter
        /// passes only family instances of that symbol.
        /// </summary>
        internal override bool Matches(Element e) { return !(e is ElementType) && e.GetTypeId() == m_symbol; }
    }

    public class BoundingBoxIntersectsFilter : ElementQuickFilter
    {
        private readonly Outline m_outline;
        private readonly double m_tolerance;
        public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0, false) { }
        public BoundingBoxIntersectsFilter(Outline outline, bool inverted) : this(outline, 0, inverted) { }
        public BoundingBoxIntersectsFilter(Outline outline, double tolerance) : this(outline, tolerance, false) { }
        public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted) { m_outline = outline; m_tolerance = tolerance; Inverted = inverted; }
        internal override bool Matches(Element e)
        {
            var box = e.get_BoundingBox(null);
            return box != null && m_outline.Intersects(new Outline(box.Min, box.Max), m_tolerance);
        }
    }

    public class BoundingBoxIsInsideFilter : ElementQuickFilter
    {
        private readonly Outline m_outline;
        private readonly double m_tolerance;
        public BoundingBoxIsInsideFilter(Outline outline) : this(outline, 0, false) { }
        public BoundingBoxIsInsideFilter(Outline outline, bool inverted) : this(outline, 0, inverted) { }
        public BoundingBoxIsInsideFilter(Outline outline, double tolerance) : this(outline, tolerance, false) { }
        public BoundingBoxIsInsideFilter(Outline outline, double tolerance, bool inverted) { m_outline = outline; m_tolerance = tolerance; Inverted = inverted; }
        internal override bool Matches(Element e)
        {
            var box = e.get_BoundingBox(null);
            return box != null && m_outline.Contains(box.Min, m_tolerance) && m_outline.Contains(box.Max, m_tolerance);
        }
    }

    public class BoundingBoxContainsPointFilter : ElementQuickFilter
    {
        private readonly XYZ m_point;
        private readonly double m_tolerance;
        public BoundingBoxContainsPointFilter(XYZ point) : this(point, 0, false) { }
        public BoundingBoxContainsPointFilter(XYZ point, double tolerance) : this(point, tolerance, false) { }
        public BoundingBoxContainsPointFilter(XYZ point, double tolerance, bool inverted) { m_point = point; m_tolerance = tolerance; Inverted = inverted; }
        internal override bool Matches(Element e)
        {
            var box = e.get_BoundingBox(null);
            return box != null && new Outline(box.Min, box.Max).Contains(m_point, m_tolerance);
        }
    }

    public class LogicalOrFilter : ElementLogicalFilter
    {
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : base(new[] { filter1, filter2 }) { }
        public LogicalOrFilter(IList<ElementFilter> filters) : base(filters) { }
        internal override bool Matches(Element e) { return m_filters.Any(f => f.Passes(e)); }
    }

    public class LogicalAndFilter : ElementLogicalFilter
    {
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : base(new[] { filter1, filter2 }) { }
        public LogicalAndFilter(IList<ElementFilter> filters) : base(filters) { }
        internal override bool Matches(Element e) { return m_filters.All(f => f.Passes(e)); }
    }

    public abstract class ElementLogicalFilter : ElementFilter
    {
        protected readonly List<ElementFilter> m_filters;
        protected ElementLogicalFilter(IEnumerable<ElementFilter> filters) { m_filters = filters.ToList(); }
        public IList<ElementFilter> GetFilters() { return m_filters.ToList(); }
    }

    /// <summary>A filter given by a predicate, for the stand-in's own filter kinds.</summary>
    internal class PredicateFilter : ElementFilter
    {
        private readonly Func<Element, bool> m_predicate;
        public PredicateFilter(Func<Element, bool> predicate) { m_predicate = predicate; }
        internal override bool Matches(Element e) { return m_predicate(e); }
    }

    public class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        private readonly Document m_doc;
        private IEnumerable<Element> m_source;
        private readonly List<ElementFilter> m_filters = new List<ElementFilter>();

        public FilteredElementCollector(Document document)
        {
            m_doc = document;
            m_source = document.AllElements();
        }

        /// <summary>The elements that the view shows.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            m_doc = document;
            var view = document.GetElement(viewId) as View;
            if (view == null) throw new Exceptions.ArgumentException("viewId is not a view.");
            m_source = document.AllElements().Where(e => view.Shows(e));
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds)
        {
            m_doc = document;
            var ids = elementIds.ToList();
            m_source = ids.Select(id => document.GetElement(id)).Where(e => e != null);
        }

        private FilteredElementCollector Add(ElementFilter filter) { m_filters.Add(filter); return this; }

        public FilteredElementCollector OfClass(Type type) { return Add(new ElementClassFilter(type)); }
        public FilteredElementCollector OfCategory(BuiltInCategory category) { return Add(new ElementCategoryFilter(category)); }
        public FilteredElementCollector OfCategoryId(ElementId categoryId) { return Add(new ElementCategoryFilter(categoryId)); }
        public FilteredElementCollector WhereElementIsElementType() { return Add(new ElementIsElementTypeFilter()); }
        public FilteredElementCollector WhereElementIsNotElementType() { return Add(new ElementIsElementTypeFilter(true)); }
        public FilteredElementCollector WhereElementIsViewIndependent() { return Add(new PredicateFilter(e => !e.ViewSpecific)); }
        public FilteredElementCollector WherePasses(ElementFilter filter) { return Add(filter); }
        public FilteredElementCollector Excluding(ICollection<ElementId> idsToExclude) { return Add(new ExclusionFilter(idsToExclude)); }
        public FilteredElementCollector OwnedByView(ElementId viewId) { return Add(new ElementOwnerViewFilter(viewId)); }
        public FilteredElementCollector WhereElementIsCurveDriven() { return Add(new PredicateFilter(e => e.Location is LocationCurve)); }

        public FilteredElementCollector UnionWith(FilteredElementCollector other)
        {
            var mine = this.ToList();
            var theirs = other.ToList();
            m_source = mine.Concat(theirs.Where(e => !mine.Contains(e))).ToList();
            m_filters.Clear();
            return this;
        }

        public FilteredElementCollector IntersectWith(FilteredElementCollector other)
        {
            var theirs = other.ToList();
            m_source = this.Where(e => theirs.Contains(e)).ToList();
            m_filters.Clear();
            return this;
        }

        public IList<Element> ToElements() { return this.ToList(); }
        public ICollection<ElementId> ToElementIds() { return this.Select(e => e.Id).ToList(); }
        public Element FirstElement() { return this.FirstOrDefault(); }
        public ElementId FirstElementId() { var e = FirstElement(); return e == null ? ElementId.InvalidElementId : e.Id; }
        public int GetElementCount() { return this.Count(); }
        public FilteredElementIdIterator GetElementIdIterator() { return new FilteredElementIdIterator(ToElementIds()); }
        public FilteredElementIterator GetElementIterator() { return new FilteredElementIterator(ToElements()); }

        public IEnumerator<Element> GetEnumerator()
        {
            // Enumeration works here even with no filter added, unlike Revit, which throws an
            // InvalidOperationException when a collector with no filter is iterated or its
            // elements are extracted; results here are also sorted by id, an order Revit does not
            // promise.
            return m_source.Where(e => m_filters.All(f => f.Passes(e))).OrderBy(e => e.m_id).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public void Dispose() { }
    }

    public class FilteredElementIterator : IEnumerator<Element>
    {
        private readonly IList<Element> m_items; private int m_index = -1;
        internal FilteredElementIterator(IList<Element> items) { m_items = items; }
        public Element Current { get { return m_items[m_index]; } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext() { return ++m_index < m_items.Count; }
        public void Reset() { m_index = -1; }
        public void Dispose() { }
    }

    public class FilteredElementIdIterator : IEnumerator<ElementId>
    {
        private readonly IList<ElementId> m_items; private int m_index = -1;
        internal FilteredElementIdIterator(ICollection<ElementId> items) { m_items = items.ToList(); }
        public ElementId Current { get { return m_items[m_index]; } }
        object IEnumerator.Current { get { return Current; } }
        public bool MoveNext() { return ++m_index < m_items.Count; }
        public void Reset() { m_index = -1; }
        public void Dispose() { }
    }
}

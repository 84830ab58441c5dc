// Stand-in for Revit's API picking (Autodesk.Revit.UI.Selection). The user's picks come from
// PickQueue, which the host fills from its command line; an empty queue throws
// OperationCanceledException, as pressing Esc does in Revit.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing = 0, Element = 1, PointOnElement = 2, Edge = 3, Face = 4, LinkedElement = 5, Subelement = 6 }
    public enum ObjectSnapTypes { None = 0, Endpoints = 1, Midpoints = 2, Nearest = 4, WorkPlaneGrid = 8, Intersections = 16, Centers = 32, Perpendicular = 128, Tangents = 256, Quadrants = 512, Points = 1024, CentersOfSnap = 2048 }
    public enum PickBoxStyle { Crossing = 0, Enclosing = 1, Directional = 2 }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>One pick the user would make: element ids (with the point picked on the first), a point, or a box.</summary>
    public class QueuedPick
    {
        public List<ElementId> Ids = new List<ElementId>();
        public XYZ Point;
        public XYZ BoxMin, BoxMax;
        public override string ToString()
        {
            if (BoxMin != null) return "box " + BoxMin + " " + BoxMax;
            if (Ids.Count > 0) return "elements " + string.Join(",", Ids.Select(i => i.IntegerValue)) + (Point == null ? "" : " at " + Point);
            return "point " + Point;
        }
    }

    /// <summary>The picks to come, in order (filled by the host or a test).</summary>
    public static class PickQueue
    {
        private static readonly Queue<QueuedPick> s_picks = new Queue<QueuedPick>();
        public static void Enqueue(QueuedPick pick) { s_picks.Enqueue(pick); }
        public static void EnqueueElements(params int[] ids) { Enqueue(new QueuedPick { Ids = ids.Select(i => new ElementId(i)).ToList() }); }
        public static void EnqueuePoint(XYZ point) { Enqueue(new QueuedPick { Point = point }); }
        public static void EnqueueBox(XYZ min, XYZ max) { Enqueue(new QueuedPick { BoxMin = min, BoxMax = max }); }
        public static void Clear() { s_picks.Clear(); }
        public static int Count { get { return s_picks.Count; } }
        /// <summary>Called before each pick is taken: what the user does in open windows while Revit waits on a pick (the host's dialog driver).</summary>
        public static Action<QueuedPick> Waiting;

        internal static QueuedPick Next(string prompt, Func<QueuedPick, bool> usable)
        {
            while (s_picks.Count > 0)
            {
                if (Waiting != null) Waiting(s_picks.Peek());
                var pick = s_picks.Dequeue();
                if (usable(pick))
                {
                    Console.WriteLine("[pick] " + (string.IsNullOrEmpty(prompt) ? "" : prompt + ": ") + pick);
                    return pick;
                }
                Console.WriteLine("[pick] " + (string.IsNullOrEmpty(prompt) ? "" : prompt + ": ") + pick + " refused");
            }
            throw new Autodesk.Revit.Exceptions.OperationCanceledException();
        }
    }

    public class Selection
    {
        private readonly UIDocument m_uidoc;
        private List<ElementId> m_selected = new List<ElementId>();
        internal Selection(UIDocument uidoc) { m_uidoc = uidoc; }

        private Document Doc { get { return m_uidoc.Document; } }

        public ICollection<ElementId> GetElementIds() { return m_selected.Where(id => Doc.GetElement(id) != null).ToList(); }
        public void SetElementIds(ICollection<ElementId> elementIds) { m_selected = elementIds.ToList(); }

        public ElementSet Elements
        {
            get { var set = new ElementSet(); foreach (var id in GetElementIds()) set.Insert(Doc.GetElement(id)); return set; }
        }

        private bool Allowed(ElementId id, ISelectionFilter filter, XYZ point)
        {
            var e = Doc.GetElement(id);
            if (e == null) return false;
            if (filter == null) return true;
            return filter.AllowElement(e) && (point == null || filter.AllowReference(new Reference(e.Id, point), point));
        }

        private Reference ToReference(ElementId id, XYZ point)
        {
            var e = Doc.GetElement(id);
            if (point == null && e.Location is LocationPoint lp) point = lp.Point;
            if (point == null && e.Location is LocationCurve lc) point = lc.Curve.Evaluate(0.5, true);
            return new Reference(id, point);
        }

        public Reference PickObject(ObjectType objectType) { return PickObject(objectType, null, ""); }
        public Reference PickObject(ObjectType objectType, string statusPrompt) { return PickObject(objectType, null, statusPrompt); }
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) { return PickObject(objectType, selectionFilter, ""); }

        /// <summary>
        /// The object type is ignored: every pick gives a reference to the first queued element, at
        /// the queued point or else at the element's location point or curve midpoint. Revit would
        /// instead give a face, edge or point reference for those object types.
        /// </summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            var pick = PickQueue.Next(statusPrompt, p => p.Ids.Count > 0 && Allowed(p.Ids[0], selectionFilter, p.Point));
            return ToReference(pick.Ids[0], pick.Point);
        }

        public IList<Reference> PickObjects(ObjectType objectType) { return PickObjects(objectType, null, ""); }
        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) { return PickObjects(objectType, null, statusPrompt); }
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter) { return PickObjects(objectType, selectionFilter, ""); }
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            var pick = PickQueue.Next(statusPrompt, p => p.Ids.Count > 0);
            return pick.Ids.Where(id => Allowed(id, selectionFilter, null)).Select(id => ToReference(id, null)).ToList();
        }

        /// <summary>
        /// The preselected references are ignored here, while Revit starts the pick with them
        /// already selected.
        /// </summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt, IList<Reference> pPreSelected)
        {
            return PickObjects(objectType, selectionFilter, statusPrompt);
        }

        public XYZ PickPoint() { return PickPoint(""); }
        public XYZ PickPoint(string statusPrompt) { return PickQueue.Next(statusPrompt, p => p.Point != null && p.Ids.Count == 0).Point; }
        /// <summary>
        /// The snap settings are ignored, so the queued point comes back as given, without
        /// snapping.
        /// </summary>
        public XYZ PickPoint(ObjectSnapTypes snapSettings) { return PickPoint(""); }
        public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt) { return PickPoint(statusPrompt); }

        public PickedBox PickBox(PickBoxStyle style) { return PickBox(style, ""); }
        public PickedBox PickBox(PickBoxStyle style, string statusPrompt)
        {
            var pick = PickQueue.Next(statusPrompt, p => p.BoxMin != null);
            return new PickedBox(pick.BoxMin, pick.BoxMax);
        }

        public IList<Element> PickElementsByRectangle() { return PickElementsByRectangle(null, ""); }
        public IList<Element> PickElementsByRectangle(string statusPrompt) { return PickElementsByRectangle(null, statusPrompt); }
        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter) { return PickElementsByRectangle(selectionFilter, ""); }

        /// <summary>The elements of the active view whose box lies in the picked rectangle (in plan).</summary>
        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt)
        {
            var pick = PickQueue.Next(statusPrompt, p => p.BoxMin != null || p.Ids.Count > 0);
            IEnumerable<Element> found;
            if (pick.BoxMin == null) found = pick.Ids.Select(id => Doc.GetElement(id)).Where(e => e != null);
            else
            {
                double minX = Math.Min(pick.BoxMin.X, pick.BoxMax.X), maxX = Math.Max(pick.BoxMin.X, pick.BoxMax.X);
                double minY = Math.Min(pick.BoxMin.Y, pick.BoxMax.Y), maxY = Math.Max(pick.BoxMin.Y, pick.BoxMax.Y);
                var view = m_uidoc.ActiveView;
                found = new FilteredElementCollector(Doc, view.Id).Where(e =>
                {
                    var b = e.get_BoundingBox(null);
                    return b != null && b.Min.X >= minX - 1e-9 && b.Max.X <= maxX + 1e-9 && b.Min.Y >= minY - 1e-9 && b.Max.Y <= maxY + 1e-9;
                });
            }
            return found.Where(e => selectionFilter == null || selectionFilter.AllowElement(e)).ToList();
        }
    }

    public class PickedBox
    {
        internal PickedBox(XYZ min, XYZ max) { Min = min; Max = max; }
        public XYZ Min { get; private set; }
        public XYZ Max { get; private set; }
    }
}

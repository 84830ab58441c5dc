// Stand-in for Revit's API element copy/move/rotate/mirror (Autodesk.Revit.DB.ElementTransformUtils,
// CopyPasteOptions). They really change the document: copies are new elements, moved, rotated
// and mirrored elements get new locations. A copy into another document takes that document's
// type and level of the same name, or brings the type (and its family) along.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum DuplicateTypeAction { Abort = 0, UseDestinationTypes = 1 }

    public class DuplicateTypeNamesHandlerArgs
    {
        internal DuplicateTypeNamesHandlerArgs() { }
    }

    public interface IDuplicateTypeNamesHandler
    {
        DuplicateTypeAction OnDuplicateTypeNamesFound(DuplicateTypeNamesHandlerArgs args);
    }

    public class CopyPasteOptions
    {
        internal IDuplicateTypeNamesHandler m_handler;
        public void SetDuplicateTypeNamesHandler(IDuplicateTypeNamesHandler handler) { m_handler = handler; }
        public IDuplicateTypeNamesHandler GetDuplicateTypeNamesHandler() { return m_handler; }
    }

    public partial class Element
    {
        internal void ApplyTransform(Transform t)
        {
            if (m_location != null) m_location.Transform(t);
            OnTransformed(t);
        }
    }

    public static class ElementTransformUtils
    {
        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            return CopyElements(document, new List<ElementId> { elementToCopy }, translation);
        }

        public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation)
        {
            return Copy(document, elementsToCopy, document, Transform.CreateTranslation(translation), null, null);
        }

        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            return Copy(sourceDocument, elementsToCopy, destinationDocument, transform ?? Transform.Identity, options, null);
        }

        /// <summary>Copies view-specific elements into the other view.</summary>
        public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy, View destinationView, Transform additionalTransform, CopyPasteOptions options)
        {
            return Copy(sourceView.Document, elementsToCopy, destinationView.Document, additionalTransform ?? Transform.Identity, options, destinationView);
        }

        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation) { MoveElements(document, new List<ElementId> { elementToMove }, translation); }
        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation) { Apply(document, elementsToMove, Transform.CreateTranslation(translation)); }

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle) { RotateElements(document, new List<ElementId> { elementToRotate }, axis, angle); }
        public static void RotateElements(Document document, ICollection<ElementId> elementsToRotate, Line axis, double angle)
        {
            Apply(document, elementsToRotate, Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
        }

        /// <summary>Makes a mirrored copy of the element.</summary>
        public static void MirrorElement(Document document, ElementId elementToMirror, Plane plane) { MirrorElements(document, new List<ElementId> { elementToMirror }, plane, true); }

        public static IList<ElementId> MirrorElements(Document document, ICollection<ElementId> elementsToMirror, Plane plane, bool mirrorCopies)
        {
            var t = Transform.CreateReflection(plane);
            if (mirrorCopies) return Copy(document, elementsToMirror, document, t, null, null).ToList();
            Apply(document, elementsToMirror, t);
            return new List<ElementId>();
        }

        /// <summary>The elements with the ones they host: all of them move with their host, only its inserts (doors, windows, generic models, openings) are copied with it.</summary>
        static List<ElementId> WithHosted(Document doc, ICollection<ElementId> ids, bool insertsOnly = false)
        {
            var all = ids.ToList();
            for (int i = 0; i < all.Count; i++)
                all.AddRange(doc.AllElements().Where(e => e.GetData<ElementId>("HostId", null) == all[i] && !all.Contains(e.Id) && (!insertsOnly || IsInsert(e))).Select(e => e.Id));
            return all;
        }

        static bool IsInsert(Element e) { return e is Opening || e.m_category == BuiltInCategory.OST_Doors || e.m_category == BuiltInCategory.OST_Windows || e.m_category == BuiltInCategory.OST_GenericModel; }

        static void Apply(Document doc, ICollection<ElementId> ids, Transform t)
        {
            doc.AssertModifiable();
            foreach (var id in WithHosted(doc, ids))
            {
                var e = doc.GetElement(id);
                if (e == null) throw new Exceptions.ArgumentException("The element does not exist in the document.");
                e.ApplyTransform(t);
            }
        }

        static ICollection<ElementId> Copy(Document source, ICollection<ElementId> ids, Document dest, Transform t, CopyPasteOptions options, View view)
        {
            dest.AssertModifiable();
            var map = new Dictionary<int, ElementId>();
            var copies = new List<Element>();
            foreach (var id in WithHosted(source, ids, true))
            {
                var e = source.GetElement(id);
                if (e == null) throw new Exceptions.ArgumentException("The element does not exist in the document.");
                var copy = dest.CopyElement(e, t);
                map[id.IntegerValue] = copy.Id;
                copies.Add(copy);
            }
            foreach (var copy in copies)
            {
                var host = copy.GetData<ElementId>("HostId", null);
                if (host != null && map.ContainsKey(host.IntegerValue)) copy.Data["HostId"] = map[host.IntegerValue];
                else if (host != null && source != dest) copy.Data.Remove("HostId");
                copy.Data.Remove("GroupId");
                if (view != null) copy.m_ownerViewId = view.Id;
                if (source == dest) continue;
                copy.m_typeId = TypeIn(source.GetElement(copy.m_typeId), dest, options);
                var level = source.GetElement(copy.m_levelId);
                copy.m_levelId = level == null ? ElementId.InvalidElementId : dest.AllElements().OfType<Level>().Where(l => l.m_name == level.m_name).Select(l => l.Id).FirstOrDefault() ?? dest.LevelAt(((Level)level).Elevation);
            }
            return copies.Select(c => c.Id).ToList();
        }

        /// <summary>The destination's type of the same class, family and name; else a copy of the type (and its family).</summary>
        static ElementId TypeIn(Element type, Document dest, CopyPasteOptions options)
        {
            if (type == null) return ElementId.InvalidElementId;
            var same = dest.AllElements().FirstOrDefault(e => e.GetType() == type.GetType() && e.m_name == type.m_name && (!(e is ElementType) || ((ElementType)e).FamilyName == ((ElementType)type).FamilyName));
            if (same != null)
            {
                var handler = options == null ? null : options.m_handler;
                // The handler gets empty arguments in this stub, unlike Revit, whose arguments
                // give the ids of the types with duplicate names.
                if (handler != null && handler.OnDuplicateTypeNamesFound(new DuplicateTypeNamesHandlerArgs()) == DuplicateTypeAction.Abort)
                    throw new Exceptions.InvalidOperationException("The copy was aborted for duplicate type names.");
                return same.Id;
            }
            var copy = dest.CopyElement(type, Transform.Identity);
            var family = type.GetData<ElementId>("FamilyId", null);
            if (family != null) copy.Data["FamilyId"] = TypeIn(type.Document.GetElement(family), dest, options);
            return copy.Id;
        }
    }
}

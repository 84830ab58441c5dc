// Stand-in for Revit's API element geometry (Autodesk.Revit.DB.Options, GeometryElement, Solid,
// Face, PlanarFace, Edge, ReferenceIntersector, ElementIntersectsElementFilter). An element's
// geometry is its body (a solid that the element class builds: an extruded polygon with planar
// faces and straight edges) or else its location curve; faces really intersect rays.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Options
    {
        public bool ComputeReferences { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
        public ViewDetailLevel DetailLevel { get; set; }
        public View View { get; set; }
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        internal readonly List<GeometryObject> m_objects = new List<GeometryObject>();
        public IEnumerator<GeometryObject> GetEnumerator() { return m_objects.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public GeometryElement GetTransformed(Transform transform)
        {
            var g = new GeometryElement();
            foreach (var o in m_objects) g.m_objects.Add(o is Curve c ? c.CreateTransformed(transform) : o is Solid s ? s.Transformed(transform) : o);
            return g;
        }
    }

    public class Edge : GeometryObject
    {
        private readonly Curve m_curve;
        internal Edge(Curve curve) { m_curve = curve; }
        public Curve AsCurve() { return m_curve.Clone(); }
        public double ApproximateLength { get { return m_curve.Length; } }
        public IList<XYZ> Tessellate() { return m_curve.Tessellate(); }
        public Reference Reference { get; internal set; }
    }

    public class EdgeArray : APIObjectList<Edge> { }
    public class EdgeArrayArray : APIObjectList<EdgeArray> { }
    public class FaceArray : APIObjectList<Face> { }

    public abstract class Face : GeometryObject
    {
        public Reference Reference { get; internal set; }
        public EdgeArrayArray EdgeLoops { get; internal set; }
        public abstract double Area { get; }
        public abstract IntersectionResult Project(XYZ point);
    }

    /// <summary>A flat polygon face: its outer loop of points, its outward normal.</summary>
    public partial class PlanarFace : Face
    {
        internal readonly List<XYZ> m_loop;

        internal PlanarFace(List<XYZ> loop, XYZ normal)
        {
            m_loop = loop;
            FaceNormal = normal.Normalize();
            XVector = (loop[1] - loop[0]).Normalize();
            YVector = FaceNormal.CrossProduct(XVector);
            var edges = new EdgeArray();
            for (int i = 0; i < loop.Count; i++) edges.Append(new Edge(Line.CreateBound(loop[i], loop[(i + 1) % loop.Count])));
            EdgeLoops = new EdgeArrayArray();
            EdgeLoops.Append(edges);
        }

        public XYZ FaceNormal { get; private set; }
        public XYZ Origin { get { return m_loop[0]; } }
        public XYZ XVector { get; private set; }
        public XYZ YVector { get; private set; }
        public override double Area { get { return Math.Abs(Solid.PolygonArea(m_loop, FaceNormal)); } }

        public UV ToUV(XYZ p) { var d = p - Origin; return new UV(d.DotProduct(XVector), d.DotProduct(YVector)); }
        public XYZ Evaluate(UV uv) { return Origin + XVector * uv.U + YVector * uv.V; }

        /// <summary>Whether the point (on the face's plane) lies inside its loop.</summary>
        public bool IsInside(UV uv)
        {
            bool inside = false;
            var pts = m_loop.Select(ToUV).ToList();
            for (int i = 0, j = pts.Count - 1; i < pts.Count; j = i++)
                if ((pts[i].V > uv.V) != (pts[j].V > uv.V) && uv.U < (pts[j].U - pts[i].U) * (uv.V - pts[i].V) / (pts[j].V - pts[i].V) + pts[i].U) inside = !inside;
            return inside;
        }

        /// <summary>The foot of the point on the face, or null when it falls outside the face.</summary>
        public override IntersectionResult Project(XYZ point)
        {
            var uv = ToUV(point);
            if (!IsInside(uv)) return null;
            var q = Evaluate(uv);
            return new IntersectionResult { XYZPoint = q, UVPoint = uv, Distance = q.DistanceTo(point) };
        }

        /// <summary>Where the ray from the origin along the direction meets the face (distance along it), or -1.</summary>
        internal double RayHit(XYZ origin, XYZ direction)
        {
            double den = direction.DotProduct(FaceNormal);
            if (Math.Abs(den) < 1e-12) return -1;
            double t = (Origin - origin).DotProduct(FaceNormal) / den;
            return t >= 0 && IsInside(ToUV(origin + direction * t)) ? t : -1;
        }

        internal PlanarFace Transformed(Transform t) { return new PlanarFace(m_loop.Select(t.OfPoint).ToList(), t.OfVector(FaceNormal)) { Reference = Reference }; }
    }

    /// <summary>A closed body made by extruding a flat polygon.</summary>
    public class Solid : GeometryObject
    {
        internal readonly List<PlanarFace> m_faces = new List<PlanarFace>();
        private Solid() { }

        public FaceArray Faces { get { var a = new FaceArray(); foreach (var f in m_faces) a.Append(f); return a; } }

        public EdgeArray Edges
        {
            get
            {
                var a = new EdgeArray();
                var seen = new List<Tuple<XYZ, XYZ>>();
                foreach (var e in m_faces.SelectMany(f => f.EdgeLoops[0]))
                {
                    XYZ p = e.AsCurve().GetEndPoint(0), q = e.AsCurve().GetEndPoint(1);
                    if (seen.Any(s => s.Item1.IsAlmostEqualTo(q) && s.Item2.IsAlmostEqualTo(p))) continue;
                    seen.Add(Tuple.Create(p, q));
                    a.Append(e);
                }
                return a;
            }
        }

        public double Volume { get { var b = m_faces[0]; return Math.Abs(PolygonArea(b.m_loop, b.FaceNormal) * (m_faces[1].Origin - b.Origin).DotProduct(b.FaceNormal)); } }

        internal static double PolygonArea(List<XYZ> loop, XYZ normal)
        {
            var sum = XYZ.Zero;
            for (int i = 0; i < loop.Count; i++) sum += loop[i].CrossProduct(loop[(i + 1) % loop.Count]);
            return sum.DotProduct(normal.Normalize()) / 2;
        }

        /// <summary>The polygon (in a plane) swept along the vector: bottom, top and one face per side.</summary>
        internal static Solid Extrude(List<XYZ> polygon, XYZ vector)
        {
            var up = vector.Normalize();
            if (PolygonArea(polygon, up) < 0) polygon = Enumerable.Reverse(polygon).ToList();
            var s = new Solid();
            s.m_faces.Add(new PlanarFace(Enumerable.Reverse(polygon).ToList(), -up));
            s.m_faces.Add(new PlanarFace(polygon.Select(p => p + vector).ToList(), up));
            for (int i = 0; i < polygon.Count; i++)
            {
                XYZ a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                s.m_faces.Add(new PlanarFace(new List<XYZ> { a, b, b + vector, a + vector }, (b - a).CrossProduct(up)));
            }
            return s;
        }

        internal Solid Transformed(Transform t) { var s = new Solid(); s.m_faces.AddRange(m_faces.Select(f => f.Transformed(t))); return s; }
    }

    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement m_symbolGeometry;
        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform) { m_symbolGeometry = symbolGeometry; Transform = transform; }
        public Transform Transform { get; private set; }
        public GeometryElement GetInstanceGeometry() { return m_symbolGeometry.GetTransformed(Transform); }
    }

    public partial class Element
    {
        /// <summary>The element's body, when its class has one.</summary>
        internal virtual Solid BuildSolid() { return null; }

        public GeometryElement get_Geometry(Options options)
        {
            var g = new GeometryElement();
            var solid = BuildSolid();
            if (solid != null)
            {
                foreach (var f in solid.m_faces)
                {
                    f.Reference = new Reference(Id, null) { ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_SURFACE };
                    foreach (var e in f.EdgeLoops[0]) e.Reference = new Reference(Id, null) { ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_LINEAR };
                }
                g.m_objects.Add(solid);
            }
            else if (m_location is LocationCurve lc) g.m_objects.Add(lc.Curve.Clone());
            else if (this is FamilyInstance fi) g.m_objects.Add(new GeometryInstance(new GeometryElement(), fi.GetTransform()));
            return g.m_objects.Count == 0 ? null : g;
        }
    }

    public enum FindReferenceTarget { Element = 0, Mesh = 1, Edge = 2, Curve = 3, Face = 4, All = 5 }

    public class ReferenceWithContext
    {
        internal ReferenceWithContext(Reference reference, double proximity) { m_reference = reference; Proximity = proximity; }
        private readonly Reference m_reference;
        public double Proximity { get; private set; }
        public Reference GetReference() { return m_reference; }
    }

    /// <summary>Casts rays at the faces of the elements that pass the filter and that the 3D view shows.</summary>
    public class ReferenceIntersector
    {
        private readonly ElementFilter m_filter;
        private readonly View3D m_view;
        public ReferenceIntersector(ElementFilter filter, FindReferenceTarget targetType, View3D view3d) { m_filter = filter; m_view = view3d; }

        public IList<ReferenceWithContext> Find(XYZ origin, XYZ direction)
        {
            var d = direction.Normalize();
            var hits = new List<ReferenceWithContext>();
            foreach (var e in new FilteredElementCollector(m_view.Document, m_view.Id))
            {
                if (m_filter != null && !m_filter.PassesFilter(e)) continue;
                var solid = e.BuildSolid();
                if (solid == null) continue;
                foreach (var f in solid.m_faces)
                {
                    double t = f.RayHit(origin, d);
                    if (t >= 0) hits.Add(new ReferenceWithContext(new Reference(e.Id, origin + d * t) { ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_SURFACE }, t));
                }
            }
            return hits.OrderBy(h => h.Proximity).ToList();
        }
    }

    /// <summary>Passes the elements whose boxes overlap the element's box.</summary>
    public class ElementIntersectsElementFilter : ElementSlowFilter
    {
        private readonly Element m_element;
        public ElementIntersectsElementFilter(Element element) : this(element, false) { }
        public ElementIntersectsElementFilter(Element element, bool inverted) { m_element = element; Inverted = inverted; }

        internal override bool Matches(Element e)
        {
            if (e.Id == m_element.Id) return false;
            BoundingBoxXYZ a = m_element.get_BoundingBox(null), b = e.get_BoundingBox(null);
            return a != null && b != null && new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), 0);
        }
    }
}

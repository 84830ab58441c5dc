// Stand-in for Revit's API curves (Autodesk.Revit.DB.Curve, Line, Arc): bound and unbound
// lines and arcs with their parameters, evaluation, projection, intersection and transforms.
// A line's raw parameter is the distance from its origin along its direction; an arc's is the
// angle from its X direction about its normal.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Lines and arcs keep a raw start and end parameter and a bound flag, and Curve's shared
    /// methods (end points, length, projection, tessellation) build on each subclass's EvaluateRaw,
    /// GetParameterOf and LengthOf. Intersect hands both curves to CurveIntersector, which gathers
    /// candidate points for each pair of kinds, samples any other kind, and keeps only distinct
    /// points lying on both curves.
    /// </summary>
    public abstract class GeometryObject
    {
        public ElementId GraphicsStyleId { get; set; } = ElementId.InvalidElementId;
        public Visibility Visibility { get; set; }
        public bool IsElementGeometry { get; set; }
    }

    public enum Visibility { Visible = 0, Invisible = 1 }

    public abstract class Curve : GeometryObject
    {
        protected double m_start, m_end;
        protected bool m_bound;

        public bool IsBound { get { return m_bound; } }
        public virtual bool IsCyclic { get { return false; } }
        public virtual double Period { get { return 0; } }
        public Reference Reference { get; internal set; }

        public abstract XYZ EvaluateRaw(double parameter);
        protected abstract XYZ DerivativeRaw(double parameter);
        protected abstract Curve Copy();
        public abstract double GetParameterOf(XYZ point);
        protected abstract double LengthOf(double from, double to);

        public double GetEndParameter(int index) { return index == 0 ? m_start : m_end; }
        public XYZ GetEndPoint(int index)
        {
            if (!m_bound) throw new Exceptions.InvalidOperationException("The curve is unbound.");
            return EvaluateRaw(index == 0 ? m_start : m_end);
        }
        /// <summary>
        /// Gives the whole curve's reference for either end and ignores index; Revit returns a
        /// reference to that end point itself.
        /// </summary>
        public Reference GetEndPointReference(int index) { return Reference; }

        public double Length { get { return m_bound ? LengthOf(m_start, m_end) : double.PositiveInfinity; } }
        /// <summary>
        /// Exact here and equal to Length; Revit's value may be an approximation of it.
        /// </summary>
        public double ApproximateLength { get { return Length; } }

        public double ComputeNormalizedParameter(double raw) { return (raw - m_start) / (m_end - m_start); }
        public double ComputeRawParameter(double normalized) { return m_start + normalized * (m_end - m_start); }

        public XYZ Evaluate(double parameter, bool normalized)
        {
            return EvaluateRaw(normalized ? ComputeRawParameter(parameter) : parameter);
        }

        /// <summary>Origin: the point; BasisX: the first derivative; BasisY: the second; BasisZ: their cross.</summary>
        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            double raw = normalized ? ComputeRawParameter(parameter) : parameter;
            var t = Transform.Identity;
            t.Origin = EvaluateRaw(raw);
            t.BasisX = DerivativeRaw(raw);
            const double h = 1e-6;
            t.BasisY = (DerivativeRaw(raw + h) - DerivativeRaw(raw - h)) / (2 * h);
            t.BasisZ = t.BasisX.CrossProduct(t.BasisY);
            return t;
        }

        public bool IsInside(double parameter)
        {
            if (!m_bound) return true;
            return parameter >= Math.Min(m_start, m_end) - 1e-9 && parameter <= Math.Max(m_start, m_end) + 1e-9;
        }

        public bool IsInside(double parameter, out int end)
        {
            end = -1;
            if (Math.Abs(parameter - m_start) < 1e-9) end = 0;
            else if (Math.Abs(parameter - m_end) < 1e-9) end = 1;
            return IsInside(parameter);
        }

        public Curve Clone() { return Copy(); }

        public void MakeBound(double start, double end)
        {
            m_start = start; m_end = end; m_bound = true;
        }

        public void MakeUnbound() { m_bound = false; }

        public Curve CreateReversed() { return Reversed(); }
        protected abstract Curve Reversed();

        public abstract Curve CreateTransformed(Transform transform);

        public IntersectionResult Project(XYZ point)
        {
            double p = GetParameterOf(point);
            if (m_bound && !IsInside(p))
            {
                var a = EvaluateRaw(m_start); var b = EvaluateRaw(m_end);
                p = point.DistanceTo(a) <= point.DistanceTo(b) ? m_start : m_end;
            }
            var q = EvaluateRaw(p);
            return new IntersectionResult { XYZPoint = q, Parameter = p, Distance = q.DistanceTo(point) };
        }

        public double Distance(XYZ point) { return Project(point).Distance; }

        public IList<XYZ> Tessellate()
        {
            int n = this is Line ? 1 : Math.Max(8, (int)Math.Ceiling(Math.Abs(m_end - m_start) / (Math.PI / 36)));
            var list = new List<XYZ>();
            for (int i = 0; i <= n; i++) list.Add(EvaluateRaw(m_start + (m_end - m_start) * i / n));
            return list;
        }

        public SetComparisonResult Intersect(Curve curve)
        {
            IntersectionResultArray results;
            return Intersect(curve, out results);
        }

        /// <summary>
        /// Overlap with the crossing points when the curves cross or touch, Equal when they run
        /// along each other, Disjoint otherwise.
        /// </summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            var points = CurveIntersector.Intersect(this, curve, out bool coincident);
            // Any stretch where the curves run along each other gives Equal here; Revit keeps
            // Equal for identical curves and reports Subset or Superset when one contains the
            // other.
            if (coincident) return SetComparisonResult.Equal;
            if (points.Count == 0) return SetComparisonResult.Disjoint;
            resultArray = new IntersectionResultArray();
            foreach (var p in points)
                resultArray.Append(new IntersectionResult { XYZPoint = p, Parameter = GetParameterOf(p), UVPoint = new UV(GetParameterOf(p), curve.GetParameterOf(p)) });
            return SetComparisonResult.Overlap;
        }
    }

    public class Line : Curve
    {
        private XYZ m_origin, m_direction;

        private Line(XYZ origin, XYZ unitDirection) { m_origin = origin; m_direction = unitDirection; }

        public XYZ Origin { get { return m_bound ? EvaluateRaw(m_start) : m_origin; } }
        public XYZ Direction { get { return m_direction; } }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            var d = endpoint2 - endpoint1;
            // Only near-zero lengths are refused here; Revit refuses any line shorter than its
            // short-curve tolerance, which is far larger.
            if (d.GetLength() < 1e-9) throw new Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            var line = new Line(endpoint1, d.Normalize());
            line.MakeBound(0, d.GetLength());
            return line;
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction) { return new Line(origin, direction.Normalize()); }

        public override XYZ EvaluateRaw(double parameter) { return m_origin + m_direction * parameter; }
        protected override XYZ DerivativeRaw(double parameter) { return m_bound ? m_direction * (m_end - m_start) : m_direction; }
        public override double GetParameterOf(XYZ point) { return (point - m_origin).DotProduct(m_direction); }
        protected override double LengthOf(double from, double to) { return Math.Abs(to - from); }

        protected override Curve Copy()
        {
            var line = new Line(m_origin, m_direction);
            line.m_start = m_start; line.m_end = m_end; line.m_bound = m_bound;
            return line;
        }

        protected override Curve Reversed()
        {
            if (!m_bound) return new Line(m_origin, -m_direction);
            return CreateBound(GetEndPoint(1), GetEndPoint(0));
        }

        public override Curve CreateTransformed(Transform transform)
        {
            var line = new Line(transform.OfPoint(m_origin), transform.OfVector(m_direction).Normalize());
            line.m_start = m_start; line.m_end = m_end; line.m_bound = m_bound;
            return line;
        }
    }

    public class Arc : Curve
    {
        private XYZ m_center, m_xdir, m_ydir;
        private double m_radius;

        private Arc(XYZ center, double radius, XYZ xAxis, XYZ yAxis)
        {
            m_center = center; m_radius = radius; m_xdir = xAxis.Normalize(); m_ydir = yAxis.Normalize();
        }

        public XYZ Center { get { return m_center; } }
        public double Radius { get { return m_radius; } }
        public XYZ XDirection { get { return m_xdir; } }
        public XYZ YDirection { get { return m_ydir; } }
        public XYZ Normal { get { return m_xdir.CrossProduct(m_ydir).Normalize(); } }
        public override bool IsCyclic { get { return true; } }
        public override double Period { get { return 2 * Math.PI; } }

        /// <summary>Arc from end0 to end1 through pointOnArc.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            var a = end0; var b = pointOnArc; var c = end1;
            var ab = b - a; var ac = c - a;
            var n = ab.CrossProduct(ac);
            if (n.GetLength() < 1e-12) throw new Exceptions.ArgumentsInconsistentException("The points are collinear.");
            var center = a + (n.CrossProduct(ab) * ac.DotProduct(ac) + ac.CrossProduct(n) * ab.DotProduct(ab)) / (2 * n.DotProduct(n));
            var normal = n.Normalize();
            var xdir = (a - center).Normalize();
            var ydir = normal.CrossProduct(xdir);
            var arc = new Arc(center, (a - center).GetLength(), xdir, ydir);
            double endAngle = arc.AngleOf(c);
            if (endAngle < 1e-12) endAngle = 2 * Math.PI;
            arc.MakeBound(0, endAngle);
            return arc;
        }

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            var arc = new Arc(center, radius, xAxis, yAxis);
            arc.MakeBound(startAngle, endAngle);
            return arc;
        }

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
        {
            return Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);
        }

        private double AngleOf(XYZ point)
        {
            var d = point - m_center;
            double angle = Math.Atan2(d.DotProduct(m_ydir), d.DotProduct(m_xdir));
            if (angle < 0) angle += 2 * Math.PI;
            return angle;
        }

        public override XYZ EvaluateRaw(double parameter)
        {
            return m_center + m_xdir * (m_radius * Math.Cos(parameter)) + m_ydir * (m_radius * Math.Sin(parameter));
        }

        protected override XYZ DerivativeRaw(double parameter)
        {
            return m_xdir * (-m_radius * Math.Sin(parameter)) + m_ydir * (m_radius * Math.Cos(parameter));
        }

        /// <summary>The angle of the point, taken into the bound range where it can be.</summary>
        public override double GetParameterOf(XYZ point)
        {
            double angle = AngleOf(point);
            if (m_bound)
            {
                while (angle < m_start - 1e-9) angle += 2 * Math.PI;
                while (angle > m_start + 2 * Math.PI - 1e-9) angle -= 2 * Math.PI;
            }
            return angle;
        }

        protected override double LengthOf(double from, double to) { return Math.Abs(to - from) * m_radius; }

        protected override Curve Copy()
        {
            var arc = new Arc(m_center, m_radius, m_xdir, m_ydir);
            arc.m_start = m_start; arc.m_end = m_end; arc.m_bound = m_bound;
            return arc;
        }

        protected override Curve Reversed()
        {
            // Same points, walked the other way: flip the Y axis (and so the normal).
            var arc = new Arc(m_center, m_radius, m_xdir, -m_ydir);
            arc.MakeBound(2 * Math.PI - m_end, 2 * Math.PI - m_start);
            return arc;
        }

        public override Curve CreateTransformed(Transform transform)
        {
            var x = transform.OfVector(m_xdir);
            var arc = new Arc(transform.OfPoint(m_center), m_radius * x.GetLength(), x, transform.OfVector(m_ydir));
            arc.m_start = m_start; arc.m_end = m_end; arc.m_bound = m_bound;
            return arc;
        }
    }

    internal static class CurveIntersector
    {
        const double Tol = 1e-6;

        public static List<XYZ> Intersect(Curve a, Curve b, out bool coincident)
        {
            coincident = false;
            var result = new List<XYZ>();
            IEnumerable<XYZ> candidates;
            if (a is Line la && b is Line lb) candidates = LineLine(la, lb, ref coincident);
            else if (a is Line l1 && b is Arc c1) candidates = LineArc(l1, c1);
            else if (a is Arc c2 && b is Line l2) candidates = LineArc(l2, c2);
            else if (a is Arc c3 && b is Arc c4) candidates = ArcArc(c3, c4, ref coincident);
            else candidates = Sampled(a, b);
            if (coincident) return result;
            foreach (var p in candidates)
            {
                if (a.Distance(p) > Tol || b.Distance(p) > Tol) continue;
                if (!result.Any(q => q.IsAlmostEqualTo(p, Tol))) result.Add(p);
            }
            return result;
        }

        static IEnumerable<XYZ> LineLine(Line a, Line b, ref bool coincident)
        {
            XYZ p = a.EvaluateRaw(0), d1 = a.Direction, q = b.EvaluateRaw(0), d2 = b.Direction;
            var n = d1.CrossProduct(d2);
            if (n.GetLength() < 1e-9)
            {
                if (b.Distance(p) < Tol || a.Distance(q) < Tol || (a.IsBound && b.IsBound && (b.Distance(a.GetEndPoint(0)) < Tol || b.Distance(a.GetEndPoint(1)) < Tol || a.Distance(b.GetEndPoint(0)) < Tol)))
                {
                    // Collinear: touching at one end only counts as a crossing point.
                    if (Line.CreateUnbound(p, d1).Distance(q) > Tol) return new XYZ[0];
                    if (a.IsBound && b.IsBound)
                    {
                        double a0 = a.GetEndParameter(0), a1 = a.GetEndParameter(1);
                        double b0 = a.GetParameterOf(b.GetEndPoint(0)), b1 = a.GetParameterOf(b.GetEndPoint(1));
                        double lo = Math.Max(Math.Min(a0, a1), Math.Min(b0, b1)), hi = Math.Min(Math.Max(a0, a1), Math.Max(b0, b1));
                        if (hi - lo > Tol) { coincident = true; return new XYZ[0]; }
                        if (hi - lo > -Tol) return new[] { a.EvaluateRaw((lo + hi) / 2) };
                        return new XYZ[0];
                    }
                    coincident = true;
                }
                return new XYZ[0];
            }
            // Closest points of the two carrier lines.
            var w = p - q;
            double aa = d1.DotProduct(d1), bb = d1.DotProduct(d2), cc = d2.DotProduct(d2), dd = d1.DotProduct(w), ee = d2.DotProduct(w);
            double den = aa * cc - bb * bb;
            double s = (bb * ee - cc * dd) / den;
            double t = (aa * ee - bb * dd) / den;
            var pa = p + d1 * s; var pb = q + d2 * t;
            if (pa.DistanceTo(pb) > Tol) return new XYZ[0];
            return new[] { pa };
        }

        static IEnumerable<XYZ> LineArc(Line line, Arc arc)
        {
            var n = arc.Normal;
            XYZ p = line.EvaluateRaw(0), d = line.Direction;
            double dn = d.DotProduct(n);
            var result = new List<XYZ>();
            if (Math.Abs(dn) > 1e-9)
            {
                double t = (arc.Center - p).DotProduct(n) / dn;
                result.Add(p + d * t);
                return result;
            }
            if (Math.Abs((p - arc.Center).DotProduct(n)) > Tol) return result;
            var f = p - arc.Center;
            double b = 2 * f.DotProduct(d), c = f.DotProduct(f) - arc.Radius * arc.Radius;
            double disc = b * b - 4 * c;
            if (disc < -1e-9) return result;
            disc = Math.Sqrt(Math.Max(0, disc));
            result.Add(p + d * ((-b - disc) / 2));
            result.Add(p + d * ((-b + disc) / 2));
            return result;
        }

        static IEnumerable<XYZ> ArcArc(Arc a, Arc b, ref bool coincident)
        {
            var result = new List<XYZ>();
            double dist = a.Center.DistanceTo(b.Center);
            if (dist < Tol && Math.Abs(a.Radius - b.Radius) < Tol)
            {
                // Same circle: they run along each other where their ranges meet.
                int touching = 0;
                foreach (var e in new[] { b.IsBound ? b.GetEndPoint(0) : null, b.IsBound ? b.GetEndPoint(1) : null })
                    if (e != null && a.Distance(e) < Tol) touching++;
                foreach (var e in new[] { a.IsBound ? a.GetEndPoint(0) : null, a.IsBound ? a.GetEndPoint(1) : null })
                    if (e != null && b.Distance(e) < Tol) touching++;
                if (touching > 0)
                {
                    var mid = a.Evaluate(0.5, true);
                    var midB = b.Evaluate(0.5, true);
                    if (b.Distance(mid) < Tol || a.Distance(midB) < Tol) coincident = true;
                    else
                    {
                        foreach (var e in new[] { a.GetEndPoint(0), a.GetEndPoint(1) }) if (b.Distance(e) < Tol) result.Add(e);
                    }
                }
                return result;
            }
            if (dist > a.Radius + b.Radius + Tol || dist < Math.Abs(a.Radius - b.Radius) - Tol || dist < Tol) return result;
            double x = (dist * dist + a.Radius * a.Radius - b.Radius * b.Radius) / (2 * dist);
            double h = Math.Sqrt(Math.Max(0, a.Radius * a.Radius - x * x));
            var u = (b.Center - a.Center) / dist;
            var v = a.Normal.CrossProduct(u);
            var m = a.Center + u * x;
            result.Add(m + v * h);
            result.Add(m - v * h);
            return result;
        }

        static IEnumerable<XYZ> Sampled(Curve a, Curve b)
        {
            var result = new List<XYZ>();
            foreach (var p in a.Tessellate()) if (b.Distance(p) < 1e-4) result.Add(p);
            return result;
        }
    }
}

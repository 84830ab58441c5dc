// Stand-in for Revit's API geometry (Autodesk.Revit.DB): points, vectors, transforms, planes,
// boxes and the bound/unbound lines and arcs, with the real maths. Lengths are in feet,
// angles in radians, as in Revit.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ() { }
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        /// <summary>
        /// Any index other than 0 or 1 gives Z in this stub, whereas Revit throws for an index
        /// outside 0 to 2.
        /// </summary>
        public double this[int index] { get { return index == 0 ? X : index == 1 ? Y : Z; } }

        public static XYZ Zero { get { return new XYZ(0, 0, 0); } }
        public static XYZ BasisX { get { return new XYZ(1, 0, 0); } }
        public static XYZ BasisY { get { return new XYZ(0, 1, 0); } }
        public static XYZ BasisZ { get { return new XYZ(0, 0, 1); } }

        public double GetLength() { return Math.Sqrt(X * X + Y * Y + Z * Z); }
        public XYZ Normalize()
        {
            var l = GetLength();
            return l < 1e-12 ? new XYZ(0, 0, 0) : new XYZ(X / l, Y / l, Z / l);
        }
        public bool IsUnitLength() { return Math.Abs(GetLength() - 1) < 1e-9; }
        public bool IsZeroLength() { return GetLength() < 1e-9; }
        public double DotProduct(XYZ o) { return X * o.X + Y * o.Y + Z * o.Z; }
        public XYZ CrossProduct(XYZ o) { return new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X); }
        public double TripleProduct(XYZ middle, XYZ right) { return DotProduct(middle.CrossProduct(right)); }
        public XYZ Add(XYZ o) { return this + o; }
        public XYZ Subtract(XYZ o) { return this - o; }
        public XYZ Multiply(double d) { return this * d; }
        public XYZ Divide(double d) { return this / d; }
        public XYZ Negate() { return -this; }
        public double DistanceTo(XYZ o) { return (this - o).GetLength(); }
        public bool IsAlmostEqualTo(XYZ o) { return IsAlmostEqualTo(o, 1e-9); }
        public bool IsAlmostEqualTo(XYZ o, double tolerance) { return DistanceTo(o) <= tolerance; }

        /// <summary>Angle in [0, PI] between the two vectors.</summary>
        public double AngleTo(XYZ o)
        {
            double d = GetLength() * o.GetLength();
            if (d < 1e-12) return 0;
            return Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(o) / d)));
        }

        /// <summary>Angle in [0, 2PI) from this vector to the other, counter-clockwise about the normal.</summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            var n = normal.Normalize();
            var a = this - n * DotProduct(n);
            var b = right - n * right.DotProduct(n);
            double angle = Math.Atan2(n.DotProduct(a.CrossProduct(b)), a.DotProduct(b));
            if (angle < 0) angle += 2 * Math.PI;
            return angle;
        }

        public static XYZ operator +(XYZ a, XYZ b) { return new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static XYZ operator -(XYZ a, XYZ b) { return new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static XYZ operator -(XYZ a) { return new XYZ(-a.X, -a.Y, -a.Z); }
        public static XYZ operator *(XYZ a, double d) { return new XYZ(a.X * d, a.Y * d, a.Z * d); }
        public static XYZ operator *(double d, XYZ a) { return a * d; }
        public static XYZ operator /(XYZ a, double d) { return new XYZ(a.X / d, a.Y / d, a.Z / d); }

        public override string ToString() { return string.Format("({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", X, Y, Z); }
    }

    public class UV
    {
        public UV() { }
        public UV(double u, double v) { U = u; V = v; }
        public double U { get; private set; }
        public double V { get; private set; }
        public static UV Zero { get { return new UV(0, 0); } }
        public double DistanceTo(UV o) { return Math.Sqrt((U - o.U) * (U - o.U) + (V - o.V) * (V - o.V)); }
        public static UV operator +(UV a, UV b) { return new UV(a.U + b.U, a.V + b.V); }
        public static UV operator -(UV a, UV b) { return new UV(a.U - b.U, a.V - b.V); }
        public static UV operator *(UV a, double d) { return new UV(a.U * d, a.V * d); }
    }

    public class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin; BasisX = source.BasisX; BasisY = source.BasisY; BasisZ = source.BasisZ;
        }
        private Transform() { Origin = XYZ.Zero; BasisX = XYZ.BasisX; BasisY = XYZ.BasisY; BasisZ = XYZ.BasisZ; }

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }
        public XYZ get_Basis(int index) { return index == 0 ? BasisX : index == 1 ? BasisY : BasisZ; }

        public static Transform Identity { get { return new Transform(); } }

        public bool IsIdentity
        {
            get { return Origin.IsZeroLength() && BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ); }
        }

        public bool IsTranslation
        {
            get { return BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ); }
        }

        public double Determinant { get { return BasisX.TripleProduct(BasisY, BasisZ); } }
        public bool HasReflection { get { return Determinant < 0; } }
        public double Scale { get { return BasisX.GetLength(); } }

        public static Transform CreateTranslation(XYZ vector)
        {
            var t = new Transform();
            t.Origin = vector;
            return t;
        }

        /// <summary>Rotation by angle (radians, right-hand rule) about the axis through origin.</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            var t = CreateRotation(axis, angle);
            t.Origin = origin - t.OfVector(origin);
            return t;
        }

        public static Transform CreateRotation(XYZ axis, double angle)
        {
            var t = new Transform();
            var u = axis.Normalize();
            t.BasisX = Rotate(XYZ.BasisX, u, angle);
            t.BasisY = Rotate(XYZ.BasisY, u, angle);
            t.BasisZ = Rotate(XYZ.BasisZ, u, angle);
            return t;
        }

        private static XYZ Rotate(XYZ v, XYZ u, double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return v * c + u.CrossProduct(v) * s + u * (u.DotProduct(v) * (1 - c));
        }

        /// <summary>Reflection about the plane.</summary>
        public static Transform CreateReflection(Plane plane)
        {
            var t = new Transform();
            var n = plane.Normal.Normalize();
            t.BasisX = XYZ.BasisX - n * (2 * n.X);
            t.BasisY = XYZ.BasisY - n * (2 * n.Y);
            t.BasisZ = XYZ.BasisZ - n * (2 * n.Z);
            t.Origin = n * (2 * n.DotProduct(plane.Origin));
            return t;
        }

        public XYZ OfPoint(XYZ p) { return Origin + OfVector(p); }
        public XYZ OfVector(XYZ v) { return BasisX * v.X + BasisY * v.Y + BasisZ * v.Z; }

        public Transform Multiply(Transform right)
        {
            var t = new Transform();
            t.BasisX = OfVector(right.BasisX);
            t.BasisY = OfVector(right.BasisY);
            t.BasisZ = OfVector(right.BasisZ);
            t.Origin = OfPoint(right.Origin);
            return t;
        }

        public static Transform operator *(Transform left, Transform right) { return left.Multiply(right); }

        public Transform Inverse
        {
            get
            {
                // Inverse of the 3x3 basis by the adjugate, then the origin.
                XYZ a = BasisX, b = BasisY, c = BasisZ;
                double det = Determinant;
                var r0 = b.CrossProduct(c) / det;
                var r1 = c.CrossProduct(a) / det;
                var r2 = a.CrossProduct(b) / det;
                var t = new Transform();
                t.BasisX = new XYZ(r0.X, r1.X, r2.X);
                t.BasisY = new XYZ(r0.Y, r1.Y, r2.Y);
                t.BasisZ = new XYZ(r0.Z, r1.Z, r2.Z);
                t.Origin = -t.OfVector(Origin);
                return t;
            }
        }

        public bool AlmostEqual(Transform o)
        {
            return Origin.IsAlmostEqualTo(o.Origin) && BasisX.IsAlmostEqualTo(o.BasisX) && BasisY.IsAlmostEqualTo(o.BasisY) && BasisZ.IsAlmostEqualTo(o.BasisZ);
        }
    }

    public class Plane
    {
        public Plane(XYZ normal, XYZ origin) : this(origin, normal, true) { }

        private Plane(XYZ origin, XYZ normal, bool unused)
        {
            Origin = origin;
            Normal = normal.Normalize();
            var helper = Math.Abs(Normal.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            XVec = helper.CrossProduct(Normal).Normalize();
            if (Normal.IsAlmostEqualTo(XYZ.BasisZ)) XVec = XYZ.BasisX;
            YVec = Normal.CrossProduct(XVec).Normalize();
        }

        public Plane(XYZ xVec, XYZ yVec, XYZ origin)
        {
            Origin = origin; XVec = xVec.Normalize(); YVec = yVec.Normalize(); Normal = XVec.CrossProduct(YVec).Normalize();
        }

        public XYZ Origin { get; private set; }
        public XYZ Normal { get; private set; }
        public XYZ XVec { get; private set; }
        public XYZ YVec { get; private set; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin) { return new Plane(origin, normal, true); }
        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY) { return new Plane(basisX, basisY, origin); }
        public static Plane CreateByThreePoints(XYZ p1, XYZ p2, XYZ p3)
        {
            return new Plane(p1, (p2 - p1).CrossProduct(p3 - p1), true);
        }

        /// <summary>Projects a point onto the plane: its UV in the plane and its distance.</summary>
        public void Project(XYZ point, out UV uv, out double distance)
        {
            var d = point - Origin;
            uv = new UV(d.DotProduct(XVec), d.DotProduct(YVec));
            distance = Math.Abs(d.DotProduct(Normal));
        }
    }

    public class BoundingBoxXYZ
    {
        public BoundingBoxXYZ() { Min = XYZ.Zero; Max = XYZ.Zero; Transform = Transform.Identity; Enabled = true; }
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        public Transform Transform { get; set; }
        public bool Enabled { get; set; }

        /// <summary>
        /// Every dimension reports enabled here, whatever was set before, unlike Revit, which keeps
        /// a separate minimum and maximum enabled flag for each dimension.
        /// </summary>
        public bool get_MinEnabled(int dim) { return true; }
        public bool get_MaxEnabled(int dim) { return true; }
        /// <summary>
        /// The value is ignored in this stub, whereas Revit stores it for the given dimension.
        /// </summary>
        public void set_MinEnabled(int dim, bool value) { }
        public void set_MaxEnabled(int dim, bool value) { }
        public XYZ get_Bounds(int bound) { return bound == 0 ? Min : Max; }
        public void set_Bounds(int bound, XYZ value) { if (bound == 0) Min = value; else Max = value; }
    }

    public class BoundingBoxUV
    {
        public BoundingBoxUV() { Min = UV.Zero; Max = UV.Zero; }
        public BoundingBoxUV(double minU, double minV, double maxU, double maxV) { Min = new UV(minU, minV); Max = new UV(maxU, maxV); }
        public UV Min { get; set; }
        public UV Max { get; set; }
    }

    public class Outline
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint) { MinimumPoint = minimumPoint; MaximumPoint = maximumPoint; }
        public XYZ MinimumPoint { get; set; }
        public XYZ MaximumPoint { get; set; }
        public bool IsEmpty { get { return MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z; } }

        public bool Contains(XYZ p, double tolerance)
        {
            return p.X >= MinimumPoint.X - tolerance && p.Y >= MinimumPoint.Y - tolerance && p.Z >= MinimumPoint.Z - tolerance
                && p.X <= MaximumPoint.X + tolerance && p.Y <= MaximumPoint.Y + tolerance && p.Z <= MaximumPoint.Z + tolerance;
        }

        public bool Intersects(Outline o, double tolerance)
        {
            return MinimumPoint.X <= o.MaximumPoint.X + tolerance && o.MinimumPoint.X <= MaximumPoint.X + tolerance
                && MinimumPoint.Y <= o.MaximumPoint.Y + tolerance && o.MinimumPoint.Y <= MaximumPoint.Y + tolerance
                && MinimumPoint.Z <= o.MaximumPoint.Z + tolerance && o.MinimumPoint.Z <= MaximumPoint.Z + tolerance;
        }

        public void AddPoint(XYZ p)
        {
            MinimumPoint = new XYZ(Math.Min(MinimumPoint.X, p.X), Math.Min(MinimumPoint.Y, p.Y), Math.Min(MinimumPoint.Z, p.Z));
            MaximumPoint = new XYZ(Math.Max(MaximumPoint.X, p.X), Math.Max(MaximumPoint.Y, p.Y), Math.Max(MaximumPoint.Z, p.Z));
        }
    }

    public enum SetComparisonResult { Disjoint = 0, Overlap = 1, Subset = 2, Superset = 3, Equal = 4, BothEmpty = 5, LeftEmpty = 6, RightEmpty = 7 }

    public class IntersectionResult
    {
        public XYZ XYZPoint { get; set; }
        public UV UVPoint { get; set; }
        public double Parameter { get; set; }
        public double Distance { get; set; }
    }

    public class IntersectionResultArray : APIObjectList<IntersectionResult>
    {
        public new IntersectionResultArrayIterator ForwardIterator() { return new IntersectionResultArrayIterator(m_items); }
    }

    public class IntersectionResultArrayIterator : APIObjectIterator<IntersectionResult>
    {
        internal IntersectionResultArrayIterator(List<IntersectionResult> items) : base(items) { }
    }
}

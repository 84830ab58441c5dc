/*
 * Rotates a point about an axis through a given origin by building a rotation transform and
 * applying it with explicit matrix arithmetic.
 */
using Autodesk.Revit.DB;

namespace WelviVio.EZu.Tools.Bll
{
    public static class LayoutRetangleHelper
    {
        public static XYZ RotateTo(XYZ pt, XYZ origin, XYZ axis, double angle)
        {
            Transform t = Assist.RevitVersionFuncs.CreateRotationAtPoint(axis, angle, origin);
            XYZ pt2 = TransformPoint(pt, t);
            return pt2;
        }

        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            double x = point.X;
            double y = point.Y;
            double z = point.Z;
            XYZ basisX = transform.BasisX;
            XYZ basisY = transform.BasisY;
            XYZ basisZ = transform.BasisZ;
            XYZ origin = transform.Origin;
            // Each output coordinate is the point's coordinates weighted by that component of the
            // three basis vectors, plus the origin; a quarter turn about Z through the origin maps
            // (1, 0, 0) to (0, 1, 0).
            double newX = x * basisX.X + y * basisY.X + z * basisZ.X + origin.X;
            double newY = x * basisX.Y + y * basisY.Y + z * basisZ.Y + origin.Y;
            double newZ = x * basisX.Z + y * basisY.Z + z * basisZ.Z + origin.Z;
            return new XYZ(newX, newY, newZ);
        }
    }
}

// Stand-in for Revit's API members that copying hosted elements calls (015): an instance's
// structural type, an opening's host (data "HostId", so that it moves and copies with its wall),
// a host object's HOST_ID_PARAM (the host itself, the id that its inserts' hosts give), a planar
// face's normal and where a line meets the face; and the element classes that a copy sorts by
// class (stairs, areas, zones and their tags), which the stand-in makes no elements of.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public partial class FamilyInstance
    {
        public StructuralType StructuralType { get { return (StructuralType)GetData("StructuralType", 0); } }
    }

    public partial class Opening
    {
        public Element Host { get { return m_document.GetElement(GetData("HostId", ElementId.InvalidElementId)); } }
    }

    public partial class HostObject
    {
        internal override IEnumerable<BuiltInParameter> ComputedParameters() { return base.ComputedParameters().Concat(new[] { BuiltInParameter.HOST_ID_PARAM }); }

        internal override Parameter GetComputedParameter(BuiltInParameter bip)
        {
            return bip == BuiltInParameter.HOST_ID_PARAM ? Parameter.Computed(this, bip, "主体 ID", () => Id) : base.GetComputedParameter(bip);
        }
    }

    public partial class PlanarFace
    {
        public XYZ ComputeNormal(UV point) { return FaceNormal; }

        /// <summary>Overlap (with the point) where the line meets the face, else Disjoint.</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            var line = curve as Line;
            double den = line == null ? 0 : line.Direction.DotProduct(FaceNormal);
            if (Math.Abs(den) < 1e-12) return SetComparisonResult.Disjoint;
            var p = line.Origin + line.Direction * ((Origin - line.Origin).DotProduct(FaceNormal) / den);
            if (!IsInside(ToUV(p)) || line.Distance(p) > 1e-9) return SetComparisonResult.Disjoint;
            resultArray = new IntersectionResultArray();
            resultArray.Append(new IntersectionResult { XYZPoint = p, UVPoint = ToUV(p), Parameter = line.GetParameterOf(p) });
            return SetComparisonResult.Overlap;
        }
    }

    public partial class Area : SpatialElement { protected internal Area() { } }
    public partial class AreaTag : Element { protected internal AreaTag() { } }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Stairs : Element { protected internal Stairs() { } }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public partial class SpaceTag : Element { protected internal SpaceTag() { } }
    public partial class Zone : Element { protected internal Zone() { } }
}

// Stand-in for Revit's API rooms and spatial elements (Autodesk.Revit.DB.SpatialElement,
// Architecture.Room, BoundarySegment, SpatialElementBoundaryOptions, AreaVolumeSettings,
// LinkElementId). A room or space keeps its boundary in its data: "Boundary" (the curves of its
// outer loop, in order) and "BoundaryIds" (the element that makes each curve).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum SpatialElementBoundaryLocation { Finish = 0, Center = 1, CoreBoundary = 2, CoreCenter = 3 }
    public enum SpatialElementType { Room = 0, Space = 1, Area = 2 }

    public class SpatialElementBoundaryOptions
    {
        public SpatialElementBoundaryLocation SpatialElementBoundaryLocation { get; set; }
    }

    public class BoundarySegment : IDisposable
    {
        private readonly Curve m_curve;
        /// <summary>
        /// LinkElementId is always the invalid id in this stub, whereas Revit gives the element's
        /// id in the linked model when a linked element makes the segment.
        /// </summary>
        internal BoundarySegment(Curve curve, ElementId id) { m_curve = curve; ElementId = id ?? ElementId.InvalidElementId; }
        public ElementId ElementId { get; private set; }
        public ElementId LinkElementId { get { return ElementId.InvalidElementId; } }
        public Curve GetCurve() { return m_curve.Clone(); }
        public void Dispose() { }
    }

    public class LinkElementId
    {
        public LinkElementId(ElementId hostElementId) { HostElementId = hostElementId; }
        public ElementId HostElementId { get; private set; }
    }

    public partial class SpatialElement
    {
        public Level Level { get { return m_document.GetElement(m_levelId) as Level; } }
        public string Number { get { return GetData("Number", ""); } set { SetData("Number", value); } }

        /// <summary>The boundary loops (one here: the outer loop); empty when the element is not bounded.</summary>
        public IList<IList<BoundarySegment>> GetBoundarySegments(SpatialElementBoundaryOptions options)
        {
            // The options are ignored here, so the boundary location (finish, center, core) never
            // changes the curves, and at most the outer loop is returned; Revit places the
            // boundary by the options and also returns inner loops.
            var curves = GetData("Boundary", new List<Curve>());
            var ids = GetData("BoundaryIds", new List<ElementId>());
            var loops = new List<IList<BoundarySegment>>();
            if (curves.Count > 0) loops.Add(curves.Select((c, i) => new BoundarySegment(c, i < ids.Count ? ids[i] : null)).ToList());
            return loops;
        }

        /// <summary>The plan area inside the boundary.</summary>
        public double Area
        {
            get
            {
                var pts = GetData("Boundary", new List<Curve>()).SelectMany(c => c.Tessellate().Skip(1)).ToList();
                double a = 0;
                for (int i = 0; i < pts.Count; i++) a += pts[i].X * pts[(i + 1) % pts.Count].Y - pts[(i + 1) % pts.Count].X * pts[i].Y;
                return Math.Abs(a) / 2;
            }
        }

        internal override void OnTransformed(Transform t)
        {
            if (Data.ContainsKey("Boundary")) Data["Boundary"] = GetData("Boundary", new List<Curve>()).Select(c => c.CreateTransformed(t)).ToList();
        }
    }

    /// <summary>The document's rule for where room, space and area boundaries lie.</summary>
    public class AreaVolumeSettings
    {
        private readonly Document m_doc;
        private AreaVolumeSettings(Document doc) { m_doc = doc; }
        public static AreaVolumeSettings GetAreaVolumeSettings(Document document) { return new AreaVolumeSettings(document); }

        public SpatialElementBoundaryLocation GetSpatialElementBoundaryLocation(SpatialElementType spatialElementType)
        {
            return (SpatialElementBoundaryLocation)m_doc.ProjectInformation.GetData("BoundaryLocation" + spatialElementType, 0);
        }

        public void SetSpatialElementBoundaryLocation(SpatialElementBoundaryLocation location, SpatialElementType spatialElementType)
        {
            m_doc.ProjectInformation.SetData("BoundaryLocation" + spatialElementType, (int)location);
        }
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Room
    {
        public Level UpperLimit
        {
            get { return m_document.GetElement(GetData("UpperLimitId", ElementId.InvalidElementId)) as Level; }
            set { SetData("UpperLimitId", value == null ? null : value.Id); }
        }

        public double LimitOffset { get { return GetData("LimitOffset", 0.0); } set { SetData("LimitOffset", value); } }
        public double BaseOffset { get { return GetData("BaseOffset", 0.0); } set { SetData("BaseOffset", value); } }    }
}

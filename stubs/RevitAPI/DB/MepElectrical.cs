// Stand-in for Revit's API wiring and electrical systems (Autodesk.Revit.DB.Electrical.Wire,
// ElectricalSystem). A wire keeps its vertices in its data ("Vertices"); its two connectors sit
// on its first and last vertex. Cable trays and conduits are plain MEP curves. An electrical
// system keeps its system type in its data.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Electrical
{
    public partial class Wire
    {
        internal override Domain MepDomain { get { return Domain.DomainElectrical; } }
        private List<XYZ> Vertices { get { return GetData("Vertices", new List<XYZ>()); } }

        public WiringType WiringType { get { return (WiringType)GetData("WiringType", 0); } }
        public int NumberOfVertices { get { return Vertices.Count; } }
        /// <summary>
        /// An index out of range throws .NET's ArgumentOutOfRangeException from the list here, not
        /// Revit's own exception type.
        /// </summary>
        public XYZ GetVertex(int index) { return Vertices[index]; }

        public void InsertVertex(int index, XYZ vertexPoint)
        {
            var list = new List<XYZ>(Vertices);
            list.Insert(index, vertexPoint);
            SetData("Vertices", list);
        }

        public void RemoveVertex(int index)
        {
            var list = new List<XYZ>(Vertices);
            if (list.Count <= 2) throw new Exceptions.InvalidOperationException("A wire keeps at least two vertices.");
            list.RemoveAt(index);
            SetData("Vertices", list);
        }

        internal override List<ConnectorInfo> MepConnectors()
        {
            var v = Vertices;
            if (v.Count < 2) return new List<ConnectorInfo>();
            return new List<ConnectorInfo>
            {
                new ConnectorInfo { Origin = v[0], Direction = (v[0] - v[1]).Normalize(), Domain = Domain.DomainElectrical },
                new ConnectorInfo { Origin = v[v.Count - 1], Direction = (v[v.Count - 1] - v[v.Count - 2]).Normalize(), Domain = Domain.DomainElectrical }
            };
        }

        internal override List<XYZ> GetExtentPoints() { return Vertices; }

        public static Wire Create(Document document, ElementId wireTypeId, ElementId viewId, WiringType wiringType, IList<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            if (vertexPoints == null || vertexPoints.Count < 2) throw new Exceptions.ArgumentException("A wire needs at least two vertices.");
            var wire = document.AddElement(new Wire());
            wire.m_category = BuiltInCategory.OST_Wire;
            wire.m_typeId = wireTypeId;
            wire.m_ownerViewId = viewId;
            wire.SetData("WiringType", (int)wiringType);
            wire.SetData("Vertices", vertexPoints.ToList());
            if (startConnectorTo != null) new Connector(wire, 0).ConnectTo(startConnectorTo);
            if (endConnectorTo != null) new Connector(wire, 1).ConnectTo(endConnectorTo);
            return wire;
        }
    }

    public partial class CableTrayConduitBase : MEPCurve
    {
        protected internal CableTrayConduitBase() { }
        internal override Domain MepDomain { get { return Domain.DomainCableTrayConduit; } }
    }

    public partial class CableTray : CableTrayConduitBase
    {
        protected internal CableTray() { }
        internal override ConnectorProfileType MepShape { get { return ConnectorProfileType.Rectangular; } }
    }

    public partial class Conduit : CableTrayConduitBase { protected internal Conduit() { } }

    public partial class ElectricalSystem
    {
        public ElectricalSystemType SystemType { get { return (ElectricalSystemType)GetData("SystemType", 0); } }
    }
}

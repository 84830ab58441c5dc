// Stand-in for Revit's API MEP factories of a document (Autodesk.Revit.Creation.Document:
// fittings, flexible ducts, spaces, electrical systems). A fitting is a family instance of the
// fitting type that the first curve's type names, placed where the curves meet; the curves'
// ends are moved onto it and its connectors, made from theirs, are connected to them.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.Creation
{
    public partial class Document
    {
        /// <summary>The point of the first connector's line nearest to the second connector's line.</summary>
        private static XYZ MepMeet(Connector first, Connector second)
        {
            XYZ o1 = first.Origin, d1 = first.Info.Direction, o2 = second.Origin, d2 = second.Info.Direction;
            double b = d1.DotProduct(d2), den = 1 - b * b;
            if (den < 1e-9) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The connectors are parallel.");
            var w = o1 - o2;
            return o1 + d1 * ((b * d2.DotProduct(w) - d1.DotProduct(w)) / den);
        }

        private FamilyInstance MepFitting(string kind, MEPCurve source, XYZ point, params Connector[] connectors)
        {
            m_doc.AssertModifiable();
            if (source == null) throw new Autodesk.Revit.Exceptions.ArgumentException("A fitting needs a pipe or duct connector.");
            if (kind == "Transition" && connectors[0].Shape != connectors[1].Shape) kind = "MultiShapeTransition";
            var type = m_doc.GetElement(source.GetTypeId()) as MEPCurveType;
            var infos = new List<ConnectorInfo>();
            foreach (var c in connectors)
            {
                if (c.Owner is MEPCurve curve && c.ConnectorType == ConnectorType.End) curve.MepMoveEnd(c.Id, point);
                var info = c.Info;
                info.Origin = point;
                info.Direction = -info.Direction;
                info.Type = ConnectorType.End;
                infos.Add(info);
            }
            var fitting = FamilyInstance.MepNewFitting(m_doc, type == null ? ElementId.InvalidElementId : type.MepFitting(kind), point, source.LevelId, infos);
            for (int i = 0; i < connectors.Length; i++) new Connector(fitting, i).ConnectTo(connectors[i]);
            return fitting;
        }

        private static MEPCurve MepSource(params Connector[] connectors) { return connectors.Select(c => c.Owner).OfType<MEPCurve>().FirstOrDefault(); }

        public FamilyInstance NewElbowFitting(Connector connector1, Connector connector2)
        {
            return MepFitting("Elbow", MepSource(connector1, connector2), MepMeet(connector1, connector2), connector1, connector2);
        }

        public FamilyInstance NewTeeFitting(Connector connector1, Connector connector2, Connector connector3)
        {
            return MepFitting("Tee", MepSource(connector1, connector2, connector3), MepMeet(connector1, connector3), connector1, connector2, connector3);
        }

        public FamilyInstance NewCrossFitting(Connector connector1, Connector connector2, Connector connector3, Connector connector4)
        {
            return MepFitting("Cross", MepSource(connector1, connector2, connector3, connector4), MepMeet(connector1, connector3), connector1, connector2, connector3, connector4);
        }

        public FamilyInstance NewTransitionFitting(Connector connector1, Connector connector2)
        {
            return MepFitting("Transition", MepSource(connector1, connector2), (connector1.Origin + connector2.Origin) / 2, connector1, connector2);
        }

        public FamilyInstance NewUnionFitting(Connector connector1, Connector connector2)
        {
            return MepFitting("Union", MepSource(connector1, connector2), (connector1.Origin + connector2.Origin) / 2, connector1, connector2);
        }

        /// <summary>A takeoff where the connector's line meets the curve, joined to a new tap on the curve.</summary>
        public FamilyInstance NewTakeoffFitting(Connector connector, MEPCurve curve)
        {
            m_doc.AssertModifiable();
            var main = new Connector(curve, 0);
            var point = MepMeet(main, connector);
            var tap = new Connector(curve, curve.MepTap(point, -connector.Info.Direction));
            return MepFitting("Takeoff", curve, point, connector, tap);
        }

        public FlexDuct NewFlexDuct(IList<XYZ> points, FlexDuctType ductType)
        {
            var level = m_doc.AllElements().OfType<Level>().Where(l => l.Elevation <= points[0].Z + 1e-6).OrderByDescending(l => l.Elevation).FirstOrDefault();
            // Only the first and last points are used, so the flex duct here runs straight between
            // them, whereas Revit keeps every given point along the duct's path.
            return MEPCurve.MepCreate<FlexDuct>(m_doc, ElementId.InvalidElementId, ductType.Id, level == null ? ElementId.InvalidElementId : level.Id, points[0], points[points.Count - 1], BuiltInCategory.OST_FlexDuctCurves);
        }

        public Space NewSpace(Level level, UV point)
        {
            var space = m_doc.AddElement(new Space());
            space.m_category = BuiltInCategory.OST_MEPSpaces;
            space.m_levelId = level.Id;
            space.m_name = "空间";
            space.m_location = new LocationPoint(space, new XYZ(point.U, point.V, level.Elevation), 0);
            return space;
        }

        public ElectricalSystem NewElectricalSystem(ICollection<ElementId> electricalComponents, ElectricalSystemType electricalSystemType)
        {
            var system = m_doc.AddElement(new ElectricalSystem());
            system.m_name = m_doc.AllElements().OfType<ElectricalSystem>().Count().ToString();
            system.SetData("SystemType", (int)electricalSystemType);
            foreach (var id in electricalComponents) m_doc.GetElement(id).SetData("MepSystemId", system.Id);
            return system;
        }
    }
}

// Stand-in for Revit's API MEP curves (Autodesk.Revit.DB.MEPCurve, MEPCurveType; Pipe, Duct,
// FlexPipe, FlexDuct and their types). A pipe or duct is a curve element: its two end connectors
// follow its location curve, taps added by takeoffs sit on it ("MepTaps"); its size (data
// "Diameter", "Width", "Height"), system type and system are stored in its data and read through
// the built-in parameters. A type keeps its fitting types in its data ("Fitting.Elbow", ...).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.DB
{
    public partial class MEPCurve
    {
        internal virtual Domain MepDomain { get { return Domain.DomainPiping; } }
        internal virtual ConnectorProfileType MepShape { get { return ConnectorProfileType.Round; } }

        public ConnectorManager ConnectorManager { get { return new ConnectorManager(this); } }
        public MEPSystem MEPSystem { get { return MepFindSystem(); } }

        private double Size(string key, bool round)
        {
            if ((MepShape == ConnectorProfileType.Round) != round) throw new Exceptions.InvalidOperationException("The curve has no " + key.ToLower() + ".");
            return GetData(key, 0.0);
        }

        public double Diameter { get { return Size("Diameter", true); } }
        public double Width { get { return Size("Width", false); } }
        public double Height { get { return Size("Height", false); } }

        internal Curve MepCurve { get { return ((LocationCurve)m_location).Curve; } }

        internal MEPSystemClassification MepClassification
        {
            get { var t = m_document.GetElement(GetData<ElementId>("MepSystemTypeId", null)) as MEPSystemType; return t == null ? MEPSystemClassification.UndefinedSystemClassification : t.SystemClassification; }
        }

        internal override List<ConnectorInfo> MepConnectors()
        {
            var c = MepCurve;
            var list = new List<ConnectorInfo> { Info(c.GetEndPoint(0), -c.ComputeDerivatives(0, true).BasisX, ConnectorType.End), Info(c.GetEndPoint(1), c.ComputeDerivatives(1, true).BasisX, ConnectorType.End) };
            var taps = GetData("MepTaps", new List<XYZ>());
            var dirs = GetData("MepTapDirs", new List<XYZ>());
            for (int i = 0; i < taps.Count; i++) list.Add(Info(taps[i], dirs[i], ConnectorType.Curve));
            return list;
        }

        private ConnectorInfo Info(XYZ origin, XYZ direction, ConnectorType type)
        {
            return new ConnectorInfo
            {
                Origin = origin, Direction = direction.Normalize(), Type = type, Domain = MepDomain, Shape = MepShape, Classification = MepClassification,
                Radius = GetData("Diameter", 0.0) / 2, Width = GetData("Width", 0.0), Height = GetData("Height", 0.0)
            };
        }

        /// <summary>Takes the size of the connector.</summary>
        internal void MepStoreSize(ConnectorInfo info)
        {
            if (MepShape == ConnectorProfileType.Round) SetData("Diameter", info.Radius * 2);
            else { SetData("Width", info.Width); SetData("Height", info.Height); }
        }

        /// <summary>Moves the end of the curve to the point.</summary>
        internal void MepMoveEnd(int end, XYZ point)
        {
            var c = MepCurve;
            var other = c.GetEndPoint(1 - end);
            ((LocationCurve)m_location).Curve = end == 0 ? Line.CreateBound(point, other) : Line.CreateBound(other, point);
        }

        internal int MepTap(XYZ point, XYZ direction)
        {
            SetData("MepTaps", new List<XYZ>(GetData("MepTaps", new List<XYZ>())) { point });
            SetData("MepTapDirs", new List<XYZ>(GetData("MepTapDirs", new List<XYZ>())) { direction });
            return MepConnectors().Count - 1;
        }

        /// <summary>Sets the system type and puts the curve into the system of that type in its network, or a new one.</summary>
        internal void MepAssignSystem(ElementId systemTypeId)
        {
            SetData("MepSystemTypeId", systemTypeId);
            SetData("MepSystemId", null);
            var type = m_document.GetElement(systemTypeId) as MEPSystemType;
            if (type == null) return;
            var system = MepNetwork().Select(e => m_document.GetElement(e.GetData<ElementId>("MepSystemId", null)) as MEPSystem)
                .FirstOrDefault(s => s != null && s.m_typeId == systemTypeId);
            if (system == null)
            {
                system = this is Pipe || this is FlexPipe ? (MEPSystem)m_document.AddElement(new PipingSystem()) : m_document.AddElement(new MechanicalSystem());
                system.m_category = this is Pipe || this is FlexPipe ? BuiltInCategory.OST_PipingSystem : BuiltInCategory.OST_DuctSystem;
                system.m_typeId = systemTypeId;
                var prefix = string.IsNullOrEmpty(type.Abbreviation) ? type.Name : type.Abbreviation;
                system.m_name = prefix + " " + m_document.AllElements().OfType<MEPSystem>().Count(s => s.m_typeId == systemTypeId);
            }
            SetData("MepSystemId", system.Id);
        }

        /// <summary>Makes a curve of the class between the points, of the type, level and system type.</summary>
        internal static T MepCreate<T>(Document doc, ElementId systemTypeId, ElementId typeId, ElementId levelId, XYZ start, XYZ end, BuiltInCategory category) where T : MEPCurve
        {
            if (start.IsAlmostEqualTo(end, 1e-6)) throw new Exceptions.ArgumentException("The start and end points are too close.");
            var curve = doc.AddElement((T)Activator.CreateInstance(typeof(T), true));
            curve.m_category = category;
            curve.m_typeId = typeId;
            curve.m_levelId = levelId;
            curve.m_location = new LocationCurve(curve, Line.CreateBound(start, end));
            if (curve.MepShape == ConnectorProfileType.Round) curve.SetData("Diameter", (curve.MepDomain == Domain.DomainPiping ? 100 : 400) / 304.8);
            else { curve.SetData("Width", 400 / 304.8); curve.SetData("Height", 320 / 304.8); }
            curve.MepAssignSystem(systemTypeId);
            return curve;
        }

        /// <summary>Makes a curve from the connector to the point, of the connector's size and system (or a system type of its classification), connected to it.</summary>
        internal static T MepCreate<T>(Document doc, ElementId typeId, ElementId levelId, Connector start, XYZ end, BuiltInCategory category) where T : MEPCurve
        {
            var system = start.Owner.MepFindSystem();
            var type = doc.AllElements().OfType<MEPSystemType>().FirstOrDefault(t => t.SystemClassification == start.Info.Classification);
            var systemTypeId = system != null ? system.GetTypeId() : start.Owner.GetData("MepSystemTypeId", type == null ? ElementId.InvalidElementId : type.Id);
            var curve = MepCreate<T>(doc, ElementId.InvalidElementId, typeId, levelId, start.Origin, end, category);
            curve.MepStoreSize(start.Info);
            new Connector(curve, 0).ConnectTo(start);
            curve.MepAssignSystem(systemTypeId);
            return curve;
        }

        internal Parameter MepParameter(BuiltInParameter bip, string name, Func<object> getter, Action<object> setter = null, bool length = true)
        {
            var p = Parameter.Computed(this, bip, name, getter, setter);
            if (length) p.m_definition.ParameterType = ParameterType.Length;
            return p;
        }

        internal Parameter MepSizeParameter(BuiltInParameter bip, string name, string key)
        {
            return MepParameter(bip, name, () => Size(key, key == "Diameter"), v => SetData(key, Convert.ToDouble(v)));
        }

        private double Elevation { get { var l = m_document.GetElement(m_levelId) as Level; return l == null ? 0 : l.Elevation; } }
        private double HalfHeight { get { return (MepShape == ConnectorProfileType.Round ? GetData("Diameter", 0.0) : GetData("Height", 0.0)) / 2; } }
        private double MidZ { get { return MepCurve.Evaluate(0.5, true).Z; } }

        internal override IEnumerable<BuiltInParameter> ComputedParameters()
        {
            foreach (var b in base.ComputedParameters()) yield return b;
            if (m_location is LocationCurve)
                foreach (var b in new[] { BuiltInParameter.CURVE_ELEM_LENGTH, BuiltInParameter.RBS_OFFSET_PARAM, BuiltInParameter.RBS_START_OFFSET_PARAM, BuiltInParameter.RBS_END_OFFSET_PARAM,
                BuiltInParameter.RBS_OFFSET_UP_PARAM, BuiltInParameter.RBS_OFFSET_DOWN_PARAM, BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM, BuiltInParameter.RBS_SYSTEM_NAME_PARAM })
                yield return b;
        }

        internal override Parameter GetComputedParameter(BuiltInParameter bip)
        {
            if (!(m_location is LocationCurve)) return base.GetComputedParameter(bip);
            switch (bip)
            {
                case BuiltInParameter.CURVE_ELEM_LENGTH: return MepParameter(bip, "长度", () => MepCurve.Length);
                case BuiltInParameter.RBS_OFFSET_PARAM:
                    return MepParameter(bip, "偏移量", () => MidZ - Elevation, v => m_location.Move(new XYZ(0, 0, Convert.ToDouble(v) + Elevation - MidZ)));
                // The start and end offset parameters are read-only in this stub, whereas in Revit
                // they can be set on a pipe or duct to raise or lower that end.
                case BuiltInParameter.RBS_START_OFFSET_PARAM: return MepParameter(bip, "开始偏移", () => MepCurve.GetEndPoint(0).Z - Elevation);
                case BuiltInParameter.RBS_END_OFFSET_PARAM: return MepParameter(bip, "端点偏移", () => MepCurve.GetEndPoint(1).Z - Elevation);
                case BuiltInParameter.RBS_OFFSET_UP_PARAM: return MepParameter(bip, "顶部偏移", () => MidZ + HalfHeight - Elevation);
                case BuiltInParameter.RBS_OFFSET_DOWN_PARAM: return MepParameter(bip, "底部偏移", () => MidZ - HalfHeight - Elevation);
                case BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM:
                    return MepParameter(bip, "系统分类", () => MepClassification == MEPSystemClassification.UndefinedSystemClassification ? "未定义" : MepClassification.ToString(), null, false);
                case BuiltInParameter.RBS_SYSTEM_NAME_PARAM: return MepParameter(bip, "系统名称", () => MEPSystem == null ? "" : MEPSystem.Name, null, false);
            }
            return base.GetComputedParameter(bip);
        }
    }

    public partial class MEPCurveType
    {
        internal ElementId MepFitting(string kind) { return GetData("Fitting." + kind, ElementId.InvalidElementId); }

        internal static readonly Dictionary<BuiltInParameter, string> FittingParameters = new Dictionary<BuiltInParameter, string>
        {
            { BuiltInParameter.RBS_PIPE_ELBOW_STYLE_PARAM, "Elbow" }, { BuiltInParameter.RBS_PIPE_TEE_STYLE_PARAM, "Tee" }, { BuiltInParameter.RBS_PIPE_CROSS_STYLE_PARAM, "Cross" },
            { BuiltInParameter.RBS_PIPE_TRANSITION_STYLE_PARAM, "Transition" }, { BuiltInParameter.RBS_PIPE_TAKEOFF_STYLE_PARAM, "Takeoff" },
            { BuiltInParameter.RBS_CURVETYPE_DEFAULT_ELBOW_PARAM, "Elbow" }, { BuiltInParameter.RBS_CURVETYPE_DEFAULT_TEE_PARAM, "Tee" }, { BuiltInParameter.RBS_CURVETYPE_DEFAULT_CROSS_PARAM, "Cross" },
            { BuiltInParameter.RBS_CURVETYPE_DEFAULT_TRANSITION_PARAM, "Transition" }, { BuiltInParameter.RBS_CURVETYPE_DEFAULT_TAKEOFF_PARAM, "Takeoff" },
            { BuiltInParameter.RBS_CURVETYPE_MULTISHAPE_TRANSITION_PARAM, "MultiShapeTransition" },
        };

        private bool OwnsFittingParameter(BuiltInParameter bip) { return bip.ToString().StartsWith(this is PipeType ? "RBS_PIPE" : "RBS_CURVETYPE"); }

        internal override IEnumerable<BuiltInParameter> ComputedParameters()
        {
            return base.ComputedParameters().Concat(FittingParameters.Keys.Where(OwnsFittingParameter));
        }

        internal override Parameter GetComputedParameter(BuiltInParameter bip)
        {
            string kind;
            if (FittingParameters.TryGetValue(bip, out kind) && OwnsFittingParameter(bip))
                return Parameter.Computed(this, bip, kind, () => MepFitting(kind), v => SetData("Fitting." + kind, (ElementId)v));
            return base.GetComputedParameter(bip);
        }
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public partial class Pipe
    {
        public PipeType PipeType { get { return m_document.GetElement(m_typeId) as PipeType; } }

        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            return MepCreate<Pipe>(document, systemTypeId, pipeTypeId, levelId, startPoint, endPoint, BuiltInCategory.OST_PipeCurves);
        }

        public static Pipe Create(Document document, ElementId pipeTypeId, ElementId levelId, Connector startConnector, XYZ endPoint)
        {
            return MepCreate<Pipe>(document, pipeTypeId, levelId, startConnector, endPoint, BuiltInCategory.OST_PipeCurves);
        }

        internal override IEnumerable<BuiltInParameter> ComputedParameters()
        {
            return base.ComputedParameters().Concat(new[] { BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, BuiltInParameter.RBS_PIPE_OUTER_DIAMETER, BuiltInParameter.RBS_PIPE_SLOPE, BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM });
        }

        internal override Parameter GetComputedParameter(BuiltInParameter bip)
        {
            switch (bip)
            {
                case BuiltInParameter.RBS_PIPE_DIAMETER_PARAM: return MepSizeParameter(bip, "直径", "Diameter");
                // In this stub the outer diameter always equals Diameter, whereas in Revit it
                // comes from the pipe segment's size table and is usually larger than the nominal
                // diameter.
                case BuiltInParameter.RBS_PIPE_OUTER_DIAMETER: return MepParameter(bip, "外径", () => Diameter);
                case BuiltInParameter.RBS_PIPE_SLOPE:
                    {
                        var d = MepCurve.GetEndPoint(1) - MepCurve.GetEndPoint(0);
                        var run = Math.Sqrt(d.X * d.X + d.Y * d.Y);
                        return MepParameter(bip, "坡度", () => run < 1e-9 ? 0 : Math.Abs(d.Z) / run, null, false);
                    }
                case BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM:
                    return MepParameter(bip, "系统类型", () => GetData("MepSystemTypeId", ElementId.InvalidElementId), v => MepAssignSystem((ElementId)v), false);
            }
            return base.GetComputedParameter(bip);
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public partial class DuctType
    {
        internal ConnectorProfileType Shape { get { return (ConnectorProfileType)GetData("Shape", 0); } }
    }

    public partial class Duct
    {
        internal override Domain MepDomain { get { return Domain.DomainHvac; } }
        internal override ConnectorProfileType MepShape { get { var t = DuctType; return t == null ? ConnectorProfileType.Round : t.Shape; } }
        public DuctType DuctType { get { return m_document.GetElement(m_typeId) as DuctType; } }

        public static Duct Create(Document document, ElementId systemTypeId, ElementId ductTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint)
        {
            return MepCreate<Duct>(document, systemTypeId, ductTypeId, levelId, startPoint, endPoint, BuiltInCategory.OST_DuctCurves);
        }

        public static Duct Create(Document document, ElementId ductTypeId, ElementId levelId, Connector startConnector, XYZ endPoint)
        {
            return MepCreate<Duct>(document, ductTypeId, levelId, startConnector, endPoint, BuiltInCategory.OST_DuctCurves);
        }

        internal override IEnumerable<BuiltInParameter> ComputedParameters()
        {
            var round = MepShape == ConnectorProfileType.Round;
            return base.ComputedParameters().Concat(round ? new[] { BuiltInParameter.RBS_CURVE_DIAMETER_PARAM } : new[] { BuiltInParameter.RBS_CURVE_WIDTH_PARAM, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM })
                .Concat(new[] { BuiltInParameter.RBS_DUCT_EQUIVALENT_DIAMETER_PARAM, BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM });
        }

        internal override Parameter GetComputedParameter(BuiltInParameter bip)
        {
            var round = MepShape == ConnectorProfileType.Round;
            switch (bip)
            {
                case BuiltInParameter.RBS_CURVE_DIAMETER_PARAM: return round ? MepSizeParameter(bip, "直径", "Diameter") : null;
                case BuiltInParameter.RBS_CURVE_WIDTH_PARAM: return round ? null : MepSizeParameter(bip, "宽度", "Width");
                case BuiltInParameter.RBS_CURVE_HEIGHT_PARAM: return round ? null : MepSizeParameter(bip, "高度", "Height");
                case BuiltInParameter.RBS_DUCT_EQUIVALENT_DIAMETER_PARAM:
                    return MepParameter(bip, "当量直径", () => round ? Diameter : 1.30 * Math.Pow(Width * Height, 0.625) / Math.Pow(Width + Height, 0.25));
                case BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM:
                    return MepParameter(bip, "系统类型", () => GetData("MepSystemTypeId", ElementId.InvalidElementId), v => MepAssignSystem((ElementId)v), false);
            }
            return base.GetComputedParameter(bip);
        }
    }

    public partial class FlexDuct
    {
        internal override Domain MepDomain { get { return Domain.DomainHvac; } }
        internal override ConnectorProfileType MepShape { get { var t = m_document.GetElement(m_typeId) as FlexDuctType; return t == null ? ConnectorProfileType.Round : t.Shape; } }
    }

    public partial class FlexDuctType
    {
        internal ConnectorProfileType Shape { get { return (ConnectorProfileType)GetData("Shape", 0); } }
    }
}

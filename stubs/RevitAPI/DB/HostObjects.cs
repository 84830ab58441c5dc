// Stand-in for Revit's API host objects (Autodesk.Revit.DB.Wall, WallType, CompoundStructure,
// WallFoundation). A wall runs along its location line with its type's width and its own
// height (WALL_USER_HEIGHT_PARAM) above its level and base offset; a wall type keeps its layers
// (function, width, material) in its data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum WallKind { Unknown = -1, Basic = 0, Curtain = 1, Stacked = 2 }
    public enum MaterialFunctionAssignment { None = 0, Structure = 1, Substrate = 2, Insulation = 3, Finish1 = 4, Finish2 = 5, Membrane = 100, StructuralDeck = 200 }

    public class CompoundStructureLayer
    {
        public CompoundStructureLayer() { MaterialId = ElementId.InvalidElementId; }
        public CompoundStructureLayer(double width, MaterialFunctionAssignment function, ElementId materialId) { Width = width; Function = function; MaterialId = materialId; }
        public double Width { get; set; }
        public MaterialFunctionAssignment Function { get; set; }
        public ElementId MaterialId { get; set; }
    }

    public class CompoundStructure
    {
        private List<CompoundStructureLayer> m_layers = new List<CompoundStructureLayer>();
        public static CompoundStructure CreateSimpleCompoundStructure(IList<CompoundStructureLayer> layers) { var cs = new CompoundStructure(); cs.SetLayers(layers); return cs; }
        public IList<CompoundStructureLayer> GetLayers() { return m_layers.Select(l => new CompoundStructureLayer(l.Width, l.Function, l.MaterialId)).ToList(); }
        public void SetLayers(IList<CompoundStructureLayer> layers) { m_layers = layers.ToList(); }
        public double GetWidth() { return m_layers.Sum(l => l.Width); }
    }

    public partial class HostObjAttributes
    {
        public CompoundStructure GetCompoundStructure()
        {
            var widths = GetData("LayerWidths", new List<double>());
            var functions = GetData("LayerFunctions", new List<double>());
            var materials = GetData("LayerMaterials", new List<ElementId>());
            return CompoundStructure.CreateSimpleCompoundStructure(widths.Select((w, i) => new CompoundStructureLayer(w, (MaterialFunctionAssignment)(int)functions[i], materials[i])).ToList());
        }

        public void SetCompoundStructure(CompoundStructure structure)
        {
            var layers = structure.GetLayers();
            if (layers.Any(l => l.Width < 0)) throw new Exceptions.ArgumentException("A layer's width is negative.");
            SetData("LayerWidths", layers.Select(l => l.Width).ToList());
            SetData("LayerFunctions", layers.Select(l => (double)l.Function).ToList());
            SetData("LayerMaterials", layers.Select(l => l.MaterialId ?? ElementId.InvalidElementId).ToList());
        }
    }

    public partial class WallType
    {
        public double Width { get { return GetData("LayerWidths", new List<double>()).Sum(); } }
        public WallKind Kind { get { return (WallKind)GetData("Kind", (int)WallKind.Basic); } }

        internal override IEnumerable<BuiltInParameter> ComputedParameters() { return base.ComputedParameters().Concat(new[] { BuiltInParameter.WALL_ATTR_WIDTH_PARAM }); }

        internal override Parameter GetComputedParameter(BuiltInParameter bip)
        {
            if (bip != BuiltInParameter.WALL_ATTR_WIDTH_PARAM) return base.GetComputedParameter(bip);
            var p = Parameter.Computed(this, bip, "厚度", () => Width);
            p.m_definition.ParameterType = ParameterType.Length;
            return p;
        }
    }

    public partial class Wall
    {
        public static Wall Create(Document document, Curve curve, ElementId levelId, bool structural)
        {
            var type = document.AllElements().OfType<WallType>().FirstOrDefault();
            if (type == null) throw new Exceptions.InvalidOperationException("The document has no wall type.");
            return Create(document, curve, type.Id, levelId, 10, 0, false, structural);
        }

        public static Wall Create(Document document, Curve curve, ElementId wallTypeId, ElementId levelId, double height, double offset, bool flip, bool structural)
        {
            if (!(document.GetElement(wallTypeId) is WallType)) throw new Exceptions.ArgumentException("wallTypeId is not a wall type.");
            if (!(document.GetElement(levelId) is Level)) throw new Exceptions.ArgumentException("levelId is not a level.");
            var wall = document.AddElement(new Wall());
            wall.m_category = BuiltInCategory.OST_Walls;
            wall.m_typeId = wallTypeId;
            wall.m_levelId = levelId;
            wall.m_location = new LocationCurve(wall, curve);
            wall.AddBuiltIn(BuiltInParameter.WALL_USER_HEIGHT_PARAM, "无连接高度", StorageType.Double, height).m_definition.ParameterType = ParameterType.Length;
            wall.AddBuiltIn(BuiltInParameter.WALL_BASE_OFFSET, "底部偏移", StorageType.Double, offset).m_definition.ParameterType = ParameterType.Length;
            wall.AddBuiltIn(BuiltInParameter.WALL_HEIGHT_TYPE, "顶部约束", StorageType.ElementId, ElementId.InvalidElementId);
            wall.AddBuiltIn(BuiltInParameter.WALL_TOP_IS_ATTACHED, "已附着顶部", StorageType.Integer, 0, true);
            wall.Data["Flipped"] = flip;
            return wall;
        }

        public WallType WallType { get { return m_document.GetElement(m_typeId) as WallType; } set { ChangeTypeId(value.Id); } }
        public double Width { get { var t = WallType; return t == null ? 0 : t.Width; } }
        public bool Flipped { get { return GetData("Flipped", false); } }

        /// <summary>The side the wall faces: left of its line, the other way when flipped.</summary>
        public XYZ Orientation
        {
            get
            {
                var c = ((LocationCurve)m_location).Curve;
                var d = c.ComputeDerivatives(0.5, true).BasisX.Normalize();
                return new XYZ(-d.Y, d.X, 0) * (Flipped ? -1 : 1);
            }
        }

        double Height { get { var p = get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM); return p == null ? 0 : p.AsDouble(); } }
        double Bottom { get { var level = m_document.GetElement(m_levelId) as Level; var p = get_Parameter(BuiltInParameter.WALL_BASE_OFFSET); return (level == null ? 0 : level.Elevation) + (p == null ? 0 : p.AsDouble()); } }

        /// <summary>The wall's body: its line (straight walls) widened by its width, from its bottom up its height.</summary>
        internal override Solid BuildSolid()
        {
            var line = ((LocationCurve)m_location).Curve as Line;
            if (line == null || Width <= 0 || Height <= 0) return null;
            XYZ a = line.GetEndPoint(0), b = line.GetEndPoint(1);
            a = new XYZ(a.X, a.Y, Bottom); b = new XYZ(b.X, b.Y, Bottom);
            var side = new XYZ(-line.Direction.Y, line.Direction.X, 0).Normalize() * (Width / 2);
            return Solid.Extrude(new List<XYZ> { a - side, b - side, b + side, a + side }, XYZ.BasisZ * Height);
        }
    }

    public partial class WallFoundation : HostObject { protected internal WallFoundation() { } }
}

namespace Autodesk.Revit.DB.Structure
{
    public partial class BoundaryConditions : Element { protected internal BoundaryConditions() { } }
}

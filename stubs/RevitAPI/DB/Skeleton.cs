// Stand-in for Revit's API element classes (Autodesk.Revit.DB and sub-namespaces): the class
// tree. The members of each class are in the file of its kind (instances, host objects,
// annotation, MEP, ...); every class here is partial so that those files add to it.
namespace Autodesk.Revit.DB
{
    public partial class Instance : Element { protected internal Instance() { } }
    public partial class FamilyInstance : Instance { protected internal FamilyInstance() { } }
    public partial class AnnotationSymbol : FamilyInstance { protected internal AnnotationSymbol() { } }
    public partial class Family : Element { protected internal Family() { } }
    public partial class InsertableObject : ElementType { protected internal InsertableObject() { } }
    public partial class FamilySymbol : InsertableObject { protected internal FamilySymbol() { } }
    public partial class AnnotationSymbolType : FamilySymbol { protected internal AnnotationSymbolType() { } }
    public partial class RevitLinkInstance : Instance { protected internal RevitLinkInstance() { } }
    public partial class RevitLinkType : ElementType { protected internal RevitLinkType() { } }

    public partial class HostObject : Element { protected internal HostObject() { } }
    public partial class Wall : HostObject { protected internal Wall() { } }
    public partial class CeilingAndFloor : HostObject { protected internal CeilingAndFloor() { } }
    public partial class Floor : CeilingAndFloor { protected internal Floor() { } }
    public partial class Ceiling : CeilingAndFloor { protected internal Ceiling() { } }
    public partial class HostObjAttributes : ElementType { protected internal HostObjAttributes() { } }
    public partial class WallType : HostObjAttributes { protected internal WallType() { } }
    public partial class FloorType : HostObjAttributes { protected internal FloorType() { } }
    public partial class LevelType : ElementType { protected internal LevelType() { } }

    public partial class GraphicsStyle : Element { protected internal GraphicsStyle() { } }
    public partial class LinePatternElement : Element { protected internal LinePatternElement() { } }
    public partial class FillPatternElement : Element { protected internal FillPatternElement() { } }
    public partial class SketchPlane : Element { protected internal SketchPlane() { } }
    public partial class CurveElement : Element { protected internal CurveElement() { } }
    public partial class ModelCurve : CurveElement { protected internal ModelCurve() { } }
    public partial class ModelLine : ModelCurve { protected internal ModelLine() { } }
    public partial class ModelArc : ModelCurve { protected internal ModelArc() { } }
    public partial class DetailCurve : CurveElement { protected internal DetailCurve() { } }
    public partial class DetailLine : DetailCurve { protected internal DetailLine() { } }
    public partial class DetailArc : DetailCurve { protected internal DetailArc() { } }

    public partial class TextElement : Element { protected internal TextElement() { } }
    public partial class TextNote : TextElement { protected internal TextNote() { } }
    public partial class LineAndTextAttrSymbol : ElementType { protected internal LineAndTextAttrSymbol() { } }
    public partial class TextElementType : LineAndTextAttrSymbol { protected internal TextElementType() { } }
    public partial class TextNoteType : TextElementType { protected internal TextNoteType() { } }
    public partial class DatumPlane : Element { protected internal DatumPlane() { } }
    public partial class Grid : DatumPlane { protected internal Grid() { } }
    public partial class MultiSegmentGrid : Element { protected internal MultiSegmentGrid() { } }
    public partial class GridType : LineAndTextAttrSymbol { protected internal GridType() { } }
    public partial class ReferencePlane : Element { protected internal ReferencePlane() { } }
    public partial class Dimension : Element { protected internal Dimension() { } }
    public partial class DimensionType : LineAndTextAttrSymbol { protected internal DimensionType() { } }
    public partial class Group : Element { protected internal Group() { } }
    public partial class GroupType : ElementType { protected internal GroupType() { } }
    public partial class SpatialElement : Element { protected internal SpatialElement() { } }
    public partial class Phase : Element { protected internal Phase() { } }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class Room : SpatialElement { protected internal Room() { } }
}

namespace Autodesk.Revit.DB
{
    // MEP (connectors, curves, systems): members in the MEP files.
    public partial class MEPCurve : HostObject { protected internal MEPCurve() { } }
    public partial class MEPCurveType : ElementType { protected internal MEPCurveType() { } }
    public partial class MEPSystem : Element { protected internal MEPSystem() { } }
    public partial class MEPSystemType : ElementType { protected internal MEPSystemType() { } }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public partial class Duct : MEPCurve { protected internal Duct() { } }
    public partial class DuctType : MEPCurveType { protected internal DuctType() { } }
    public partial class FlexDuct : MEPCurve { protected internal FlexDuct() { } }
    public partial class FlexDuctType : MEPCurveType { protected internal FlexDuctType() { } }
    public partial class MechanicalSystem : MEPSystem { protected internal MechanicalSystem() { } }
    public partial class MechanicalSystemType : MEPSystemType { protected internal MechanicalSystemType() { } }
    public partial class Space : SpatialElement { protected internal Space() { } }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public partial class Pipe : MEPCurve { protected internal Pipe() { } }
    public partial class PipeType : MEPCurveType { protected internal PipeType() { } }
    public partial class PipingSystem : MEPSystem { protected internal PipingSystem() { } }
    public partial class PipingSystemType : MEPSystemType { protected internal PipingSystemType() { } }
    public partial class FlexPipe : MEPCurve { protected internal FlexPipe() { } }
}

namespace Autodesk.Revit.DB.Electrical
{
    public partial class Wire : MEPCurve { protected internal Wire() { } }
    public partial class WireType : ElementType { protected internal WireType() { } }
    public partial class ElectricalSystem : MEPSystem { protected internal ElectricalSystem() { } }
}

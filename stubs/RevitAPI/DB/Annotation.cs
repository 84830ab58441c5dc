// Stand-in for Revit's API annotation and sketch elements (Autodesk.Revit.DB.TextNote, Leader,
// Dimension, Grid, IndependentTag, SketchPlane, ModelCurve, DetailCurve, LinePatternElement,
// Creation.Document.NewModelCurve/NewDetailCurve). A text note keeps its point and rotation in
// its location; a dimension its line and the values of its segments in its data.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    [Flags]
    public enum TextAlignFlags { TEF_ALIGN_LEFT = 1, TEF_ALIGN_RIGHT = 2, TEF_ALIGN_CENTER = 4, TEF_ALIGN_TOP = 8, TEF_ALIGN_BOTTOM = 16, TEF_ALIGN_MIDDLE = 32 }
    public enum HorizontalTextAlignment { Left = 0, Center = 1, Right = 2 }
    public enum TextNoteLeaderTypes { TNLT_STRAIGHT_L = 0, TNLT_STRAIGHT_R = 1, TNLT_ARC_L = 2, TNLT_ARC_R = 3 }
    public enum TextNoteLeaderStyles { TNLS_NONE = 0, TNLS_ONE = 1, TNLS_TWO = 2 }

    public class TextNoteOptions
    {
        public TextNoteOptions() { }
        public TextNoteOptions(ElementId typeId) { TypeId = typeId; }
        public ElementId TypeId { get; set; }
        public double Rotation { get; set; }
        public HorizontalTextAlignment HorizontalAlignment { get; set; }
    }

    public partial class TextNote
    {
        public static TextNote Create(Document document, ElementId viewId, XYZ position, string text, ElementId typeId)
        {
            return Create(document, viewId, position, 0, text, new TextNoteOptions(typeId));
        }

        public static TextNote Create(Document document, ElementId viewId, XYZ position, double width, string text, TextNoteOptions options)
        {
            if (!(document.GetElement(options.TypeId) is TextNoteType)) throw new Exceptions.ArgumentException("The type is not a text note type.");
            if (!(document.GetElement(viewId) is View)) throw new Exceptions.ArgumentException("viewId is not a view.");
            var note = document.AddElement(new TextNote());
            note.m_category = BuiltInCategory.OST_TextNotes;
            note.m_typeId = options.TypeId;
            note.m_ownerViewId = viewId;
            note.m_location = new LocationPoint(note, position, LocationPoint.Normalize(options.Rotation));
            note.Data["Text"] = text ?? "";
            note.Data["Width"] = width;
            note.Data["HAlign"] = (int)options.HorizontalAlignment;
            return note;
        }

        public string Text { get { return GetData("Text", ""); } set { SetData("Text", value); } }
        public XYZ Coord { get { return ((LocationPoint)m_location).Point; } set { ((LocationPoint)m_location).Point = value; } }
        public double Width { get { return GetData("Width", 0.0); } set { SetData("Width", value); } }
        public HorizontalTextAlignment HorizontalAlignment { get { return (HorizontalTextAlignment)GetData("HAlign", 0); } set { SetData("HAlign", (int)value); } }
        public TextNoteType TextNoteType { get { return m_document.GetElement(m_typeId) as TextNoteType; } }

        public IList<Leader> GetLeaders() { return Enumerable.Range(0, GetData("LeaderEnds", new List<XYZ>()).Count).Select(i => new Leader(this, i)).ToList(); }

        /// <summary>Adds a leader, its end and elbow first at the note's point.</summary>
        public Leader AddLeader(TextNoteLeaderTypes leaderType)
        {
            // The leader type is ignored here and every leader is stored the same way, whereas
            // Revit draws a straight or arc leader on the left or right as the type asks.
            foreach (var key in new[] { "LeaderEnds", "LeaderElbows" }) SetData(key, new List<XYZ>(GetData(key, new List<XYZ>())) { Coord });
            return new Leader(this, GetData("LeaderEnds", new List<XYZ>()).Count - 1);
        }

        internal override void OnTransformed(Transform t)
        {
            foreach (var key in new[] { "LeaderEnds", "LeaderElbows" }) if (Data.ContainsKey(key)) Data[key] = GetData(key, new List<XYZ>()).Select(t.OfPoint).ToList();
        }
    }

    /// <summary>A leader of a text note: its end and elbow are kept by the note.</summary>
    public class Leader : APIObject
    {
        private readonly Element m_owner;
        private readonly int m_index;
        internal Leader(Element owner, int index) { m_owner = owner; m_index = index; }

        public XYZ End { get { return Get("LeaderEnds"); } set { Set("LeaderEnds", value); } }
        public XYZ Elbow { get { return Get("LeaderElbows"); } set { Set("LeaderElbows", value); } }

        private XYZ Get(string key) { return m_owner.GetData(key, new List<XYZ>())[m_index]; }
        private void Set(string key, XYZ value)
        {
            var list = new List<XYZ>(m_owner.GetData(key, new List<XYZ>()));
            list[m_index] = value;
            m_owner.SetData(key, list);
        }
    }

    public class LeaderArray : APIObjectList<Leader> { }

    /// <summary>
    /// A linear dimension: its line is its location curve; Data "Values" holds the measured length
    /// of each segment (one value: a single-segment dimension), "TextPositions" where each text is.
    /// </summary>
    public partial class Dimension
    {
        public override Location Location { get { return null; } }
        public Curve Curve { get { var lc = m_location as LocationCurve; return lc == null ? null : lc.Curve; } }
        public DimensionType DimensionType { get { return m_document.GetElement(m_typeId) as DimensionType; } }
        internal List<double> Values { get { return GetData("Values", new List<double>()); } }
        public int NumberOfSegments { get { return Values.Count > 1 ? Values.Count : 0; } }
        public View View { get { return m_document.GetElement(m_ownerViewId) as View; } }

        public DimensionSegmentArray Segments
        {
            get
            {
                var array = new DimensionSegmentArray();
                for (int i = 0; i < NumberOfSegments; i++) array.Append(new DimensionSegment(this, i));
                return array;
            }
        }

        private DimensionSegment Whole { get { return new DimensionSegment(this, 0); } }
        public double? Value { get { return NumberOfSegments == 0 && Values.Count == 1 ? Values[0] : (double?)null; } }
        public string ValueString { get { return Whole.ValueString; } }
        public XYZ Origin { get { return Whole.Origin; } }
        public XYZ LeaderEndPosition { get { return Whole.LeaderEndPosition; } }
        public XYZ TextPosition { get { return Whole.TextPosition; } set { Whole.TextPosition = value; } }
        public bool IsTextPositionAdjustable() { return Values.Count > 0; }

        internal override void OnTransformed(Transform t)
        {
            if (Data.ContainsKey("TextPositions")) Data["TextPositions"] = GetData("TextPositions", new List<XYZ>()).Select(t.OfPoint).ToList();
        }
    }

    /// <summary>One segment of a dimension: the segments lie one after another along its line.</summary>
    public class DimensionSegment : APIObject
    {
        private readonly Dimension m_dim;
        private readonly int m_index;
        internal DimensionSegment(Dimension dim, int index) { m_dim = dim; m_index = index; }

        public double? Value { get { return m_dim.Values[m_index]; } }
        /// <summary>
        /// This is always the length in millimetres rounded to a whole number, with the project's
        /// units and the dimension type's format ignored, unlike Revit, which applies them. For
        /// example, a segment of 1 foot gives 1 × 304.8 = 304.8, shown as "305".
        /// </summary>
        public string ValueString { get { return Math.Round(m_dim.Values[m_index] * 304.8).ToString(System.Globalization.CultureInfo.InvariantCulture); } }

        /// <summary>The middle of the segment on the dimension line.</summary>
        public XYZ Origin
        {
            get
            {
                var line = (Line)m_dim.Curve;
                double start = m_dim.Values.Take(m_index).Sum();
                return line.Origin + line.Direction * (start + m_dim.Values[m_index] / 2);
            }
        }

        public XYZ LeaderEndPosition { get { return Origin; } }
        public bool IsTextPositionAdjustable() { return true; }

        public XYZ TextPosition
        {
            get { var list = m_dim.GetData("TextPositions", new List<XYZ>()); return m_index < list.Count && list[m_index] != null ? list[m_index] : Origin; }
            set
            {
                var list = new List<XYZ>(m_dim.GetData("TextPositions", new List<XYZ>()));
                while (list.Count <= m_index) list.Add(Origin);
                list[m_index] = value;
                m_dim.SetData("TextPositions", list);
            }
        }
    }

    public class DimensionSegmentArray : APIObjectList<DimensionSegment> { }

    public enum TagMode { TM_ADDBY_CATEGORY = 0, TM_ADDBY_MULTICATEGORY = 1, TM_ADDBY_MATERIAL = 2 }
    public enum TagOrientation { Horizontal = 0, Vertical = 1 }

    public partial class Grid
    {
        public static Grid Create(Document document, Line line) { return Make(document, line); }
        public static Grid Create(Document document, Arc arc) { return Make(document, arc); }

        static Grid Make(Document document, Curve curve)
        {
            var grid = document.AddElement(new Grid());
            grid.m_category = BuiltInCategory.OST_Grids;
            grid.m_location = new LocationCurve(grid, curve);
            int n = 1;
            while (document.AllElements().OfType<Grid>().Any(g => g != grid && g.m_name == n.ToString())) n++;
            grid.m_name = n.ToString();
            return grid;
        }

        public override Location Location { get { return null; } }
        public Curve Curve { get { return ((LocationCurve)m_location).Curve; } }
        /// <summary>
        /// This only marks the grid modified in this stub, whereas Revit extends the grid to its
        /// maximum extents.
        /// </summary>
        public void Maximize3DExtents() { Modify(); }
    }

    /// <summary>A tag of an element in a view; its point is its location.</summary>
    public partial class IndependentTag : Element
    {
        protected internal IndependentTag() { }
        public ElementId TaggedLocalElementId { get { return GetData("TaggedId", ElementId.InvalidElementId); } }

        internal override bool DependsOn(ElementId id) { return base.DependsOn(id) || TaggedLocalElementId == id; }
    }

    public partial class SketchPlane
    {
        public static SketchPlane Create(Document document, Plane plane)
        {
            var sp = document.AddElement(new SketchPlane());
            sp.Data["Origin"] = plane.Origin;
            sp.Data["XVec"] = plane.XVec;
            sp.Data["YVec"] = plane.YVec;
            return sp;
        }

        public Plane GetPlane() { return new Plane(GetData("XVec", XYZ.BasisX), GetData("YVec", XYZ.BasisY), GetData("Origin", XYZ.Zero)); }

        internal override void OnTransformed(Transform t)
        {
            foreach (var key in new[] { "XVec", "YVec" }) Data[key] = t.OfVector(GetData(key, XYZ.BasisX));
            Data["Origin"] = t.OfPoint(GetData("Origin", XYZ.Zero));
        }
    }

    public partial class ReferencePlane
    {
        public Plane GetPlane() { return Plane.CreateByNormalAndOrigin(GetData("Normal", XYZ.BasisZ), GetData("Origin", XYZ.Zero)); }
    }

    public partial class View
    {
        public SketchPlane SketchPlane
        {
            get { return m_document.GetElement(GetData("SketchPlaneId", ElementId.InvalidElementId)) as SketchPlane; }
            set { SetData("SketchPlaneId", value == null ? null : value.Id); }
        }
    }

    public partial class Level
    {
        public Reference GetPlaneReference() { return new Reference(this); }
    }

    public partial class CurveElement
    {
        public Curve GeometryCurve
        {
            get { return ((LocationCurve)m_location).Curve; }
            set { ((LocationCurve)m_location).Curve = value; }
        }

        public SketchPlane SketchPlane { get { return m_document.GetElement(GetData("SketchPlaneId", ElementId.InvalidElementId)) as SketchPlane; } }

        public Element LineStyle
        {
            get { return m_document.GetElement(GetData("LineStyleId", ElementId.InvalidElementId)); }
            set { SetData("LineStyleId", value.Id); }
        }

        /// <summary>The document's line styles (graphics styles of the Lines category).</summary>
        public ICollection<ElementId> GetLineStyleIds()
        {
            return m_document.AllElements().Where(e => e is GraphicsStyle && e.m_category == BuiltInCategory.OST_Lines).Select(e => e.Id).ToList();
        }

        internal static CurveElement Make(Document doc, CurveElement ce, Curve curve)
        {
            doc.AddElement(ce);
            ce.m_category = BuiltInCategory.OST_Lines;
            ce.m_location = new LocationCurve(ce, curve);
            return ce;
        }
    }

    public partial class Element
    {
        public bool IsHidden(View view) { return view.HiddenIds.Contains(Id); }
    }

    public enum LinePatternSegmentType { Dash = 0, Space = 1, Dot = 2 }

    public class LinePatternSegment
    {
        public LinePatternSegment() { }
        public LinePatternSegment(LinePatternSegmentType type, double length) { Type = type; Length = length; }
        public LinePatternSegmentType Type { get; set; }
        public double Length { get; set; }
    }

    public class LinePattern
    {
        private List<LinePatternSegment> m_segments = new List<LinePatternSegment>();
        public LinePattern(string name) { Name = name; }
        public string Name { get; set; }
        public IList<LinePatternSegment> GetSegments() { return m_segments.ToList(); }
        public void SetSegments(IList<LinePatternSegment> segments) { m_segments = segments.ToList(); }
    }

    /// <summary>A line pattern: its segments are kept as kinds and lengths in its data.</summary>
    public partial class LinePatternElement
    {
        public static LinePatternElement Create(Document document, LinePattern linePattern)
        {
            if (document.AllElements().OfType<LinePatternElement>().Any(e => e.m_name == linePattern.Name)) throw new Exceptions.ArgumentException("The name of the line pattern is already in use.");
            var e = document.AddElement(new LinePatternElement());
            e.m_name = linePattern.Name;
            e.SetLinePattern(linePattern);
            return e;
        }

        public void SetLinePattern(LinePattern linePattern)
        {
            var segments = linePattern.GetSegments();
            SetData("Kinds", segments.Select(s => (double)s.Type).ToList());
            SetData("Lengths", segments.Select(s => s.Length).ToList());
        }
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public partial class RoomTag : Element
    {
        protected internal RoomTag() { }
        public Room Room { get { return m_document.GetElement(TaggedLocalRoomId) as Room; } }
        public ElementId TaggedLocalRoomId { get { return GetData("TaggedId", ElementId.InvalidElementId); } }
        internal override bool DependsOn(ElementId id) { return base.DependsOn(id) || TaggedLocalRoomId == id; }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>A model line or arc on the sketch plane; the curve must lie in the plane.</summary>
        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            var plane = sketchPlane.GetPlane();
            foreach (var p in geometryCurve.Tessellate())
                if (Math.Abs((p - plane.Origin).DotProduct(plane.Normal)) > 1e-6) throw new Exceptions.ArgumentException("Curve must be in the plane.");
            // Any curve that is not an arc becomes a model line here, whereas Revit makes a model
            // ellipse or spline element for such curves.
            var mc = (ModelCurve)CurveElement.Make(m_doc, geometryCurve is Arc ? (ModelCurve)new ModelArc() : new ModelLine(), geometryCurve);
            mc.Data["SketchPlaneId"] = sketchPlane.Id;
            mc.m_levelId = m_doc.LevelAt(plane.Origin.Z);
            return mc;
        }

        /// <summary>A detail line or arc in the view, flat on the view's plane.</summary>
        public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
        {
            if (view is View3D) throw new Exceptions.ArgumentException("Detail curves cannot be drawn in a 3D view.");
            // As for model curves, every curve that is not an arc becomes a detail line here,
            // whereas Revit makes detail ellipse or spline elements for those curves.
            var dc = (DetailCurve)CurveElement.Make(m_doc, geometryCurve is Arc ? (DetailCurve)new DetailArc() : new DetailLine(), geometryCurve);
            dc.m_ownerViewId = view.Id;
            return dc;
        }

        public DB.Architecture.RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId)
        {
            var room = m_doc.GetElement(roomId.HostElementId) as DB.Architecture.Room;
            if (room == null) throw new Exceptions.ArgumentException("roomId is not a room of the document.");
            var tag = m_doc.AddElement(new DB.Architecture.RoomTag());
            tag.m_category = BuiltInCategory.OST_RoomTags;
            tag.m_ownerViewId = viewId;
            tag.Data["TaggedId"] = room.Id;
            var lp = room.m_location as LocationPoint;
            tag.m_location = new LocationPoint(tag, new XYZ(point.U, point.V, lp == null ? 0 : lp.Point.Z), 0);
            return tag;
        }

        /// <summary>A tag of the element in the view, at the point.</summary>
        public IndependentTag NewTag(View dbView, Element elemToTag, bool addLeader, TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            var tag = m_doc.AddElement(new IndependentTag());
            tag.m_ownerViewId = dbView.Id;
            tag.Data["TaggedId"] = elemToTag.Id;
            tag.Data["HasLeader"] = addLeader;
            tag.Data["Orientation"] = (int)tagOrientation;
            tag.m_location = new LocationPoint(tag, pnt, 0);
            return tag;
        }

        public Group NewGroup(ICollection<ElementId> elementIds)
        {
            var group = m_doc.AddElement(new Group());
            group.m_category = m_doc.GetElement(elementIds.First()).ViewSpecific ? BuiltInCategory.OST_IOSDetailGroups : BuiltInCategory.OST_IOSModelGroups;
            group.Data["Members"] = elementIds.ToList();
            foreach (var id in elementIds) m_doc.GetElement(id).Data["GroupId"] = group.Id;
            int n = 1;
            while (m_doc.AllElements().OfType<Group>().Any(g => g != group && g.m_name == "组 " + n)) n++;
            group.m_name = "组 " + n;
            return group;
        }
    }
}

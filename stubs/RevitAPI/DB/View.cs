// Stand-in for Revit's API views (Autodesk.Revit.DB.View, ViewPlan, View3D, ViewFamilyType).
// A view keeps its type, level, scale, crop box, section box and hidden elements in its data;
// it shows the model elements on its level (a plan) or all of them (3D and others).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewType { Undefined = 0, FloorPlan = 1, EngineeringPlan = 2, AreaPlan = 3, CeilingPlan = 4, Elevation = 5, Section = 6, Detail = 7, ThreeD = 8, Schedule = 9, DraftingView = 10, DrawingSheet = 11, Legend = 12, Report = 13, ProjectBrowser = 14, SystemBrowser = 15, CostReport = 16, LoadsReport = 17, PresureLossReport = 18, ColumnSchedule = 19, PanelSchedule = 20, Walkthrough = 21, Rendering = 22, Internal = 23 }
    public enum ViewFamily { Invalid = 0, ThreeDimensional = 1, Walkthrough = 2, ImageView = 3, CostReport = 4, Sheet = 5, Drafting = 6, Legend = 7, LoadsReport = 8, PressureLossReport = 9, FloorPlan = 10, CeilingPlan = 11, AreaPlan = 12, StructuralPlan = 13, Section = 14, Detail = 15, Elevation = 16, Schedule = 17, PanelSchedule = 18, GraphicalColumnSchedule = 19, StructuralFramingElevation = 20 }
    public enum ViewDetailLevel { Undefined = 0, Coarse = 1, Medium = 2, Fine = 3 }
    public enum DisplayStyle { Undefined = 0, Wireframe = 1, HLR = 2, Shading = 3, ShadingWithEdges = 4, Rendering = 5, Realistic = 6, FlatColors = 7, RealisticWithEdges = 8 }
    public enum ViewDiscipline { Architectural = 1, Structural = 2, Mechanical = 4, Electrical = 8, Plumbing = 16, Coordination = 4095 }

    public partial class View : Element
    {
        protected internal View() { m_category = BuiltInCategory.OST_Views; }

        public ViewType ViewType { get { return (ViewType)GetData("ViewType", (int)ViewType.Undefined); } internal set { Data["ViewType"] = (int)value; } }
        public virtual Level GenLevel { get { return m_document.GetElement(m_levelId) as Level; } }
        public bool IsTemplate { get { return GetData("IsTemplate", false); } }
        public bool CanBePrinted { get { return ViewType != ViewType.Schedule && ViewType != ViewType.ProjectBrowser && ViewType != ViewType.SystemBrowser && ViewType != ViewType.Internal; } }
        public int Scale { get { return GetData("Scale", 100); } set { SetData("Scale", value); } }
        public ViewDetailLevel DetailLevel { get { return (ViewDetailLevel)GetData("DetailLevel", (int)ViewDetailLevel.Coarse); } set { SetData("DetailLevel", (int)value); } }
        public DisplayStyle DisplayStyle { get { return (DisplayStyle)GetData("DisplayStyle", (int)DisplayStyle.HLR); } set { SetData("DisplayStyle", (int)value); } }
        public ViewDiscipline Discipline { get { return (ViewDiscipline)GetData("Discipline", (int)ViewDiscipline.Coordination); } set { SetData("Discipline", (int)value); } }
        public XYZ ViewDirection { get { return GetData("ViewDirection", ViewType == ViewType.ThreeD ? new XYZ(-1, 1, -1).Normalize() : -XYZ.BasisZ); } }
        public XYZ UpDirection { get { return GetData("UpDirection", XYZ.BasisY); } }
        public XYZ RightDirection { get { return GetData("RightDirection", XYZ.BasisX); } }
        public XYZ Origin { get { return GetData("Origin", XYZ.Zero); } }
        public ElementId ViewTemplateId { get { return GetData("ViewTemplateId", ElementId.InvalidElementId); } set { SetData("ViewTemplateId", value); } }

        public bool CropBoxActive { get { return GetData("CropBoxActive", false); } set { SetData("CropBoxActive", value); } }
        public bool CropBoxVisible { get { return GetData("CropBoxVisible", false); } set { SetData("CropBoxVisible", value); } }

        /// <summary>The crop box in model coordinates (its Transform is the identity here).</summary>
        public BoundingBoxXYZ CropBox
        {
            get
            {
                var box = new BoundingBoxXYZ();
                box.Min = GetData("CropMin", new XYZ(-100, -100, -100));
                box.Max = GetData("CropMax", new XYZ(100, 100, 100));
                return box;
            }
            set
            {
                SetData("CropMin", value.Min);
                SetData("CropMax", value.Max);
            }
        }

        internal List<ElementId> HiddenIds { get { return GetData("Hidden", new List<ElementId>()); } }

        public void HideElements(ICollection<ElementId> elementIdSet)
        {
            var hidden = HiddenIds.ToList();
            foreach (var id in elementIdSet) if (!hidden.Contains(id)) hidden.Add(id);
            SetData("Hidden", hidden);
        }

        public void UnhideElements(ICollection<ElementId> elementIdSet)
        {
            SetData("Hidden", HiddenIds.Where(id => !elementIdSet.Contains(id)).ToList());
        }

        /// <summary>
        /// The mode is ignored in this stub and only the view's own hidden list is checked, while
        /// Revit answers for the given temporary view mode.
        /// </summary>
        public bool IsElementVisibleInTemporaryViewMode(TemporaryViewMode mode, ElementId id) { return !HiddenIds.Contains(id); }

        /// <summary>Whether the view shows the element: not hidden (nor its category for now), not a type, and for a plan no level and only what is on its level.</summary>
        internal virtual bool Shows(Element e)
        {
            if (e is ElementType || e is View || HiddenIds.Contains(e.Id) || e.Category != null && TemporaryHiddenCategories.Contains(e.Category.Id)) return false;
            if (e.m_ownerViewId != ElementId.InvalidElementId) return e.m_ownerViewId.IntegerValue == m_id;
            if (e.Category == null) return false;
            if (this is ViewPlan && e is Level) return false;
            if (this is ViewPlan && e.m_levelId != ElementId.InvalidElementId && m_levelId != ElementId.InvalidElementId)
                return e.m_levelId == m_levelId;
            return true;
        }

        public void SetCategoryHidden(ElementId categoryId, bool hide)
        {
            var hidden = GetData("HiddenCategories", new List<ElementId>()).Where(i => i != categoryId).ToList();
            if (hide) hidden.Add(categoryId);
            SetData("HiddenCategories", hidden);
        }

        public bool GetCategoryHidden(ElementId categoryId) { return GetData("HiddenCategories", new List<ElementId>()).Contains(categoryId); }

        public BoundingBoxUV Outline { get { var b = CropBox; return new BoundingBoxUV(b.Min.X, b.Min.Y, b.Max.X, b.Max.Y); } }

        internal static T Make<T>(Document doc, ViewType type, string name) where T : View, new()
        {
            var v = doc.AddElement(new T());
            v.Data["ViewType"] = (int)type;
            v.m_name = name;
            return v;
        }

        internal override List<XYZ> GetExtentPoints() { return new List<XYZ>(); }
    }

    public enum TemporaryViewMode { TemporaryHideIsolate = 1, RevealHiddenElements = 2, WorksharingDisplay = 3, RevealConstraints = 4, TemproraryViewProperties = 5 }

    public class ViewFamilyType : ElementType
    {
        protected internal ViewFamilyType() { }
        public ViewFamily ViewFamily { get { return (ViewFamily)GetData("ViewFamily", (int)ViewFamily.Invalid); } }

        internal static ViewFamilyType Create(Document doc, ViewFamily family, string name)
        {
            var t = doc.AddElement(new ViewFamilyType());
            t.m_name = name;
            t.Data["ViewFamily"] = (int)family;
            return t;
        }
    }

    public partial class ViewPlan : View
    {
        public ViewPlan() { }

        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            var vft = document.GetElement(viewFamilyTypeId) as ViewFamilyType;
            var level = document.GetElement(levelId) as Level;
            if (vft == null || level == null) throw new Exceptions.ArgumentException("The view family type or the level is not valid.");
            var type = vft.ViewFamily == ViewFamily.CeilingPlan ? ViewType.CeilingPlan : vft.ViewFamily == ViewFamily.AreaPlan ? ViewType.AreaPlan
                : vft.ViewFamily == ViewFamily.StructuralPlan ? ViewType.EngineeringPlan : ViewType.FloorPlan;
            var v = Make<ViewPlan>(document, type, level.Name);
            v.m_levelId = levelId;
            v.m_typeId = viewFamilyTypeId;
            return v;
        }
    }

    public partial class View3D : View
    {
        public View3D() { }

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            var v = Make<View3D>(document, ViewType.ThreeD, "{三维}");
            v.m_typeId = viewFamilyTypeId;
            int n = 1;
            while (document.AllElements().OfType<View3D>().Any(x => x != v && x.m_name == v.m_name)) v.m_name = "三维视图 " + n++;
            return v;
        }

        /// <summary>
        /// Always false in this stub, whereas Revit gives true for perspective 3D views.
        /// </summary>
        public bool IsPerspective { get { return false; } }
        public bool IsSectionBoxActive { get { return GetData("SectionBoxActive", false); } set { SetData("SectionBoxActive", value); } }

        public BoundingBoxXYZ GetSectionBox()
        {
            var box = new BoundingBoxXYZ();
            box.Min = GetData("SectionMin", new XYZ(-100, -100, -100));
            box.Max = GetData("SectionMax", new XYZ(100, 100, 100));
            return box;
        }

        public void SetSectionBox(BoundingBoxXYZ boundingBoxXYZ)
        {
            // The box is stored as its two corners moved into model coordinates, and GetSectionBox
            // hands them back with an identity transform, while Revit keeps the box with its own
            // transform.
            var t = boundingBoxXYZ.Transform ?? Transform.Identity;
            SetData("SectionMin", t.OfPoint(boundingBoxXYZ.Min));
            SetData("SectionMax", t.OfPoint(boundingBoxXYZ.Max));
            SetData("SectionBoxActive", true);
        }

        internal override bool Shows(Element e)
        {
            if (!base.Shows(e)) return false;
            if (!IsSectionBoxActive) return true;
            var box = e.get_BoundingBox(null);
            if (box == null) return true;
            var s = GetSectionBox();
            return new Outline(s.Min, s.Max).Intersects(new Outline(box.Min, box.Max), 1e-9);
        }
    }
}

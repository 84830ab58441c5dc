// Stand-in for Revit's API elements (Autodesk.Revit.DB.Element, ElementType, Location,
// Category). An element keeps all of its state in the fields below, its parameters and its
// Data dictionary, so that the document can save it, copy it and undo changes to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element : IDisposable
    {
        internal Document m_document;
        internal int m_id = -1;
        internal string m_name = "";
        internal BuiltInCategory m_category = BuiltInCategory.INVALID;
        internal ElementId m_typeId = ElementId.InvalidElementId;
        internal ElementId m_levelId = ElementId.InvalidElementId;
        internal ElementId m_ownerViewId = ElementId.InvalidElementId;
        internal Location m_location;
        internal readonly List<Parameter> m_parameters = new List<Parameter>();
        /// <summary>Class-specific state (host, view settings, ...): strings, numbers, ids, points, curves and lists of them.</summary>
        internal readonly Dictionary<string, object> Data = new Dictionary<string, object>();

        protected internal Element() { }

        public Document Document { get { return m_document; } }
        public ElementId Id { get { return new ElementId(m_id); } }
        public string UniqueId { get { return (m_document == null ? "" : m_document.DocumentGuid) + "-" + m_id.ToString("x8"); } }
        public bool IsValidObject { get { return m_document != null && m_document.GetElement(Id) == this; } }

        public virtual string Name
        {
            get { return m_name; }
            set { Modify(); m_name = value; }
        }

        public Category Category
        {
            get { return m_category == BuiltInCategory.INVALID || m_document == null ? null : m_document.Settings.Categories.get_Item(m_category); }
        }

        public virtual Location Location { get { return m_location; } }
        public virtual ElementId LevelId { get { return m_levelId; } }
        public ElementId OwnerViewId { get { return m_ownerViewId; } }
        public bool ViewSpecific { get { return m_ownerViewId != ElementId.InvalidElementId; } }
        public bool Pinned { get { return GetData("Pinned", false); } set { SetData("Pinned", value); } }
        public ElementId GroupId { get { return GetData("GroupId", ElementId.InvalidElementId); } }
        /// <summary>
        /// Always invalid here, even for elements placed in an assembly, unlike Revit, which
        /// returns the id of the assembly instance.
        /// </summary>
        public ElementId AssemblyInstanceId { get { return ElementId.InvalidElementId; } }
        /// <summary>
        /// Always workset 0 here, unlike Revit, which returns the workset that actually holds the
        /// element.
        /// </summary>
        public WorksetId WorksetId { get { return new WorksetId(0); } }

        public virtual ElementId GetTypeId() { return m_typeId; }

        public ElementId ChangeTypeId(ElementId typeId)
        {
            Modify();
            var oldTypeId = m_typeId;
            m_typeId = typeId;
            OnTypeChanged(oldTypeId);
            return Id;
        }

        /// <summary>Called after the element's type was changed.</summary>
        internal virtual void OnTypeChanged(ElementId oldTypeId) { }

        public bool IsValidType(ElementId typeId)
        {
            var type = m_document.GetElement(typeId);
            return type is ElementType && type.m_category == m_category;
        }

        public ParameterSet Parameters
        {
            get
            {
                var set = new ParameterSet();
                foreach (var p in AllParameters()) set.Insert(p);
                return set;
            }
        }

        public IList<Parameter> GetOrderedParameters() { return AllParameters().ToList(); }

        internal IEnumerable<Parameter> AllParameters()
        {
            EnsureBound();
            foreach (var p in m_parameters) yield return p;
            foreach (var bip in ComputedParameters())
            {
                if (m_parameters.Any(p => p.Definition is InternalDefinition d && d.BuiltInParameter == bip)) continue;
                var p = get_Parameter(bip);
                if (p != null) yield return p;
            }
        }

        /// <summary>Built-in parameters that the element class works out from its state.</summary>
        internal virtual IEnumerable<BuiltInParameter> ComputedParameters()
        {
            yield return BuiltInParameter.ID_PARAM;
        }

        /// <summary>A computed built-in parameter, or null. Classes override to add theirs.</summary>
        internal virtual Parameter GetComputedParameter(BuiltInParameter bip)
        {
            switch (bip)
            {
                case BuiltInParameter.ID_PARAM: return Parameter.Computed(this, bip, "ID", () => Id);
                case BuiltInParameter.ELEM_TYPE_PARAM:
                    return m_typeId == ElementId.InvalidElementId ? null : Parameter.Computed(this, bip, "类型", () => m_typeId, v => ChangeTypeId((ElementId)v));
                case BuiltInParameter.ELEM_CATEGORY_PARAM:
                    return m_category == BuiltInCategory.INVALID ? null : Parameter.Computed(this, bip, "类别", () => new ElementId(m_category));
                case BuiltInParameter.ALL_MODEL_TYPE_NAME:
                case BuiltInParameter.SYMBOL_NAME_PARAM:
                    {
                        var type = m_document.GetElement(m_typeId);
                        if (this is ElementType) return Parameter.Computed(this, bip, "类型名称", () => Name);
                        return type == null ? null : Parameter.Computed(this, bip, "类型名称", () => type.Name);
                    }
                case BuiltInParameter.LEVEL_PARAM:
                case BuiltInParameter.SCHEDULE_LEVEL_PARAM:
                case BuiltInParameter.FAMILY_LEVEL_PARAM:
                case BuiltInParameter.RBS_START_LEVEL_PARAM:
                case BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM:
                case BuiltInParameter.INSTANCE_SCHEDULE_ONLY_LEVEL_PARAM:
                case BuiltInParameter.WALL_BASE_CONSTRAINT:
                    return m_levelId == ElementId.InvalidElementId ? null : Parameter.Computed(this, bip, "标高", () => m_levelId, v => { Modify(); m_levelId = (ElementId)v; });
            }
            return null;
        }

        public Parameter get_Parameter(BuiltInParameter parameterId)
        {
            var p = m_parameters.FirstOrDefault(x => x.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);
            return p ?? GetComputedParameter(parameterId);
        }

        public Parameter get_Parameter(Guid guid)
        {
            EnsureBound();
            return m_parameters.FirstOrDefault(x => x.IsShared && x.GUID == guid);
        }

        public Parameter get_Parameter(Definition definition)
        {
            if (definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID) return get_Parameter(d.BuiltInParameter);
            if (definition is ExternalDefinition e) return get_Parameter(e.GUID);
            return m_parameters.FirstOrDefault(x => x.Definition.Name == definition.Name);
        }

        [Obsolete]
        public Parameter get_Parameter(string name) { return LookupParameter(name); }

        public Parameter LookupParameter(string name)
        {
            return AllParameters().FirstOrDefault(x => x.Definition.Name == name);
        }

        public IList<Parameter> GetParameters(string name)
        {
            return AllParameters().Where(x => x.Definition.Name == name).ToList();
        }

        /// <summary>
        /// The view argument is ignored here, unlike Revit, which returns the element's box as seen
        /// in that view when a view is given.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            var points = GetExtentPoints();
            if (points.Count == 0) return null;
            var box = new BoundingBoxXYZ();
            box.Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z));
            box.Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z));
            return box;
        }

        /// <summary>Points that the element's box must hold: its location, plus the extents that classes add.</summary>
        internal virtual List<XYZ> GetExtentPoints()
        {
            var list = new List<XYZ>();
            var solid = BuildSolid();
            if (solid != null) list.AddRange(solid.m_faces.SelectMany(f => f.m_loop));
            else if (m_location is LocationPoint lp) list.Add(lp.Point);
            else if (m_location is LocationCurve lc) list.AddRange(lc.Curve.Tessellate());
            return list;
        }

        /// <summary>
        /// Does nothing here, unlike Revit, whose Dispose releases the native object behind the
        /// wrapper.
        /// </summary>
        public void Dispose() { }

        internal void Modify()
        {
            if (m_document != null) m_document.AssertModifiable();
        }

        internal T GetData<T>(string key, T def)
        {
            object value;
            return Data.TryGetValue(key, out value) && value is T ? (T)value : def;
        }

        internal void SetData(string key, object value)
        {
            Modify();
            if (value == null) Data.Remove(key); else Data[key] = value;
        }

        /// <summary>Adds a stored parameter, as an element class does when it is made.</summary>
        internal Parameter AddParameter(Definition definition, StorageType storage, object value, bool readOnly = false)
        {
            var p = new Parameter(this, definition, storage, readOnly);
            if (value != null) p.m_value = value;
            p.m_hasValue = value != null;
            m_parameters.Add(p);
            return p;
        }

        internal Parameter AddBuiltIn(BuiltInParameter bip, string name, StorageType storage, object value, bool readOnly = false)
        {
            return AddParameter(new InternalDefinition(name, bip, ParameterType.Invalid), storage, value, readOnly);
        }

        /// <summary>Whether deleting that element deletes this one (its type, level, host or owner view).</summary>
        internal virtual bool DependsOn(ElementId id)
        {
            return m_typeId == id || m_levelId == id || m_ownerViewId == id || GetData<ElementId>("HostId", null) == id;
        }

        /// <summary>Called on a fresh copy of source, already moved by the transform.</summary>
        internal virtual void OnCopied(Element source, Transform transform) { }
    }

    public class ElementType : Element
    {
        protected internal ElementType() { }
        public virtual string FamilyName { get { return GetData("FamilyName", ""); } }
        /// <summary>
        /// Always true here, unlike Revit, where some types, such as the last type of a system
        /// family, cannot be deleted.
        /// </summary>
        public bool CanBeDeleted { get { return true; } }
        public bool CanBeRenamed { get { return true; } }

        public virtual ElementType Duplicate(string name)
        {
            if (m_document.AllElements().OfType<ElementType>().Any(t => t.GetType() == GetType() && t.FamilyName == FamilyName && t.m_name == name)) throw new Exceptions.ArgumentException("The name is already in use for this element type.");
            var copy = (ElementType)m_document.CopyElement(this, XYZ.Zero);
            copy.m_name = name;
            return copy;
        }
    }

    public struct WorksetId
    {
        public WorksetId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
    }

    public class Location : APIObject
    {
        internal Element m_owner;

        public virtual bool Move(XYZ translation) { return false; }
        public virtual bool Rotate(Line axis, double angle) { return false; }
        internal virtual Location CloneFor(Element owner) { return new Location { m_owner = owner }; }
        internal virtual void Transform(Transform t) { }
    }

    public class LocationPoint : Location
    {
        private XYZ m_point;
        private double m_rotation;

        internal LocationPoint(Element owner, XYZ point, double rotation) { m_owner = owner; m_point = point; m_rotation = rotation; }

        public XYZ Point
        {
            get { return m_point; }
            set { m_owner.Modify(); m_point = value; }
        }

        /// <summary>Angle about Z of the element's X axis, in [0, 2PI).</summary>
        public double Rotation { get { return m_rotation; } internal set { m_rotation = Normalize(value); } }

        public override bool Move(XYZ translation)
        {
            m_owner.Modify();
            m_point = m_point + translation;
            return true;
        }

        public override bool Rotate(Line axis, double angle)
        {
            m_owner.Modify();
            var t = DB.Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
            m_point = t.OfPoint(m_point);
            if (axis.Direction.Z * axis.Direction.Z > 0.5)
                Rotation = m_rotation + angle * Math.Sign(axis.Direction.Z);
            return true;
        }

        internal override Location CloneFor(Element owner) { return new LocationPoint(owner, m_point, m_rotation); }

        internal override void Transform(Transform t)
        {
            m_point = t.OfPoint(m_point);
            var x = t.OfVector(new XYZ(Math.Cos(m_rotation), Math.Sin(m_rotation), 0));
            Rotation = Math.Atan2(x.Y, x.X);
        }

        internal static double Normalize(double angle)
        {
            angle %= 2 * Math.PI;
            if (angle < 0) angle += 2 * Math.PI;
            if (Math.Abs(angle - 2 * Math.PI) < 1e-12) angle = 0;
            return angle;
        }
    }

    public class LocationCurve : Location
    {
        private Curve m_curve;

        internal LocationCurve(Element owner, Curve curve) { m_owner = owner; m_curve = curve; }

        public Curve Curve
        {
            get { return m_curve; }
            set { m_owner.Modify(); m_curve = value; }
        }

        public ElementArray get_ElementsAtJoin(int end)
        {
            var array = new ElementArray();
            if (m_owner.Document == null) return array;
            var p = m_curve.GetEndPoint(end);
            foreach (var e in m_owner.Document.AllElements())
            {
                if (e == m_owner || !(e.Location is LocationCurve lc) || e.GetType() != m_owner.GetType()) continue;
                if (lc.Curve.IsBound && (lc.Curve.GetEndPoint(0).IsAlmostEqualTo(p, 1e-6) || lc.Curve.GetEndPoint(1).IsAlmostEqualTo(p, 1e-6)))
                    array.Append(e);
            }
            return array;
        }

        /// <summary>
        /// Always Abut here, whatever the walls or curves meeting at that end, unlike Revit, which
        /// returns the join actually set there.
        /// </summary>
        public JoinType get_JoinType(int end) { return JoinType.Abut; }

        public override bool Move(XYZ translation)
        {
            m_owner.Modify();
            m_curve = m_curve.CreateTransformed(DB.Transform.CreateTranslation(translation));
            return true;
        }

        public override bool Rotate(Line axis, double angle)
        {
            m_owner.Modify();
            m_curve = m_curve.CreateTransformed(DB.Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
            return true;
        }

        internal override Location CloneFor(Element owner) { return new LocationCurve(owner, m_curve.Clone()); }
        internal override void Transform(Transform t) { m_curve = m_curve.CreateTransformed(t); }
    }

    public enum JoinType { Abut = 0, Miter = 1, SquareOffOther = 2, SquareOffThis = 3 }

    public enum CategoryType { Invalid = 0, Model = 1, Annotation = 2, Internal = 3, AnalyticalModel = 4 }

    public class Category : APIObject
    {
        internal Category(BuiltInCategory bic, string name, CategoryType type) { m_bic = bic; Name = name; CategoryType = type; SubCategories = new CategoryNameMap(); }
        internal readonly BuiltInCategory m_bic;

        public ElementId Id { get { return new ElementId((int)m_bic); } }
        public string Name { get; private set; }
        public CategoryType CategoryType { get; private set; }
        /// <summary>
        /// Always null here, unlike Revit, where a subcategory returns the category it belongs to.
        /// </summary>
        public Category Parent { get { return null; } }
        public CategoryNameMap SubCategories { get; private set; }
        public bool AllowsBoundParameters { get { return CategoryType == CategoryType.Model; } }
        public bool CanAddSubcategory { get { return true; } }
        public bool HasMaterialQuantities { get { return CategoryType == CategoryType.Model; } }
        public bool IsTagCategory { get { return Name.EndsWith("Tags"); } }
        public bool IsCuttable { get { return CategoryType == CategoryType.Model; } }
        public Material Material { get; set; }

        public static Category GetCategory(Document document, BuiltInCategory categoryId) { return document.Settings.Categories.get_Item(categoryId); }
        public static Category GetCategory(Document document, ElementId categoryId) { return document.Settings.Categories.get_Item((BuiltInCategory)categoryId.IntegerValue); }

        public override bool Equals(object obj) { return obj is Category c && c.m_bic == m_bic; }
        public override int GetHashCode() { return (int)m_bic; }
    }

    public class CategoryNameMap : APIObject, IEnumerable<Category>
    {
        internal readonly List<Category> m_items = new List<Category>();
        public int Size { get { return m_items.Count; } }
        public bool IsEmpty { get { return m_items.Count == 0; } }
        public bool Contains(string name) { return m_items.Any(c => c.Name == name); }
        public Category get_Item(string name) { return m_items.FirstOrDefault(c => c.Name == name); }
        [System.Runtime.CompilerServices.IndexerName("Items")] public Category this[string name] { get { return get_Item(name); } }
        public IEnumerator<Category> GetEnumerator() { return m_items.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
    }

    public class Categories : CategoryNameMap
    {
        internal Categories()
        {
            foreach (BuiltInCategory bic in Enum.GetValues(typeof(BuiltInCategory)))
            {
                if (bic == BuiltInCategory.INVALID) continue;
                // Category names are the enum names without their "OST_" prefix, so some differ
                // from Revit's display names. For example, OST_Elev gives "Elev", where Revit
                // shows "Elevations".
                var name = bic.ToString().Substring(4);
                var type = name.EndsWith("Tags") || name == "GenericAnnotation" || name == "Dimensions" || name == "TextNotes" || name == "Levels" || name == "Grids" || name == "CLines" || name == "Views" || name == "Sections" || name == "Elev" || name == "Cameras" || name == "VolumeOfInterest"
                    ? CategoryType.Annotation : name == "Materials" || name == "ProjectInformation" || name == "HVAC_Load_Space_Types" || name == "PipeSchedules" ? CategoryType.Internal : CategoryType.Model;
                m_items.Add(new Category(bic, name, type));
            }
        }

        public Category get_Item(BuiltInCategory categoryId) { return m_items.FirstOrDefault(c => c.m_bic == categoryId); }
        [System.Runtime.CompilerServices.IndexerName("Items")] public Category this[BuiltInCategory categoryId] { get { return get_Item(categoryId); } }
    }

    public class Settings : APIObject
    {
        internal Settings() { Categories = new Categories(); }
        public Categories Categories { get; private set; }
    }
}

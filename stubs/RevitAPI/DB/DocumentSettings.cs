// Stand-in for Revit's API document-wide settings and services (Autodesk.Revit.DB.ProjectInfo,
// Units, BindingMap and the element bindings of project parameters, ModelPath, external file
// references, Navisworks export, energy analysis model, image types). The document's settings
// are kept in its project information element; a bound parameter appears on every element of
// its categories (on their types for a type binding) the first time the element's parameters
// are read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class CategorySet : APIObjectSet<Category> { }

    public partial class ProjectInfo : Element
    {
        protected internal ProjectInfo() { m_category = BuiltInCategory.OST_ProjectInformation; }
    }

    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits) { DisplayUnits = displayUnits; }
        public DisplayUnitType DisplayUnits { get; set; }
    }

    /// <summary>The project's units: millimetres, square and cubic metres, degrees.</summary>
    public class Units
    {
        /// <summary>
        /// Returns the same fixed units for every document, whatever the document's settings,
        /// unlike Revit, which returns the format options set in the document.
        /// </summary>
        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            switch (unitType)
            {
                case UnitType.UT_Length: return new FormatOptions(DisplayUnitType.DUT_MILLIMETERS);
                case UnitType.UT_Area: return new FormatOptions(DisplayUnitType.DUT_SQUARE_METERS);
                case UnitType.UT_Volume: return new FormatOptions(DisplayUnitType.DUT_CUBIC_METERS);
                case UnitType.UT_Angle: return new FormatOptions(DisplayUnitType.DUT_DECIMAL_DEGREES);
                default: return new FormatOptions(DisplayUnitType.DUT_GENERAL);
            }
        }
    }

    public class ModelPath
    {
        internal ModelPath(string path) { CentralServerPath = path; }
        public string CentralServerPath { get; private set; }
    }

    public static class ModelPathUtils
    {
        public static string ConvertModelPathToUserVisiblePath(ModelPath path) { return path.CentralServerPath; }
    }

    public enum ExternalFileReferenceType { CADLink = 0, DWFMarkup = 1, Decal = 2, KeynoteTable = 3, RevitLink = 4, AssemblyCodeTable = 5 }

    public class ExternalFileReference
    {
        private readonly string m_path;
        internal ExternalFileReference(ExternalFileReferenceType type, string path) { ExternalFileReferenceType = type; m_path = path; }
        public ExternalFileReferenceType ExternalFileReferenceType { get; private set; }
        public ModelPath GetAbsolutePath() { return new ModelPath(Path.GetFullPath(m_path)); }
    }

    /// <summary>The external files of a document: its Revit link types with their files.</summary>
    public static class ExternalFileUtils
    {
        /// <summary>
        /// Only Revit link types that have a stored path count as external files here, unlike
        /// Revit, which also lists CAD links, keynote tables, assembly code tables and other
        /// external references.
        /// </summary>
        public static ICollection<ElementId> GetAllExternalFileReferences(Document document)
        {
            return document.AllElements().Where(e => e.IsExternalFileReference()).Select(e => e.Id).ToList();
        }
    }

    public enum NavisworksCoordinates { Internal = 0, Shared = 1 }
    public enum NavisworksExportScope { Model = 0, View = 1, SelectedElements = 2 }
    public enum NavisworksParameters { None = 0, Elements = 1, ElementsAndTypes = 2, All = 3 }

    public class NavisworksExportOptions
    {
        public NavisworksCoordinates Coordinates { get; set; }
        public NavisworksExportScope ExportScope { get; set; }
        public ElementId ViewId { get; set; }
        public NavisworksParameters Parameters { get; set; }
        public bool DivideFileIntoLevels { get; set; }
        public bool ExportElementIds { get; set; }
        public bool ExportLinks { get; set; }
        public bool ExportParts { get; set; }
        public bool ExportRoomAsAttribute { get; set; }
        public bool ExportRoomGeometry { get; set; }
        public bool ExportUrls { get; set; }
        public bool FindMissingMaterials { get; set; }
        public bool ConvertElementProperties { get; set; }
    }

    public class ImageType : ElementType
    {
        protected internal ImageType() { }
        public string Path { get { return GetData("Path", ""); } }
        public System.Drawing.Bitmap GetImage() { return File.Exists(Path) ? new System.Drawing.Bitmap(Path) : null; }
    }

    public partial class Material
    {
        public ElementId CutPatternId { get { return GetData("CutPatternId", ElementId.InvalidElementId); } set { SetData("CutPatternId", value); } }
        public ElementId SurfacePatternId { get { return GetData("SurfacePatternId", ElementId.InvalidElementId); } set { SetData("SurfacePatternId", value); } }
    }

    public partial class Element
    {
        /// <summary>The materials of the element's type layers and material parameters (no paint here).</summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials)
        {
            var type = m_document.GetElement(m_typeId);
            var ids = (type == null ? new List<ElementId>() : type.GetData("LayerMaterials", new List<ElementId>()))
                .Concat(AllParameters().Concat(type == null ? new List<Parameter>() : type.AllParameters()).Where(p => p.StorageType == StorageType.ElementId).Select(p => p.AsElementId()));
            return ids.Where(id => m_document.GetElement(id) is Material).Distinct().ToList();
        }

        public bool IsExternalFileReference() { return this is RevitLinkType && GetData<string>("PathName", null) != null; }

        public ExternalFileReference GetExternalFileReference()
        {
            if (!IsExternalFileReference()) throw new Exceptions.InvalidOperationException("The element is not an external file reference.");
            return new ExternalFileReference(ExternalFileReferenceType.RevitLink, GetData("PathName", ""));
        }

        /// <summary>Adds the parameters that the document binds to the element's category, empty.</summary>
        internal void EnsureBound()
        {
            var info = m_document == null || m_category == BuiltInCategory.INVALID ? null : m_document.m_elements.Values.OfType<ProjectInfo>().FirstOrDefault();
            if (info == null) return;
            foreach (var b in info.GetData("Bindings", new List<string>()).Select(BindingMap.Parse))
                if (b.Item2 == this is ElementType && b.Item3.Contains((int)m_category) && !m_parameters.Any(p => p.Definition.Name == b.Item1.Name))
                    m_parameters.Add(new Parameter(this, b.Item1, FamilyManager.StorageOf(b.Item1.ParameterType), false));
        }
    }

    public class Binding : APIObject { }

    public class ElementBinding : Binding
    {
        internal ElementBinding(CategorySet categories) { Categories = categories; }
        public CategorySet Categories { get; set; }
    }

    public class InstanceBinding : ElementBinding
    {
        public InstanceBinding() : base(new CategorySet()) { }
        public InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public class TypeBinding : ElementBinding
    {
        public TypeBinding() : base(new CategorySet()) { }
        public TypeBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>
    /// The document's project parameters. Each binding is kept in the project information as
    /// "kind|categories|name|guid|parameter type|group".
    /// </summary>
    public class BindingMap : APIObject
    {
        private readonly Document m_doc;
        internal BindingMap(Document doc) { m_doc = doc; }

        private List<string> Stored { get { return m_doc.ProjectInformation.GetData("Bindings", new List<string>()); } }
        public int Size { get { return Stored.Count; } }
        public bool IsEmpty { get { return Size == 0; } }

        public bool Insert(Definition key, Binding item) { return Insert(key, item, key.ParameterGroup); }
        public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup) { return !Contains(key) && Store(key, item, parameterGroup); }
        public bool ReInsert(Definition key, Binding item) { return ReInsert(key, item, key.ParameterGroup); }
        public bool ReInsert(Definition key, Binding item, BuiltInParameterGroup parameterGroup) { Remove(key); return Store(key, item, parameterGroup); }
        public bool Contains(Definition key) { return key != null && Stored.Any(s => Parse(s).Item1.Name == key.Name); }

        public Binding get_Item(Definition key)
        {
            var b = Stored.Select(Parse).FirstOrDefault(x => x.Item1.Name == key.Name);
            if (b == null) return null;
            var cats = new CategorySet();
            foreach (var c in b.Item3) cats.Insert(m_doc.Settings.Categories.get_Item((BuiltInCategory)c));
            return b.Item2 ? (Binding)new TypeBinding(cats) : new InstanceBinding(cats);
        }

        public bool Remove(Definition key)
        {
            if (!Contains(key)) return false;
            m_doc.ProjectInformation.SetData("Bindings", Stored.Where(s => Parse(s).Item1.Name != key.Name).ToList());
            return true;
        }

        public DefinitionBindingMapIterator ForwardIterator() { return new DefinitionBindingMapIterator(this, Stored.Select(s => Parse(s).Item1).ToList()); }

        private bool Store(Definition key, Binding item, BuiltInParameterGroup group)
        {
            var eb = item as ElementBinding;
            if (key == null || eb == null || eb.Categories.IsEmpty) return false;
            var guid = key is ExternalDefinition ex ? ex.GUID.ToString() : "";
            m_doc.ProjectInformation.SetData("Bindings", new List<string>(Stored) { string.Join("|", item is TypeBinding ? "type" : "instance", string.Join(",", eb.Categories.Select(c => (int)c.m_bic)), key.Name, guid, key.ParameterType, group) });
            return true;
        }

        /// <summary>A stored binding: its definition, whether it binds types, its category numbers.</summary>
        internal static Tuple<Definition, bool, List<int>> Parse(string stored)
        {
            var f = stored.Split('|');
            var type = (ParameterType)Enum.Parse(typeof(ParameterType), f[4]);
            Definition d = f[3] == "" ? (Definition)new InternalDefinition(f[2], BuiltInParameter.INVALID, type) : new ExternalDefinition(f[2], new Guid(f[3]), type);
            d.ParameterGroup = (BuiltInParameterGroup)Enum.Parse(typeof(BuiltInParameterGroup), f[5]);
            return Tuple.Create(d, f[0] == "type", f[1].Split(',').Select(c => int.Parse(c, CultureInfo.InvariantCulture)).ToList());
        }
    }

    public class DefinitionBindingMapIterator
    {
        private readonly BindingMap m_map;
        private readonly List<Definition> m_keys;
        private int m_index = -1;
        internal DefinitionBindingMapIterator(BindingMap map, List<Definition> keys) { m_map = map; m_keys = keys; }
        public bool MoveNext() { return ++m_index < m_keys.Count; }
        public void Reset() { m_index = -1; }
        public Definition Key { get { return m_keys[m_index]; } }
        public object Current { get { return m_map.get_Item(Key); } }
    }

    public partial class Document
    {
        /// <summary>The project information element (made on first use).</summary>
        public ProjectInfo ProjectInformation
        {
            get
            {
                var info = AllElements().OfType<ProjectInfo>().FirstOrDefault();
                if (info != null) return info;
                bool loading = m_loading;
                m_loading = true;
                try { return AddElement(new ProjectInfo()); } finally { m_loading = loading; }
            }
        }

        public BindingMap ParameterBindings { get { return new BindingMap(this); } }
        public Units GetUnits() { return new Units(); }

        public ModelPath GetWorksharingCentralModelPath()
        {
            if (!IsWorkshared) throw new Exceptions.InvalidOperationException("The document is not workshared.");
            return new ModelPath(PathName);
        }

        /// <summary>Writes the elements that the export takes (a view's, or all) to FOLDER/NAME.nwc, one line each.</summary>
        public bool Export(string folder, string name, NavisworksExportOptions options)
        {
            // Writes one plain tab-separated text line of id, category name and name for each
            // element that has a category. It reads only ExportScope and ViewId from the options.
            // Revit, by contrast, writes a Navisworks cache file through the Navisworks exporter.
            var elements = options.ExportScope == NavisworksExportScope.View && GetElement(options.ViewId) is View ? new FilteredElementCollector(this, options.ViewId) : new FilteredElementCollector(this).WhereElementIsNotElementType();
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, name + ".nwc"), elements.Where(e => e.Category != null).Select(e => e.Id + "\t" + e.Category.Name + "\t" + e.Name));
            return true;
        }
    }
}

namespace Autodesk.Revit.DB.Analysis
{
    public enum EnergyAnalysisDetailModelTier { NotComputed = 0, FirstLevelBoundaries = 1, SecondLevelBoundaries = 2, Final = 3 }

    public class EnergyAnalysisDetailModelOptions
    {
        public EnergyAnalysisDetailModelTier Tier { get; set; }
    }

    /// <summary>The analytical model of the document's spaces: it names the spaces it was built from.</summary>
    public class EnergyAnalysisDetailModel : Element
    {
        protected internal EnergyAnalysisDetailModel() { }
        public EnergyAnalysisDetailModelTier Tier { get { return (EnergyAnalysisDetailModelTier)GetData("Tier", 0); } }

        public static EnergyAnalysisDetailModel Create(Document document, EnergyAnalysisDetailModelOptions options)
        {
            // Only the tier and the ids of the spaces present are recorded, with no surfaces or
            // openings, unlike Revit, which computes the analytical geometry of the model.
            foreach (var old in document.AllElements().OfType<EnergyAnalysisDetailModel>()) document.Delete(old.Id);
            var model = document.AddElement(new EnergyAnalysisDetailModel());
            model.Data["Tier"] = (int)options.Tier;
            model.Data["Spaces"] = new FilteredElementCollector(document).OfCategory(BuiltInCategory.OST_MEPSpaces).ToElementIds().ToList();
            return model;
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Application
    {
        public CategorySet NewCategorySet() { return new CategorySet(); }
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) { return new InstanceBinding(categorySet); }
        public TypeBinding NewTypeBinding(CategorySet categorySet) { return new TypeBinding(categorySet); }
        public Plane NewPlane(XYZ normal, XYZ origin) { return Plane.CreateByNormalAndOrigin(normal, origin); }
    }
}

// Stand-in for Revit's API family editing (Autodesk.Revit.DB.FamilyManager, FamilyParameter,
// FamilyType): a family document's parameters and its named types with their values, saved in
// the family file's <FamilyManager> element.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Autodesk.Revit.DB
{
    public class FamilyParameter : APIObject
    {
        internal FamilyParameter(FamilyManager owner, Definition definition, StorageType storage, bool isInstance)
        {
            m_owner = owner; Definition = definition; StorageType = storage; IsInstance = isInstance;
        }

        internal readonly FamilyManager m_owner;
        public Definition Definition { get; private set; }
        public StorageType StorageType { get; private set; }
        public bool IsInstance { get; internal set; }
        public bool IsShared { get { return Definition is ExternalDefinition; } }
        public Guid GUID { get { return Definition is ExternalDefinition e ? e.GUID : Guid.Empty; } }
        public string Formula { get; internal set; }
        public bool IsDeterminedByFormula { get { return !string.IsNullOrEmpty(Formula); } }
        /// <summary>
        /// CanAssignFormula, IsReadOnly and UserModifiable return fixed values in this stub, while
        /// Revit works them out for each parameter.
        /// </summary>
        public bool CanAssignFormula { get { return true; } }
        public override bool IsReadOnly { get { return false; } }
        public bool UserModifiable { get { return true; } }
        /// <summary>
        /// A parameter that is not built in gets its place in the list plus one, so its id shifts
        /// when an earlier parameter is removed; in Revit it has the id of its parameter element.
        /// </summary>
        public ElementId Id { get { return new ElementId(Definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID ? (int)d.BuiltInParameter : m_owner.m_parameters.IndexOf(this) + 1); } }
        /// <summary>
        /// Lengths always report millimetres and everything else DUT_GENERAL, whatever the
        /// document's units, unlike Revit, which follows those units.
        /// </summary>
        public DisplayUnitType DisplayUnitType { get { return Definition.UnitType == UnitType.UT_Length ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_GENERAL; } }
    }

    public class FamilyParameterSet : APIObjectSet<FamilyParameter> { }

    public class FamilyType : APIObject
    {
        internal FamilyType(string name) { Name = name; }
        internal readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        public string Name { get; internal set; }
        public bool HasValue(FamilyParameter p) { return m_values.ContainsKey(p.Definition.Name); }
        public double? AsDouble(FamilyParameter p) { object v; return m_values.TryGetValue(p.Definition.Name, out v) ? Convert.ToDouble(v) : (double?)null; }
        public int? AsInteger(FamilyParameter p) { object v; return m_values.TryGetValue(p.Definition.Name, out v) ? Convert.ToInt32(v is ElementId id ? id.IntegerValue : v) : (int?)null; }
        public string AsString(FamilyParameter p) { object v; return m_values.TryGetValue(p.Definition.Name, out v) ? v as string : null; }
        public ElementId AsElementId(FamilyParameter p) { object v; return m_values.TryGetValue(p.Definition.Name, out v) ? v as ElementId : null; }
        public string AsValueString(FamilyParameter p)
        {
            object v;
            if (!m_values.TryGetValue(p.Definition.Name, out v) || v == null) return "";
            // Here a length is shown in millimetres rounded to three places with no unit symbol,
            // and other values as invariant text; Revit formats the value by the document's units.
            if (v is double d && p.Definition.UnitType == UnitType.UT_Length) return Math.Round(d * 304.8, 3).ToString(System.Globalization.CultureInfo.InvariantCulture);
            return Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class FamilyTypeSet : APIObjectSet<FamilyType> { }

    public class FamilyManager : APIObject
    {
        internal FamilyManager(Document doc) { m_doc = doc; }
        private readonly Document m_doc;
        internal readonly List<FamilyParameter> m_parameters = new List<FamilyParameter>();
        internal readonly List<FamilyType> m_types = new List<FamilyType>();
        private FamilyType m_current;

        public FamilyParameterSet Parameters
        {
            get { var set = new FamilyParameterSet(); foreach (var p in m_parameters) set.Insert(p); return set; }
        }

        public IList<FamilyParameter> GetParameters() { return m_parameters.ToList(); }

        public FamilyTypeSet Types
        {
            get { var set = new FamilyTypeSet(); foreach (var t in m_types) set.Insert(t); return set; }
        }

        public FamilyType CurrentType
        {
            get { return m_current; }
            set { m_current = value; }
        }

        public FamilyParameter get_Parameter(string name) { return m_parameters.FirstOrDefault(p => p.Definition.Name == name); }
        public FamilyParameter get_Parameter(Definition definition) { return m_parameters.FirstOrDefault(p => p.Definition.Name == definition.Name); }
        public FamilyParameter get_Parameter(Guid guid) { return m_parameters.FirstOrDefault(p => p.GUID == guid); }
        public FamilyParameter get_Parameter(BuiltInParameter bip) { return m_parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == bip); }

        public FamilyType NewType(string typeName)
        {
            m_doc.AssertModifiable();
            if (m_types.Any(t => t.Name == typeName)) throw new Exceptions.ArgumentException("The type name is already in use.");
            var type = new FamilyType(typeName);
            if (m_current != null) foreach (var pair in m_current.m_values) type.m_values[pair.Key] = pair.Value;
            m_types.Add(type);
            m_current = type;
            return type;
        }

        public void RenameCurrentType(string typeName)
        {
            m_doc.AssertModifiable();
            if (m_current == null) throw new Exceptions.InvalidOperationException("There is no current type.");
            m_current.Name = typeName;
        }

        public void DeleteCurrentType()
        {
            m_doc.AssertModifiable();
            if (m_current == null) return;
            m_types.Remove(m_current);
            m_current = m_types.FirstOrDefault();
        }

        public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
        {
            var d = new InternalDefinition(parameterName, BuiltInParameter.INVALID, parameterType) { ParameterGroup = parameterGroup };
            return Add(d, isInstance);
        }

        public FamilyParameter AddParameter(ExternalDefinition familyDefinition, BuiltInParameterGroup parameterGroup, bool isInstance)
        {
            var d = new ExternalDefinition(familyDefinition.Name, familyDefinition.GUID, familyDefinition.ParameterType) { ParameterGroup = parameterGroup };
            return Add(d, isInstance);
        }

        private FamilyParameter Add(Definition d, bool isInstance)
        {
            m_doc.AssertModifiable();
            if (get_Parameter(d.Name) != null) throw new Exceptions.ArgumentException("A parameter with this name already exists.");
            var p = new FamilyParameter(this, d, StorageOf(d.ParameterType), isInstance);
            m_parameters.Add(p);
            return p;
        }

        internal static StorageType StorageOf(ParameterType type)
        {
            switch (type)
            {
                case ParameterType.Text: case ParameterType.URL: return StorageType.String;
                case ParameterType.Integer: case ParameterType.YesNo: case ParameterType.NumberOfPoles: return StorageType.Integer;
                case ParameterType.Material: case ParameterType.Image: return StorageType.ElementId;
                default: return StorageType.Double;
            }
        }

        public void RemoveParameter(FamilyParameter familyParameter)
        {
            m_doc.AssertModifiable();
            m_parameters.Remove(familyParameter);
            foreach (var t in m_types) t.m_values.Remove(familyParameter.Definition.Name);
        }

        public void RenameParameter(FamilyParameter familyParameter, string name)
        {
            m_doc.AssertModifiable();
            foreach (var t in m_types)
            {
                object v;
                if (t.m_values.TryGetValue(familyParameter.Definition.Name, out v)) { t.m_values.Remove(familyParameter.Definition.Name); t.m_values[name] = v; }
            }
            familyParameter.Definition.Name = name;
        }

        /// <summary>
        /// The value is stored even when the parameter is driven by a formula; Revit throws in that
        /// case.
        /// </summary>
        private void SetValue(FamilyParameter p, object value)
        {
            m_doc.AssertModifiable();
            if (m_current == null) throw new Exceptions.InvalidOperationException("There is no current type.");
            m_current.m_values[p.Definition.Name] = value;
        }

        /// <summary>
        /// A double given to an integer parameter is truncated and an int given to a double one is
        /// widened, and the string and ElementId overloads store their value whatever the storage
        /// type; Revit throws when the storage type does not match the overload.
        /// </summary>
        public void Set(FamilyParameter familyParameter, double value) { SetValue(familyParameter, familyParameter.StorageType == StorageType.Integer ? (object)(int)value : value); }
        public void Set(FamilyParameter familyParameter, int value) { SetValue(familyParameter, familyParameter.StorageType == StorageType.Double ? (object)(double)value : value); }
        public void Set(FamilyParameter familyParameter, string value) { SetValue(familyParameter, value); }
        public void Set(FamilyParameter familyParameter, ElementId value) { SetValue(familyParameter, value); }

        public void SetValueString(FamilyParameter familyParameter, string value)
        {
            double d;
            if (familyParameter.StorageType == StorageType.String) { SetValue(familyParameter, value); return; }
            if (!double.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d))
                throw new Exceptions.ArgumentException("The value is not a number.");
            // The text is read as a plain invariant number, taken as millimetres for a length, not
            // parsed by the document's units as Revit does.
            if (familyParameter.Definition.UnitType == UnitType.UT_Length) d /= 304.8;
            Set(familyParameter, d);
        }

        /// <summary>
        /// The formula is stored without any check; Revit throws for a formula it cannot use.
        /// </summary>
        public void SetFormula(FamilyParameter familyParameter, string formula) { m_doc.AssertModifiable(); familyParameter.Formula = formula; }
        public void MakeInstance(FamilyParameter familyParameter) { m_doc.AssertModifiable(); familyParameter.IsInstance = true; }
        public void MakeType(FamilyParameter familyParameter) { m_doc.AssertModifiable(); familyParameter.IsInstance = false; }

        internal XElement ToXml()
        {
            var x = new XElement("FamilyManager", new XAttribute("current", m_current == null ? "" : m_current.Name));
            foreach (var p in m_parameters)
            {
                var px = DocumentFile.WriteDefinition("FamilyParameter", p.Definition);
                px.Add(new XAttribute("storage", p.StorageType.ToString()), new XAttribute("instance", p.IsInstance));
                if (p.Formula != null) px.Add(new XAttribute("formula", p.Formula));
                x.Add(px);
            }
            foreach (var t in m_types)
            {
                var tx = new XElement("FamilyType", new XAttribute("name", t.Name));
                foreach (var pair in t.m_values) tx.Add(DocumentFile.WriteValue("Value", pair.Value, new XAttribute("parameter", pair.Key)));
                x.Add(tx);
            }
            return x;
        }

        internal void Load(XElement x)
        {
            m_parameters.Clear(); m_types.Clear(); m_current = null;
            if (x == null) return;
            foreach (var px in x.Elements("FamilyParameter"))
            {
                var p = new FamilyParameter(this, DocumentFile.ReadDefinition(px), (StorageType)Enum.Parse(typeof(StorageType), (string)px.Attribute("storage")), (bool)px.Attribute("instance"));
                p.Formula = (string)px.Attribute("formula");
                m_parameters.Add(p);
            }
            foreach (var tx in x.Elements("FamilyType"))
            {
                var t = new FamilyType((string)tx.Attribute("name"));
                foreach (var vx in tx.Elements("Value")) t.m_values[(string)vx.Attribute("parameter")] = DocumentFile.ReadValue(vx);
                m_types.Add(t);
            }
            var current = (string)x.Attribute("current");
            m_current = m_types.FirstOrDefault(t => t.Name == current) ?? m_types.FirstOrDefault();
        }
    }

    public partial class Document
    {
    }
}

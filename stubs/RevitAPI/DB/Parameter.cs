// Stand-in for Revit's API parameters (Autodesk.Revit.DB.Parameter, Definition): a parameter
// really stores its value (double in internal units, int, string or element id); a computed
// built-in parameter reads and writes its element's state.
using System;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public enum StorageType { None = 0, Integer = 1, Double = 2, String = 3, ElementId = 4 }

    public class Parameter : APIObject
    {
        internal readonly Element m_element;
        internal readonly Definition m_definition;
        internal readonly StorageType m_storage;
        internal object m_value;
        internal bool m_hasValue;
        internal bool m_readOnly;
        private Func<object> m_getter;
        private Action<object> m_setter;

        internal Parameter(Element element, Definition definition, StorageType storage, bool readOnly)
        {
            m_element = element; m_definition = definition; m_storage = storage; m_readOnly = readOnly;
            m_value = Default(storage);
        }

        internal static object Default(StorageType storage)
        {
            switch (storage)
            {
                case StorageType.Integer: return 0;
                case StorageType.Double: return 0.0;
                case StorageType.String: return null;
                case StorageType.ElementId: return ElementId.InvalidElementId;
            }
            return null;
        }

        /// <summary>A built-in parameter whose value is worked out from its element; read-only without a setter.</summary>
        internal static Parameter Computed(Element element, BuiltInParameter bip, string name, Func<object> getter, Action<object> setter = null)
        {
            var value = getter();
            var storage = value is ElementId ? StorageType.ElementId : value is int || value is bool ? StorageType.Integer : value is double ? StorageType.Double : StorageType.String;
            var p = new Parameter(element, new InternalDefinition(name, bip, ParameterType.Invalid), storage, setter == null);
            p.m_getter = () => { var v = getter(); return v is bool b ? (b ? 1 : 0) : v; };
            p.m_setter = setter;
            p.m_hasValue = true;
            return p;
        }

        public Definition Definition { get { return m_definition; } }
        public StorageType StorageType { get { return m_storage; } }
        public override bool IsReadOnly { get { return m_readOnly; } }
        public bool HasValue { get { return m_getter != null || m_hasValue; } }
        public Element Element { get { return m_element; } }
        /// <summary>
        /// For a definition that is not built-in, the stub makes the id from a hash of the name,
        /// masked to stay non-negative, while Revit gives the id of the parameter's own element.
        /// </summary>
        public ElementId Id { get { return m_definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID ? new ElementId((int)d.BuiltInParameter) : new ElementId(m_definition.Name.GetHashCode() & 0x7fffffff); } }
        public bool IsShared { get { return m_definition is ExternalDefinition; } }
        public Guid GUID
        {
            get
            {
                if (m_definition is ExternalDefinition e) return e.GUID;
                throw new Exceptions.InvalidOperationException("The parameter is not a shared parameter.");
            }
        }
        public bool UserModifiable { get { return !m_readOnly; } }
        /// <summary>
        /// This stub always reports millimetres for lengths and general units for everything else;
        /// Revit reports the unit that the document's unit settings give the parameter.
        /// </summary>
        public DisplayUnitType DisplayUnitType { get { return m_definition.UnitType == UnitType.UT_Length ? DisplayUnitType.DUT_MILLIMETERS : DisplayUnitType.DUT_GENERAL; } }

        private object Value { get { return m_getter != null ? m_getter() : m_value; } }

        public double AsDouble() { var v = Value; return v is double d ? d : v is int i ? i : 0; }
        public int AsInteger() { var v = Value; return v is int i ? i : v is ElementId id ? id.IntegerValue : 0; }
        public string AsString()
        {
            var v = Value;
            if (m_storage == StorageType.String) return v as string;
            return null;
        }
        public ElementId AsElementId() { var v = Value; return v as ElementId ?? ElementId.InvalidElementId; }

        /// <summary>The value as the user sees it: lengths in millimetres, element ids as names.</summary>
        public string AsValueString()
        {
            var v = Value;
            switch (m_storage)
            {
                case StorageType.Double:
                    double d = AsDouble();
                    // Lengths are always shown in millimetres, rounded to three places with no
                    // unit symbol, and area, volume and angle values stay in internal units; Revit
                    // formats the value by the document's unit settings instead.
                    if (m_definition.UnitType == UnitType.UT_Length) d *= 304.8;
                    return Math.Round(d, 3).ToString(CultureInfo.InvariantCulture);
                case StorageType.Integer: return AsInteger().ToString();
                case StorageType.ElementId:
                    var e = m_element == null || m_element.Document == null ? null : m_element.Document.GetElement(AsElementId());
                    return e == null ? (AsElementId().IntegerValue < 0 ? "" : AsElementId().ToString()) : e.Name;
                default: return v as string;
            }
        }

        private bool Store(object value)
        {
            if (m_readOnly) throw new Exceptions.InvalidOperationException("The parameter is read-only.");
            if (m_element != null) m_element.Modify();
            if (m_setter != null) m_setter(value);
            else { m_value = value; m_hasValue = true; }
            return true;
        }

        public bool Set(double value)
        {
            if (m_storage == StorageType.Integer) return Store((int)value);
            if (m_storage != StorageType.Double) throw new Exceptions.InvalidOperationException("The parameter's storage type is not Double.");
            return Store(value);
        }

        public bool Set(int value)
        {
            if (m_storage == StorageType.Double) return Store((double)value);
            if (m_storage != StorageType.Integer) throw new Exceptions.InvalidOperationException("The parameter's storage type is not Integer.");
            return Store(value);
        }

        public bool Set(string value)
        {
            if (m_storage != StorageType.String) throw new Exceptions.InvalidOperationException("The parameter's storage type is not String.");
            return Store(value);
        }

        public bool Set(ElementId value)
        {
            if (m_storage != StorageType.ElementId) throw new Exceptions.InvalidOperationException("The parameter's storage type is not ElementId.");
            return Store(value);
        }

        /// <summary>Sets a number or an integer from the user's text (lengths in millimetres).</summary>
        public bool SetValueString(string text)
        {
            double d;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return false;
            // Length text is always read as millimetres here, whatever the document's units are,
            // and only invariant-culture numbers parse; Revit reads the text by the document's
            // unit settings.
            if (m_storage == StorageType.Double) return Store(m_definition.UnitType == UnitType.UT_Length ? d / 304.8 : d);
            if (m_storage == StorageType.Integer) return Store((int)d);
            return false;
        }

        internal Parameter CloneFor(Element owner)
        {
            var p = new Parameter(owner, m_definition, m_storage, m_readOnly);
            p.m_value = m_value; p.m_hasValue = m_hasValue;
            return p;
        }
    }

    public abstract class Definition : APIObject
    {
        protected Definition(string name, ParameterType type) { Name = name; ParameterType = type; ParameterGroup = BuiltInParameterGroup.INVALID; }
        public string Name { get; internal set; }
        public ParameterType ParameterType { get; internal set; }
        public BuiltInParameterGroup ParameterGroup { get; internal set; }
        public UnitType UnitType
        {
            get
            {
                switch (ParameterType)
                {
                    case ParameterType.Length: case ParameterType.PipeSize: case ParameterType.HVACDuctSize: return UnitType.UT_Length;
                    case ParameterType.Area: return UnitType.UT_Area;
                    case ParameterType.Volume: return UnitType.UT_Volume;
                    case ParameterType.Angle: return UnitType.UT_Angle;
                    default: return UnitType.UT_Undefined;
                }
            }
        }
    }

    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, BuiltInParameter bip, ParameterType type) : base(name, type) { BuiltInParameter = bip; }
        public BuiltInParameter BuiltInParameter { get; private set; }
        public bool Visible { get { return true; } }
    }

    public class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, Guid guid, ParameterType type) : base(name, type) { GUID = guid; Visible = true; Description = ""; }
        public Guid GUID { get; private set; }
        public bool Visible { get; internal set; }
        public string Description { get; internal set; }
        public DefinitionGroup OwnerGroup { get; internal set; }
    }
}

// Stand-in for Revit's API extensible storage (Autodesk.Revit.DB.ExtensibleStorage.Schema,
// SchemaBuilder, Field, Entity; Element.GetEntity/SetEntity). Schemas live for the session; an
// element keeps each entity in its data as a map of field values (invariant text, a point as x,y,z) that also
// names the schema and its fields, so a document opened later brings its schemas back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field
    {
        internal Field(Schema schema, string name, Type type, UnitType unit) { Schema = schema; FieldName = name; ValueType = type; UnitType = unit; }
        public Schema Schema { get; private set; }
        public string FieldName { get; private set; }
        public Type ValueType { get; private set; }
        public UnitType UnitType { get; private set; }
    }

    public class FieldBuilder
    {
        internal FieldBuilder(string name, Type type) { Name = name; Type = type; Unit = UnitType.UT_Undefined; }
        internal readonly string Name;
        internal readonly Type Type;
        internal UnitType Unit;
        public FieldBuilder SetUnitType(UnitType unitType) { Unit = unitType; return this; }
    }

    public class SchemaBuilder
    {
        private readonly Guid m_guid;
        private string m_name = "";
        private readonly List<FieldBuilder> m_fields = new List<FieldBuilder>();
        public SchemaBuilder(Guid guid) { m_guid = guid; }
        public SchemaBuilder SetSchemaName(string name) { m_name = name; return this; }
        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) { var f = new FieldBuilder(fieldName, fieldType); m_fields.Add(f); return f; }

        public Schema Finish()
        {
            if (Schema.Lookup(m_guid) != null) throw new Exceptions.InvalidOperationException("A schema with this GUID already exists.");
            return Schema.Register(m_guid, m_name, m_fields.Select(f => Tuple.Create(f.Name, f.Type, f.Unit)));
        }
    }

    public class Schema
    {
        private static readonly List<Schema> s_schemas = new List<Schema>();
        internal readonly List<Field> m_fields = new List<Field>();
        private Schema(Guid guid, string name) { GUID = guid; SchemaName = name; }

        public Guid GUID { get; private set; }
        public string SchemaName { get; private set; }
        public static IList<Schema> ListSchemas() { return s_schemas.ToList(); }
        public static Schema Lookup(Guid guid) { return s_schemas.FirstOrDefault(s => s.GUID == guid); }
        public Field GetField(string fieldName) { return m_fields.FirstOrDefault(f => f.FieldName == fieldName); }

        internal static Schema Register(Guid guid, string name, IEnumerable<Tuple<string, Type, UnitType>> fields)
        {
            var s = Lookup(guid);
            if (s != null) return s;
            s = new Schema(guid, name);
            foreach (var f in fields) s.m_fields.Add(new Field(s, f.Item1, f.Item2, f.Item3));
            s_schemas.Add(s);
            return s;
        }

        /// <summary>Brings back the schema that a stored entity names.</summary>
        internal static void Register(Dictionary<string, string> stored)
        {
            string guid, fields;
            if (!stored.TryGetValue("~schema", out guid) || !stored.TryGetValue("~fields", out fields)) return;
            Register(new Guid(guid), stored["~name"], fields.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(f => f.Split('|'))
                .Select(f => Tuple.Create(f[0], Type.GetType(f[1]), (UnitType)int.Parse(f[2]))));
        }
    }

    /// <summary>The values of a schema's fields, as the element holds them.</summary>
    public class Entity
    {
        internal readonly Dictionary<string, string> m_values;
        public Entity() { m_values = new Dictionary<string, string>(); }
        public Entity(Schema schema) : this() { Schema = schema; }
        internal Entity(Schema schema, Dictionary<string, string> values) { Schema = schema; m_values = values; }

        public Schema Schema { get; private set; }

        public T Get<T>(string fieldName) { return Get<T>(Schema.GetField(fieldName), DisplayUnitType.DUT_UNDEFINED); }
        public T Get<T>(Field field) { return Get<T>(field, DisplayUnitType.DUT_UNDEFINED); }
        public T Get<T>(string fieldName, DisplayUnitType unit) { return Get<T>(Schema.GetField(fieldName), unit); }

        /// <summary>
        /// A field that is not in the schema, or a value never set, gives default(T) here, where
        /// Revit throws for a field the schema lacks. The overloads without a unit pass
        /// DUT_UNDEFINED, so a length field comes back in feet here; Revit instead requires a
        /// display unit for a field that has a unit type.
        /// </summary>
        public T Get<T>(Field field, DisplayUnitType unit)
        {
            string text;
            if (field == null || !m_values.TryGetValue(field.FieldName, out text)) return default(T);
            object value = typeof(T) == typeof(ElementId) ? new ElementId(int.Parse(text, CultureInfo.InvariantCulture))
                : typeof(T) == typeof(Guid) ? (object)new Guid(text) : typeof(T) == typeof(XYZ) ? ToXYZ(text, Factor(field, unit)) : Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            if (value is double d) value = d * Factor(field, unit);
            return (T)value;
        }

        public void Set<T>(string fieldName, T value) { Set(Schema.GetField(fieldName), value, DisplayUnitType.DUT_UNDEFINED); }
        public void Set<T>(Field field, T value) { Set(field, value, DisplayUnitType.DUT_UNDEFINED); }
        public void Set<T>(string fieldName, T value, DisplayUnitType unit) { Set(Schema.GetField(fieldName), value, unit); }

        public void Set<T>(Field field, T value, DisplayUnitType unit)
        {
            if (field == null) throw new Exceptions.ArgumentException("The field is not in the schema.");
            object v = value;
            if (v is double d) v = d / Factor(field, unit);
            if (v is XYZ p) v = string.Join(",", new[] { p.X, p.Y, p.Z }.Select(c => (c / Factor(field, unit)).ToString("R", CultureInfo.InvariantCulture)));
            m_values[field.FieldName] = v is ElementId id ? id.IntegerValue.ToString(CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>A point stored as "x,y,z" in internal units, in the display unit.</summary>
        static XYZ ToXYZ(string text, double factor)
        {
            var c = text.Split(',').Select(t => double.Parse(t, CultureInfo.InvariantCulture) * factor).ToArray();
            return new XYZ(c[0], c[1], c[2]);
        }

        /// <summary>Display units per internal unit (feet, radians) for the field's unit type.</summary>
        static double Factor(Field field, DisplayUnitType unit)
        {
            // A display unit that does not fit the field's unit type, such as metres for an angle
            // field, gets a factor of 1 here and the value passes through unchanged; Revit throws
            // for a display unit that does not match the field's unit type.
            if (field.UnitType == UnitType.UT_Angle && unit == DisplayUnitType.DUT_DECIMAL_DEGREES) return 180 / Math.PI;
            if (field.UnitType != UnitType.UT_Length) return 1;
            switch (unit)
            {
                case DisplayUnitType.DUT_METERS: return 0.3048;
                case DisplayUnitType.DUT_CENTIMETERS: return 30.48;
                case DisplayUnitType.DUT_MILLIMETERS: return 304.8;
                case DisplayUnitType.DUT_DECIMAL_INCHES: case DisplayUnitType.DUT_FRACTIONAL_INCHES: return 12;
                default: return 1;
            }
        }

        internal Dictionary<string, string> ToStored()
        {
            var stored = new Dictionary<string, string>(m_values);
            stored["~schema"] = Schema.GUID.ToString();
            stored["~name"] = Schema.SchemaName;
            stored["~fields"] = string.Join(";", Schema.m_fields.Select(f => f.FieldName + "|" + f.ValueType.FullName + "|" + (int)f.UnitType));
            return stored;
        }
    }
}

namespace Autodesk.Revit.DB
{
    using Autodesk.Revit.DB.ExtensibleStorage;

    public partial class Element
    {
        /// <summary>The element's entity of the schema; an entity with no schema when it has none.</summary>
        public Entity GetEntity(Schema schema)
        {
            // A null schema gives an entity with no schema here, where Revit throws
            // ArgumentNullException.
            var stored = schema == null ? null : GetData<Dictionary<string, string>>("Entity:" + schema.GUID, null);
            return stored == null ? new Entity() : new Entity(schema, stored.Where(kv => !kv.Key.StartsWith("~")).ToDictionary(kv => kv.Key, kv => kv.Value));
        }

        public void SetEntity(Entity entity)
        {
            if (entity.Schema == null) throw new Exceptions.ArgumentException("The entity is not valid.");
            SetData("Entity:" + entity.Schema.GUID, entity.ToStored());
        }
    }
}

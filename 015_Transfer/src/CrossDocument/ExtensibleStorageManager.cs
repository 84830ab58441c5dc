/*
 * Stores a point on a model curve in Revit extensible storage, so the curve can later be
 * recognised as an origin mark and the point read back. Every method looks up one schema by a
 * fixed GUID, and only the writer creates it.
 */
using System;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;

namespace Transfer.CrossDocument
{
    class ExtensibleStorageManager
    {
        /// <summary>
        /// Schema identity shared by the writer and both readers; data stored under one GUID is not
        /// found under another.
        /// </summary>
        private static string m_GUID = "CCD55CAB-1FF8-4FFE-B408-1CDC90ED30C5";

        public static void WriteOriginExtensibleStorageToCurve(ModelCurve curve, XYZ ptOrigin)
        {
            Guid schemaGuid = new Guid(m_GUID);
            Schema schema = Schema.Lookup(schemaGuid);
            // Built only when the schema is not yet registered, while the readers just return
            // false in that case.
            if (null == schema)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);
                schemaBuilder.SetSchemaName("HY_STANDARDROOM_ORIGIN_ESData");
                FieldBuilder field = schemaBuilder.AddSimpleField("Origin", typeof(XYZ));
                field.SetUnitType(UnitType.UT_Length);
                schema = schemaBuilder.Finish();
            }

            Entity entity = new Entity(schema);
            Field fieldPstInfo = schema.GetField("Origin");
            // Writing and reading use the same display unit, so a read returns the same
            // coordinates that were written.
            entity.Set<XYZ>(fieldPstInfo, ptOrigin, DisplayUnitType.DUT_DECIMAL_INCHES);
            // SetEntity replaces any earlier entity of this schema on the curve.
            curve.SetEntity(entity);
        }

        public static bool IsOriginMarkCurve(ModelCurve line)
        {
            Guid schemaGuid = new Guid(m_GUID);
            Schema schema = Schema.Lookup(schemaGuid);
            if (null == schema)
            {
                return false;
            }
            Entity entity = line.GetEntity(schema);
            // GetEntity returns an entity with no schema when the curve holds no data for it,
            // which marks an unmarked curve.
            if (null == entity.Schema)
            {
                return false;
            }
            return true;
        }

        public static bool ReadOriginExtensibleStorageFromCurve(ModelCurve curve, ref XYZ ptOrigin)
        {
            Guid schemaGuid = new Guid(m_GUID);
            Schema schema = Schema.Lookup(schemaGuid);
            if (null == schema)
            {
                return false;
            }
            Entity entity = curve.GetEntity(schema);
            if (null == entity.Schema)
            {
                return false;
            }
            Field fieldPstInfo = schema.GetField("Origin");
            ptOrigin = entity.Get<XYZ>(fieldPstInfo, DisplayUnitType.DUT_DECIMAL_INCHES);
            
            return true;
        }
    }
}

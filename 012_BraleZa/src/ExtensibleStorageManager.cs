/*
 * Stores and reads a single double named Angle on an element through Revit extensible storage,
 * under one fixed schema GUID. The write builds the schema when none with that GUID is registered,
 * and replaces the element's entity for that schema each time. The read returns false and leaves
 * angle unchanged when GetEntity gives null or any step throws. Both sides use the same display
 * unit, so a value written here reads back as the same number.
 */
using System;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace BraleZa
{
    public class ExtensibleStorageManager
    {
        /// <summary>
        /// Identifies the schema on both write and read; a different GUID would not find angles
        /// stored under this one.
        /// </summary>
        private static string m_GUID = "D7EA64A1-BA1E-4454-B16C-8C1C9CB7A5B3";
        public static void WriteRampExtensibleStorage(Element elem, double angle)
        {
            try
            {


                Guid schemaGuid = new Guid(m_GUID);

                Schema schema = Schema.Lookup(schemaGuid);
                // Built only when no schema with this GUID is registered yet, so every later write
                // reuses the same schema.
                if (schema == null)
                {
                    SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);
                    schemaBuilder.SetSchemaName("HY_View_ESData");

                    FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField("Angle", typeof(double));
                    fieldBuilder.SetUnitType(UnitType.UT_Length);
                    schema = schemaBuilder.Finish();
                }

                Entity entity = new Entity(schema);
                Field field = schema.GetField("Angle");
                entity.Set<double>(field, angle, DisplayUnitType.DUT_DECIMAL_INCHES);
                // SetEntity changes the element, so it must run inside an open transaction. Errors
                // are shown in a message box rather than rethrown, so the caller's transaction can
                // still commit.
                elem.SetEntity(entity);

            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, "鸿业提示");
            }

        }

        public static bool ReadRampExtensibleStorage(Element elem, ref double angle)
        {
            try
            {
                Guid schemaGuid = new Guid(m_GUID);
                Entity entity = elem.GetEntity(Schema.Lookup(schemaGuid));
                if (entity == null)
                {
                    return false;
                }

                // Read with the same display unit as the write, so the stored number comes back
                // unchanged.
                angle = entity.Get<double>(Schema.Lookup(schemaGuid).GetField("Angle"), DisplayUnitType.DUT_DECIMAL_INCHES);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}

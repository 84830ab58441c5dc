/*
 * Reads and writes single string fields on Revit elements through extensible storage, with each
 * schema identified by its Guid. CreateSchema returns a registered schema or builds one from
 * SchemaData name and type pairs. The getter and setter find the schema again through
 * Schema.Lookup, so it must be created or already loaded before a value is read or written.
 */
namespace WeldeRex
{
    #region namespace

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// 扩展实体操作类
    /// </summary>
    public class EntityUtils
    {
        /// <summary>
        /// 创建扩展实体的Schema
        /// </summary>
        public static Autodesk.Revit.DB.ExtensibleStorage.Schema CreateSchema(Guid guid, string name, List<SchemaData> schemaDataList)
        {
            // A schema already registered under this guid is returned unchanged, so a different
            // name or field list passed later is ignored.
            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(guid);
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(guid);
                sb.SetSchemaName(name);
                foreach (SchemaData m in schemaDataList)
                {
                    sb.AddSimpleField(m.Name, m.Type);
                }
                return sb.Finish();
            }
            else
            {
                return schema;
            }
        }
        /// <summary>
        /// Returns an empty string when the schema is not registered, when the element has no
        /// entity, or when any exception occurs, so an empty value and a failure look alike.
        /// </summary>
        public static string GetValueString(Element elem, Guid guid, string fieldName)
        {
            try
            {
                Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(guid);
                if (schema != null)
                {
                    Autodesk.Revit.DB.ExtensibleStorage.Entity entity = elem.GetEntity(schema);
                    if (entity == null)
                        return "";
                    Autodesk.Revit.DB.ExtensibleStorage.Field field = schema.GetField(fieldName);
                    #region
                    return entity.Get<string>(field);
                    #endregion
                }
                else
                    return "";
            }
            catch
            {
                return "";
            }
        }

        public static void SetValueString(Element elem, Guid guid, string fieldName, string value)
        {
            // Opens its own transaction, so this must not be called while another transaction is
            // open on the document. A failure in Start is not caught.
            Transaction t = new Transaction(elem.Document, "Tr");
            t.Start();

            try
            {
                Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(guid);
                Autodesk.Revit.DB.ExtensibleStorage.Field field = schema.GetField(fieldName);
                // The new entity holds only this field. SetEntity replaces the element's previous
                // entity for this schema, so its other fields revert to their defaults.
                Autodesk.Revit.DB.ExtensibleStorage.Entity e = new Autodesk.Revit.DB.ExtensibleStorage.Entity(schema);

                #region
                e.Set<string>(field, value);
                #endregion

                elem.SetEntity(e);

                t.Commit();
            }
            catch (Exception ex)
            {
                t.RollBack();
                MessageBox.Show(ex.Message);
            }
        }
    }

    /// <summary>
    /// Schema数据类
    /// </summary>
    public class SchemaData
    {
        public String Name;
        public Type Type;

        public SchemaData(String name, Type type)
        {
            Name = name;
            Type = type;
        }
    }
}

/*
 * Saves and loads the public properties of a plain object as Revit extensible storage on an
 * element. The schema is derived by reflection: CreateSchema makes one simple field per property,
 * named after that property, and names the schema after the object's type. WriteToElement creates
 * that schema on first use and fills one entity from the property values, and ReadFromElement
 * reverses this into a new T. Only string, int, double and bool properties are copied, and writing
 * and reading both require the schema name to equal the type name.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;


namespace Assist

{
    public class ExtensibleStorageManager
    {
        private static Schema CreateSchema(Document doc, Guid schemaGuid, object obj)
        {
            // Schema.Lookup searches schemas already known in the session, so an existing schema
            // with this GUID is returned as is, even if obj's properties have changed since it was
            // built.
            Schema schema = Schema.Lookup(schemaGuid);
            if (schema == null)
            {
                //create a new schema
                Transaction trans = new Transaction(doc, "CreateSchema");
                // The schema is built inside its own transaction; any exception rolls it back and
                // is swallowed.
                try
                {
                    trans.Start();
                    SchemaBuilder schemaBuilder = new SchemaBuilder(schemaGuid);

                    Type type = obj.GetType();
                    schemaBuilder.SetSchemaName(type.Name);

                    foreach (System.Reflection.PropertyInfo propInfo in type.GetProperties())
                    {
                        Type mType = propInfo.PropertyType;

                        FieldBuilder fieldBuilder = schemaBuilder.AddSimpleField(propInfo.Name, mType);
                        // Double fields in extensible storage need a unit type, and UT_Number
                        // marks them as plain numbers.
                        if (mType == typeof(double))
                        {
                            fieldBuilder.SetUnitType(UnitType.UT_Number);
                        }
                    }

                    schema = schemaBuilder.Finish();

                    trans.Commit();

                }
                catch
                {
                    trans.RollBack();
                }
            }

            return schema;
        }

        /// <summary>
        /// 扩展存储，保存数据到Revit构件上
        /// </summary>
        /// <param name="elem">需要保存数据的约束族</param>
        public static void WriteToElement(Element elem, Guid schemaGuid, object obj)
        {
            Document doc = elem.Document;
            Schema schema0 = Schema.Lookup(schemaGuid);
            
            Transaction transaction = new Transaction(doc, "WriteExtensibleStorage");

            // The write transaction is only started after CreateSchema has committed its own,
            // because two transactions cannot be open on a document at once; for the same reason,
            // this method must be called outside any open transaction.
            Schema sch = CreateSchema(doc, schemaGuid, obj);

            // When the GUID already belongs to a schema built from a different type, the names
            // differ and nothing is written.
            if (sch!= null && sch.SchemaName == obj.GetType().Name)
            {
                try
                {
                    transaction.Start();
                    //create a new entity
                    Entity ent = new Entity(sch);

                    Type type = obj.GetType();

                    foreach (System.Reflection.PropertyInfo propInfo in type.GetProperties())
                    {
                        // Property names must match the field names CreateSchema added; types are
                        // matched by their simple name, and properties of any other type are left
                        // out of the entity.
                        Field fld = sch.GetField(propInfo.Name);
                        object fieldValue = propInfo.GetValue(obj, null);
                        Type mType = propInfo.PropertyType;

                        if (mType.Name == "String")
                        {
                            ent.Set<string>(fld, (string)fieldValue);
                        }
                        else if (mType.Name == "Int32")
                        {
                            ent.Set<int>(fld, (int)fieldValue);
                        }
                        else if (mType.Name == "Double")
                        {
                            // DUT_GENERAL pairs with the UT_Number unit type given to double
                            // fields, so the value is stored with no unit conversion.
                            ent.Set<double>(fld, (double)fieldValue, DisplayUnitType.DUT_GENERAL);
                        }
                        else if (mType.Name == "Boolean")
                        {
                            ent.Set<bool>(fld, (bool)fieldValue);
                        }
                    }

                    // SetEntity replaces any entity of this schema already on the element.
                    elem.SetEntity(ent);
                    transaction.Commit();
                }
                catch
                {
                    // Any failure undoes the whole write, so the element keeps its previous
                    // entity.
                    transaction.RollBack();
                }
            }
        }

        /// <summary>
        /// 从elem中以schemaGuid格式读取一个T类型对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="elem"></param>
        /// <param name="schemaGuid"></param>
        /// <returns></returns>
        public static T ReadFromElement<T>(Element elem, Guid schemaGuid)
        {
            Type mType = typeof(T);
            // T needs a public parameterless constructor; this fresh instance is returned with its
            // default values whenever the schema is missing, belongs to another type, or reading
            // fails.
            T obj = (T)Activator.CreateInstance(mType);

            Document doc = elem.Document;
            Schema sch = Schema.Lookup(schemaGuid);

            if (sch != null && sch.SchemaName == typeof(T).Name)
            {
                try
                {
                    // If reading throws part-way, properties read before the failure keep their
                    // stored values and the rest keep their constructor defaults.
                    Entity ent = elem.GetEntity(Schema.Lookup(schemaGuid));

                    if (ent != null)
                    {
                        Type type = obj.GetType();

                        foreach (System.Reflection.PropertyInfo propInfo in type.GetProperties())
                        {
                            Field fld = sch.GetField(propInfo.Name);
                            Type propertyType = propInfo.PropertyType;

                            if (propertyType.Name == "String")
                            {
                                var fieldValue = ent.Get<string>(fld);
                                propInfo.SetValue(obj, fieldValue, null);
                            }
                            else if (propertyType.Name == "Int32")
                            {
                                var fieldValue = ent.Get<int>(fld);
                                propInfo.SetValue(obj, fieldValue, null);
                            }
                            else if (propertyType.Name == "Double")
                            {
                                var fieldValue = ent.Get<double>(fld, DisplayUnitType.DUT_GENERAL);
                                propInfo.SetValue(obj, fieldValue, null);
                            }
                            else if (propertyType.Name == "Boolean")
                            {
                                var fieldValue = ent.Get<bool>(fld);
                                propInfo.SetValue(obj, fieldValue, null);
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            return obj;
        }

    }
}

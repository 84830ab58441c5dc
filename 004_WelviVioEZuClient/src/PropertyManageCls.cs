/*
 * Builds a read-only PropertyGrid source from one family type's stored parameters. GetFamilyParams
 * finds the type's row by id, splits FamilyParams into "name\tvalue" lines, and turns each line
 * into a ParamDescriptor. The category shown is the parameter's group, taken from the parameter
 * descriptions and translated through the group table. A translated unit is appended to any
 * non-empty value. The ICustomTypeDescriptor members give the grid these descriptors in place of
 * the class's real properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using WelviVio.EZu.Entity;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 族类型的参数，按参数分组显示在属性表（PropertyGrid）中，只读。
    /// 族类型的 FamilyParams 字段每行一个参数："参数名\t值"。
    /// </summary>
    internal class PropertyManageCls : ICustomTypeDescriptor
    {
        /// <summary>
        /// Filled only by GetFamilyParams, in line order, so the grid shows parameters in their
        /// stored order within each category.
        /// </summary>
        private readonly List<PropertyDescriptor> m_properties = new List<PropertyDescriptor>();

        /// <summary>
        /// 由族类型表中指定类型的参数值生成属性表对象：分组名、单位取自参数说明及其对照表
        /// </summary>
        public static PropertyManageCls GetFamilyParams(int familyTypeId, Hashtable htFamilyParamGroup, Hashtable htFamilyUnitTranslation, Hashtable htParamsDescriptions, DataTable dtFamilyType)
        {
            PropertyManageCls manage = new PropertyManageCls();
            DataRow[] rows = dtFamilyType.Select("Id=" + familyTypeId);
            // An unknown type id yields an object with no properties, not an exception.
            if (rows.Length == 0) return manage;
            foreach (string line in rows[0]["FamilyParams"].ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The trailing tab guarantees a second item, so a line "宽度" with no tab gives the
                // name "宽度" and the value "".
                string[] items = (line + "\t").Split('\t');
                ParamsDescription desc = htParamsDescriptions[items[0]] as ParamsDescription;
                string group = desc == null ? "" : desc.Group;
                // The group code is shown as it is when the table is missing or has no entry for
                // it.
                string category = htFamilyParamGroup != null && htFamilyParamGroup.ContainsKey(group) ? htFamilyParamGroup[group].ToString() : group;
                string value = items[1];
                // The unit is appended only to non-empty values. For example, value "600" with a
                // unit whose translation is "mm" becomes "600 mm", while "" stays "".
                if (desc != null && htFamilyUnitTranslation != null && htFamilyUnitTranslation.ContainsKey(desc.Unit) && value != "")
                {
                    value += " " + htFamilyUnitTranslation[desc.Unit];
                }
                // Parameters with no description or no group fall into the "其他" category.
                manage.m_properties.Add(new ParamDescriptor(items[0], category == "" ? "其他" : category, value));
            }
            return manage;
        }

        private class ParamDescriptor : PropertyDescriptor
        {
            private readonly string m_value;

            /// <summary>
            /// The category and read-only attributes are attached here, and PropertyGrid reads them
            /// to group and lock the row.
            /// </summary>
            public ParamDescriptor(string name, string category, string value) : base(name, new Attribute[] { new CategoryAttribute(category), new ReadOnlyAttribute(true) })
            {
                m_value = value;
            }

            public override Type ComponentType { get { return typeof(PropertyManageCls); } }
            public override bool IsReadOnly { get { return true; } }
            public override Type PropertyType { get { return typeof(string); } }
            public override bool CanResetValue(object component) { return false; }
            /// <summary>
            /// The value was captured when the descriptor was built, so component is ignored and
            /// SetValue does nothing.
            /// </summary>
            public override object GetValue(object component) { return m_value; }
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) { return false; }
        }

        #region ICustomTypeDescriptor
        public PropertyDescriptorCollection GetProperties() { return new PropertyDescriptorCollection(m_properties.ToArray()); }
        /// <summary>
        /// Attribute filters are ignored, so every parameter is always returned.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return GetProperties(); }
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
        #endregion
    }
}

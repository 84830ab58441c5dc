/*
 * A name/value pair with an optional tag for list controls, plus a subclass that also carries a
 * family object; both show their name through ToString.
 */
using System;



namespace WelviVio.LIB
{
    /// <summary>
    /// 通用数据结构
    /// </summary>
    public class ListItem
    {
         private String name;//名称
         private String value;//对应的值（如id,MaterialName，）
         private Object tag;//额外的信息(用于多对多关系保存）
        public ListItem()
        {
            name = "";
            value = "";
        }
       /// <summary>
       /// Leaves tag null; only the three-argument constructor sets it.
       /// </summary>
       public ListItem(string name,string value)
        {
            this.name = name;
            this.value = value;
        }
         public ListItem(string name,string value,Object tag)
        {
            this.name = name;
            this.value = value;
            this.tag = tag;
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public string Value
        {
            get { return value; }
            // The setter's implicit parameter named value hides the field, hence this.value; the
            // getter has no such parameter and reads the field directly.
            set { this.value = value; }
        }
        public override string  ToString()
        {
            return name;
        }
    }
    public class DBFamilyListItem : ListItem
    {
        private Object family;//对应的图形Family
        /// <summary>
        /// The base ListItem() constructor runs first and already sets an empty name and value;
        /// these lines repeat that and clear family.
        /// </summary>
        public DBFamilyListItem()
        {
            Name = "";
            Value = "";
            family = null;
        }
        public DBFamilyListItem(string name, string value,Object family)
        {
            Name = name;
            Value = value;
            this.family = family;
        }
        public Object Family
        {
            get { return family; }
            set { family = value; }
        }
        public override string ToString()
        {
            return this.Name;
        }
    }
}

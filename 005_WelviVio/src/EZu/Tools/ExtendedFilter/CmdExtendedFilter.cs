/*
 * Revit command that checks the active view can be used and then hands control to a filter
 * manager, together with the data model for a grouped element tree. FamilyItemData sits at the top
 * of that tree: AddElement sorts elements into TypeItemData children by type name, and a list of
 * property-based GroupingDataByProperty children can be swapped in as a whole. Selection flows
 * downward through SetSelected, and GetSelectElements gathers selected elements upward, taking
 * either the type branch or the grouping branch depending on the filter type. The copy
 * constructors copy list references, so a copy and its source share their element and child lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.SynoFen.Tools.ExtendedFilter;

namespace WelviVio.EZu.Tools.ExtendedFilter
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CmdExtendedFilter : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            // The flags are OR-ed into one mask; if the view check does not succeed, the command
            // fails before any filtering.
            BraleZa.CmdViewType viewtype = BraleZa.CmdViewType.Not3d | BraleZa.CmdViewType.FormOrViewport;
            if (BraleZa.SwitchView.SetUsableView(viewtype, cmdData) != Result.Succeeded)
                return Result.Failed;
            // Any exception from the manager is caught and reported only as Failed; msg is left
            // unchanged.
            try
            {
                FilterManager manager = new FilterManager(cmdData);
                manager.ExtendedFilter();
                return Result.Succeeded;
            }
            catch (Exception)
            {
                return Result.Failed;
            }
        }
    }

    /// <summary>
    /// 条目数据基类
    /// </summary>
    public abstract class ItemData
    {
        /// <summary>
        /// Subclasses return their own element lists; only FamilyItemData uses filterType, to
        /// choose a branch.
        /// </summary>
        public abstract List<Element> GetSelectElements(FilterType filterType);
        public abstract List<Element> GetAllElements();
        public abstract void SetSelected(bool selected);
        /// <summary>
        /// Removes duplicates using Element's default equality and keeps first occurrences; for
        /// example, [a, b, a] gives [a, b].
        /// </summary>
        protected List<Element> Unique(List<Element> elements)
        {
            List<Element> uniqueElements = new List<Element>();
            var retult = from li in elements select li;
            var unique = retult.Distinct();
            foreach (Element vel in unique)
            {
                uniqueElements.Add(vel);
            }
            return uniqueElements;
        }
    }

    /// <summary>
    /// 类型名称项，隶属于族名称项
    /// </summary>
    public class TypeItemData : ItemData
    {
        string m_Name;              //显示名称
        bool m_Selected = true;     //是否被选中
        /// <summary>
        /// Shared, not copied: both constructors store the incoming list reference, and AddElement
        /// appends to it.
        /// </summary>
        List<Element> m_Elements = new List<Element>();

        /// <summary>
        /// Copies the list reference, so elements added through either object appear in both.
        /// </summary>
        public TypeItemData(TypeItemData rhs)
        {
            m_Name = rhs.m_Name;
            m_Selected = rhs.m_Selected;
            m_Elements = rhs.m_Elements;
        }
        public TypeItemData(string name, List<Element> elements)
        {
            m_Name = name;
            m_Selected = true;
            m_Elements = elements;
        }
        public string TheName
        {
            get { return m_Name; }
        }
        public bool Selected
        {
            get { return m_Selected; }
        }
        public List<Element> Elements
        {
            get { return m_Elements; }
        }
        public void AddElement(Element ele)
        {
            m_Elements.Add(ele);
        }

        /// <summary>
        /// When selected, the internal list itself is returned rather than a copy, so a caller that
        /// modifies it changes this item; when unselected, a new empty list comes back.
        /// </summary>
        public override List<Element> GetSelectElements(FilterType filterType)
        {
            List<Element> selectElements = new List<Element>();
            if (m_Selected)
            {
                selectElements = m_Elements;
            }
            return selectElements;
        }

        public override List<Element> GetAllElements()
        {
            return Elements;
        }

        public override void SetSelected(bool selected)
        {
            m_Selected = selected;
        }
    }

    /// <summary>
    /// 属性分组名称项，隶属于族名称项
    /// </summary>
    public class GroupingDataByProperty : ItemData
    {
        private string m_Name;              //显示名称
        private string m_Value;             //属性值
        private bool m_Selected = true;     //是否被选中
        /// <summary>
        /// Held by reference from the constructor argument; m_Value records the property value the
        /// elements were grouped under.
        /// </summary>
        private List<Element> m_Elements = new List<Element>();

        public GroupingDataByProperty(GroupingDataByProperty rhs)
        {
            m_Name = rhs.m_Name;
            m_Selected = rhs.m_Selected;
            m_Value = rhs.m_Value;
            m_Elements = rhs.m_Elements;
        }
        public GroupingDataByProperty(string name, string value, List<Element> elements)
        {
            m_Name = name;
            m_Selected = true;
            m_Value = value;
            m_Elements = elements;
        }
        public string TheName
        {
            get { return m_Name; }
        }
        public bool Selected
        {
            get { return m_Selected; }
        }
        public string TheValue
        {
            get { return m_Value; }
        }
        public List<Element> Elements
        {
            get { return m_Elements; }
        }

        public void AddElement(Element ele)
        {
            m_Elements.Add(ele);
        }

        /// <summary>
        /// Same rule as TypeItemData: filterType is ignored, and selection alone decides between
        /// the stored list and an empty one.
        /// </summary>
        public override List<Element> GetSelectElements(FilterType filterType)
        {
            List<Element> selectElements = new List<Element>();
            if (m_Selected)
            {
                selectElements = m_Elements;
            }
            return selectElements;
        }

        public override List<Element> GetAllElements()
        {
            return Elements;
        }

        public override void SetSelected(bool selected)
        {
            m_Selected = selected;
        }
    }

    /// <summary>
    /// 参数信息
    /// </summary>
    public class PropertyInfo
    {
        string m_Name;                 //显示名称
        bool m_Checked = false;        //属性是否分组

        public PropertyInfo(PropertyInfo rhs)
        {
            m_Name = rhs.m_Name;
            m_Checked = rhs.m_Checked;
        }
        /// <summary>
        /// The parameter has the same name as the field, so the assignment needs this. to reach the
        /// field.
        /// </summary>
        public PropertyInfo(string name, bool m_Checked)
        {
            m_Name = name;
            this.m_Checked = m_Checked;
        }
        public string TheName
        {
            get { return m_Name; }
        }
        public bool Checked
        {
            get { return m_Checked; }
            set { m_Checked = value; }
        }
        /* 比较是否为同一属性名 */
        public bool IsEquals(PropertyInfo other)
        {
            // Culture-sensitive string comparison of the display names only; Checked is not
            // compared.
            if (TheName.CompareTo(other.TheName) == 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 族名称项，隶属于过滤器项
    /// </summary>
    public class FamilyItemData : ItemData
    {
        private string m_Name;                              //显示名称
        /// <summary>
        /// Set only by the constructors; ChangePropertyInfo changes entries in place, and a copy
        /// made by the copy constructor sees those changes too.
        /// </summary>
        private List<PropertyInfo> m_Properties = null;     //参数信息
        private bool m_Selected = true;                     //是否被选中
        private List<TypeItemData> m_TypeItemList = new List<TypeItemData>();
        /// <summary>
        /// Empty until ResetGroupingDataList replaces it; while it is empty, the grouping branch of
        /// GetSelectElements returns every element if the family is selected.
        /// </summary>
        private List<GroupingDataByProperty> m_GroupingDataList = new List<GroupingDataByProperty>();

        public FamilyItemData(FamilyItemData rhs)
        {
            m_Name = rhs.m_Name;
            m_Selected = rhs.m_Selected;
            m_TypeItemList = rhs.m_TypeItemList;
            m_GroupingDataList = rhs.m_GroupingDataList;
            m_Properties = rhs.m_Properties;
        }
        public FamilyItemData(string name, List<TypeItemData> typeItemList, List<PropertyInfo> properties)
        {
            m_Name = name;
            m_Selected = true;
            m_TypeItemList = typeItemList;
            m_Properties = properties;
        }
        public string TheName
        {
            get { return m_Name; }
        }
        public bool Selected
        {
            get { return m_Selected; }
        }
        public List<TypeItemData> TypeItemList
        {
            get { return m_TypeItemList; }
        }
        public List<PropertyInfo> ThePropertyInfo
        {
            get{return m_Properties;}
        }
        public List<GroupingDataByProperty> GroupingDataList
        {
            get { return m_GroupingDataList; }
        }

        public int FindTypeItemIndex(string typeName)
        {
            // Returns the index of the first item whose name compares equal, or -1 when none does.
            int index = m_TypeItemList.FindIndex(value => value.TheName.CompareTo(typeName) == 0);
            return index;
        }
        public void AddElement(Document doc, Element ele)
        {
            // An element with no type element is filed under its category name; for example, two
            // elements of type "T1" and one untyped element of category "C" give item T1 with 2
            // elements and item C with 1.
            Element eSym = doc.GetElement(ele.GetTypeId());
            string elementTypeName = ele.Category.Name;
            if (null != eSym)
            {
                elementTypeName = eSym.Name;
            }

            int index = FindTypeItemIndex(elementTypeName);
            // A new type name gets its own list, so each element is placed in exactly one
            // TypeItemData.
            if (-1 == index)
            {
                List<Element> typeElements = new List<Element>();
                TypeItemData item = new TypeItemData(elementTypeName, typeElements);
                item.AddElement(ele);
                m_TypeItemList.Add(item);
            }
            else
            {
                m_TypeItemList[index].AddElement(ele);
            }
        }

        public void ResetGroupingDataList(List<GroupingDataByProperty> groupingDataList)
        {
            // Replaces the whole list by reference, so the previous grouping items and their
            // selection states are dropped.
            m_GroupingDataList = groupingDataList;
        }

        public void ChangePropertyInfo(int index, bool isChecked)
        {
            // Out-of-range indexes are ignored; with three properties, index 3 or -1 changes
            // nothing.
            if (index < 0 || index > m_Properties.Count - 1)
            {
                return;
            }
            m_Properties[index].Checked = isChecked;
        }

        public override List<Element> GetSelectElements(FilterType filterType)
        {
            List<Element> elements = new List<Element>();
            // For the type filter only the type children's own selection counts; the family's flag
            // reaches them through SetSelected, which pushes it down.
            if(filterType == FilterType.FT_Type)
            {
                foreach (TypeItemData item in m_TypeItemList)
                {
                    elements.AddRange(item.GetSelectElements(filterType));
                }
            }
            else
            {
                // 族选项选中 && m_GroupingDataList在没打开页面的时候是空的 就直接返回全部的族
                if (m_Selected && m_GroupingDataList.Count == 0)
                    return GetAllElements();

                // Otherwise only selected groupings contribute, and an unselected family with no
                // groupings gives an empty list.
                foreach (var item in m_GroupingDataList)
                {
                    elements.AddRange(item.GetSelectElements(filterType));
                }
            } 
            // Duplicates gathered from several children are removed here; the early return above
            // skips this step.
            List<Element> uniqueElements = Unique(elements);
            return uniqueElements;
        }

        public override List<Element> GetAllElements()
        {
            // Joins the type children's lists without removing duplicates; AddElement puts each
            // element into a single type item.
            List<Element> elements = new List<Element>();
            foreach (var item in m_TypeItemList)
            {
                elements.AddRange(item.GetAllElements());
            }
            return elements;
        }

        public override void SetSelected(bool selected)
        {
            // Cascades to the type items only; grouping items keep their own selection state.
            m_Selected = selected;
            foreach (TypeItemData item in m_TypeItemList)
            {
                item.SetSelected(selected);
            }
        }
    }
}

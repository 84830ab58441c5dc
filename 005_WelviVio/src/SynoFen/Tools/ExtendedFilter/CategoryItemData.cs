/*
 * Tree node for one category in the extended filter. AddElement groups the category's elements
 * into FamilyItemData children and builds each child's list of parameter names. Selection changes
 * and element queries are passed on to those children, and their answers are merged.
 * CategoryItemDataCompare has the Comparison<T> shape and orders nodes by category name.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using WelviVio.EZu.Tools.ExtendedFilter;

namespace WelviVio.SynoFen.Tools.ExtendedFilter
{
    /// <summary>
    /// 类别项，包含该类别下的族名称项
    /// </summary>
    public class CategoryItemData : ItemData
    {
        private Category m_Category;                            //类别
        private bool m_Selected = true;                         //是否被选中
        private List<FamilyItemData> m_FamilyItemList = new List<FamilyItemData>();

        public CategoryItemData(Category category, List<FamilyItemData> familyItemList)
        {
            m_Category = category;
            // The caller's list is kept by reference and replaces the empty list from the field
            // initializer, so families added later also appear in the caller's list.
            m_FamilyItemList = familyItemList;
        }
        public Category TheCategory
        {
            get { return m_Category; }
        }
        public bool Selected
        {
            get { return m_Selected; }
        }
        public List<FamilyItemData> FamilyItemList
        {
            get { return m_FamilyItemList; }
        }

        /// <summary>
        /// 族实例按族名归类，其他元素按其类名（如 Autodesk.Revit.DB.Wall）归类；族的参数表是其元素的可读参数名
        /// </summary>
        public void AddElement(Document doc, Element ele)
        {
            FamilyInstance instance = ele as FamilyInstance;
            string familyName = instance != null ? instance.Symbol.Family.Name : ele.GetType().FullName;
            // CompareTo gives a culture-sensitive match on the name. The first element with a new
            // family name creates its child with empty type and property lists.
            FamilyItemData family = m_FamilyItemList.Find(value => value.TheName.CompareTo(familyName) == 0);
            if (null == family)
            {
                family = new FamilyItemData(familyName, new List<TypeItemData>(), new List<PropertyInfo>());
                m_FamilyItemList.Add(family);
            }
            family.AddElement(doc, ele);
            foreach (Parameter param in ele.Parameters)
            {
                string name = param.Definition.Name;
                // Each parameter name is added only once per family, even when many elements share
                // it, and new entries start with the false flag.
                if (!family.ThePropertyInfo.Exists(value => value.TheName.CompareTo(name) == 0))
                {
                    family.ThePropertyInfo.Add(new PropertyInfo(name, false));
                }
            }
        }

        public override List<Element> GetSelectElements(FilterType filterType)
        {
            List<Element> elements = new List<Element>();
            foreach (FamilyItemData item in m_FamilyItemList)
            {
                elements.AddRange(item.GetSelectElements(filterType));
            }
            // The results from all families are joined and passed through Unique. GetAllElements
            // below returns its joined list without that step.
            return Unique(elements);
        }

        public override List<Element> GetAllElements()
        {
            List<Element> elements = new List<Element>();
            foreach (FamilyItemData item in m_FamilyItemList)
            {
                elements.AddRange(item.GetAllElements());
            }
            return elements;
        }

        public override void SetSelected(bool selected)
        {
            // Sets this node's flag and passes the same value to every family child.
            m_Selected = selected;
            foreach (FamilyItemData item in m_FamilyItemList)
            {
                item.SetSelected(selected);
            }
        }

        /// <summary>
        /// 按类别名称排序
        /// </summary>
        public static int CategoryItemDataCompare(CategoryItemData x, CategoryItemData y)
        {
            return x.TheCategory.Name.CompareTo(y.TheCategory.Name);
        }
    }
}

/*
 * Pairs an element's runtime class name with its category name so that elements can be compared by
 * kind. Of builds the pair from an element, and IsEquals matches both strings exactly.
 */
using Autodesk.Revit.DB;

namespace Transfer.CommonUnit
{
    /// <summary>
    /// 构件类型：构件的类名（如 Wall、FamilyInstance）与类别名
    /// </summary>
    public class ComponentType
    {
        public string m_Type;
        public string m_Category;

        public ComponentType(string type, string category)
        {
            m_Type = type;
            m_Category = category;
        }

        public static ComponentType Of(Element element)
        {
            return new ComponentType(element.GetType().Name, element.Category.Name);
        }

        public bool IsEquals(ComponentType other)
        {
            return m_Type == other.m_Type && m_Category == other.m_Category;
        }
    }
}

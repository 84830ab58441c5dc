/*
 * Turns a Revit element into four display strings: its integer id, category name, family, and type
 * name. For a FamilyInstance, family and type come from its symbol. For any other element class,
 * the .NET type's full name goes in the family slot and the type element's name goes in the symbol
 * slot. The other two constructors copy values from another ElementInfo or take them as given.
 */
using Autodesk.Revit.DB;

namespace WelviVio.EZu.Tools.SearchingComponents
{
    public class ElementInfo
    {

        string m_Id;
        string m_Category;
        string m_Family;
        string m_FamilySymbol;
        public string Id { get { return m_Id; } }
        public string TheCategory { get { return m_Category; } }
        public string TheFamily { get { return m_Family; } }
        public string TheFamilySymbol { get { return m_FamilySymbol; } }
        //copy-constructor
        public ElementInfo(ElementInfo rhs)
        {
            m_Id = rhs.m_Id;
            m_Category = rhs.m_Category;
            m_Family = rhs.m_Family;
            m_FamilySymbol = rhs.m_FamilySymbol;
        }
        public ElementInfo(string id, string category, string family, string familySymbol)
        {
            m_Id = id;
            m_Category = category;
            m_Family = family;
            m_FamilySymbol = familySymbol;
        }
        public ElementInfo(Element element, Document doc)
        {
            m_Id = element.Id.IntegerValue.ToString();

            // Elements without a category get an empty category string.
            m_Category = "";
            if (element.Category != null)
            {
                m_Category = element.Category.Name;
            }
            m_Family = "";
            m_FamilySymbol = "";

            // This is an exact class test, so subclasses of FamilyInstance take the else branch.
            if (element.GetType() == typeof(FamilyInstance))
            {
                FamilyInstance aInstance = element as FamilyInstance;
                m_Family = aInstance.Symbol.Family.Name;
                m_FamilySymbol = aInstance.Symbol.Name;
            }
            else
            {
                // For example, a wall gives "Autodesk.Revit.DB.Wall" here.
                m_Family = element.GetType().FullName;

                // For an element with no type, GetElement returns null and reading Name throws;
                // Search catches that and leaves the element out.
                ElementId typeId = element.GetTypeId();
                Element typeInfo = doc.GetElement(typeId);
                m_FamilySymbol = typeInfo.Name;                             
            }
        }

    }
}

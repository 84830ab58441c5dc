/*
 * Holds a named selection of element ids and a checked flag for each component type, and moves
 * both to and from an XML element. ReadInfoFromFile rebuilds the set against a live document. It
 * keeps only ids that still resolve to elements and gathers their category names through
 * HasElement. It then keeps only the type states whose category is among those names.
 * WriteInfoToFile writes the same element and attribute names that the reader looks for, so the
 * two methods must change together.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Xml;

namespace Transfer.SingleFloor
{
    public class SelectionSet
    {
        /// <summary>
        /// Pairs one component type with a checked flag; when saving, WriteInfoToFile reads the
        /// type's m_Type and m_Category fields.
        /// </summary>
        public class TypeSelectedState
        {
            public TypeSelectedState()
            { }

            public TypeSelectedState(TypeSelectedState other)
            {
                m_Type = other.m_Type;
                m_Checked = other.m_Checked;
            }

            public TypeSelectedState(CommonUnit.ComponentType theType, bool theChecked)
            {
                m_Type = theType;
                m_Checked = theChecked;
            }

            private CommonUnit.ComponentType m_Type;
            public CommonUnit.ComponentType TheType
            {
                set { m_Type = value; }
                get { return m_Type; }
            }

            private bool m_Checked;
            public bool TheChecked
            {
                set { m_Checked = value; }
                get { return m_Checked; }
            }
        }
        public string SetName
        {
            set { m_SetName = value; }
            get { return m_SetName; }
        }
        private string m_SetName = "";


        public List<ElementId> SelectedElementIdList
        {
            set { m_SelectionSet = value; }
            get { return m_SelectionSet; }
        }
        private List<ElementId> m_SelectionSet = new List<ElementId>();

        public List< TypeSelectedState> TypeSelectedStateList
        {
            set { m_TypeSelectedState = value; }
            get { return m_TypeSelectedState; }
        }
        private List<TypeSelectedState> m_TypeSelectedState = new List<TypeSelectedState>();

        public SelectionSet()
        { }

        /// <summary>
        /// Assigns the other set's lists by reference and does not copy them, so adding or removing
        /// ids or type states through either object changes both.
        /// </summary>
        public SelectionSet(SelectionSet other)
        {
            m_SetName = other.m_SetName;
            m_SelectionSet = other.m_SelectionSet;
            m_TypeSelectedState = other.m_TypeSelectedState;
        }


        /// <summary>
        /// Keeps the given id list itself rather than a copy and starts every listed type as
        /// checked; an empty type list gives an empty state list.
        /// </summary>
        public SelectionSet(string setName, List<ElementId> elementsIdList, List<CommonUnit.ComponentType> theTypeList)
        {
            m_SetName = setName;
            m_SelectionSet = elementsIdList;
            foreach (var type in theTypeList)
            {
                TypeSelectedState typestate = new TypeSelectedState();
                typestate.TheType = type;
                typestate.TheChecked = true;
                m_TypeSelectedState.Add(typestate);
            }
        }


        /// <summary>
        /// Replaces this set's contents from setNode. setNode must have an IdSet child and a
        /// TypeSelectStateList child, and their children must all be elements. A missing child or a
        /// non-numeric Id attribute throws here, because nothing is caught.
        /// </summary>
        public void ReadInfoFromFile(Autodesk.Revit.DB.Document doc, XmlElement setNode)
        {
            m_SelectionSet.Clear();
            m_TypeSelectedState.Clear();
            this.m_SetName = setNode.GetAttribute("Name");
            XmlElement idNode = setNode.SelectSingleNode("IdSet") as XmlElement;
            // HasElement fills this with the distinct category names of elements that still exist,
            // and those names decide below which type states survive.
            List<string> tempCategoryNameList = new List<string>();
            XmlNodeList idNodeChildNodes = idNode.ChildNodes;
            foreach (XmlNode node in idNodeChildNodes)
            {
                XmlElement elemId = node as XmlElement;
                int id = Convert.ToInt32(elemId.GetAttribute("Id"));
                ElementId eleId = new ElementId(id);
                // Ids whose elements no longer exist are dropped, so the set can come back smaller
                // than it was written.
                if (HasElement(doc,eleId,ref tempCategoryNameList))
                {
                    m_SelectionSet.Add(eleId);
                }
            }

            XmlElement typeListNode = setNode.SelectSingleNode("TypeSelectStateList") as XmlElement;
            XmlNodeList xmlNodeList = typeListNode.ChildNodes;
            foreach (XmlNode node in xmlNodeList)
            {
                XmlElement xn = node as XmlElement;
                TypeSelectedState typestate = new TypeSelectedState();
                string typeName = xn.GetAttribute("TypeName");
                string categoryName = xn.GetAttribute("CategeryName");
                // A type state is kept only if some surviving element has its category. For
                // example, if every surviving id is a wall in Walls, a state for Floors is
                // discarded, while a state for Walls keeps its saved Checked value.
                int feasible = tempCategoryNameList.FindIndex(
                   delegate(string s)
                   { return s.CompareTo(categoryName) == 0; });

                if (feasible != -1)
                {
                    typestate.TheType = new CommonUnit.ComponentType(typeName, categoryName);
                    typestate.TheChecked = Convert.ToBoolean(xn.GetAttribute("Checked"));
                    m_TypeSelectedState.Add(typestate);
                }
            }
        }

        /// <summary>
        /// Returns true when id resolves to an element in doc. As a side effect, it appends that
        /// element's category name to categoryNameList unless an equal name is already there. Any
        /// exception, such as one raised while reading the category name, gives false, so the id is
        /// treated as gone.
        /// </summary>
        public bool HasElement(Autodesk.Revit.DB.Document doc, ElementId id, ref List<string> categoryNameList)
        {
            try
            {
                Autodesk.Revit.DB.Element ele = doc.GetElement(id);
                if (ele != null)
                {
                    string categoryName = ele.Category.Name;
                    int index = categoryNameList.FindIndex(
                        delegate(string s)
                        { return s.CompareTo(categoryName) == 0; });

                    if (index == -1)
                    {
                        categoryNameList.Add(categoryName);
                    }
                    return true;
                }                    
                else
                    return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        
        }

        /// <summary>
        /// Sets the name on setNode and appends one ElementId child per id and one TypeState child
        /// per state; the attribute names, including CategeryName, must match those
        /// ReadInfoFromFile reads.
        /// </summary>
        public void WriteInfoToFile(XmlDocument xmlDoc, ref XmlElement setNode)
        {
            setNode.SetAttribute("Name", m_SetName);
            XmlElement idSet = xmlDoc.CreateElement("", "IdSet", "");
            setNode.AppendChild(idSet);
            foreach (ElementId id in m_SelectionSet)
            {
                XmlElement idNode = xmlDoc.CreateElement("", "ElementId", "");
                idNode.SetAttribute("Id", id.IntegerValue.ToString());
                idSet.AppendChild(idNode);
            }
            {
                XmlElement typeListNode = xmlDoc.CreateElement("", "TypeSelectStateList", "");
                setNode.AppendChild(typeListNode);
                foreach (TypeSelectedState state in m_TypeSelectedState)
                {
                    XmlElement typeState = xmlDoc.CreateElement("", "TypeState", "");
                    typeState.SetAttribute("TypeName", state.TheType.m_Type);
                    typeState.SetAttribute("CategeryName", state.TheType.m_Category);
                    typeState.SetAttribute("Checked", state.TheChecked.ToString());
                    typeListNode.AppendChild(typeState);
                }
            }
        }

    }
}

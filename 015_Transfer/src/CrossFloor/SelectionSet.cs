/*
 * Holds a named Revit selection: a list of element ids plus a checked flag per component type, and
 * saves or loads both to XML. WriteInfoToFile puts a Name attribute, an IdSet of ElementId
 * children and a TypeSelectStateList of TypeState children onto a given node. ReadInfoFromFile
 * rebuilds from that structure, keeping only ids that resolve in the given document. While it
 * checks each id, HasElement collects the elements' category names. The type-state pass then uses
 * those names, so the id pass must run first.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Transfer.CrossFloor
{
    public class SelectionSet
    {
        private string m_SetName = "";
        public string SetName
        {
            get { return m_SetName; }
            set { m_SetName = value; }
        }


        private List<ElementId> m_SelectionSet = new List<ElementId>();
        public List<ElementId> SelectedElementIdList
        {
            get { return m_SelectionSet; }
            set { m_SelectionSet = value; }
        }

        private List<TypeSelectedState> m_TypeSelectedState = new List<TypeSelectedState>();
        public List<TypeSelectedState> TypeSelectedStateList
        {
            get { return m_TypeSelectedState; }
            set { m_TypeSelectedState = value; }
        }
        #region 构造函数
        public SelectionSet()
        { }
        /// <summary>
        /// Only the list references are copied, so both instances share the same lists, and
        /// clearing or adding through one shows in the other.
        /// </summary>
        public SelectionSet(SelectionSet other)
        {
            m_SetName = other.m_SetName;
            m_SelectionSet = other.m_SelectionSet;
            m_TypeSelectedState = other.m_TypeSelectedState;
        }

        /// <summary>
        /// Every type starts checked, and elementsIdList is stored as given, not copied; a type
        /// repeated in theTypeList gets a repeated state.
        /// </summary>
        public SelectionSet(string setName, List<ElementId> elementsIdList, List<Transfer.CommonUnit.ComponentType> theTypeList)
        {
            m_SetName = setName;
            m_SelectionSet = elementsIdList;
            TypeSelectedState state;
            foreach (Transfer.CommonUnit.ComponentType ct in theTypeList)
            {
                state = new TypeSelectedState();
                state.TheType = ct;
                state.TheChecked = true;
                m_TypeSelectedState.Add(state);
            }
        }
        #endregion

        #region 运行时加载组合和转存组合使用

        #region 加载项目文件中的选择集
        /// <summary>
        /// 替换掉重点所有的东西
        /// </summary>
        public void ReadInfoFromFile(Document doc, System.Xml.XmlElement setNode)
        {
            // Both lists are emptied in place, so a set built by the copy constructor from this
            // one is emptied too.
            m_SelectionSet.Clear();
            m_TypeSelectedState.Clear();
            m_SetName = setNode.GetAttribute("Name");
            System.Xml.XmlElement idsetNode = setNode.SelectSingleNode("IdSet") as System.Xml.XmlElement;
            // Filled by HasElement with each distinct category found among the resolved elements,
            // then used to filter the saved type states.
            List<string> categoryNameList = new List<string>();

            System.Xml.XmlNodeList elementNodeList = idsetNode.ChildNodes;
            System.Xml.XmlElement elementNode;
            int id;
            ElementId elementId;
            foreach (System.Xml.XmlNode node in elementNodeList)
            {
                elementNode = node as System.Xml.XmlElement;
                // A non-numeric Id throws here, and the read stops with the lists only partly
                // refilled.
                id = System.Convert.ToInt32(elementNode.GetAttribute("Id"));
                elementId = new ElementId(id);
                // Ids that no longer resolve in doc are dropped without notice.
                if (HasElement(doc, elementId, ref categoryNameList))
                {
                    m_SelectionSet.Add(elementId);
                }
            }

            //把类型选择状态刷一遍

            
            System.Xml.XmlElement isistateNode = setNode.SelectSingleNode("TypeSelectStateList") as System.Xml.XmlElement;

            System.Xml.XmlNodeList typeStateNodeList = isistateNode.ChildNodes;
            TypeSelectedState selectionState;
            string tName;
            foreach (System.Xml.XmlNode node in typeStateNodeList)
            {
                System.Xml.XmlElement elementState = node as System.Xml.XmlElement;
                selectionState = new TypeSelectedState();
                tName = elementState.GetAttribute("TypeName");
                string categoryName = elementState.GetAttribute("CategeryName");
                // A saved state survives only if its category matched a resolved element; for
                // example, states saved for two categories where only the first category's ids
                // still exist leave one state. The match uses string CompareTo, which is
                // culture-sensitive.
                int index = categoryNameList.FindIndex(delegate(string s) { return s.CompareTo(categoryName) == 0; });
                if (index != -1)
                {
                    selectionState.TheType = new Transfer.CommonUnit.ComponentType(tName, categoryName);
                    // Parses the "True"/"False" text that WriteInfoToFile produces with
                    // bool.ToString.
                    selectionState.TheChecked = System.Convert.ToBoolean(elementState.GetAttribute("Checked"));
                    m_TypeSelectedState.Add(selectionState);
                }
            }
        }

        #region 判断该版项目文件中是否有该id的图元
        /// <summary>
        /// 检索一下文档里有没有该图元，有就返回真、没有就返回假
        /// </summary>
        public bool HasElement(Document doc, ElementId id, ref List<string> categoryNameList)
        {
            // Any exception during the lookup counts as the element being absent rather than
            // reaching the caller.
            try
            {
                Element e = doc.GetElement(id);
                if (e != null)
                {
                    // If the element has no category, reading Name throws, and the catch below
                    // turns that into false, so the id is not kept.
                    string categoryName = e.Category.Name;
                    int index = categoryNameList.FindIndex(delegate(string s) { return s.CompareTo(categoryName) == 0; });
                    if (index == -1)
                    {
                        // Names are added once each, keeping the list distinct however many
                        // elements share a category.
                        categoryNameList.Add(categoryName);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        #endregion

        #endregion

        #region 转存到项目文件
        /// <summary>
        /// 万能写入代码可以把重点所有的东西
        /// </summary>
        public void WriteInfoToFile(System.Xml.XmlDocument xmlDoc, ref System.Xml.XmlElement setNode)
        {
            // Attributes and children go onto the caller's node, so writing twice to the same node
            // appends a second IdSet and state list.
            setNode.SetAttribute("Name", m_SetName);

            System.Xml.XmlElement idsetNode = xmlDoc.CreateElement("", "IdSet", "");
            setNode.AppendChild(idsetNode);

            System.Xml.XmlElement elementNode;
            foreach (ElementId id in m_SelectionSet)
            {
                elementNode = xmlDoc.CreateElement("", "ElementId", "");
                // Stored as the integer form of the id, which ReadInfoFromFile turns back into an
                // ElementId with Convert.ToInt32.
                elementNode.SetAttribute("Id", id.IntegerValue.ToString());
                idsetNode.AppendChild(elementNode);
            }

            System.Xml.XmlElement isistateNode = xmlDoc.CreateElement("", "TypeSelectStateList", "");
            setNode.AppendChild(isistateNode);
            {
                System.Xml.XmlElement stateNode;
                foreach (TypeSelectedState selectionState in m_TypeSelectedState)
                {
                    stateNode = xmlDoc.CreateElement("", "TypeState", "");
                    stateNode.SetAttribute("TypeName", selectionState.TheType.m_Type);
                    // This attribute key must stay spelled exactly as the one ReadInfoFromFile
                    // looks up, or every state is lost on load.
                    stateNode.SetAttribute("CategeryName", selectionState.TheType.m_Category);
                    stateNode.SetAttribute("Checked", selectionState.TheChecked.ToString());
                    isistateNode.AppendChild(stateNode);
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// 类型选择状态
        /// </summary>
        public class TypeSelectedState
        {
            private Transfer.CommonUnit.ComponentType m_Type;
            public Transfer.CommonUnit.ComponentType TheType
            {
                get { return m_Type; }
                set { m_Type = value; }
            }

            private bool m_Checked;
            public bool TheChecked
            {
                get { return m_Checked; }
                set { m_Checked = value; }
            }
            #region 构造函数
            public TypeSelectedState()
            { }

            /// <summary>
            /// The ComponentType reference is shared, not duplicated.
            /// </summary>
            public TypeSelectedState(TypeSelectedState other)
            {
                m_Type = other.m_Type;
                m_Checked = other.m_Checked;
            }

            public TypeSelectedState(Transfer.CommonUnit.ComponentType theType, bool theChecked)
            {
                m_Type = theType;
                m_Checked = theChecked;
            }
            #endregion
        }
    }
}

/*
 * Keeps up to five recent selection sets for one document path and one view, and stores them in an
 * XML file beside the document whose name ends in _HY.xml. The file nests DocumentsList, then
 * Document elements keyed by a Name path, then View elements keyed by Id, then SelectionSet
 * elements that SelectionSet itself writes and reads. ReadInfoFromFile walks that path to load the
 * current view's sets. WriteInfoToFile replaces the current view's node with the list held in
 * memory and saves the file as hidden. The XML name is derived whenever the document path is set,
 * so the path must be set before either call.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Transfer.SingleFloor
{
    public class SelectionSetManager
    {
        /// <summary>
        /// Full path of the document, used both as the key compared with Document Name attributes
        /// and as the base of m_XMLFileName.
        /// </summary>
        private string m_DocumentName = "";
        private ElementId m_ViewId;
        private string m_XMLFileName = "";

        public List<SelectionSet> SelectionSetList
        {
            get { return m_SelectionSetList; }
        }
        private List<SelectionSet> m_SelectionSetList = new List<SelectionSet>();

        /// <summary>
        /// Shares the other manager's set list instead of copying it, so sets added through either
        /// manager appear in both.
        /// </summary>
        public SelectionSetManager(SelectionSetManager other)
        {
            m_SelectionSetList = other.m_SelectionSetList;
            m_DocumentName = other.m_DocumentName;
            m_ViewId = other.m_ViewId;
            m_XMLFileName = other.m_XMLFileName;
        }

        public SelectionSetManager(string documentPathName, ElementId viewId)
        {
            SetDocumentPathName(documentPathName);
            m_ViewId = viewId;
        }

        /// <summary>
        /// Returns true when no file exists at the stored document path, which includes an empty
        /// path.
        /// </summary>
        public bool FileIsNotSaved()
        {
            if (System.IO.File.Exists(m_DocumentName))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void SetDocumentPathName(string pathName)
        {
            m_DocumentName = pathName;
            SetXMLFilePathName();
        }

        /// <summary>
        /// Cuts the path at its last dot and appends _HY.xml, so Tower.rvt gives Tower_HY.xml. A
        /// path with no dot leaves the previous XML name unchanged, and the last dot may sit in a
        /// folder name.
        /// </summary>
        private void SetXMLFilePathName()
        {
            int splitPosition = m_DocumentName.LastIndexOf('.');
            if (splitPosition != -1)
            {
                m_XMLFileName = m_DocumentName.Substring(0, splitPosition) + "_HY.xml";
            }
        }

        /// <summary>
        /// Drops the oldest set, at index 0, before appending once five are held; with five held,
        /// adding a sixth leaves sets two to six. Only this method applies the check, so
        /// ReadInfoFromFile appends without it.
        /// </summary>
        public void AddSelectionSet(SelectionSet selSet)
        {
            if (m_SelectionSetList.Count == 5)
            {
                m_SelectionSetList.RemoveAt(0);
            }
            m_SelectionSetList.Add(selSet);
        }


        /// <summary>
        /// Appends the saved sets for the current document and view without clearing the list
        /// first. Returns false when the file cannot be loaded, has no DocumentsList root, or has
        /// no matching Document or View. Otherwise it returns true, even if no set survives.
        /// </summary>
        public bool ReadInfoFromFile(Autodesk.Revit.DB.Document doc)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            try
            {
                xmlDoc.Load(this.m_XMLFileName);
            }
            catch(Exception ex)
            {
                return false;
            }

            System.Xml.XmlNode viewsNode = xmlDoc.SelectSingleNode("DocumentsList");
            if (viewsNode == null)
                return false;

            System.Xml.XmlNodeList docsList = viewsNode.ChildNodes;
            System.Xml.XmlNode curDocNode = null;
            foreach (System.Xml.XmlNode node in docsList)
            {
                System.Xml.XmlElement xn = node as System.Xml.XmlElement;
                string name = xn.GetAttribute("Name");
                // The document is matched by its full path string, so the same file opened from a
                // different path finds no saved sets.
                if (name.CompareTo(this.m_DocumentName) == 0)
                {
                    curDocNode = node;
                    break;
                }
            }

            if (curDocNode == null)
            {
                return false;
            }

            
            {
                System.Xml.XmlNodeList viewsListInfo = curDocNode.ChildNodes;
                {
                    System.Xml.XmlNode curViewNode = null;
                    foreach (System.Xml.XmlNode node in viewsListInfo)
                    {
                        System.Xml.XmlElement xn = node as System.Xml.XmlElement;
                        // Every child of the document node needs a numeric Id attribute, because a
                        // missing one makes Convert.ToInt32 throw.
                        int id = Convert.ToInt32(xn.GetAttribute("Id"));
                        if (this.m_ViewId.IntegerValue == id)
                        {
                            curViewNode = node;
                            break;
                        }
                    }
                    if (curViewNode == null)
                    {
                        return false;
                    }

                    System.Xml.XmlNodeList setListNode = curViewNode.ChildNodes;
                    foreach (System.Xml.XmlNode node in setListNode)
                    {
                        SelectionSet selSet = new SelectionSet();
                        selSet.ReadInfoFromFile(doc, node as System.Xml.XmlElement);
                        // Sets whose elements were all deleted from the document are skipped.
                        if (selSet.SelectedElementIdList.Count > 0)
                        {
                            this.m_SelectionSetList.Add(selSet);
                        }
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// Rewrites only the current view's entry and keeps other documents and views already in
        /// the file. If an existing file cannot be loaded or has no DocumentsList root, the method
        /// returns without writing.
        /// </summary>
        public void WriteInfoToFile()
        {

            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            System.Xml.XmlElement documentNode = null;            
            if (System.IO.File.Exists(m_XMLFileName))
            {
                try
                {
                    xmlDoc.Load(this.m_XMLFileName);
                }
                catch (Exception ex)
                {
                    return;
                }

                System.Xml.XmlElement viewsNode = xmlDoc.SelectSingleNode("DocumentsList") as System.Xml.XmlElement;

                if (viewsNode != null)
                {
                    System.Xml.XmlNodeList docsList = viewsNode.ChildNodes;
                    // The loop does not stop at the first matching document. If several Document
                    // nodes share the name, each loses its matching view, and the last one
                    // receives the new view.
                    foreach (System.Xml.XmlNode node in docsList)
                    {
                        System.Xml.XmlElement xn = node as System.Xml.XmlElement;
                        if (xn != null)
                        {
                            string name = xn.GetAttribute("Name");
                            if (name.CompareTo(this.m_DocumentName) == 0)
                            {
                                documentNode = xn;
                                System.Xml.XmlNodeList subVIewList = xn.ChildNodes;
                                foreach (System.Xml.XmlNode subNode in subVIewList)
                                {
                                    System.Xml.XmlElement subxn = subNode as System.Xml.XmlElement;
                                    int id = Convert.ToInt32(subxn.GetAttribute("Id"));
                                    if (this.m_ViewId.IntegerValue == id)
                                    {
                                        // Removing a child changes the list being enumerated, so
                                        // the loop breaks at once; only the first View with this
                                        // Id is removed.
                                        xn.RemoveChild(subNode);
                                        break;
                                    }
                                }

                            } // end if
                        } // end if
                    } // end foreach

                    if (documentNode == null)
                    {
                        documentNode = xmlDoc.CreateElement("", "Document", "");
                        documentNode.SetAttribute("Name", this.m_DocumentName);
                        viewsNode.AppendChild(documentNode);
                    }
                } // end if
                else
                {
                    return;
                }
            } // end if
            else
            {
                // A new file gets a declaration carrying the GB2312 encoding, which
                // XmlDocument.Save then uses when writing.
                System.Xml.XmlNode docNode = xmlDoc.CreateNode(System.Xml.XmlNodeType.XmlDeclaration, "", "");
                docNode.InnerText += " encoding=\"GB2312\"";
                xmlDoc.AppendChild(docNode);

                // Create DocumentsList
                System.Xml.XmlElement docListroot = xmlDoc.CreateElement("", "DocumentsList", "");

                // Create Document
                documentNode = xmlDoc.CreateElement("", "Document", "");
                documentNode.SetAttribute("Name", this.m_DocumentName);
                docListroot.AppendChild(documentNode);

                xmlDoc.AppendChild(docListroot);
                
            } // end else
            {
                // The view node is rebuilt from the current list each time, so sets dropped from
                // the list also disappear from the file.
                System.Xml.XmlElement viewNode = xmlDoc.CreateElement("", "View", "");
                viewNode.SetAttribute("Id", this.m_ViewId.IntegerValue.ToString());
                documentNode.AppendChild(viewNode);

                foreach (SelectionSet selSet in m_SelectionSetList)
                {
                    System.Xml.XmlElement xe1 = xmlDoc.CreateElement("SelectionSet");
                    selSet.WriteInfoToFile(xmlDoc, ref xe1);
                    viewNode.AppendChild(xe1);
                }

                try
                {
                    // An existing hidden file is set back to Normal so that Save can overwrite it,
                    // and it is hidden again afterwards.
                    if (System.IO.File.Exists(m_XMLFileName))
                    {
                        System.IO.File.SetAttributes(m_XMLFileName, System.IO.FileAttributes.Normal);
                    }
                    xmlDoc.Save(m_XMLFileName);
                    System.IO.File.SetAttributes(m_XMLFileName, System.IO.FileAttributes.Hidden);
                }
                catch (Exception ex)
                {
                    // Save and attribute failures are caught and only their message is kept, so
                    // the caller gets no sign that writing failed.
                    string str = ex.Message;
                }
            }
        
        }

    }
}

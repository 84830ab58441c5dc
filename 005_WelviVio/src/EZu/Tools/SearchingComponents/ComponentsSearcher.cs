/*
 * Queries the Revit document for the component-search window. It lists categories, materials and
 * type names for the filter choices, searches non-type elements by keyword, and selects or zooms
 * to elements in the UI. A filter argument equal to one of the three static sentinel strings turns
 * that filter off. Search narrows by category, then type name, then material, and keeps an element
 * when any keyword occurs in its name, its type's name or its family's name. Each hit is wrapped
 * in an ElementInfo.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.EZu.Tools.SearchingComponents
{
    public class ComponentsSearcher
    {
        static public string AllCategoryValue = "<全部类别>";
        static public string AllMaterialValue = "<全部材质>";
        /// <summary>
        /// Search compares the type filter to this exact text, so callers must pass the same string
        /// to skip type filtering.
        /// </summary>
        static public string AllFamilySymbolValue = "<全部族类型>>";

        public ComponentsSearcher(ExternalCommandData cmdData)
        {
            m_Revit = cmdData;                         
            // The document is read once here from the active UI document, and every later query
            // uses it.
            m_Doc = m_Revit.Application.ActiveUIDocument.Document;

        }
        private ExternalCommandData m_Revit = null;                           
        private Document m_Doc = null;

        /// <summary>
        /// 遍历元素集合中的每一个元素，根据给定的搜索条件预筛选元素
        /// </summary>
        /// <param name="searchKeyList"></param>
        /// <param name="strCategory"></param>
        /// <param name="strMaterial"></param>
        /// <param name="strFamilyType"></param>
        /// <returns></returns>
        public List<ElementInfo> Search(List<string> searchKeyList, string strCategory, string strMaterial, string strFamilyType)
        {
            List<ElementInfo> searchResult = new List<ElementInfo>();
            FilteredElementCollector collector = new FilteredElementCollector(m_Doc);

            ICollection<Element> collection = null;
            if (strCategory.CompareTo(AllCategoryValue) == 0)
            {
                collection = collector.WhereElementIsNotElementType().ToElements();
            }
            else
            {
                // Looked up by category name; an unknown name returns the empty result list.
                Category theCategory = m_Doc.Settings.Categories.get_Item(strCategory);
                if (null == theCategory)
                    return searchResult;
                collection = collector.WhereElementIsNotElementType().OfCategoryId(theCategory.Id).ToElements();
            }
            foreach (Element e in collection)
            {
                // The type filter needs an exact match on the type element's Name; elements
                // without a type are skipped.
                if (strFamilyType.CompareTo(AllFamilySymbolValue) != 0)
                {
                    ElementId typeElementId = e.GetTypeId();
                    if (typeElementId == ElementId.InvalidElementId)
                        continue;
                    Element typeInfo = m_Doc.GetElement(typeElementId);
                    if (typeInfo.Name.CompareTo(strFamilyType) != 0)
                    {
                        continue;
                    }
                }
                if (strMaterial.CompareTo(AllMaterialValue) != 0)
                {
                    bool equal = false;
                    // Kept only if at least one material that RevitVersionFuncs.GetMaterials
                    // reports for the element has exactly the requested name.
                    List<Material> mats = Assist.RevitVersionFuncs.GetMaterials(e, m_Doc);
                    foreach (Material m in mats)
                    {
                        if (m.Name.CompareTo(strMaterial) == 0)
                        {
                            equal = true;
                            break;
                        }
                    }
                    if (!equal)
                    {
                        continue;
                    }
                }
                // IndexOf(string) is case-sensitive, so key "Wall" matches "Basic Wall" but not
                // "basic wall". An empty key list finds nothing, while an empty key matches every
                // element.
                bool aFound = false;
                foreach (string key in searchKeyList)
                {
                    if (e.Name.IndexOf(key) != -1)
                    {
                        aFound = true;
                        break;
                    }
                    ElementId typeId = e.GetTypeId();
                    if (typeId != ElementId.InvalidElementId && typeId != null)
                    {
                        Element typeObj = m_Doc.GetElement(typeId);
                        if (typeObj != null)
                        {
                            if (typeObj.Name.IndexOf(key) != -1)
                            {
                                aFound = true;
                                break;
                            }
                            // The exact type test excludes subclasses of FamilySymbol; only a
                            // FamilySymbol has its family name checked.
                            if (typeObj.GetType() == typeof(FamilySymbol))
                            {
                                FamilySymbol familyType = typeObj as FamilySymbol;
                                if (familyType.Family.Name.IndexOf(key) != -1)
                                {
                                    aFound = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (aFound)
                {
                    // If building an ElementInfo throws, that element is left out of the results
                    // without any message.
                    try
                    {
                        ElementInfo info = new ElementInfo(e, m_Doc);
                        searchResult.Add(info);
                    }
                    catch (Exception ) { }
                }
            }
            return searchResult;
        }
        /// <summary>
        /// Returns Material objects, while GetMaterialRegularList returns only their names.
        /// </summary>
        List<Material> GetMaterialList()
        {
            List<Material> materialsList = new List<Material>();
            FilteredElementCollector collector = new FilteredElementCollector(m_Doc);
            ICollection<Element> collection = collector.OfClass(typeof(Material)).ToElements();
            foreach (Element e in collection)
            {
                Material aMaterial = e as Material;
                materialsList.Add(aMaterial);
            }
            return materialsList;
        }
        /// <summary>
        /// 获得合法的类别列表（有族类型的类别）
        /// </summary>
        /// <returns></returns>
        public List<string> GetCategoryRegularList()
        {
            Categories categories = m_Doc.Settings.Categories;
            List<string> categoryList = new List<string>();
            foreach (Category category in categories)
            {
                //只获取可见类别和注释类别
                if (category.Id.IntegerValue != -1)
                {
                    List<string> familySymbolList = GetFamilySymbolRegularList(category.Name, false);
                    if (familySymbolList.Count > 0)
                    {
                        categoryList.Add(category.Name);
                    }
                }
            }
            return categoryList;
        }

        /// <summary>
        /// 获得合适的材质列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetMaterialRegularList()
        {
            FilteredElementCollector collector = new FilteredElementCollector(m_Doc);
            ICollection<Element> collection = collector.OfClass(typeof(Material)).ToElements();
            List<string> materialList = new List<string>();
            foreach (Element e in collection)
            {
                Material aMaterial = e as Material;
                // Non-Material entries are skipped, so the list holds only names.
                if (aMaterial != null)
                {
                    materialList.Add(aMaterial.Name);
                }
            }
            return materialList;
        }
        /// <summary>
        /// 根据类别名称获取族类型列表
        /// </summary>
        /// <param name="categoryName"></param>
        /// <param name="isInput"></param>
        /// <returns></returns>
        public List<string> GetFamilySymbolRegularList(string categoryName, bool isInput)
        {
            // Returns an empty list for the all-categories sentinel, for an unknown name, or when
            // the lookup throws.
            List<string> familySymbolTypeName = new List<string>();
            if (categoryName.CompareTo(AllCategoryValue) == 0)
                return familySymbolTypeName;
            Category theCategory = null;
            try
            {
                theCategory = m_Doc.Settings.Categories.get_Item(categoryName);
                if (null == theCategory)
                    return familySymbolTypeName;
            }
            catch (Exception)
            {
                return familySymbolTypeName;
            }
            FilteredElementCollector collector = new FilteredElementCollector(m_Doc);
            // Filters on the category id itself, so custom categories are handled the same way.
            ICollection<Element> collection = collector.WhereElementIsElementType().OfCategoryId(theCategory.Id).ToElements();
            foreach (Element e in collection)
            {
                // Types in different families can share a name, so the list can hold duplicates.
                familySymbolTypeName.Add(e.Name);
            }
            return familySymbolTypeName;
        }
        /// <summary>
        /// 判断指定的元素是否在活动视图中可见
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsVisibleInActiveView(ElementId id)
        {
            // With no active view, the result is false.
            if (m_Doc.ActiveView == null)
                return false;

            // This view-scoped collector returns the elements visible in the active view, and the
            // loop compares integer ids one by one.
            FilteredElementCollector collector = new FilteredElementCollector(m_Doc, m_Doc.ActiveView.Id);
            IList<Element> elements = collector.ToElements();
            foreach (Element e in elements)
            {
                if (e.Id.IntegerValue.Equals(id.IntegerValue))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 缩放到指定的模型对象
        /// </summary>
        /// <param name="id"></param>
        public void ZoomToElement(ElementId id)
        {
            try
            {
                // If ShowElements throws, the catch ignores it and nothing else happens.
                UIDocument uiDoc = m_Revit.Application.ActiveUIDocument;
                uiDoc.ShowElements(id);
            }
            catch (System.Exception ) { }
        }
        /// <summary>
        /// 高亮显示指定的模型对象
        /// </summary>
        /// <param name="id"></param>
        public void HighlightShowElements(ElementId id, IntPtr formHandle)
        {
            // WM_SETFOCUS is sent first to Revit's main window and, after the selection and
            // refresh, back to the form. If CmdSearchingComponents._hWndRevit is still null, the
            // first call throws and the catch ends the method.
            const int WM_SETFOCUS = 0x0007;
            try
            {
                SendMessage(CmdSearchingComponents._hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);

                Element elem = m_Doc.GetElement(id);
                List<Element> lstElem = new List<Element>();
                lstElem.Add(elem);
                // Replaces the current selection with just this element.
                Assist.RevitVersionFuncs.SetSelection(m_Revit.Application.ActiveUIDocument.Selection, lstElem);

                m_Revit.Application.ActiveUIDocument.RefreshActiveView();

                SendMessage(formHandle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            }
            catch (System.Exception) { }
        }
        /// <summary>
        /// SendMessage is synchronous, so each call waits until the target window has handled the
        /// message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(
            IntPtr hwnd,//窗口的句柄
            int wMsg,//一个指示发送的消息的数字
            IntPtr wParam,//指定附加的消息指定信息
            IntPtr lParam//指定附加的消息指定信息
        );
    }
}

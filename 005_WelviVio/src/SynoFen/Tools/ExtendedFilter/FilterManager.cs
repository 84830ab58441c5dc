/*
 * Collects the current Revit selection, asking for a rectangle pick when it is empty, and groups
 * its elements by category into a sorted list of CategoryItemData. It then opens
 * ExtendedFilterForm modally with that list and a reference back to this manager. The form can
 * call GroupingByProperties to bucket elements by the values of checked parameters, and
 * ShowElement to make a set of elements the selection and optionally zoom to them. Every method
 * reads the active UI document through the stored command data, so it acts on whichever document
 * is active at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;
using WelviVio.EZu.Tools.ExtendedFilter;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.SynoFen.Tools.ExtendedFilter
{
    /// <summary>
    /// 过滤管理器
    /// </summary>
    public class FilterManager
    {
        /// <summary>
        /// Command data from the constructor; each method reaches the active document and selection
        /// through it instead of keeping its own copies.
        /// </summary>
        private ExternalCommandData m_Revit;

        public FilterManager(ExternalCommandData cmdData)
        {
            m_Revit = cmdData;
        }
        /// <summary>
        /// 执行过滤功能
        /// </summary>
        public void ExtendedFilter()
        {
            Selection selection = m_Revit.Application.ActiveUIDocument.Selection;
            // With nothing selected, the user must pick by rectangle first; a cancelled pick ends
            // the command before any form is shown.
            if (0 == selection.GetElementIds().Count)
            {
              if(!SelectElement()) return;
            }
            List<CategoryItemData> categoryInfoList = new List<CategoryItemData>();
            // InitializeCategoryList shows a message and returns false if the selection is still
            // empty here, so the form never opens with no elements.
            if (!InitializeCategoryList(ref categoryInfoList)) return;
            // Sorting with CategoryItemDataCompare fixes the order in which categories reach the
            // form.
            categoryInfoList.Sort(CategoryItemData.CategoryItemDataCompare);
            ExtendedFilterForm filterForm = new ExtendedFilterForm(this, categoryInfoList);
            filterForm.ShowDialog();
        }
        private bool SelectElement()
        {
            IList<Element> elements = null;
            Selection sel = m_Revit.Application.ActiveUIDocument.Selection;
            // 首先清空所有选择集
            Assist.RevitVersionFuncs.ClearSelection(sel); 
            // Pressing Esc during the pick makes Revit throw, so any exception here means no
            // selection and the caller stops.
            try
            {
                elements = sel.PickElementsByRectangle("目前选择集为空，先选取区域创建选择集");
            }
            catch (Exception)
            {
                return false;
            }

            // 存储所有选择集
            Assist.RevitVersionFuncs.SetSelection(sel, elements.ToList());

            return true;
        }
        /// <summary>
        /// 初始化面板过滤列表
        /// 按族类型分类，子类为族实体
        /// </summary>
        private bool InitializeCategoryList(ref List<CategoryItemData> selectCategoryList)
        {
            Document doc = m_Revit.Application.ActiveUIDocument.Document;
            Selection sel = m_Revit.Application.ActiveUIDocument.Selection;
            ICollection<ElementId> selectElementIdList = sel.GetElementIds();
            if (selectElementIdList.Count == 0)
            {
                MessageBox.Show("当前没有选择实体，请先选择实体后运行命令。", "系统提示");
                return false;
            }
            foreach (ElementId eleId in selectElementIdList)
            {
                // An exception for one element is caught inside the loop, so the remaining
                // elements are still processed.
                try
                {
                    Element element = doc.GetElement(eleId);
                    if (null == element || null == element.Category || null == element.GetType())
                    {
                        // Elements without a category cannot be placed under a category entry and
                        // are skipped.
                        continue;
                    }
                    Category eleCategory = element.Category;
                    // Categories are matched by Id, so each category appears once; e.g. three
                    // walls and one door selected give two entries: Walls with three elements and
                    // Doors with one.
                    int index = selectCategoryList.FindIndex(value => value.TheCategory.Id.Equals(eleCategory.Id));
                    if (-1 == index)
                    {
                        List<FamilyItemData> Familys = new List<FamilyItemData>();
                        CategoryItemData newCategory = new CategoryItemData(eleCategory, Familys);
                        newCategory.AddElement(doc, element);
                        selectCategoryList.Add(newCategory);
                    }
                    else
                    {
                        selectCategoryList[index].AddElement(doc, element);
                    }
                }
                catch (Exception eFamilys)
                {
                    string strMessage = eFamilys.Message;
                }
            }
            // Returns true even when every element was skipped, which leaves the list empty.
            return true;
        }
        //属性分组
        public void GroupingByProperties(List<Element> elements, List<PropertyInfo> propertiesInfo, ref List<GroupingDataByProperty> grouingData)
        {
            // Makes one group per distinct pair of property name and value among checked
            // properties. An element joins one group for each checked property it has. E.g.
            // checked "Mark" on elements valued A, A, B gives (Mark, A) with two elements and
            // (Mark, B) with one. Groups already in grouingData are reused, so repeated calls add
            // to them.
            Parameter param;
            foreach (PropertyInfo proInfo in propertiesInfo)
            {
                if (!proInfo.Checked) continue;
                foreach (Element elem in elements)
                {
                    param = elem.GetParameter(proInfo.TheName);
                    if (null == param) continue;
                    string value = "";

                    // String parameters use their raw text; other storage types use the display
                    // string from AsValueString, which carries unit formatting.
                    if (param.StorageType == StorageType.String)
                    {
                        value = param.AsString();
                    }
                    else
                    {
                        value = param.AsValueString();
                    }

                    // A null value becomes empty, so elements with no value share one group with
                    // an empty value.
                    if (null == value) value = "";

                    // Name and value are matched with string.CompareTo, which compares by culture
                    // rather than ordinally.
                    int index = grouingData.FindIndex(item => item.TheName.CompareTo(proInfo.TheName) == 0 && item.TheValue.CompareTo(value) == 0);
                    if (-1 == index)//没找到，添加新的项目
                    {
                        List<Element> eles = new List<Element>();
                        eles.Add(elem);
                        GroupingDataByProperty tmp = new GroupingDataByProperty(proInfo.TheName, value, eles);
                        grouingData.Add(tmp);
                    }
                    else
                    {
                        grouingData[index].Elements.Add(elem);
                    }
                }
            }
        }
        /// <summary>
        /// The selection is always replaced by the given elements; the view zooms only when
        /// zoomToElements is true and the list is not empty.
        /// </summary>
        public void ShowElement(List<Element> elements, bool zoomToElements)
        {
            HighlightElements(elements);
            if (zoomToElements)
            {
                ElementSet elementsSet = new ElementSet();
                foreach (Element element in elements)
                {
                    elementsSet.Insert(element);
                }

                // ShowElements is called only when there is at least one element to show.
                if (elementsSet.Size > 0)
                {
                    UIDocument uiDocument = m_Revit.Application.ActiveUIDocument;
                    uiDocument.ShowElements(elementsSet);
                }
            }
        }
        /// <summary>
        /// Elements are highlighted by making them the current selection.
        /// </summary>
        private void HighlightElements(List<Element> elements)
        {
            Selection sel = m_Revit.Application.ActiveUIDocument.Selection;
            Assist.RevitVersionFuncs.SetSelection(sel, elements);
        }
    }
}

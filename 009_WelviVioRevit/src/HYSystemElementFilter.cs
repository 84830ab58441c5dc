/*
 * Builds Revit FilteredElementCollector queries over one document that is fixed at construction:
 * view-scoped or document-wide collections, narrowing by category names, exact parameter-value
 * lookups, pipe types and duct fittings. GetFilterByCondition is the hub. It picks either a view
 * collector or the document-wide OR filter from GetAllElementSet, then narrows by the categories
 * that GetBuiltInCategorySet maps from names. Both GetElemSetByParamValue overloads scan its
 * document-wide result. GetAllDuctFitting and GetNewDuctFitting work as a pair: take a fittings
 * snapshot before and after an operation, then diff them by id to find an element present only in
 * the second.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    public class HYSystemElementFilter
    {
        /// <summary>
        /// Document that every collector is built over; set once by the constructor and never
        /// replaced.
        /// </summary>
        private Document doc;

        public HYSystemElementFilter(Document document)
        {
            this.doc = document;
        }

        /// <summary>
        /// 获取当前视图下所有元素
        /// </summary>
        public FilteredElementCollector GetActiveViewElemSet()
        {
            // Passing a view id limits the collector to elements visible in that view. This
            // overload reads the active view at call time, so the result changes if the user
            // switches views.
            var viewElems = new FilteredElementCollector(this.doc, doc.ActiveView.Id);

            return viewElems;
        }
        public FilteredElementCollector GetActiveViewElemSet(Autodesk.Revit.DB.View view)
        {
            // Same as the parameterless overload, but for a view the caller chooses, which need
            // not be the active one.
            var viewElems = new FilteredElementCollector(this.doc, view.Id);

            return viewElems;
        }
        /// <summary>
        /// 在全局范围内获取所有元素（排除各类标记、尺寸标记与注释）
        /// </summary>
        public FilteredElementCollector GetAllElementSet()
        {
            // The class filters catch every FamilyInstance and every HostObject. The category
            // filters add element kinds outside those two classes. Three categories are given by
            // raw numeric values and are passed through as they stand.
            ElementClassFilter familyFilter = new ElementClassFilter(typeof(FamilyInstance));
            ElementClassFilter hostFilter = new ElementClassFilter(typeof(HostObject));
            IList<ElementFilter> filers = new List<ElementFilter>();
            filers.Add(new ElementCategoryFilter(BuiltInCategory.OST_Stairs));
            filers.Add(new ElementCategoryFilter(BuiltInCategory.OST_StairsRailing));
            filers.Add(new ElementCategoryFilter(BuiltInCategory.OST_Ramps));
            filers.Add(new ElementCategoryFilter((BuiltInCategory)(-2000066)));
            filers.Add(new ElementCategoryFilter((BuiltInCategory)(-2000831)));
            filers.Add(new ElementCategoryFilter(BuiltInCategory.OST_Lines));
            filers.Add(new ElementCategoryFilter(BuiltInCategory.OST_GenericModel));
            filers.Add(new ElementCategoryFilter((BuiltInCategory)(-2001352)));
            filers.Add(familyFilter);
            filers.Add(hostFilter);
            // An element passes when it matches any one entry in the list, so the result is the
            // union of these classes and categories.
            LogicalOrFilter filter = new LogicalOrFilter(filers);
            var viewElems = new FilteredElementCollector(this.doc);
            // WherePasses applies the filter to this collector itself, so discarding its return
            // value still leaves viewElems filtered.
            viewElems.WherePasses(filter);

            return viewElems;
        }
        public FilteredElementCollector GetElementsByBICategory(BuiltInCategory bICategory)
        {
            // Document-wide collector narrowed to one category; OfCategory also changes the
            // collector in place.
            var viewElems = new FilteredElementCollector(this.doc);
            viewElems.OfCategory(bICategory);

            return viewElems;
        }
        private IList<BuiltInCategory> GetBuiltInCategorySet(IList<string> listStr)
        {
            // Names that match no case are skipped silently, and a name repeated in the input adds
            // its category again. Example: {"水管", "未知", "风口"} yields {OST_PipeCurves,
            // OST_DuctTerminal}.
            IList<BuiltInCategory> list = new List<BuiltInCategory>();
            // Null or empty input returns an empty list, which GetFilterByCondition treats as no
            // category narrowing.
            if (listStr == null || listStr.Count <= 0)
            {
                return list;
            }
            foreach (var item in listStr)
            {
                switch (item)
                {
                    case "水管":
                        list.Add(BuiltInCategory.OST_PipeCurves);
                        break;
                    case "水管管件":
                        list.Add(BuiltInCategory.OST_PipeFitting);
                        break;
                    case "水管附件":
                        list.Add(BuiltInCategory.OST_PipeAccessory);
                        break;
                    case "风管":
                        list.Add(BuiltInCategory.OST_DuctCurves);
                        break;
                    case "风管管件":
                        list.Add(BuiltInCategory.OST_DuctFitting);
                        break;
                    case "风管附件":
                        list.Add(BuiltInCategory.OST_DuctAccessory);
                        break;
                    case "风口":
                        list.Add(BuiltInCategory.OST_DuctTerminal);
                        break;
                    case "卫生设备":
                        list.Add(BuiltInCategory.OST_PlumbingFixtures);
                        break;
                    case "机械设备":
                        list.Add(BuiltInCategory.OST_MechanicalEquipment);
                        break;
                    case "喷头":
                        list.Add(BuiltInCategory.OST_Sprinklers);
                        break;
                    case "PipeSegments":
                        // When the value returned here is -1, no category is added for this name.
                        if ((int)UnifiedModified.GetPipeSegments() == -1)
                        {
                            break;
                        }
                        list.Add(UnifiedModified.GetPipeSegments());
                        break;
                    case "PipeSchedules":
                        list.Add(BuiltInCategory.OST_PipeSchedules);
                        break;

                    case "材料":
                        list.Add(BuiltInCategory.OST_Materials);
                        break;
                }
            }
            return list;
        }
        /// <param name="visible">true=视图下全部; false 全局范围下全部 </param>
        public FilteredElementCollector GetFilterByCondition(IList<string> listStr, bool visible, Autodesk.Revit.DB.View view)
        {
            // visible selects the scope. true uses the given view, or the active view when view is
            // null. false uses the document-wide union from GetAllElementSet and ignores view.
            FilteredElementCollector filter = null;
            if (visible)
            {
                if (view != null)
                {
                    filter = this.GetActiveViewElemSet(view);
                }
                else
                {
                    filter = this.GetActiveViewElemSet();
                }
            }
            else
            {
                filter = this.GetAllElementSet();
            }
            // When there are no names, or none are recognised below, the scope collector is
            // returned with no category narrowing.
            if (listStr == null || listStr.Count <= 0)
            {
                return filter;
            }
            IList<BuiltInCategory> biCateSet = this.GetBuiltInCategorySet(listStr);
            if (biCateSet.Count <= 0)
            {
                return filter;
            }
            IList<ElementFilter> ListFilter = new List<ElementFilter>();
            foreach (var biCateg in biCateSet)
            {
                ElementCategoryFilter efilter = new ElementCategoryFilter(biCateg);
                ListFilter.Add(efilter);
            }
            // OR over the mapped categories, so {"水管", "风管"} keeps pipes or ducts. WherePasses
            // narrows the scope collector and returns that same collector.
            LogicalOrFilter filter1 = new LogicalOrFilter(ListFilter);
            return filter.WherePasses(filter1);
        }
        //根据参数值获取筛选出来的 Element
        public ElementSet GetElemSetByParamValue(BuiltInParameter biParam, string paramValue)
        {
            // Whole-document scan: null names and false give GetAllElementSet's union with no
            // category narrowing.
            var elemSet = this.doc.Application.Create.NewElementSet();
            var viewElems = this.GetFilterByCondition(null, false, null);
            var eItor = viewElems.GetElementIterator();
            eItor.Reset();
            while (eItor.MoveNext())
            {
                var ele = eItor.Current;
                if (ele != null)
                {
                    // Elements without the parameter are skipped. Those that have it are kept only
                    // when AsString equals paramValue exactly, case included.
                    var param = ele.get_Parameter(biParam);
                    if (param != null)
                    {
                        if (param.AsString() != paramValue)
                        {
                            continue;
                        }
                        elemSet.Insert(ele);
                    }
                }
            }
            return elemSet;
        }
        /// <summary>
        /// Same scan as the BuiltInParameter overload, but the parameter is found by name through
        /// RevitElementExtension.GetParameter.
        /// </summary>
        public ElementSet GetElemSetByParamValue(string paramName, string paramValue)
        {
            var elemSet = this.doc.Application.Create.NewElementSet();
            var viewElems = this.GetFilterByCondition(null, false, null);
            var eItor = viewElems.GetElementIterator();
            eItor.Reset();
            while (eItor.MoveNext())
            {
                var ele = eItor.Current;
                if (ele != null)
                {
                    var param = RevitElementExtension.GetParameter(ele, paramName);
                    if (param != null)
                    {
                        if (param.AsString() != paramValue)
                        {
                            continue;
                        }
                        elemSet.Insert(ele);
                    }
                }
            }
            return elemSet;
        }
        /// <summary>
        /// Collects every PipeType in the document, including types that are not placed anywhere.
        /// The as-cast guard drops anything that is not a PipeType.
        /// </summary>
        public IList<PipeType> GetPipeTypes()
        {
            IList<PipeType> pipeTypes = new List<PipeType>();
            FilteredElementCollector eCollector = new FilteredElementCollector(doc);
            eCollector.OfClass(typeof(PipeType));
            var pipeTypeItor = eCollector.GetEnumerator();
            pipeTypeItor.Reset();
            while (pipeTypeItor.MoveNext())
            {
                PipeType pipeType = pipeTypeItor.Current as PipeType;
                if (pipeType != null)
                {
                    pipeTypes.Add(pipeType);
                }
            }
            return pipeTypes;
        }
        public IList<Element> GetAllDuctFitting()
        {
            // All duct fitting family instances in the document. Calling this before and after a
            // change gives the two lists that GetNewDuctFitting compares.
            FilteredElementCollector eCollector = new FilteredElementCollector(doc);
            eCollector.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_DuctFitting);
            return eCollector.ToElements();
        }
        /// <summary>
        /// Returns the first element of listElem2 whose Id does not occur in listElem1, or null
        /// when every id is already present. Example: listElem1 ids {5, 8} and listElem2 ids {5, 8,
        /// 12, 14} return the element with id 12. Each element of listElem2 is checked against all
        /// of listElem1, so cost grows with the product of the two sizes.
        /// </summary>
        public Element GetNewDuctFitting(IList<Element> listElem1, IList<Element> listElem2)
        {
            Element newElem = null;
            foreach (var elem2 in listElem2)
            {
                bool flag = false;
                foreach (var elem1 in listElem1)
                {
                    if (elem1.Id == elem2.Id)
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    newElem = elem2;
                    break;
                }
            }
            return newElem;
        }
    }
}

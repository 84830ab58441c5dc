/*
 * Numbers family instances in batch by writing a composed text value into a chosen string
 * parameter. SelectStandardElement must run first: the picked family instance sets the category
 * field, which later selects every family instance of that category, and it supplies the writable
 * text parameter names offered for numbering. SortAndSetElementsNumber then orders those
 * instances, either by element id or by rounded placement point through one of six axis-order
 * comparers. It builds one BatchNumberEntity per element with consecutive numbers and writes
 * prefix, join character, serial and suffix in a single transaction. Problems are reported through
 * Message, and a failed write through a false result.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.EZu.Tools.Model;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.EZu.Tools.Bll
{
    /// <summary>
    /// 批量编号逻辑
    /// </summary>
    public class BatchNumberLogic
    {
        /// <summary>
        /// UI文档变量
        /// </summary>
        private UIDocument uiDoc;
        /// <summary>
        /// 文档变量
        /// </summary>
        private Document doc;
        /// <summary>
        /// Selection of the active document, used only for the single pick in
        /// SelectStandardElement.
        /// </summary>
        private Selection sel;
        /// <summary>
        /// 类型
        /// </summary>
        private Category category;
        /// <summary>
        /// 消息字符串
        /// </summary>
        private string message;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="uiDocument"></param>
        public BatchNumberLogic(UIDocument uiDocument)
        {
            uiDoc = uiDocument;
            doc = uiDoc.Document;
            // The document and selection are taken once here, and every later read and the
            // numbering transaction use this same document.
            sel = uiDoc.Selection;
        }
        /// <summary>
        /// 拾取标准实体(将要按照此实体的参数进行编号)
        /// </summary>
        /// <param name="listParamName"></param>
        /// <returns></returns>
        public string SelectStandardElement(ref IList<string> listParamName)
        {
            string s = "";
            // PickObject waits for the user to pick one element; cancelling the pick raises the
            // API's cancel exception, which this method leaves to its caller.
            Reference r = sel.PickObject(ObjectType.Element, "请选择批量编号的基准实体……");
            Element elem = doc.GetElement(r);
            // Any element that is not a family instance ends the call with an empty string; the
            // category field and the caller's parameter list keep their old values, and only
            // Message says why.
            if (!(elem is FamilyInstance))
            {
                message = "只能选择族实例！";
                return s;
            }
            // The category kept here is the only input GetElementsSameCategory has, so numbering
            // has to follow a successful pick; a second pick replaces it.
            category = elem.Category;
            s = this.category.Name;
            // The caller's list is replaced by a new one, which is why it is passed by ref.
            listParamName = this.GetAvailableParameters(elem);
            return s;
        }
        /// <summary>
        /// 获得可用的参数列表
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        private IList<string> GetAvailableParameters(Element elem)
        {
            IList<string> listParam = new List<string>();
            // Only the picked instance's own parameters are scanned; the names found here are
            // later matched by exact name on every element of the category.
            ParameterSet set = elem.Parameters;
            StorageType sType;
            string s;
            foreach (Parameter p in set)
            {
                sType = p.StorageType;
                // Only writable text parameters qualify, because SetEntitiesParam writes a string
                // and looks the parameter up among string-typed ones only.
                if (p.IsReadOnly == false && sType == StorageType.String)
                {
                    s = p.Definition.Name;
                    // The one parameter with this literal name is left out even though it is
                    // writable text.
                    if (s == "损失方法")
                        continue;
                    listParam.Add(s);
                }
            }
            // Names are ordered by their Unicode-normalized form with the default culture-aware
            // string comparison; duplicate names are kept, not merged.
            listParam = listParam.OrderBy(c => c.Normalize()).ToList();
            return listParam;
        }
        /// <summary>
        /// 获得和预选族实体相同类型的实体列表
        /// </summary>
        /// <returns></returns>
        private List<Element> GetElementsSameCategory()
        {
            List<Element> listElements = new List<Element>();
            // The category's element id is cast straight to BuiltInCategory, and that value, the
            // document and the FamilyInstance type are handed to HYElementFilter to collect the
            // instances to number.
            BuiltInCategory bCategory = (BuiltInCategory)category.Id.IntegerValue;
            listElements = HYElementFilter.GetElementByCategory(doc, typeof(FamilyInstance), bCategory);
            return listElements;
        }
        /// <summary>
        /// 按照创建时间对实体进行排序
        /// </summary>
        /// <param name="listElem"></param>
        /// <returns></returns>
        private List<Element> SortElementsByCreatTime(List<Element> listElem)
        {
            List<Element> listSortElem = new List<Element>();
            Dictionary<int, Element> dicElemCreTime = new Dictionary<int, Element>();
            foreach (Element elem in listElem)
                dicElemCreTime.Add(elem.Id.IntegerValue, elem);
            // Ordering by the integer id key gives the ascending id order used for the "time"
            // rule; for example ids 305, 120 and 411 come out as 120, 305, 411.
            listSortElem = dicElemCreTime.OrderBy(dic => dic.Key).Select(dic => dic.Value).ToList();
            return listSortElem;
        }
        /// <summary>
        /// 排序和批量编号
        /// </summary>
        /// <param name="batchNum"></param>
        /// <returns></returns>
        public bool SortAndSetElementsNumber(LastInterfaceData_BatchNum batchNum)
        {
            bool b = true;
            List<Element> listElements = this.GetElementsSameCategory();
            List<Element> listSortElem = null;
            // Only the exact string "time" selects id order; any other value, including null,
            // falls through to ordering by placement point.
            if (batchNum.SortRule == "time")
            {
                listSortElem = SortElementsByCreatTime(listElements);
            }
            else
            {
                listSortElem = SortElementsByCreatSite(listElements, batchNum);
            }
            // Numbers follow the sorted order, so the first element in the list gets the start
            // number.
            List<BatchNumberEntity> listBathcNum = GetBathcNumberEntities(batchNum, listSortElem);
            // The result is only what SetEntitiesParam returns; a category with no instances gives
            // an empty list, which commits an empty transaction and returns true.
            b = SetEntitiesParam(listBathcNum, batchNum.ParamName);
            return b;
        }
        /// <summary>
        /// 按照放置位置将实体属性排序
        /// </summary>
        /// <param name="batchNum"></param>
        /// <param name="listElem"></param>
        /// <returns></returns>
        private List<Element> SortElementsByCreatSite(List<Element> listElem, LastInterfaceData_BatchNum batchNum)
        {
            List<Element> listSortElem = new List<Element>();
            // Each element is wrapped once with its rounded location, so the comparers work on
            // stored coordinates instead of asking Revit on every comparison.
            List<SortElement> listElemSort = this.InitialSortElementSet(listElem);
            //6种排序方式
            int sortType = GetSortType(batchNum);
            // GetSortType only returns 1 to 6, so the default branch is reached for type 6 alone.
            switch (sortType)
            {
                case 1:
                    listElemSort.Sort(new FirstSortComparer());
                    break;
                case 2:
                    listElemSort.Sort(new SecondSortComparer());
                    break;
                case 3:
                    listElemSort.Sort(new ThreeSortComparer());
                    break;
                case 4:
                    listElemSort.Sort(new FourthSortComparer());
                    break;
                case 5:
                    listElemSort.Sort(new FifthSortComparer());
                    break;
                default:
                    listElemSort.Sort(new SixthSortComparer());
                    break;
            }
            // List.Sort is not stable, but CompareRule returns 0 only for identical rounded
            // points, so only elements at the same point can come out in either order.
            listSortElem = GetElementList(listElemSort);
            return listSortElem;
        }
        /// <summary>
        /// 获取排序类型
        /// </summary>
        /// <param name="batchNum"></param>
        /// <returns></returns>
        private int GetSortType(LastInterfaceData_BatchNum batchNum)
        {
            // The type starts at 1 and stays 1 for every pair not listed below, such as both rules
            // naming the same axis or a first rule outside 0 to 2.
            int type = 1;
            // Rule codes are axis codes, 0 for X, 1 for Y and 2 for Z, as in CompareRule; for
            // example FirstRule 1 with SecondRule 2 gives 4, FourthSortComparer, which orders by
            // Y, then Z, then X.
            switch (batchNum.FirstRule)
            {
                case 0:
                    switch (batchNum.SecondRule)
                    {
                        case 1:
                            type = 1;
                            break;
                        case 2:
                            type = 2;
                            break;
                    }
                    break;
                case 1:
                    switch (batchNum.SecondRule)
                    {
                        case 0:
                            type = 3;
                            break;
                        case 2:
                            type = 4;
                            break;
                    }
                    break;
                case 2:
                    switch (batchNum.SecondRule)
                    {
                        case 0:
                            type = 5;
                            break;
                        case 1:
                            type = 6;
                            break;
                    }
                    break;
            }
            return type;
        }
        /// <summary>
        /// 根据参数顺序，获取排序后实体列表
        /// </summary>
        /// <param name="listSorts"></param>
        /// <returns></returns>
        private List<Element> GetElementList(List<SortElement> listSorts)
        {
            List<Element> listElem = new List<Element>();
            // Unwraps the sorted wrappers in their order, one element per wrapper.
            foreach (SortElement se in listSorts)
            {
                listElem.Add(se.Elem);
            }
            return listElem;
        }
        /// <summary>
        /// 初始化排序实体集
        /// </summary>
        /// <param name="listElem"></param>
        /// <returns></returns>
        private List<SortElement> InitialSortElementSet(List<Element> listElem)
        {
            List<SortElement> listElemSort = new List<SortElement>();
            SortElement sElem;
            foreach (Element elem in listElem)
            {
                // The constructor reads and rounds the element's location right away, so building
                // this set costs one location lookup per element.
                sElem = new SortElement(elem);
                listElemSort.Add(sElem);
            }
            return listElemSort;
        }
        /// <summary>
        /// 为实体设置编号参数
        /// </summary>
        /// <param name="listBathcNum"></param>
        /// <param name="paramName"></param>
        private bool SetEntitiesParam(List<BatchNumberEntity> listBathcNum, string paramName)
        {
            // One transaction covers every write, so either all values set in the loop are
            // committed together or, on any exception, all are rolled back.
            Transaction trans = new Transaction(doc, "批量设置参数");
            try
            {
                // JS counts the entities skipped for having no serial number.
                int JS = 0;
                trans.Start();
                foreach (BatchNumberEntity bne in listBathcNum)
                {
                    if (string.IsNullOrEmpty(bne.SerialNumber))
                    {
                        JS++;
                        continue;
                    }
                    // The entity carries only the integer id, so the element is fetched again from
                    // the document by that id.
                    ElementId eId = new ElementId(bne.ElementId);
                    Element elem = doc.GetElementById(eId);
                    // Prefix and suffix get the join character only when they are not empty:
                    // prefix "A", join '-', serial "007" and suffix "B" give "A-007-B"; with no
                    // prefix this is "007-B", and with neither just "007".
                    string s = bne.Profix;
                    if (!string.IsNullOrEmpty(bne.Profix))
                    {
                        s += bne.JoinChar;
                    }
                    s += bne.SerialNumber;
                    if (!string.IsNullOrEmpty(bne.Suffix))
                    {
                        s += bne.JoinChar;
                    }
                    s += bne.Suffix;
                    Parameter p = null;
                    // The parameter is matched by exact, case-sensitive name among string
                    // parameters only, and the first match wins.
                    foreach (Parameter item in elem.Parameters)
                    {
                        if (item.StorageType != StorageType.String)
                            continue;
                        if (item.Definition.Name.Equals(paramName))
                        {
                            p = item;
                            break;
                        }
                    }
                    // An element that lacks this parameter is left unnumbered.
                    if (p == null)
                        continue;
                    p.Set(s);
                }
                // The skip count goes into Message but does not change the outcome; the call still
                // commits and returns true.
                if (JS > 0)
                {
                    message = string.Format("由于编号位数超过总序号位数，\n而导致{0}个实体未进行编号！", JS);
                }
                trans.Commit();
                return true;
            }
            catch (Exception)
            {
                // Any exception, from fetching an element to setting a value, undoes every write
                // of this call and shows up only as false; Message is not changed here.
                trans.RollBack();
                return false;
            }
        }
        /// <summary>
        /// 获取编号实体列表
        /// </summary>
        /// <param name="batchNum"></param>
        /// <param name="sortElemSet"></param>
        /// <returns></returns>
        private List<BatchNumberEntity> GetBathcNumberEntities(LastInterfaceData_BatchNum batchNum, List<Element> sortElemSet)
        {
            List<BatchNumberEntity> listBNEntity = new List<BatchNumberEntity>();
            for (int i = 0, len = sortElemSet.Count; i < len; i++)
            {
                Element elem = sortElemSet[i];
                BatchNumberEntity bnEntity = new BatchNumberEntity();
                bnEntity.ElementId = elem.Id.IntegerValue;
                bnEntity.Profix = batchNum.Profix;
                bnEntity.Suffix = batchNum.Suffix;
                // Numbers run consecutively from StartNum in sorted order; for example StartNum 5
                // over three elements gives 5, 6 and 7.
                bnEntity.Number = batchNum.StartNum + i;
                // Every entity gets the same prefix, suffix, join character and digit count; only
                // the id and the number differ between entities.
                bnEntity.JoinChar = GetJoinChar(batchNum.JoinRule);
                bnEntity.Digits = batchNum.Digits;
                listBNEntity.Add(bnEntity);
            }
            return listBNEntity;
        }
        /// <summary>
        /// 获取连接符号
        /// </summary>
        /// <param name="joinRule"></param>
        /// <returns></returns>
        private char GetJoinChar(int joinRule)
        {
            // Join rule 0 gives a hyphen, and every other value gives an underscore.
            if (joinRule == 0)
            {
                return '-';
            }
            return '_';
        }
        /// <summary>
        /// 消息字符串
        /// </summary>
        public string Message
        {
            // The text is set by a failed pick or by skipped entities and is not reset between
            // calls.
            get { return message; }
        }
    }
    /// <summary>
    /// 排序用实体类
    /// </summary>
    public class SortElement
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="element"></param>
        public SortElement(Element element)
        {
            // Keeps the element together with its placement point, read once through ConnectHelper
            // when the wrapper is built.
            Elem = element;
            ConnectHelper helper = new ConnectHelper();
            XYZ point = helper.GetLocationPoint(Elem).Point;
            // Rounded as placed points are matched (LayoutWay), so that points in one line compare equal.
            PointX = UnitConvert.Fix(point.X, 3);
            PointY = UnitConvert.Fix(point.Y, 3);
            PointZ = UnitConvert.Fix(point.Z, 3);
        }
        /// <summary>
        /// 构件
        /// </summary>
        public Element Elem { get; set; }
        /// <summary>
        /// 放置点X
        /// </summary>
        public double PointX { get; set; }
        /// <summary>
        /// 放置点Y
        /// </summary>
        public double PointY { get; set; }
        /// <summary>
        /// 放置点Z
        /// </summary>
        public double PointZ { get; set; }
    }
    /// <summary>
    /// 第一种排序方式
    /// </summary>
    public class FirstSortComparer : IComparer<SortElement>
    {
        /// <summary>
        /// 按照排序规则进行排序
        /// </summary>
        /// <param name="fsElem"></param>
        /// <param name="ssElem"></param>
        /// <returns></returns>
        public int Compare(SortElement fsElem, SortElement ssElem)
        {
            // Orders by X, then Y, then Z.
            return CompareRule(fsElem, ssElem, 0, 1);
        }
        /// <summary>
        /// 自定义排序半则
        /// </summary>
        /// <param name="fsElem"></param>
        /// <param name="ssElem"></param>
        /// <param name="firstNum"></param>
        /// <param name="secondNum"></param>
        /// <returns></returns>
        public int CompareRule(SortElement fsElem, SortElement ssElem, int firstNum, int secondNum)
        {
            // For an axis code outside 0 to 2, the result is -1 for every pair of distinct points.
            int compRetult = -1;
            // Identical rounded points are the only pairs that compare equal; for valid axis pairs
            // every other pair ends as -1 or 1, giving a strict axis-by-axis order.
            if (fsElem.PointX == ssElem.PointX && fsElem.PointY == ssElem.PointY && fsElem.PointZ == ssElem.PointZ)
                return 0;
            // firstNum picks the primary axis and secondNum the tie-breaker; when both tie, the
            // remaining axis decides. For example, with 0 and 1, (1, 2, 0) against (1, 3, 0) ties
            // on X and returns -1 on Y.
            switch (firstNum)
            {
                case 0://X
                    if (fsElem.PointX < ssElem.PointX)
                    {
                        compRetult = -1;
                    }
                    else if (fsElem.PointX > ssElem.PointX)
                    {
                        compRetult = 1;
                    }
                    else
                    {
                        // The tie-breaker is expected to be one of the other two axes; every
                        // comparer class here passes such a pair.
                        switch (secondNum)
                        {
                            case 1:
                                if (fsElem.PointY < ssElem.PointY)
                                {
                                    compRetult = -1;
                                }
                                else if (fsElem.PointY > ssElem.PointY)
                                {
                                    compRetult = 1;
                                }
                                else
                                {
                                    // All three coordinates equal already returned 0 above, so
                                    // here the last coordinate differs.
                                    if (fsElem.PointZ < ssElem.PointZ)
                                    {
                                        compRetult = -1;
                                    }
                                    else
                                    {
                                        compRetult = 1;
                                    }
                                }
                                break;
                            case 2:
                                // Here Z is checked before Y, giving the X, Z, Y order used by
                                // SecondSortComparer.
                                if (fsElem.PointZ < ssElem.PointZ)
                                {
                                    compRetult = -1;
                                }
                                else if (fsElem.PointZ > ssElem.PointZ)
                                {
                                    compRetult = 1;
                                }
                                else
                                {
                                    if (fsElem.PointY < ssElem.PointY)
                                    {
                                        compRetult = -1;
                                    }
                                    else
                                    {
                                        compRetult = 1;
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case 1://Y
                    if (fsElem.PointY < ssElem.PointY)
                    {
                        compRetult = -1;
                    }
                    else if (fsElem.PointY > ssElem.PointY)
                    {
                        compRetult = 1;
                    }
                    else
                    {
                        // A Y tie is broken by X then Z for code 0, or by Z then X for code 2.
                        switch (secondNum)
                        {
                            case 0:
                                if (fsElem.PointX < ssElem.PointX)
                                {
                                    compRetult = -1;
                                }
                                else if (fsElem.PointX > ssElem.PointX)
                                {
                                    compRetult = 1;
                                }
                                else
                                {
                                    if (fsElem.PointZ < ssElem.PointZ)
                                    {
                                        compRetult = -1;
                                    }
                                    else
                                    {
                                        compRetult = 1;
                                    }
                                }
                                break;
                            case 2:
                                if (fsElem.PointZ < ssElem.PointZ)
                                {
                                    compRetult = -1;
                                }
                                else if (fsElem.PointZ > ssElem.PointZ)
                                {
                                    compRetult = 1;
                                }
                                else
                                {
                                    if (fsElem.PointX < ssElem.PointX)
                                    {
                                        compRetult = -1;
                                    }
                                    else
                                    {
                                        compRetult = 1;
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case 2://Z
                    if (fsElem.PointZ < ssElem.PointZ)
                    {
                        compRetult = -1;
                    }
                    else if (fsElem.PointZ > ssElem.PointZ)
                    {
                        compRetult = 1;
                    }
                    else
                    {
                        // A Z tie is broken by Y then X for code 1, or by X then Y for code 0.
                        switch (secondNum)
                        {
                            case 1:
                                if (fsElem.PointY < ssElem.PointY)
                                {
                                    compRetult = -1;
                                }
                                else if (fsElem.PointY > ssElem.PointY)
                                {
                                    compRetult = 1;
                                }
                                else
                                {
                                    if (fsElem.PointX < ssElem.PointX)
                                    {
                                        compRetult = -1;
                                    }
                                    else
                                    {
                                        compRetult = 1;
                                    }
                                }
                                break;
                            case 0:
                                if (fsElem.PointX < ssElem.PointX)
                                {
                                    compRetult = -1;
                                }
                                else if (fsElem.PointX > ssElem.PointX)
                                {
                                    compRetult = 1;
                                }
                                else
                                {
                                    if (fsElem.PointY < ssElem.PointY)
                                    {
                                        compRetult = -1;
                                    }
                                    else
                                    {
                                        compRetult = 1;
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }
            return compRetult;
        }
    }
    /// <summary>
    /// 第二种排序方式
    /// </summary>
    public class SecondSortComparer : IComparer<SortElement>
    {
        /// <summary>
        /// 按照排序规则进行排序
        /// </summary>
        /// <param name="fsElem"></param>
        /// <param name="ssElem"></param>
        /// <returns></returns>
        public int Compare(SortElement fsElem, SortElement ssElem)
        {
            // A new FirstSortComparer is made on every comparison only to reach CompareRule, which
            // keeps no state; this order is X, then Z, then Y.
            FirstSortComparer fs = new FirstSortComparer();
            return fs.CompareRule(fsElem, ssElem, 0, 2);
        }
    }
    /// <summary>
    /// 第三种排序方式
    /// </summary>
    public class ThreeSortComparer : IComparer<SortElement>
    {
        /// <summary>
        /// 按照排序规则进行排序
        /// </summary>
        /// <param name="fsElem"></param>
        /// <param name="ssElem"></param>
        /// <returns></returns>
        public int Compare(SortElement fsElem, SortElement ssElem)
        {
            FirstSortComparer fs = new FirstSortComparer();
            // Orders by Y, then X, then Z.
            return fs.CompareRule(fsElem, ssElem, 1, 0);
        }
    }
    /// <summary>
    /// 第四种排序方式
    /// </summary>
    public class FourthSortComparer : IComparer<SortElement>
    {
        /// <summary>
        /// 按照排序规则进行排序
        /// </summary>
        /// <param name="fsElem"></param>
        /// <param name="ssElem"></param>
        /// <returns></returns>
        public int Compare(SortElement fsElem, SortElement ssElem)
        {
            FirstSortComparer fs = new FirstSortComparer();
            // Orders by Y, then Z, then X.
            return fs.CompareRule(fsElem, ssElem, 1, 2);
        }
    }
    /// <summary>
    /// 第五种排序方式
    /// </summary>
    public class FifthSortComparer : IComparer<SortElement>
    {
        /// <summary>
        /// 按照排序规则进行排序
        /// </summary>
        /// <param name="fsElem"></param>
        /// <param name="ssElem"></param>
        /// <returns></returns>
        public int Compare(SortElement fsElem, SortElement ssElem)
        {
            FirstSortComparer fs = new FirstSortComparer();
            // Orders by Z, then X, then Y.
            return fs.CompareRule(fsElem, ssElem, 2, 0);
        }
    }
    /// <summary>
    /// 第六种排序方式
    /// </summary>
    public class SixthSortComparer : IComparer<SortElement>
    {
        /// <summary>
        /// 按照排序规则进行排序
        /// </summary>
        /// <param name="fsElem"></param>
        /// <param name="ssElem"></param>
        /// <returns></returns>
        public int Compare(SortElement fsElem, SortElement ssElem)
        {
            FirstSortComparer fs = new FirstSortComparer();
            // Orders by Z, then Y, then X.
            return fs.CompareRule(fsElem, ssElem, 2, 1);
        }
    }
}

/*
 * Follows connected lines outward from one element and a start point, building a chain of
 * CurveElementNode objects. DoSearch creates the root node once and extends it recursively: each
 * node's chosen continuation becomes its Next, and at a branch the other touching lines become
 * SubElementNodes searched the same way. allElement records every element visited, and meeting one
 * again throws, which DoSearch turns into false; GetListRoot returns the root afterwards.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace WelviVio.Revit
{
    public class SearchCurve
    {
        private Element element;
        private CurveElementNode rootElement;
        private XYZ startPnt;
        private List<Element> allElement = new List<Element>();
        /// <summary>
        /// 0.01 divided by the metres-per-foot factor 0.3048, about 0.0328 feet, used as the side
        /// of the neighbour search box.
        /// </summary>
        private double searchDevision = 0.01/0.3048;

        public SearchCurve(Element elem, XYZ point, double deviation = 0.01/0.3048)
        {
            this.element = elem;
            this.startPnt = point;
            this.searchDevision = deviation;
        }

        /// <summary>
        /// A null element throws before the try block; any exception during the search, including
        /// the loop exception below, yields false, and nodes already linked stay reachable through
        /// GetListRoot.
        /// </summary>
        public bool DoSearch()
        {
            if (this.element == null)
            {
                throw new Exception("请正确构造类");
            }
            bool flag = false;
            try
            { 
                InitRootElement();
                flag = true;
                return flag;
            }
            catch
            {
                flag = false;
                return flag;
            }
        }

        private void InitRootElement()
        {
            //初始化根节点
            if(rootElement == null)
            {
                rootElement = new CurveElementNode(this.element, this.startPnt, searchDevision);
            }
            //初始化子节点
            GetRecursiveList(rootElement);
        }
        /// <summary>
        /// 递归搜索
        /// </summary>
        /// <param name="previewElementNode"></param>
        private void GetRecursiveList(CurveElementNode previewElementNode)
        {
            // LineCount of -1 or 0 means no line continues from PointOut, so this branch ends
            // here.
            if(previewElementNode.LineCount <= 0)
            {
                return;
            }
            CurveElement ce = previewElementNode.GetOutCurveElement();
            // ElementIsExist also records the element, so reaching it again by any path throws;
            // the root element itself is never recorded.
            if (ElementIsExist(ce))//过滤不合格构件或是已经存在的构件
            {
                throw new Exception("不能进行环形搜索！");
            }
            CurveElementNode ceNode = new CurveElementNode(ce, previewElementNode.PointOut, searchDevision);
            previewElementNode.Next = ceNode;
            ceNode.PreView = previewElementNode;
            //类内递归,非属性外递归
            GetRecursiveList(ceNode);
            //冲突或者有分支
            if (previewElementNode.LineCount > 1)
            {
                foreach (CurveElement el in previewElementNode.SubCurveElems)
                {
                    if (!el.Id.IntegerValue.Equals(ceNode.CurveElement.Id.IntegerValue))//避免正向递归的构件
                    {
                        if(ElementIsExist(el))
                        {
                            throw new Exception("不能进行环形搜索！");
                        }
                        CurveElementNode elNode = new CurveElementNode(el, previewElementNode.PointOut, searchDevision);
                        previewElementNode.SubElementNodes.Add(elNode);
                    }
                }
                foreach (CurveElementNode cNode in previewElementNode.SubElementNodes)
                {
                    cNode.PreView = previewElementNode;
                    GetRecursiveList(cNode);
                }
            }
        }
        /// <summary>
        /// 判断某个构件是否已经存在，存在返回真
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        private bool ElementIsExist(Element elem)
        {
            bool flag;
            foreach (Element el in allElement)
            {
                if (el.Id == elem.Id)
                {
                    flag = true;
                    return flag;
                }
            }
            allElement.Add(elem);
            flag = false;
            return flag;
        }

        public CurveElementNode GetListRoot()
        {
            return rootElement;
        }
    }

}

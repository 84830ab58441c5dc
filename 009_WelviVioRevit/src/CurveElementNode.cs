/*
 * Builds a chain of Revit line elements (category OST_Lines) that meet end to end, with one node
 * per element. A node orders its curve's two end points by distance to a reference point, so
 * PointIn is the nearer one and PointOut the farther. The three-argument constructor then queries
 * the document for other lines that have an end point at PointOut. Nodes link through PreView and
 * Next, and SubElementNodes holds branches, a list that exists only when more than one neighbour
 * was found. GetOutCurveElement picks the neighbour to follow, GetRootNode and GetBottomNode walk
 * to the chain's ends, and AnalysisCurveNode merges consecutive nodes that point the same way.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    public class CurveElementNode
    {
        private CurveElement curveElement;
        private XYZ pointIn;
        private XYZ pointOut;
        private IList<CurveElement> subCurveElems;
        private IList<CurveElementNode> subElementNodes;
        private CurveElementNode preView;
        private CurveElementNode next;
        /// <summary>
        /// Stays -1 unless GetSubCENodes runs and its box query returns more than one element;
        /// after that it holds the number of other lines touching the point, which may be 0.
        /// Example: the box returns this line plus two lines ending at the point, giving 2.
        /// </summary>
        private int lineCount = -1;

        #region 属性
        /// <summary>
        /// 原始构件
        /// </summary>
        public CurveElement CurveElement
        {
            get { return curveElement; }
            set { curveElement = value; }
        }
        /// <summary>
        /// 流动入口
        /// </summary>
        public XYZ PointIn
        {
            get { return pointIn; }
            set { pointIn = value; }
        }
        /// <summary>
        /// 流动出口
        /// </summary>
        public XYZ PointOut
        {
            get { return pointOut; }
            set { pointOut = value; }
        }
        /// <summary>
        /// 子级构件集
        /// </summary>
        public IList<CurveElement> SubCurveElems
        {
            get { return subCurveElems; }
            set { subCurveElems = value; }
        }
        /// <summary>
        /// 子级构件分好的数据集
        /// </summary>
        public IList<CurveElementNode> SubElementNodes
        {
            get { return subElementNodes; }
            set { subElementNodes = value; }
        }

        public CurveElementNode PreView
        {
            get { return preView; }
            set { preView = value; }
        }
        /// <summary>
        /// 子集管理
        /// </summary>
        public CurveElementNode Next
        {
            get { return next; }
            set { next = value; }
        }
        /// <summary>
        /// 子级构件数量,-1为无效数据
        /// </summary>
        public int LineCount
        {
            get { return lineCount; }
            set { lineCount = value; }
        }
        #endregion

        /// <summary>
        /// Runs the neighbour search from PointOut, so SubCurveElems and LineCount describe what
        /// continues from the far end; the two-argument constructor below skips this, leaving
        /// SubCurveElems null and LineCount at -1.
        /// </summary>
        public CurveElementNode(Element element, XYZ point, double deviation)
        {
            curveElement = element as CurveElement;
            //设置细节点
            IList<XYZ> listPnt = GetAllPoints();
            SetInOutPoint(listPnt, point);
            //初始化
            InitialNode(pointOut, deviation);
        }

        public CurveElementNode(Element element, XYZ point)
        {
            curveElement = element as CurveElement;
            //设置细节点
            IList<XYZ> listPnt = GetAllPoints();
            SetInOutPoint(listPnt, point);
        }

        private void InitialNode(XYZ point, double deviation)
        {
            //搜寻子构件
            subCurveElems = GetSubCENodes(point, deviation);
        }

        /// <summary>
        /// Relies on GetAllPoints returning exactly two points. Example: end points (0,0,0) and
        /// (10,0,0) with point (9.99,0,0) give dis1 9.99 and dis2 0.01, so PointIn becomes (10,0,0)
        /// and PointOut (0,0,0); on equal distances end 0 is the inlet.
        /// </summary>
        private void SetInOutPoint(IList<XYZ> listPnt, XYZ point)
        {
            double dis1 = listPnt[0].DistanceTo(point);
            double dis2 = listPnt[1].DistanceTo(point);
            if (dis1 > dis2)
            {
                pointIn = listPnt[1];
                pointOut = listPnt[0];
            }
            else
            {
                pointIn = listPnt[0];
                pointOut = listPnt[1];
            }
        }

        public IList<XYZ> GetAllPoints()
        {
            IList<XYZ> result = new List<XYZ>();
            LocationCurve lc = curveElement.Location as LocationCurve;
            result.Add(lc.Curve.GetHYEndPoint(0));
            result.Add(lc.Curve.GetHYEndPoint(1));
            return result;
        }

        public IList<CurveElement> GetSubCENodes(XYZ point, double deviation)
        {
            IList<CurveElement> subElements = new List<CurveElement>();

            //用范围过滤器成本更低
            XYZ p1 = new XYZ(point.X - deviation/2, point.Y - deviation / 2, point.Z - deviation / 2);
            XYZ p2 = new XYZ(point.X + deviation / 2, point.Y + deviation / 2, point.Z + deviation / 2);
            Outline ol = new Outline(p1, p2);
            BoundingBoxIntersectsFilter boxFilter = new BoundingBoxIntersectsFilter(ol);
            FilteredElementCollector collector = new FilteredElementCollector(curveElement.Document);
            IList<Element> curElems = collector.OfCategory(BuiltInCategory.OST_Lines).WherePasses(boxFilter).ToElements();

            // The element itself normally lies in the box, so a count of one means no other line
            // is near and LineCount keeps -1.
            if (curElems.Count > 1)
            {
                foreach (Element elem in curElems)
                {
                    if (!elem.Id.IntegerValue.Equals(curveElement.Id.IntegerValue))
                    {
                        CurveElement ce = elem as CurveElement;
                        LocationCurve lc = ce.Location as LocationCurve;
                        Curve crv = lc.Curve;
                        // A line that merely passes through the box without ending within 0.0001
                        // of point is left out, so crossing lines are not neighbours.
                        if (crv.GetHYEndPoint(0).IsAlmostEqualTo(point, 0.0001) || crv.GetHYEndPoint(1).IsAlmostEqualTo(point, 0.0001))
                        {
                            subElements.Add(ce);//只有点才能加上
                        }
                    } 
                }
                lineCount = subElements.Count;
                if (subElements.Count > 1)
                {
                    subElementNodes = new List<CurveElementNode>();
                }
            }
            return subElements;
        }

        /// <summary>
        /// 根据子构件获取符合要求的构件
        /// </summary>
        /// <returns></returns>
        public CurveElement GetOutCurveElement()
        {
            // Returns null when no search ran, the single neighbour when there is one, and
            // otherwise the first neighbour passing the angle test; ceRe is reassigned on every
            // pass, so when none passes the last one in the list is returned.
            CurveElement ceRe = null;
            if(subCurveElems == null)
            {
                return ceRe;
            }
            if(subCurveElems.Count == 1)
            {
                ceRe = subCurveElems[0];
                return ceRe;
            }
            else if(subCurveElems.Count > 1)
            {
                XYZ curDirction = this.pointIn.Subtract(this.pointOut).Normalize();
                foreach (CurveElement ce in subCurveElems)
                {
                    LocationCurve lc = ce.Location as LocationCurve;
                    Curve crv = lc.Curve;
                    XYZ targetDirction = crv.GetHYEndPoint(0).Subtract(crv.GetHYEndPoint(1)).Normalize();
                    ceRe = ce;
                    // 5 degrees is about 0.0873 radians. Example: this node runs along X and a
                    // neighbour along Y, so AngleTo gives π/2, the difference is 0 and that
                    // neighbour is chosen; a neighbour along X is not.
                    double angle = 5.0 * Math.PI / 180;
                    if (Math.Abs(curDirction.AngleTo(targetDirction) - Math.PI / 2) < angle || Math.Abs(curDirction.AngleTo(-1 * targetDirction) - 3 * Math.PI / 2) < angle)
                    {
                        ceRe = ce;
                        break;
                    }
                }
            }
            return ceRe;
        }

        /// <summary>
        /// Follows PreView links recursively from bottomNode, which must not be null, and leaves
        /// the first node without a PreView in curveNode.
        /// </summary>
        public void GetRootNode(ref CurveElementNode curveNode, CurveElementNode bottomNode)
        {
            if (bottomNode.PreView != null)
            {
                curveNode = bottomNode.preView;
                GetRootNode(ref curveNode, curveNode);
            }
            else
            {
                curveNode = bottomNode;
            }
        }

        /// <summary>
        /// Moves the caller's variable along Next links in place until it sits on the last node.
        /// </summary>
        public void GetBottomNode(ref CurveElementNode curveNode)
        {
            if (curveNode.Next != null)
            {
                curveNode = curveNode.next;
                GetBottomNode(ref curveNode);
            }
        }

        /// <summary>
        /// Merges runs of consecutive nodes with the same unit direction into their first node,
        /// which keeps its own CurveElement but takes the last merged PointOut. Example: A
        /// (0,0,0)-&gt;(1,0,0), B (1,0,0)-&gt;(2,0,0), C (2,0,0)-&gt;(2,1,0): A.PointOut becomes
        /// (2,0,0) and A links to C; A and C differ, so the rest is processed from C and A is
        /// returned.
        /// </summary>
        public CurveElementNode AnalysisCurveNode(CurveElementNode rootNode)
        {
            if (rootNode == null)
            {
                return rootNode;
            }
            CurveElementNode curNode = rootNode;
            while(true)
            {
                if(curNode == null || curNode.Next == null)
                {
                    break;
                }
                XYZ curPoint = curNode.PointOut.Subtract(curNode.PointIn).Normalize();
                CurveElementNode nextNode = curNode.next;
                XYZ nextPoint = nextNode.PointOut.Subtract(nextNode.PointIn).Normalize();
                if (nextPoint.IsAlmostEqualTo(curPoint, 0.0001))
                {
                    curNode.PointOut = new XYZ(nextNode.pointOut.X, nextNode.pointOut.Y, nextNode.pointOut.Z);
                    if (nextNode.Next == null)
                    {
                        break;
                    }
                    curNode.next = nextNode.Next;//删除后一个节点
                    nextNode.Next.preView = curNode;
                }
                else
                {
                    if (curNode.Next != null)
                    {
                        CurveElementNode nNode = curNode.Next;
                        AnalysisCurveNode(nNode);
                    }
                    return curNode;
                }
            }
            // Reached after the last node was merged into curNode, which drops it; when the loop
            // stopped because curNode had no Next this changes nothing.
            curNode.next = null;
            return curNode;
        }
    }
}

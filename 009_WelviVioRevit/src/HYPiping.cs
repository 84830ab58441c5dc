/*
 * Wraps one Revit MEPCurve (a duct or a pipe) and answers geometric and connection questions about
 * it against points and other curves of the same type, and also edits it. The constructor scans
 * the element's connectors once, caching the first two End connectors as start and end and any
 * Curve connectors as side taps, and classifies the run as horizontal, vertical or other. Most
 * queries build a fresh HYPiping around the other element and compare connector origins under
 * fixed tolerances. Editing methods replace the location curve, call Regenerate, re-read
 * connectors through ChangePiping and then restore neighbour links. They modify the document and
 * start SubTransactions, so callers must already hold an open Transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using Transaction = Autodesk.Revit.DB.Transaction;
using System.Windows.Forms;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.ExtensibleStorage;
using Connector = Autodesk.Revit.DB.Connector;
using Line = Autodesk.Revit.DB.Line;
using Curve = Autodesk.Revit.DB.Curve;
using Element = Autodesk.Revit.DB.Element;
using Pipe = Autodesk.Revit.DB.Plumbing.Pipe;
using MessageBox = System.Windows.Forms.MessageBox;
using WelviVio.Revit.RevitExtension;
namespace WelviVio.Revit
{
    /// <summary>
    /// 长度单位都是全局单位
    /// </summary>
    public class HYPiping<T> where T : MEPCurve
    {        
        /// <summary>
        /// The wrapped element. Only ChangePiping replaces it, and that method also re-reads the
        /// cached connectors so they describe the same element.
        /// </summary>
        private T piping = null;
        /// <summary>
        /// The first End connector the connector iterator yields. "Start" names only that order,
        /// not the direction of the location curve.
        /// </summary>
        private HYConnector startConnector;
        private HYConnector endConnector;
        /// <summary>
        /// Each constructor sets this to false and it is exposed read-only through IsSeparate.
        /// </summary>
        private bool isSeparate;
        /// <summary>
        /// Optional reference point. It stays null with the one-argument constructor until the
        /// GlobalPoint setter assigns it. It changes how GetAppropriateConnector(XYZ) picks a side,
        /// and GetGlobalEdge and getPipingReferenceLine depend on it.
        /// </summary>
        private XYZ globalPoint;
        /// <summary>
        /// Curve-type connectors, which sit along the body rather than at an end.
        /// SideConnectorChange walks this list to recreate takeoffs on a replacement element.
        /// </summary>
        private IList<Connector> sideConnector;
        /// <summary>
        /// 0 when both end origins share Z, 1 when they share X and Y, 2 otherwise. It is set in
        /// InitCustomConnector and read through PipingPositionType.
        /// </summary>
        private int pipingPositionType;
        /// <summary>
        /// The Rect default lasts only until InitCustomConnector copies the start connector's own
        /// profile shape.
        /// </summary>
        private ConnectorProfileType shape = ConnectorSharp.Rect;
        public HYPiping(T piping)
        {
            // The fields are assigned before InitCustomConnector runs because that method reads
            // the element's connector manager.
            this.piping = piping;
            this.isSeparate = false;
            InitCustomConnector(piping);
        }
        public HYPiping(T piping, XYZ globalPoint)
        {
            this.piping = piping;
            this.isSeparate = false;
            // Stored before connector initialisation. InitCustomConnector does not read it, so the
            // order here is free.
            this.globalPoint = globalPoint;
            InitCustomConnector(piping);
        }
        /// <summary>
        /// init 2 piping connectors
        /// </summary>
        private void InitCustomConnector(T piping)
        {
            // The side list is recreated on every call, so re-initialising after a geometry change
            // through ChangePiping does not keep connectors from the previous shape.
            sideConnector = new List<Connector>();
            //start,end,connected
            IList<HYConnector> hyconnector = new List<HYConnector>();
            // The loop sorts connectors by type: End connectors go to the temporary list and Curve
            // connectors to sideConnector. Any other connector type is ignored.
            ConnectorSetIterator csi = piping.ConnectorManager.Connectors.ForwardIterator();
            while (csi.MoveNext())
            {
                Connector conn = csi.Current as Connector;
                if (conn.ConnectorType == ConnectorType.End)
                {
                    hyconnector.Add(new HYConnector(conn));
                }
                else if (conn.ConnectorType == ConnectorType.Curve)//侧接头
                {
                    sideConnector.Add(conn);
                }
            }
            // This requires at least two End connectors, because ElementAt throws when the list is
            // shorter. Any End connectors past the second are dropped.
            startConnector = hyconnector.ElementAt(0);
            endConnector = hyconnector.ElementAt(1);
            // The cached profile shape is taken from the start connector only. The end connector
            // is assumed to share it.
            shape = startConnector.Connector.Shape;
            // The tests run in order with a 0.0001 tolerance. Start (0,0,3) and end (10,0,3) give
            // 0; (2,2,0) and (2,2,5) give 1; (0,0,0) and (3,0,4) give 2. A degenerate element
            // whose ends coincide hits the first test and counts as 0.
            if (Math.Abs(startConnector.Origin.Z - endConnector.Origin.Z) < 0.0001)
            {
                pipingPositionType = 0;//水平（作用垂直）
            }
            else if (Math.Abs(startConnector.Origin.X - endConnector.Origin.X) < 0.0001 && Math.Abs(startConnector.Origin.Y - endConnector.Origin.Y) < 0.0001)
            {
                pipingPositionType = 1;//垂直（作用水平）
            }
            else
            {
                pipingPositionType = 2;//不规则
            }
        }
        /// <summary>
        /// 根据给出的点获取距离风管下端头最近的风管接头
        /// </summary>
        public Connector GetCloseConnector(XYZ xyzIntersection)
        {
            Connector connector = null;
            // Returns whichever end connector's origin is nearer the point. The comparison is
            // strict, so a point equidistant from both ends gets the end connector.
            connector = HYRevitTools.DistanceTwoXYZ(xyzIntersection, startConnector.Origin) < HYRevitTools.DistanceTwoXYZ(xyzIntersection, endConnector.Origin)
                ? startConnector.Connector
                : endConnector.Connector;
            return connector;
        } 
        
        /// <summary>
        /// 根据给出的点获取管道适当的连接器
        /// </summary>
        /// <param name="xyzIntersection">交点</param>
        /// <returns></returns>
        public Connector GetAppropriateConnector(XYZ xyzIntersection)
        {
            Connector connector = null;
            // The extension test runs first, and a point exactly at an end origin also passes it.
            // Such a point is therefore handled by the nearest-end rule here, not by the
            // on-segment branch below.
            if (IsPointOnPipingCurveExtension(xyzIntersection))
            {
                connector = HYRevitTools.DistanceTwoXYZ(xyzIntersection, startConnector.Origin) < HYRevitTools.DistanceTwoXYZ(xyzIntersection, endConnector.Origin)
                ? startConnector.Connector
                : endConnector.Connector;
            }
            else if (IsPointOnPipingCurve(xyzIntersection))
            {
                // A point strictly inside the segment is ambiguous, so the stored global point
                // decides the side when one is set.
                if (globalPoint != null)
                {
                    double d1 = Math.Abs(HYRevitTools.DistanceTwoXYZ(globalPoint, xyzIntersection) + HYRevitTools.DistanceTwoXYZ(globalPoint, startConnector.Origin) - HYRevitTools.DistanceTwoXYZ(xyzIntersection, startConnector.Origin));
                    double d2 = Math.Abs(HYRevitTools.DistanceTwoXYZ(globalPoint, xyzIntersection) + HYRevitTools.DistanceTwoXYZ(globalPoint, endConnector.Origin) - HYRevitTools.DistanceTwoXYZ(xyzIntersection, endConnector.Origin));
                    connector = d1 > d2
                 ? startConnector.Connector
                 : endConnector.Connector;
                }
                else
                {
                    // Without a global point, the nearer end wins, as in GetCloseConnector.
                    connector = HYRevitTools.DistanceTwoXYZ(xyzIntersection, startConnector.Origin) < HYRevitTools.DistanceTwoXYZ(xyzIntersection, endConnector.Origin)
                 ? startConnector.Connector
                 : endConnector.Connector;
                }
            }
            // Stays null when the point lies neither on the segment nor on its straight extension.
            return connector;
        }
        /// <summary>
        /// check 2 connectors location
        /// </summary>
        /// <param name="conn1">conn1 owner origin is startPoint</param>
        /// <param name="conn2">conn2 owner origin is endPoint</param>
        /// <returns>1为OK，0为位置不正确，-1为方向不正确 -2为空</returns>
        public int CheckConnLocation(Connector conn1, Connector conn2)
        {
            // The return codes are ordered checks: -2 for a missing connector, then -1 for a
            // direction mismatch, then 0 or 1 for the position test.
            if (conn1 == null || conn2 == null)
            {
                return -2;
            }
            // BasisZ is each connector's outward direction. Two mating connectors must face each
            // other, so v1 has to equal -v2 within 0.001.
            XYZ v1 = conn1.CoordinateSystem.BasisZ;
            XYZ v2 = conn2.CoordinateSystem.BasisZ;
            if (!v1.IsAlmostEqualTo(-1 * v2, 0.001))//判断方向
            {
                return -1;
            }
            XYZ p1 = conn1.Origin;
            XYZ p2 = conn2.Origin;
            // This is the unit vector from the first origin to the second. The origins pass the
            // position test only when this line runs along the connector axis.
            XYZ p3 = p2.Subtract(p1).Normalize();//p1-p2连线表示的方向向量
            double val = v1.AngleTo(p3);
            // AngleTo yields a value in [0, π], so "parallel" means an angle near 0 or near π.
            // Example: v1=(1,0,0), p1=(0,0,0), p2=(5,0,0) gives angle 0 and a result of 1, while
            // p2=(5,1,0) gives about 0.197 rad and a result of 0.
            if (val < 0.0001 || Math.Abs(val - Math.PI) < 0.0001)//判断位置
            {
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// 风管之间的连接关系
        /// </summary>
        /// <param name="duct1"></param>
        /// <param name="duct2"></param>
        /// <returns>1为偏下连接,0为相连,2末端连接，-1为参数错误,-2为其他错误</returns>
        public int CheckDuctsRelation(Duct duct1, Duct duct2)
        {
            // The codes from this method are -1 for a null duct, then 1, 0, 2 or -2 from the
            // offset comparisons below.
            if (duct1 == null || duct2 == null)
            {
                return -1;
            }
            // All three offset parameters are read with AsDouble directly, so each duct must carry
            // every one of them.
            double duct1_yLeftLen = (duct1.get_Parameter(BuiltInParameter.RBS_OFFSET_DOWN_PARAM))//底部偏移
                    .AsDouble();
            double duct1_yLeftSumLen = (duct1.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM))//偏移量
                    .AsDouble();
            double duct1_yRightLen = (duct1.get_Parameter(BuiltInParameter.RBS_OFFSET_UP_PARAM))//顶部偏移
                    .AsDouble();
            double duct2_yLeftLen = (duct2.get_Parameter(BuiltInParameter.RBS_OFFSET_DOWN_PARAM))//风管下部偏移
                    .AsDouble();
            double duct2_yLeftSumLen = (duct2.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM))//风管偏移量
                    .AsDouble();
            double duct2_yRightLen = (duct2.get_Parameter(BuiltInParameter.RBS_OFFSET_UP_PARAM))//风管顶部偏移
                    .AsDouble();
            // The checks run in a fixed order with a 0.005 tolerance. Matching middle offsets
            // return 1 even when the bottoms or tops also match, and the bottom and top tests are
            // reached only when the middles differ. Example: middles 3.000 and 3.003 give 1.
            if (Math.Abs(duct1_yLeftSumLen - duct2_yLeftSumLen) < 0.005)
            {
                return 1;// 下连接
            }
            else if (Math.Abs(duct1_yLeftLen - duct2_yLeftLen) < 0.005)
            {
                return 0;//偏下距离
            }
            else if(Math.Abs(duct1_yRightLen - duct2_yRightLen) < 0.005)
            {
                return 2;//末端连接
            }

            else
            {
                // Reached when no offset pair agrees within 0.005.
                return -2;
            }
        }
        /// <summary>
        /// xyz在piping曲线延长线上
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool IsPointOnPipingCurveExtension(XYZ xyz)
        {
            bool b = false;
            // With DistanceTwoXYZ as the distance, a point P lies on the line through the ends A
            // and B but outside the segment exactly when ||PA|-|PB|| = |AB|. Example: A=(0,0,0),
            // B=(10,0,0), P=(12,0,0) gives |12-2|=10, so the result is true. The end points
            // themselves also satisfy it.
            if (Math.Abs(Math.Abs(HYRevitTools.DistanceTwoXYZ(xyz, startConnector.Origin) - HYRevitTools.DistanceTwoXYZ(xyz, endConnector.Origin)) - HYRevitTools.DistanceTwoXYZ(startConnector.Origin, endConnector.Origin)) < 0.0001)
            {
                b = true;
            }
            return b;
        }

        /// <summary>
        /// xyz在piping曲线上
        /// </summary>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public bool IsPointOnPipingCurve(XYZ xyz)
        { 
            bool b = false;
            // This is the triangle test: P is on segment AB when |PA|+|PB| = |AB| within 0.0001.
            // Example: with A=0 and B=10 on X, P=(4,0,0) gives 4+6=10 and is accepted, while
            // P=(4,1,0) gives about 10.21 and is rejected.
            if (Math.Abs(HYRevitTools.DistanceTwoXYZ(xyz, startConnector.Origin) + HYRevitTools.DistanceTwoXYZ(xyz, endConnector.Origin) - HYRevitTools.DistanceTwoXYZ(startConnector.Origin, endConnector.Origin)) < 0.0001)
            {
                b = true;
            }
            return b;
        }
        /// <summary>
        ///  根据管道距离获取适当的连接器(管道之间的适当连接器)
        ///  返回的元素是：第一个为自己的连接器，第二个为其他管道的器
        /// </summary>
        /// <param name="othePiping"></param>
        /// <returns></returns>
        public IList<Connector> GetAppropriateConnector(T othePiping)
        {
            // The other element gets its own wrapper so its end connectors are found by the same
            // rule. The result always has two entries: this piping's connector first, then the
            // other's.
            IList<Connector> conn = new List<Connector>();
            HYPiping<T> coPiping = new HYPiping<T>(othePiping);
            // First pick the end of the other piping that is nearer this start origin, then pick
            // this piping's end that is nearer that chosen end. Example: this 0..10 and other
            // 12..20 on X give |0-12|=12 < |0-20|=20, so the other's start is chosen; |0-12|=12 >
            // |10-12|=2, so the result is [this end, other start].
            if (HYRevitTools.DistanceTwoXYZ(startConnector.Origin, coPiping.StartConnector.Origin) < HYRevitTools.DistanceTwoXYZ(startConnector.Origin, coPiping.EndConnector.Origin))
            {
                if (HYRevitTools.DistanceTwoXYZ(startConnector.Origin, coPiping.StartConnector.Origin) < HYRevitTools.DistanceTwoXYZ(endConnector.Origin, coPiping.StartConnector.Origin))
                {
                    conn.Add(startConnector.Connector);
                    conn.Add(coPiping.StartConnector.Connector);
                }
                else
                {
                    conn.Add(endConnector.Connector);
                    conn.Add(coPiping.StartConnector.Connector);
                }
            }
            else
            {
                if (HYRevitTools.DistanceTwoXYZ(startConnector.Origin, coPiping.EndConnector.Origin) < HYRevitTools.DistanceTwoXYZ(endConnector.Origin, coPiping.EndConnector.Origin))
                {
                    conn.Add(startConnector.Connector);
                    conn.Add(coPiping.EndConnector.Connector);
                }
                else
                {
                    conn.Add(endConnector.Connector);
                    conn.Add(coPiping.EndConnector.Connector);
                }
            } 
            return conn;
        }
        /// <summary>
        /// 管道类型
        /// </summary>
        public int PipingPositionType
        {
            get { return pipingPositionType; }
        }

        /// <summary>
        /// 待拆分的全局点坐标
        /// </summary>
        public XYZ GlobalPoint
        {
            // Setting this changes later results of GetAppropriateConnector(XYZ), GetGlobalEdge
            // and getPipingReferenceLine.
            set { globalPoint = value; }
            get { return globalPoint; }
        }

        /// <summary>
        /// 管道的起点
        /// </summary>
        public HYConnector StartConnector
        {
            get { return startConnector; }
        }

        /// <summary>
        /// 管道的终点
        /// </summary>
        public HYConnector EndConnector
        {
            get { return endConnector; }
        }

        /// <summary>
        /// 强制拆分标准
        /// </summary>
        public bool IsSeparate
        {
            get { return isSeparate; }
        }

        /// <summary>
        /// 管道的截面类型
        /// </summary>
        public ConnectorProfileType Shape
        {
            get { return shape; }
        }

        /// <summary>
        /// 判断管道是否位于同一直线
        /// </summary>
        public bool IsPipingOnLine(T otherPiping)
        {
            bool isOnLine = false;
            // Both end origins of the other element must lie on this piping's infinite line,
            // either on the segment or on its extension, for the two to count as collinear.
            HYPiping<T> hyPiping = new HYPiping<T>(otherPiping);
            if (IsPointOnPipingLine(hyPiping.StartConnector.Origin) && IsPointOnPipingLine(hyPiping.EndConnector.Origin))
            {
                isOnLine = true;
            }
            return isOnLine;
        }

        /// <summary>
        /// 判断点是否位于一条直线
        /// </summary>
        public bool IsPointOnPipingLine(XYZ xyz)
        { 
            bool isOnLine = false;
            // Together the two tests cover the whole infinite line through the two end origins,
            // within 0.0001.
            if (IsPointOnPipingCurve(xyz) || IsPointOnPipingCurveExtension(xyz))
            {
                isOnLine = true;
            }
            return isOnLine;
        }

        /// <summary>
        /// 判断点是否在管道上
        /// </summary>
        public bool IsPointOnPipingCurve(XYZ xyz, double deviation)
        {           
            bool b = false;
            // This is the same triangle test written with XYZ.DistanceTo, plus a margin: points
            // closer than deviation to either end are rejected. Example: ends at 0 and 10 on X
            // with deviation 1 accept x=5 but reject x=0.5 and x=9.8.
            if (Math.Abs(xyz.DistanceTo(StartConnector.Origin) + xyz.DistanceTo(EndConnector.Origin) - StartConnector.Origin.DistanceTo(EndConnector.Origin)) < 0.0001
                && xyz.DistanceTo(StartConnector.Origin) > deviation && xyz.DistanceTo(EndConnector.Origin) > deviation)
            { 
                b = true;
            }
            return b;
        }

        /// <summary>
        /// 判断2管道是否会存在交点
        /// </summary>
        public bool IsIntersection(T otherPiping)
        {
            bool isIntersection = false;
            // Delegates to the one-argument overload, which works on infinite lines. Pipings that
            // only meet when extended therefore still count as intersecting, while parallel or
            // skew lines do not.
            if (IntersectionPoint(otherPiping) != null)
            {
                isIntersection = true;
            }            
            return isIntersection;
        }

        /// <summary>
        /// 管道的交点
        /// </summary>
        /// <param name="pipingOther"></param>
        public XYZ IntersectionPoint(T pipingOther, bool deviation)
        {
            XYZ xyz = null;
            // The bool argument is not read. This piping's two end origins are projected onto the
            // other's unbounded axis.
            HYPiping<T> coPiping = new HYPiping<T>(pipingOther);
            XYZ snodeProject = coPiping.GetProject(startConnector.Origin, true);
            XYZ enodeProject = coPiping.GetProject(endConnector.Origin, true);
            // Keeps the projection of whichever own end lies closer to the other line, so the
            // result is that line's foot point nearest this piping, not a computed crossing.
            xyz = snodeProject.DistanceTo(startConnector.Origin)
                < enodeProject.DistanceTo(endConnector.Origin)
                ? snodeProject : enodeProject;
            return xyz;
        }

        public XYZ IntersectionPoint(T pipingOther, int deviation)
        {          
            XYZ xyz = null;
            // This overload works in plan. Both pipings are flattened to Z=0 and the flattened
            // lines are intersected.
            HYPiping<T> coPiping = new HYPiping<T>(pipingOther);
            HYLine coPipingLine = coPiping.GetXYProject();
            HYLine orginPipingLine = GetXYProject();
            // GetXYProject returns null when a piping's ends share X and Y, as with a vertical
            // riser, so no plan intersection can be formed and null is returned.
            if (coPipingLine == null || orginPipingLine == null)
            {
                return xyz;
            }
            XYZ intersection = orginPipingLine.IntersectionPoint(coPipingLine.Line, true);
            // Only the two start origins' Z values are compared, against an integer deviation. A
            // deviation of 0 requires exactly equal Z.
            if (intersection != null && Math.Abs(startConnector.Origin.Z - coPiping.StartConnector.Origin.Z) <= deviation)
            {
                // The plan crossing is lifted back to this piping's start elevation.
                xyz = new XYZ(intersection.X, intersection.Y, startConnector.Origin.Z);
            }
            return xyz;
        }
        public XYZ IntersectionPoint(T pipingOther, double deviation)
        {
            XYZ xyz = null;
            HYPiping<T> coPiping = new HYPiping<T>(pipingOther);
            // GetDLineP is called twice with the argument pairs swapped, giving one point tied to
            // each piping's line.
            XYZ orginProject = HYRevitTools.GetDLineP(startConnector.Origin, endConnector.Origin, coPiping.StartConnector.Origin, coPiping.EndConnector.Origin);
            XYZ coProject = HYRevitTools.GetDLineP(coPiping.StartConnector.Origin, coPiping.EndConnector.Origin, startConnector.Origin, endConnector.Origin);
            // When the two points are more than deviation apart the lines are treated as not
            // meeting and null is returned. Otherwise the point computed for the other piping is
            // used.
            xyz = orginProject.DistanceTo(coProject) > deviation ? null : coProject;
            return xyz;
        }
        public XYZ IntersectionPoint(T pipingOther)
        {
            XYZ xyz = null;
            LocationCurve curve1 = piping.Location as LocationCurve;
            LocationCurve curve2 = pipingOther.Location as LocationCurve;
            // New lines are built from the location curves' end points and then made unbound, so
            // the intersection is sought on the infinite lines through both pipings, not only
            // within their lengths.
            Curve curve1Copy = curve1.Curve.GetHYEndPoint(0).HYGetBound(curve1.Curve.GetHYEndPoint(1));
            Curve curve2copy = curve2.Curve.GetHYEndPoint(0).HYGetBound(curve2.Curve.GetHYEndPoint(1));
            curve1Copy.MakeUnbound();
            curve2copy.MakeUnbound();
            IntersectionResultArray ira = new IntersectionResultArray();
            SetComparisonResult src = curve1Copy.Intersect(curve2copy, out ira);
            // Disjoint results, which include parallel and skew lines, and empty result arrays
            // give null. Otherwise the first reported point is used.
            if (src != SetComparisonResult.Disjoint && null != ira && !ira.IsEmpty)
            {
                xyz = ira[0].XYZPoint;
            }
            return xyz;
        }
        /// <summary>
        /// 2bool值判断curve1是否向正方向延伸curve2则反正方向延伸对交点的影响
        /// 两条曲线交点
        /// </summary>
        /// <param name="beOnPipe">管道上的交点</param>
        /// <param name="pipingOther"></param>
        /// <returns></returns>
        public XYZ IntersectionPoint(bool beOnPipe, T pipingOther)
        {
            XYZ xyz = null;
            LocationCurve curve1 = piping.Location as LocationCurve;
            LocationCurve curve2 = pipingOther.Location as LocationCurve;
            Curve curve1Copy = curve1.Curve.GetHYEndPoint(0).HYGetBound(curve1.Curve.GetHYEndPoint(1));
            Curve curve2copy = curve2.Curve.GetHYEndPoint(0).HYGetBound(curve2.Curve.GetHYEndPoint(1));
            // With beOnPipe false both lines are unbounded, as in the one-argument overload. With
            // beOnPipe true this piping keeps its bounds, so the point must lie within its own
            // length while the other line may still be extended.
            if(!beOnPipe)
            {
                curve1Copy.MakeUnbound();
                curve2copy.MakeUnbound();             
            }
            else
            {
                curve2copy.MakeUnbound();
            }
            IntersectionResultArray ira = new IntersectionResultArray();
            SetComparisonResult src = curve1Copy.Intersect(curve2copy, out ira);
            if (src != SetComparisonResult.Disjoint && null != ira && !ira.IsEmpty)
            {
                xyz = ira[0].XYZPoint;
            }
            return xyz;
        }
        /// <summary>
        /// 根据新的管道参数更改连接器信息
        /// </summary>
        private void ChangePiping(T newPiping)
        {
            // Swaps in the element and re-reads its connectors. Callers invoke it after Regenerate
            // so the cached origins match the new curve.
            piping = newPiping;
            InitCustomConnector(piping);
        }
        /// <summary>
        /// 根据就管道的连接情况去连接新的管道
        /// 注意：需确保newPiping的origin已与连接器的Origin一致
        /// </summary>
        private void ConnectorChange(T newPiping)
        {
            // For each connector of the replacement element that sits at an old end origin, the
            // neighbour attached to that old end is moved onto the new connector. The precondition
            // in the summary matters because matching is by position only.
            ConnectorSetIterator csi = newPiping.ConnectorManager.Connectors.ForwardIterator();
            Connector connector = null;
            while (csi.MoveNext())
            {
                Connector conn = csi.Current as Connector;
                if (conn != null)
                {
                    // IsAlmostEqualTo uses the library's default tolerance here. Coincident
                    // origins are how the new connector is paired with the old end.
                    if (conn.Origin.IsAlmostEqualTo(startConnector.Origin))
                    {
                        // An unconnected old start is skipped with continue, so the loop keeps
                        // looking at the remaining new connectors.
                        connector = GetConnectConnector(startConnector.Connector);
                        if (connector == null)
                        {
                            continue;
                        }
                        // The old link is removed before the neighbour is attached to the new
                        // connector.
                        startConnector.Connector.DisconnectFrom(connector);
                        conn.ConnectTo(connector);
                        // The break after the first successful transfer means at most one end is
                        // reconnected per call.
                        break;
                    }
                    else if (conn.Origin.IsAlmostEqualTo(endConnector.Origin))
                    {
                        connector = GetConnectConnector(endConnector.Connector);
                        if (connector != null)
                        {
                            endConnector.Connector.DisconnectFrom(connector);
                            conn.ConnectTo(connector);
                            break;
                        }
                    }
                }
            }
            // After the ends, any side taps on the old element are recreated on the replacement.
            SideConnectorChange(newPiping);
        }
        private void SideConnectorChange(T newPiping)
        {
            // Each old side tap whose origin lies on the new element's segment is rebuilt there as
            // a takeoff, using the same fitting type and parameter values.
            Document doc = newPiping.Document;
            HYPiping<T> hypiping = new HYPiping<T>(newPiping);
            foreach (Connector conn in sideConnector)
            {
                // A fresh wrapper of the new element supplies the on-segment test against its own
                // end origins.
                if (hypiping.IsPointOnPipingCurve(conn.Origin))
                {
                    try
                    {
                        // This resolves the element on the far side of the tap's fitting, which
                        // becomes the connector the new takeoff is created from.
                        Connector sideConnect = GetSideConnectConnector(conn);
                        if (sideConnect != null)
                        { 
                            // NewTakeoffFitting attaches a takeoff from sideConnect onto the new
                            // curve.
                            FamilyInstance fi = doc.Create.NewTakeoffFitting(sideConnect, newPiping);
                            // The new takeoff takes the family symbol of the fitting that was
                            // attached to the old tap, and then its writable parameter values.
                            fi.Symbol = (GetConnectConnector(conn).Owner as FamilyInstance).Symbol;
                            FamilyInstanceParameterConvert(GetConnectConnector(conn).Owner as FamilyInstance, fi, doc);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// Steps from a connector through the fitting attached to it. It first finds the fitting's
        /// connector mated to the input, then the fitting's first connector at a different origin,
        /// then whatever that connector is linked to.
        /// </summary>
        private Connector GetSideConnectConnector(Connector connector)
        {
            Connector sideConnect = null;
            // The input must be connected, because a null result here would make the Owner access
            // throw.
            Connector currconn = GetConnectConnector(connector);
            Element e = currconn.Owner;
            // Only family instances are walked. For any other owner the result is null.
            if (e is FamilyInstance)
            {
                FamilyInstance fi = e as FamilyInstance;
                ConnectorSetIterator csi = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {
                    Connector conn = csi.Current as Connector;
                    // The first connector of the fitting that is not at the mated origin is taken
                    // as the outlet. For a fitting with three or more connectors this depends on
                    // the iterator's order.
                    if (conn != null &&conn.Owner.UniqueId == currconn.Owner.UniqueId && !conn.Origin.IsAlmostEqualTo(currconn.Origin))
                    {
                        sideConnect = GetConnectConnector(conn);
                        break;
                    }
                }
            }
            return sideConnect;
        }
        /// <summary>
        /// Returns the first connector linked to the given one that belongs to a different element
        /// and is an End, Curve or Physical connector. Unconnected input, or links of other types
        /// only, give null.
        /// </summary>
        private Connector GetConnectConnector(Connector connector)
        {
            Connector conn = null;
            if (connector.IsConnected)
            {
                ConnectorSet connSet = connector.AllRefs;
                ConnectorSetIterator csi = connSet.ForwardIterator();
                while (csi.MoveNext())
                {
                    Connector tConn = csi.Current as Connector;
                    // Connectors owned by the same element are skipped, so the result is always
                    // the neighbour's side of the link.
                    if (tConn !=null && tConn.Owner.UniqueId != connector.Owner.UniqueId)
                    {
                        if (tConn.ConnectorType == ConnectorType.End || tConn.ConnectorType == ConnectorType.Curve
                            ||tConn.ConnectorType==ConnectorType.Physical)
                        {
                            conn = tConn;
                            break;
                        }
                    }
                }
            }
            return conn;
        }

        /// <summary>
        /// Copies writable parameter values from sourcePiping onto newPiping by definition inside a
        /// sub-transaction, so the caller's transaction must be open. Each parameter of newPiping
        /// is looked up on the source, so the source must carry every definition being copied.
        /// </summary>
        public void ParameterConvert(T sourcePiping, T newPiping, Document document)
        {
            SubTransaction subTransaction = new SubTransaction(document);
            subTransaction.Start();
            foreach (Parameter parameter in newPiping.Parameters)
            {
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        // The offset parameter is excluded from the bulk double copy, both under
                        // its Chinese name and "OffSet", and is set separately after the loop.
                        if (!parameter.IsReadOnly && parameter.Definition.Name != "偏移量" &&parameter.Definition.Name !="OffSet")
                        {
                            parameter.Set(sourcePiping.get_Parameter(parameter.Definition).AsDouble());
                        }
                        break;
                    case StorageType.ElementId:
                        if (!parameter.IsReadOnly)
                        {
                            parameter.Set(sourcePiping.get_Parameter(parameter.Definition).AsElementId());
                        }
                        break;
                    case StorageType.Integer:
                        if (!parameter.IsReadOnly)
                        {
                            parameter.Set(sourcePiping.get_Parameter(parameter.Definition).AsInteger());
                        }
                        break;
                    case StorageType.String:
                        // Only shared string parameters are copied. Built-in text values on the
                        // new element are left alone.
                        if (!parameter.IsReadOnly && parameter.IsShared)
                        {
                            parameter.Set(sourcePiping.get_Parameter(parameter.Definition).AsString());
                        }
                        break;
                }
            }
            // A fresh wrapper reads the new element's connectors. Only non-vertical elements get
            // the source offset, because IsZAxis is true when the run is parallel to Z.
            HYPiping<T> hypip = new HYPiping<T>(newPiping);
            if (!hypip.IsZAxis())
            {
                Parameter offSet = newPiping.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
                offSet.Set(sourcePiping.get_Parameter(offSet.Definition).AsDouble());
            }
            // A commit that ends in Error is rolled back, which discards all the values copied
            // above.
            if (subTransaction.Commit() == TransactionStatus.Error)
            {
                subTransaction.RollBack();
            }
        }
        /// <summary>
        /// Same bulk copy as ParameterConvert but for family instances: every writable double is
        /// copied, including offsets. The instance elevation parameter is then set explicitly from
        /// the source.
        /// </summary>
        public void FamilyInstanceParameterConvert(FamilyInstance sourcefi, FamilyInstance newfi, Document document)
        {
            SubTransaction subTransaction = new SubTransaction(document);
            subTransaction.Start();
            foreach (Parameter parameter in newfi.Parameters)
            {
                switch (parameter.StorageType)
                {
                    case StorageType.Double:
                        if (!parameter.IsReadOnly)
                        {
                            parameter.Set(sourcefi.get_Parameter(parameter.Definition).AsDouble());
                        }
                        break;
                    case StorageType.ElementId:
                        if (!parameter.IsReadOnly)
                        {
                            parameter.Set(sourcefi.get_Parameter(parameter.Definition).AsElementId());
                        }
                        break;
                    case StorageType.Integer:
                        if (!parameter.IsReadOnly)
                        {
                            parameter.Set(sourcefi.get_Parameter(parameter.Definition).AsInteger());
                        }
                        break;
                    case StorageType.String:
                        if (!parameter.IsReadOnly && parameter.IsShared)
                        {
                            parameter.Set(sourcefi.get_Parameter(parameter.Definition).AsString());
                        }
                        break;
                }
            }
            // Elevation is copied last, after the loop, by built-in id.
            Parameter offSet = newfi.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);//高度偏移量
            offSet.Set(sourcefi.get_Parameter(offSet.Definition).AsDouble());
            if (subTransaction.Commit() == TransactionStatus.Error)
            {
                subTransaction.RollBack();
            }
        }

        public T Piping
        {
            get { return piping; }
        }

        public Curve GetLocationCurve()
        {
            // The element's location must be a LocationCurve, because the cast result is used
            // without a null check.
            Curve curve = (piping.Location as LocationCurve).Curve;
            return curve;
        }

        public bool IsVertical(T otherPiping)
        {
            // Compares direction vectors: this piping from end to start, the other from start to
            // end. The sign flip does not affect a perpendicularity test.
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            XYZ orginVector = startConnector.Origin - endConnector.Origin;
            XYZ coVector = coPiping.EndConnector.Origin - coPiping.StartConnector.Origin;
            double radiansVal = orginVector.AngleTo(coVector);
            // AngleTo returns values in [0, π], so the check passes when the angle is within 0.009
            // rad (about half a degree) of π/2.
            if (Math.Abs(radiansVal - Math.PI / 2) < 0.009 || Math.Abs(radiansVal - 3 * Math.PI / 2) < 0.009)
            {
                return true;
            }
            return false;
        }        
        /// <summary>
        /// 比较2条管道是否平行
        /// </summary>
        public bool IsParallel(T otherPiping)
        {
            // Parallel means an angle within 0.0001 rad of 0 or π, so pipings running in opposite
            // directions also count.
            bool rslt = false;
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            XYZ orginVector = startConnector.Origin - endConnector.Origin;
            XYZ coVector = coPiping.EndConnector.Origin - coPiping.StartConnector.Origin;
            double radiansVal = orginVector.AngleTo(coVector);
            if ((Math.Abs(radiansVal - Math.PI) < 0.0001) || (radiansVal < 0.0001))
            {
                rslt = true;
            }
            return rslt;
        }
        /// <summary>
        /// 2piping水平投影线是否平行
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public bool IsXYParallel(T otherPiping)
        {
            bool rslt = false;
            // The other element is wrapped to read its end origins.
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            //对应2风管一个水平一个垂直的情况
            if ((HYRevitTools.isRiserPiping(piping) &&
                !HYRevitTools.isRiserPiping(otherPiping)) ||
                (!HYRevitTools.isRiserPiping(piping)
                && HYRevitTools.isRiserPiping(otherPiping)))
            {
                return false;
            }
            // Both directions are flattened to Z=0 before comparison, so two sloped runs above one
            // another in plan are judged by their plan directions only.
            XYZ orginXYVector = new XYZ(endConnector.Origin.X, endConnector.Origin.Y, 0) - new XYZ(startConnector.Origin.X, startConnector.Origin.Y, 0);
            XYZ coXYVector = new XYZ(coPiping.EndConnector.Origin.X, coPiping.EndConnector.Origin.Y, 0) - new XYZ(coPiping.StartConnector.Origin.X, coPiping.StartConnector.Origin.Y, 0);//z变量为0
            double radiansVal = orginXYVector.AngleTo(coXYVector);
            if ((Math.Abs(radiansVal - Math.PI) < 0.0001) || (radiansVal < 0.0001))
            {
                rslt = true;
            }
            return rslt;
        }

        public double GetDistance(T otherPiping)
        {
            //為-1表示无平行关系
            double disVal = -1;
            //平行时值大于0
            if (IsParallel(otherPiping))
            {
                HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
                Line coLine = coPiping.StartConnector.Origin.HYGetBound(coPiping.EndConnector.Origin);
                // The other's axis is made unbound so the distance is to its infinite line, not
                // clamped to its ends.
                coLine.MakeUnbound();
                disVal = coLine.Distance(startConnector.Origin);
            }
            return disVal;
        }

        public double GetDistanceSumEnd(XYZ point)
        {
            double disVal = -1;
            // The sum equals the piping's length for points on the segment and grows as the point
            // moves away. The -1 start value is always overwritten.
            disVal = startConnector.Origin.DistanceTo(point) + endConnector.Origin.DistanceTo(point);
            return disVal;
        }

        public double GetXYDistance(T otherPiping)
        {
            double distance = -1;
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            // Both pipings become HYLine objects on their 3D end origins, and the measurement is
            // delegated to HYLine.GetXYDistance.
            HYLine orginLine = new HYLine(startConnector.Origin, endConnector.Origin);
            HYLine coLine = new HYLine(coPiping.StartConnector.Origin, coPiping.EndConnector.Origin);
            distance = orginLine.GetXYDistance(coLine.Line);
            return distance;
        }
        public double GetXYTouYingDistance(T otherPiping)
        {
            double distance = -1;
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);           
            // Unlike GetXYDistance, the end origins are flattened to Z=0 before the HYLine objects
            // are built.
            HYLine orginLine = new HYLine(new XYZ(startConnector.Origin.X, startConnector.Origin.Y, 0), new XYZ(endConnector.Origin.X, endConnector.Origin.Y, 0));
            HYLine coLine = new HYLine(new XYZ(coPiping.StartConnector.Origin.X, coPiping.StartConnector.Origin.Y,0), new XYZ(coPiping.endConnector.Origin.X, coPiping.endConnector.Origin.Y, 0));
            distance = orginLine.GetXYDistance(coLine.Line);
            return distance;
        }
        public double GetDPPipeDistance(T otherPiping)
        {
            double distance = -1;
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            HYLine orginLine = new HYLine(startConnector.Origin, endConnector.Origin);
            HYLine coLine = new HYLine(coPiping.StartConnector.Origin, coPiping.EndConnector.Origin);
            // Delegates to HYLine.GetDPLineDistance on the two 3D axes.
            distance = orginLine.GetDPLineDistance(coLine.Line);
            return distance;
        }
        public XYZ GetXYVector(T otherPiping)
        {
            XYZ point = new XYZ(0,0,0);
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            HYLine orginLine = new HYLine(startConnector.Origin, endConnector.Origin);
            HYLine coLine = new HYLine(coPiping.StartConnector.Origin, coPiping.EndConnector.Origin);
            // Delegates to HYLine.GetXYVector on the two 3D axes. The zero vector set above is
            // always replaced by its result.
            point = orginLine.GetXYVector(coLine.Line);
            return point;
        }
        public XYZ GetVectorPoint(XYZ point)
        {
            XYZ vPoint = new XYZ();
            // The point is projected onto the unbounded axis, and the unit vector from the point
            // toward that foot is returned. Example: axis along X and point (5,2,0) give foot
            // (5,0,0) and result (0,-1,0).
            XYZ lPoint = GetLineProject(point);
            vPoint = (lPoint - point).Normalize();
            return vPoint;
        }

        /// <summary>
        /// 获取转换后等同于全局的线条
        /// </summary>
        /// <returns></returns>
        public Curve GetGlobalEdge()
        {
            Curve globalCurve = null;
            // ComputeReferences is switched on so the edges taken from the solids carry
            // references.
            Options options = new Options();
            options.ComputeReferences = true;
            HYElement hyelement = new HYElement(piping);
            List<GeometryObject> geos = hyelement.GetGeometry(options);
            // Among the solids' edges, the first edge passing within 0.0001 of globalPoint is
            // chosen. The break leaves only the inner loop, so a later solid with a matching edge
            // replaces it.
            foreach (GeometryObject go in geos)
            {
                if (go is Solid)
                {
                    Solid solid = go as Solid;
                    EdgeArray ea = solid.Edges;
                    foreach (Edge e in ea)
                    {
                        // globalPoint must be set before calling, since Distance is measured to
                        // it.
                        if (e.AsCurve().Distance(globalPoint) < 0.0001)
                        {
                            globalCurve = e.AsCurve();
                            break;
                        }
                    }
                }
            }
            return globalCurve;
        }
        /// <summary>
        /// Returns -1 for shapes other than Round and Rect. The cast to Duct means the wrapped
        /// element must be a duct.
        /// </summary>
        public double GetDuctWidthOrHeight(int widthOrHeight)
        {
            double val = -1;
            if (Shape == ConnectorSharp.Round)
            {
                val = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
            }
            if (Shape == ConnectorSharp.Rect)
            {
                // For rectangular ducts the size is read off the geometry: 0 selects the start
                // connector's BasisX, 1 its BasisY, and any other value keeps BasisX.
                IList<Edge> widthHeightList = (piping as Duct).GetDuctEdges();
                XYZ vector = startConnector.Connector.CoordinateSystem.BasisX;
                switch(widthOrHeight)
                {
                    case 0:
                        vector = startConnector.Connector.CoordinateSystem.BasisX;
                        break;
                    case 1:
                        vector = startConnector.Connector.CoordinateSystem.BasisY;
                        break;
                }
                foreach (Edge item in widthHeightList)
                {
                    Edge edge = item as Edge;
                    if (edge == null)
                    {
                        continue;
                    }
                    Curve curve = edge.AsCurve();
                    IList<XYZ> xyzList = curve.Tessellate();
                    // An edge's direction is its first tessellated point minus its second. The
                    // comparison is signed, so an edge matches only when that direction equals the
                    // basis vector, not its reverse.
                    XYZ point = xyzList[0].Subtract(xyzList[1]).Normalize();
                    if (point.IsAlmostEqualTo(vector, 0.0001))
                    {
                        // The matching edge's approximate length is returned as the width or
                        // height.
                        val = edge.ApproximateLength;
                        break;
                    }
                }
            }
            return val;
        }
        /// <summary>
        /// 2个管道之间的链接关系
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public BetweenConnector GetConnectElement(T otherPiping)
        {
            BetweenConnector connectElement = null;
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            // Pipings with different start profile shapes are never reported as connected.
            if (startConnector.Connector.Shape != coPiping.StartConnector.Connector.Shape)
            {
                return null;
            }
            // Each end is resolved to the element linked to it, or null when the end is free.
            Element orginS = GetConnectConnector(startConnector.Connector) == null ? null : GetConnectConnector(startConnector.Connector).Owner;
            Element orginE = GetConnectConnector(endConnector.Connector) == null ? null : GetConnectConnector(endConnector.Connector).Owner;
            Element coS = coPiping.GetConnectConnector(coPiping.StartConnector.Connector) == null ? null : coPiping.GetConnectConnector(coPiping.StartConnector.Connector).Owner;
            Element coE = coPiping.GetConnectConnector(coPiping.EndConnector.Connector) == null ? null : coPiping.GetConnectConnector(coPiping.EndConnector.Connector).Owner;
            // The four end pairings are tried in a fixed order (start–start, start–end, end–start,
            // end–end), and the first shared neighbour element wins. The result names that element
            // and the two piping connectors facing it, or null when none is shared.
            if (orginS != null && coS != null && orginS.Id == coS.Id)
            {
                connectElement = new BetweenConnector();
                connectElement.Element = orginS;
                connectElement.StartConnector = startConnector.Connector;
                connectElement.EndConnector = coPiping.StartConnector.Connector;
            }
            else if (orginS!=null &&coE!= null && orginS.Id == coE.Id)
            {
                connectElement = new BetweenConnector();
                connectElement.Element = orginS;
                connectElement.StartConnector = startConnector.Connector;
                connectElement.EndConnector = coPiping.EndConnector.Connector;
            }
            else if (orginE !=null &&coS!= null && orginE.Id == coS.Id)
            {
                connectElement = new BetweenConnector();
                connectElement.Element = orginE;
                connectElement.StartConnector = endConnector.Connector;
                connectElement.EndConnector = coPiping.StartConnector.Connector;
            }
            else if (orginE != null &&coE != null && orginE.Id == coE.Id)
            {
                connectElement = new BetweenConnector();
                connectElement.Element = orginE;
                connectElement.StartConnector = endConnector.Connector;
                connectElement.EndConnector = coPiping.EndConnector.Connector;
            }
            return connectElement;
        }

        /// <summary>
        /// 根据全局点获取管道轴线上交点
        /// </summary>
        /// <param name="gPoint"></param>
        /// <returns></returns>
        public XYZ GetGlobalOnCenterLinePoint(XYZ gPoint)
        {
            XYZ xyz = null;
            // A null point gives null. Otherwise the point is projected onto the location curve,
            // giving the nearest point within the curve's bounds.
            if (gPoint != null)
            {
                Curve curve = GetLocationCurve();
                IntersectionResult ir = new IntersectionResult();
                ir = curve.Project(gPoint);
                xyz = ir.XYZPoint;
            }
            return xyz;
        }
        public bool IsRect()
        {
            bool rslt = false;
            // Treated as rectangular when both height and width parameters exist. Round sections,
            // which lack one of them, give false.
            Parameter height = piping.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            Parameter width = piping.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            if (width != null && height != null)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool Rotate90()
        {
            bool rslt = false;
            Document doc = piping.Document;
            // Swaps the height and width values, which turns a rectangular section a quarter turn,
            // then regenerates so connector geometry reflects the new size. It needs an open
            // transaction.
            Parameter height = piping.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            Parameter width = piping.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
            if (width != null && width != null)
            {
                double hVal = height.AsDouble();
                double wVal = width.AsDouble();
                height.Set(wVal);
                width.Set(hVal);
                doc.Regenerate();
                rslt = true;
            }
            return rslt;
        }
        public Line GetPipingAxis()
        {
            // The axis is built from the cached connector origins, not from the location curve.
            return startConnector.Origin.HYGetBound(endConnector.Origin) as Line;
        }
        public bool IsXAxis()
        {
            bool rslt = false;
            // IsAlmostEqualTo uses the default tolerance, and both +X and -X are accepted, so the
            // direction the piping was drawn in does not matter.
            if ((startConnector.Origin - endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(1.0, 0, 0)) ||
                (startConnector.Origin - endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(-1.0, 0, 0)))
            {
                rslt = true;
            }
            return rslt;
        }
        public bool IsYAxis()
        {
            bool rslt = false;
            // Same test as IsXAxis against ±Y.
            if ((startConnector.Origin - endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(0, 1.0, 0)) ||
                (startConnector.Origin - endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(0, -1.0, 0)))
            {
                rslt = true;
            }
            return rslt;
        }
        public bool IsZAxis()
        {
            bool rslt = false;
            // Same test against ±Z. ParameterConvert uses it to skip the offset on vertical runs.
            if ((startConnector.Origin - endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(0, 0, 1.0)) ||
                (startConnector.Origin - endConnector.Origin).Normalize().IsAlmostEqualTo(new XYZ(0, 0, -1.0)))
            {
                rslt = true;
            }
            return rslt;
        }
        public ElementId GetSystemElementId()
        {
            Parameter parameter = null;
            // Ducts and pipes store their system type under different built-in parameters. Any
            // other MEPCurve subclass, or a missing parameter, gives null.
            if (piping is Duct)
            {
                parameter = piping.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);
            }
            else if (piping is Pipe)
            {
                parameter = piping.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM);
            }
            if (parameter != null)
            {
                return parameter.AsElementId();
            }
            return null;
        }
        public HYLine GetXYProject()
        {
            // The end origins are flattened to Z=0. A vertical run collapses to one point and gets
            // no line, so a null result marks a riser for callers such as CheckPipingsPosition and
            // IntersectionPoint(T, int).
            XYZ startXYZ = new XYZ(startConnector.Origin.X, startConnector.Origin.Y, 0);
            XYZ endXYZ = new XYZ(endConnector.Origin.X, endConnector.Origin.Y, 0);
            HYLine line = null;
            if (!startXYZ.IsAlmostEqualTo(endXYZ))
            {
                line = new HYLine(startXYZ, endXYZ);
            }
            return line;
        }
        public List<XYZ> GetSlopPipeEndPoint()
        {
            List<XYZ> xyzList = new List<XYZ>();
            // The lower end comes first. When both Z values are equal the end origin is placed
            // first.
            if (StartConnector.Origin.Z < EndConnector.Origin.Z)
            {
                xyzList.Insert(0, StartConnector.Origin);
                xyzList.Insert(1, EndConnector.Origin);
            }
            else
            {
                xyzList.Insert(0, EndConnector.Origin);
                xyzList.Insert(1, StartConnector.Origin);
            }
            return xyzList;
        }
        public int CheckPipingsPosition(T otherPiping)
        { 
            // Classifies two pipings into numeric codes: 10 collinear; 11 or 21 for parallel
            // cases; 12, 13 or 14 when the infinite lines meet; 22, 23 or 24 when they do not but
            // each has a perpendicular foot on the other; 0 when none of these applies.
            int rslt = 0;          
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            // The unbounded intersection is computed up front. It is used only when the pipings
            // are neither collinear nor parallel.
            XYZ sxyz = IntersectionPoint(coPiping.Piping);
            double val = 0;
            // val is the end clearance for the on-segment tests: the diameter when a diameter
            // parameter exists, otherwise the mean of width and height. Example: a 400 by 200
            // rectangular duct gives 300 in the same units.
            if (piping is Duct && piping.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
            {
                val = piping.Diameter;
            }
            else if (piping is Pipe && piping.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) != null)
            {
                val = piping.Diameter;
            }
            else
            {
                val = (piping.Width + piping.Height) / 2;
            }
            // The collinear test runs before the parallel one because collinear pipings are also
            // parallel.
            if (IsPipingOnLine(coPiping.Piping))
            {
                rslt = 10;
            }
            else if (IsParallel(coPiping.Piping))
            {
                // Parallel pipings that are both horizontal at the same Z give 11.
                if (Math.Abs(startConnector.Origin.Z - endConnector.Origin.Z) < 0.0001 && Math.Abs(coPiping.StartConnector.Origin.Z - coPiping.EndConnector.Origin.Z) < 0.0001 && Math.Abs(startConnector.Origin.Z - coPiping.StartConnector.Origin.Z) < 0.0001)
                {
                    rslt = 11;
                }
                else if ((GetXYProject() == null) || (coPiping.GetXYProject() == null))
                {
                    if (GetRiserPosition(coPiping) == 0)
                    {
                        rslt = 21;
                    }
                    else
                    {
                        rslt = 21;
                    }
                }
                else if (GetXYProject().IsLineOnLine(coPiping.GetXYProject().Line))
                {
                    rslt = 11;
                }
                else
                {
                    rslt = 21;
                }
            }
            else if (sxyz != null)
            {
                if (IsPointOnPipingCurve(sxyz, val) && coPiping.IsPointOnPipingCurve(sxyz, val))
                {
                    rslt = 14;
                }
                else if (IsPointOnPipingCurve(sxyz, val) || coPiping.IsPointOnPipingCurve(sxyz, val))
                {
                    rslt = 13;
                }
                else
                {
                    rslt = 12;
                }
            }
            else
            {
                // For non-crossing lines, each piping supplies the foot of the other on its own
                // axis. Both feet must exist, or the result stays 0.
                XYZ firstPlaneInter = GetDefferentPlaneInstersection(coPiping.Piping);
                XYZ secondPlanInter = coPiping.GetDefferentPlaneInstersection(piping);
                if (firstPlaneInter != null && secondPlanInter !=null)
                {
                    // The same counting as for crossing lines: 24 when each foot lies within its
                    // own piping clear of the ends, 23 for one, 22 for neither.
                    if (IsPointOnPipingCurve(firstPlaneInter, val) && coPiping.IsPointOnPipingCurve(secondPlanInter, val))
                    {
                        rslt = 24;
                    }
                    else if (IsPointOnPipingCurve(firstPlaneInter, val) || coPiping.IsPointOnPipingCurve(secondPlanInter, val))
                    {
                        rslt = 23;
                    }
                    else
                    {
                        rslt = 22;
                    }
                }                                   
            }
            return rslt;
        }
        private int GetRiserPosition(HYPiping<T> hypiping)
        {
            // Orders each piping's end Z values into a low/high pair, then reports 0 when the two
            // vertical ranges are disjoint and 1 when they overlap. Example: this 0..3 and the
            // other 4..6 give 0; the other 2..5 gives 1; ranges that only touch, such as 0..3 and
            // 3..5, give 1.
            int rslt = 0;
            double z1 = 0;
            double z2 = 0;
            double z3 = 0;
            double z4 = 0;
            if (startConnector.Origin.Z > endConnector.Origin.Z)
            {
                z1 = endConnector.Origin.Z;
                z2 = startConnector.Origin.Z;
            }
            else
            {
                z2 = endConnector.Origin.Z;
                z1 = startConnector.Origin.Z;
            }
            if (hypiping.StartConnector.Origin.Z > hypiping.EndConnector.Origin.Z)
            {
                z3 = hypiping.EndConnector.Origin.Z;
                z4 = hypiping.StartConnector.Origin.Z;
            }
            else
            {
                z4 = hypiping.EndConnector.Origin.Z;
                z3 = hypiping.StartConnector.Origin.Z;
            }
            if (z1 > z4)
            {
                rslt = 0;
            }
            else if (z2 < z3)
            {
                rslt = 0;
            }
            else
            {
                rslt = 1;
            }
            return rslt;
        }
        /// <summary>
        /// 返回不同平面的管路延长线交点(对不同平面的管线交叉适用)
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public XYZ GetDefferentPlaneInstersection(T otherPiping)
        {
            XYZ xyz = null;
            HYPiping<T> hypiping = new HYPiping<T>(otherPiping);
            // Both ends of the other piping are projected onto this piping's unbounded axis. The
            // feet coincide only when the other's direction has no component along this axis, that
            // is when they are perpendicular.
            XYZ spoint = GetProject(hypiping.StartConnector.Origin, true);
            XYZ epoint = GetProject(hypiping.EndConnector.Origin, true);
            // Example: this axis along X through the origin and the other from (5,-2,3) to (5,4,3)
            // both project to (5,0,0), which is returned. Parallel pipings are excluded even when
            // their feet coincide.
            if (spoint.IsAlmostEqualTo(epoint) && !this.IsParallel(otherPiping))
            {
                xyz = spoint;
            }
            return xyz;
        }
        public bool IsSamePlan(T otherPiping)
        {
            bool flag = false;
            Curve otherCurve = ((otherPiping.Location) as LocationCurve).Curve;
            // True only when this piping is horizontal, the other's first curve end point is at
            // the same Z, and the other is horizontal too, all within 0.0001.
            if (Math.Abs(startConnector.Origin.Z - endConnector.Origin.Z) < 0.0001 
                && Math.Abs(startConnector.Origin.Z - otherCurve.GetHYEndPoint(0).Z) < 0.0001 
                && Math.Abs(otherCurve.GetHYEndPoint(0).Z-otherCurve.GetHYEndPoint(1).Z) < 0.0001)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 返回处于同一个平面单个投影交叉的交点
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public IList<XYZ> GetAppAndEndPoint(T otherPiping)
        {            
            // Searches the free ends of both pipings for one whose offset point, built from
            // GetXYVector and GetXYDistance and set at the target's Z, coincides with its
            // projection onto the other piping. It returns that end and its projection as a pair,
            // or an empty list. hasProPoint stops the search after the first match.
            IList<XYZ> pList = new List<XYZ>();
            bool hasProPoint = false;//判断断点是否投影点
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            // The larger diameter decides the search order: the thinner piping's free ends are
            // tried first. GetDiameter gives 0 when no diameter parameter exists, and ties fall to
            // the second branch.
            if (GetDiameter() > coPiping.GetDiameter())
            {
                #region co末端
                //co末端为原管道投影点
                if (!coPiping.StartConnector.Connector.IsConnected)
                {
                    XYZ coprojectLinePointFill = coPiping.StartConnector.Origin - coPiping.GetXYVector(piping) * coPiping.GetXYDistance(piping);
                    XYZ coprojectLinePointFillZ = new XYZ(coprojectLinePointFill.X, coprojectLinePointFill.Y, startConnector.Origin.Z);
                    XYZ coendPointProject = GetProject(coPiping.startConnector.Origin);
                    // The projection may be null, so it is checked before the comparison.
                    if (coendPointProject != null && coprojectLinePointFillZ.IsAlmostEqualTo(coendPointProject))
                    {
                        pList.Add(coPiping.StartConnector.Origin);
                        pList.Add(coendPointProject);
                        hasProPoint = true;
                    }
                }
                if (!coPiping.EndConnector.Connector.IsConnected && !hasProPoint)
                {
                    XYZ projectLinePointFill = coPiping.EndConnector.Origin - coPiping.GetXYVector(piping) * coPiping.GetXYDistance(piping);
                    XYZ projectLinePointFillZ = new XYZ(projectLinePointFill.X, projectLinePointFill.Y, endConnector.Origin.Z);
                    XYZ endPointProject = GetProject(coPiping.EndConnector.Origin);
                    if (endPointProject != null && projectLinePointFillZ.IsAlmostEqualTo(endPointProject))
                    {
                        pList.Add(coPiping.EndConnector.Origin);
                        pList.Add(endPointProject);
                        hasProPoint = true;
                    }
                }
                //原管道末端为co管道投影点
                if (!startConnector.Connector.IsConnected && !hasProPoint)
                {
                    XYZ projectLinePointFill = startConnector.Origin - (GetXYVector(coPiping.Piping) * GetXYDistance(coPiping.Piping));
                    XYZ projectLinePointFillZ = new XYZ(projectLinePointFill.X, projectLinePointFill.Y, coPiping.StartConnector.Origin.Z);
                    XYZ endPointProject = coPiping.GetProject(StartConnector.Origin);
                    if (endPointProject != null && projectLinePointFillZ.IsAlmostEqualTo(endPointProject))
                    {
                        pList.Add(startConnector.Origin);
                        pList.Add(endPointProject);
                        hasProPoint = true;
                    }
                }
                if (!endConnector.Connector.IsConnected && !hasProPoint)
                {
                    XYZ projectLinePointFill = endConnector.Origin - GetXYVector(coPiping.Piping) * GetXYDistance(coPiping.Piping);
                    XYZ projectLinePointFillZ = new XYZ(projectLinePointFill.X, projectLinePointFill.Y, coPiping.EndConnector.Origin.Z);
                    XYZ endPointProject = coPiping.GetProject(endConnector.Origin);
                    if (endPointProject != null && projectLinePointFillZ.IsAlmostEqualTo(endPointProject))
                    {
                        pList.Add(endConnector.Origin);
                        pList.Add(endPointProject);
                        hasProPoint = true;
                    }
                }
                #endregion
            }
            else
            {
                #region 原末端
                // Mirror of the first branch: this piping's free ends are tried first, then the
                // other's.
                if (!startConnector.Connector.IsConnected)
                {
                    XYZ startPointProjectFill = startConnector.Origin - (GetXYVector(coPiping.Piping) * GetXYDistance(coPiping.Piping));
                    XYZ startPointProjectFillZ = new XYZ(startPointProjectFill.X, startPointProjectFill.Y, coPiping.startConnector.Origin.Z);
                    XYZ endPointProject = coPiping.GetProject(startConnector.Origin);
                    if (endPointProject != null && startPointProjectFillZ.IsAlmostEqualTo(endPointProject))
                    {
                        pList.Add(startConnector.Origin);
                        pList.Add(endPointProject);
                        hasProPoint = true;
                    }
                }
                if (!endConnector.Connector.IsConnected && !hasProPoint)
                {
                    XYZ endPointProjectFill = endConnector.Origin - (GetXYVector(coPiping.Piping) * GetXYDistance(coPiping.Piping));
                    XYZ endPointProjectFillZ = new XYZ(endPointProjectFill.X, endPointProjectFill.Y, coPiping.EndConnector.Origin.Z);
                    XYZ endPointProject = coPiping.GetProject(endConnector.Origin);
                    if (endPointProject != null && endPointProjectFillZ.IsAlmostEqualTo(endPointProject))
                    {
                        pList.Add(endConnector.Origin);
                        pList.Add(endPointProject);
                        hasProPoint = true;
                    }
                }
                //co末端为原管道投影点 
                if (!coPiping.StartConnector.Connector.IsConnected && !hasProPoint)
                {
                    XYZ coprojectLinePointFill = coPiping.StartConnector.Origin - coPiping.GetXYVector(piping) * coPiping.GetXYDistance(piping);
                    XYZ coprojectLinePointFillZ = new XYZ(coprojectLinePointFill.X, coprojectLinePointFill.Y, startConnector.Origin.Z);
                    XYZ coendPointProject = GetProject(coPiping.startConnector.Origin);
                    if (coendPointProject != null && coprojectLinePointFillZ.IsAlmostEqualTo(coendPointProject))
                    {
                        pList.Add(coPiping.StartConnector.Origin);
                        pList.Add(coendPointProject);
                        hasProPoint = true;
                    }
                }
                if (!coPiping.EndConnector.Connector.IsConnected && !hasProPoint)
                {
                    XYZ projectLinePointFill = coPiping.EndConnector.Origin - coPiping.GetXYVector(piping) * coPiping.GetXYDistance(piping);
                    XYZ projectLinePointFillZ = new XYZ(projectLinePointFill.X, projectLinePointFill.Y, endConnector.Origin.Z);
                    XYZ endPointProject = GetProject(coPiping.EndConnector.Origin);
                    if (endPointProject != null && projectLinePointFillZ.IsAlmostEqualTo(endPointProject))
                    {
                        pList.Add(coPiping.EndConnector.Origin);
                        pList.Add(endPointProject);
                        hasProPoint = true;
                    }
                }
                #endregion
            }
            return pList;
        }
        public XYZ GetProject(XYZ point)
        {
            // Projects onto the bounded segment between the two cached end origins.
            HYLine line = new HYLine(startConnector.Origin, endConnector.Origin);
            return line.GetProject(point);
        }
        public XYZ GetProject(FamilyInstance fi)
        {
            // A family instance is reduced to its location point first.
            XYZ point = HYRevitTools.GetLoctaionPoint(fi);
            return GetProject(point);
        }

        /// <summary>
        /// 获取线/面的垂直投影点
        /// </summary>
        public XYZ GetProject(XYZ point, bool unBound)
        {
            // Projects onto the infinite line through the two end origins.
            HYLine l = new HYLine(startConnector.Origin, endConnector.Origin);
            l.MakeUnBound();
            return l.GetProject(point);
        }
        public XYZ GetProject(FamilyInstance fi, bool unBound)
        {
            // Reduces the instance to its location point, then uses the unbounded projection.
            XYZ point = HYRevitTools.GetLoctaionPoint(fi);
            return GetProject(point, true);
        }
        public XYZ GetLineProject(XYZ point)
        {
            // Same as GetProject(point, true): an unbounded projection onto the axis through the
            // end origins.
            HYLine l = new HYLine(startConnector.Origin, endConnector.Origin);
            l.MakeUnBound();
            return l.GetProject(point);
        }
        public double GetOuterDiameter()
        {
            Parameter para = null;
            double doubleVal = 0;
            // Only pipes read an outer diameter. Ducts, or a missing parameter, give 0.
            if (piping is Pipe)
            {
                para = piping.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER);
            }
            if (para != null)
            {
                doubleVal = para.AsDouble();
            }
            return doubleVal;
        }
        public double GetDiameter()
        {
            Parameter para = null;
            double doubleVal = 0;
            // Ducts and pipes use different diameter parameters. Any other subclass, or a missing
            // parameter such as on a rectangular duct, gives 0.
            if (piping is Duct)
            {
                para = piping.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
            }
            else if (piping is Pipe)
            {
                para = piping.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            }
            if (para != null)
            {
                doubleVal = para.AsDouble();
            }
            return doubleVal;
        }

        public bool SetDiameter(double diameter)
        {
            Parameter para = null;
            bool rslt = false;
            if (piping is Duct)
            {
                para = piping.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
            }
            else if (piping is Pipe)
            {
                para = piping.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            }
            // The argument is divided by 304.8, the number of millimetres in a foot, before being
            // stored, so 304.8 becomes 1.0 in Revit's internal feet. False means no diameter
            // parameter exists or Set refused the value.
            if (para != null && para.Set(diameter / 304.8))
            {
                rslt = true;
            }
            return rslt;
        }

        public bool SetLevel(ElementId elementId)
        {
            Parameter para = null;
            bool rslt = false;
            if (piping is Duct)
            {
                // Both branches set the same start-level parameter to the given level id. Other
                // element types, or a failed Set, return false.
                para = piping.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);
            }
            else if (piping is Pipe)
            {
                para = piping.get_Parameter(BuiltInParameter.RBS_START_LEVEL_PARAM);
            }
            if (para != null && para.Set(elementId))
            {
                rslt = true;
            }
            return rslt;
        }

        public HYPipingSystemType GetConnectorPipingSystemType()
        {
            HYPipingSystemType systemType;
            systemType = new HYPipingSystemType();
            // Only the field matching the element type is filled, read from the start connector.
            // The other field keeps its default.
            if (piping is Duct)
            {
                systemType.ductSystemType = startConnector.Connector.DuctSystemType;
            }
            else if (piping is Pipe)
            {
                systemType.pipeSystemType = startConnector.Connector.PipeSystemType;
            }
            return systemType;
        }
        /// <summary>
        /// 将其他管道合并到此管道
        /// </summary>
        /// <param name="otherPiping"></param>
        /// <returns></returns>
        public bool Combine(T otherPiping)
        {
            // Merges otherPiping into this one. This piping is stretched between the outermost
            // ends of the pair, the neighbours that were on those ends are reattached, and the
            // other element is deleted. Example: this 0..10 and the other 12..20 on X give a
            // single piping 0..20.
            SubTransaction st = null;
            try
            {
                Document doc = piping.Document;
                IList<Connector> conn = new List<Connector>();
                // The facing pair must both be free. If either is already connected, the merge is
                // refused with an exception before any sub-transaction starts.
                conn = GetAppropriateConnector(otherPiping);
                if (conn.Count > 1)
                {
                    if (conn[0].IsConnected || conn[1].IsConnected)
                    {
                        throw (new Exception("接头已经连接"));
                    }
                }
                st = new SubTransaction(doc);
                st.Start();
                bool rslt = false;
                XYZ newSPoint = null;
                XYZ newEPoint = null;
                // The outermost pair of ends becomes the new extent. Their neighbours are recorded
                // and disconnected first so the connectors can move freely.
                List<Connector> distanceCo = GetDistanceConnector(otherPiping);
                List<Connector> havePipe = new List<Connector>();
                foreach (Connector item in distanceCo)
                {
                    if (item != null && item.IsConnected)
                    {
                        Connector connector = GetConnectConnector(item);
                        havePipe.Add(connector);
                        item.DisconnectFrom(connector);
                    }
                }
                if (distanceCo != null && distanceCo.Count > 1)
                {
                    newSPoint = distanceCo[0].Origin;
                    newEPoint = distanceCo[1].Origin;
                }
                // Only when both outer points exist is the location curve replaced. Otherwise the
                // sub-transaction commits with nothing changed and false is returned.
                if (newSPoint != null && newEPoint != null)
                {
                    Line newLine = newSPoint.HYGetBound(newEPoint) as Line;
                    LocationCurve lc = piping.Location as LocationCurve;
                    lc.Curve = newLine;
                    // Regenerate must run before ChangePiping so the re-read connector origins
                    // match the new line.
                    doc.Regenerate();
                    ChangePiping(piping);
                    // Each recorded neighbour is reattached to whichever new end now sits at its
                    // origin. Neighbours that match neither end stay disconnected.
                    foreach (Connector item in havePipe)
                    {
                        if (item != null)
                        {
                            if (item.Origin.IsAlmostEqualTo(startConnector.Origin))
                            {
                                startConnector.Connector.ConnectTo(item);
                            }
                            else if (item.Origin.IsAlmostEqualTo(endConnector.Origin))
                            {
                                endConnector.Connector.ConnectTo(item);
                            }
                        }
                    }
                    rslt = true;
                    // The absorbed element is deleted only after the neighbours are reattached to
                    // this piping.
                    doc.DeleteElement(otherPiping);
                    doc.Regenerate();
                }
                st.Commit();
                return rslt;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Any path that did not commit, including a thrown exception, rolls the
                // sub-transaction back. The exception is then rethrown to the caller.
                if (st != null)
                {
                    if (st.GetStatus() != TransactionStatus.Committed)
                    {
                        st.RollBack();
                    }
                }
            }
        }
        public List<Connector> GetDistanceConnector(T otherPiping)
        {
            HYPiping<T> coPiping = new HYPiping<T>(otherPiping);
            List<Connector> connect = new List<Connector>();
            Connector distanceSp = null;
            Connector distanceEp = null;
            // Mirror of GetAppropriateConnector(T) with the comparisons reversed, so the farther
            // ends are chosen: [this piping's connector, other's connector]. Example: this 0..10
            // and the other 12..20 on X give [this start, other end], the endpoints of the merged
            // run in Combine.
            if (startConnector.Origin.DistanceTo(coPiping.StartConnector.Origin) > startConnector.Origin.DistanceTo(coPiping.EndConnector.Origin))
            {
                if (startConnector.Origin.DistanceTo(coPiping.StartConnector.Origin) > endConnector.Origin.DistanceTo(coPiping.StartConnector.Origin))
                {
                    distanceSp = startConnector.Connector;
                    distanceEp = coPiping.StartConnector.Connector;
                }
                else
                {
                    distanceSp = endConnector.Connector;
                    distanceEp = coPiping.StartConnector.Connector;
                }
            }
            else
            {
                if (startConnector.Origin.DistanceTo(coPiping.EndConnector.Origin) > endConnector.Origin.DistanceTo(coPiping.EndConnector.Origin))
                {
                    distanceSp = startConnector.Connector;
                    distanceEp = coPiping.EndConnector.Connector;
                }
                else
                {
                    distanceSp = endConnector.Connector;
                    distanceEp = coPiping.EndConnector.Connector;
                }
            }
            if (distanceSp != null && distanceEp != null)
            {
                connect.Add(distanceSp);
                connect.Add(distanceEp);
            }
            return connect;
        }
        public Connector GetDistanceConnector(XYZ xyz)
        {
            Connector connenctor = null;
            // Returns the end farther from the point. On a tie the end connector is returned.
            connenctor = startConnector.Origin.DistanceTo(xyz) > endConnector.Origin.DistanceTo(xyz)
                ? startConnector.Connector
                : endConnector.Connector;
            return connenctor;
        }
        public bool ChangeFirstTee(FamilySymbol fs)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Ducts delegate to the duct type's DuctSetFittingTee. Pipes store the symbol id in
            // the pipe type's tee parameter. Other types return false.
            if (piping is Duct)
            {
                return (piping as Duct).DuctType.DuctSetFittingTee(fs);
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_TEE_STYLE_PARAM);
            }
            if (connectInformation != null && connectInformation.Set(fs.Id))
            {
                rslt = true;
            }
            return rslt;
        }
        /// <summary>
        /// The name of the fitting that a pipe type's fitting parameter points to; null when none is assigned.
        /// </summary>
        private string GetFittingName(Parameter connectInformation)
        {
            // GetElement returns null for an invalid id, so an unassigned fitting gives a null
            // name.
            Element fitting = piping.Document.GetElement(connectInformation.AsElementId());
            return fitting == null ? null : fitting.Name;
        }
        public bool CheckFirstTee(string fsName)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // For ducts only a true answer from CheckDuctSetFittingTee returns early. A false
            // answer falls through to the end with no parameter and returns false. Pipes compare
            // the assigned tee's name.
            if (piping is Duct)
            {
                if ((piping as Duct).CheckDuctSetFittingTee(fsName))
                {
                    return true;
                }
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_TEE_STYLE_PARAM);
            }
            if (connectInformation != null && GetFittingName(connectInformation) == fsName)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool CheckFirstTeeIsNull()
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // For ducts the result is true when CheckDuctSetFittingTee reports false for an empty
            // name. For pipes it is true when the tee parameter holds a valid element id.
            if (piping is Duct)
            {
                if (!(piping as Duct).CheckDuctSetFittingTee(""))
                {
                    return true;
                }
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_TEE_STYLE_PARAM);
            }
            if (connectInformation != null && connectInformation.AsElementId() != ElementId.InvalidElementId)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool ChangeFirstElbow(FamilySymbol fs)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Same routing as ChangeFirstTee, using the elbow setter for ducts and the elbow
            // parameter for pipes.
            if (piping is Duct)
            {
                return (piping as Duct).DuctType.DuctSetFittingElbow(fs);
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_ELBOW_STYLE_PARAM);
            }
            if (connectInformation != null && connectInformation.Set(fs.Id))
            {
                rslt = true;
            }
            return rslt;
        }
        public bool CheckFirstElbow(string fsName)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            if (piping is Duct)
            {
                // Ducts return the extension's answer directly. Pipes compare against the name
                // of the fitting that the type's parameter holds.
                return (piping as Duct).CheckDuctSetFittingElbow(fsName);  
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_ELBOW_STYLE_PARAM);
            }
            if (connectInformation != null && GetFittingName(connectInformation) == fsName)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool CheckFirstElbowIsNull()
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Same rule as CheckFirstTeeIsNull, applied to elbows.
            if (piping is Duct)
            {
                if (!(piping as Duct).CheckDuctSetFittingElbow(""))
                {
                    return true;
                }
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_ELBOW_STYLE_PARAM);
            }

            if (connectInformation != null && connectInformation.AsElementId() != ElementId.InvalidElementId)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool ChangeFirstCross(FamilySymbol fs)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Same routing as ChangeFirstTee, using the cross setter and the cross parameter.
            if (piping is Duct)
            {
                return (piping as Duct).DuctType.DuctSetFittingCross(fs);   
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_CROSS_STYLE_PARAM);
            }
            if (connectInformation != null && connectInformation.Set(fs.Id))
            {
                rslt = true;
            }
            return rslt;
        }
        public bool CheckFirstCross(string fsName)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Ducts return the extension's answer directly. Pipes compare the assigned cross
            // fitting's name.
            if (piping is Duct)
            {
                return (piping as Duct).CheckDuctSetFittingCross(fsName);
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_CROSS_STYLE_PARAM);
            }
            if (connectInformation != null && GetFittingName(connectInformation) == fsName)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool CheckFirstCrossIsNull()
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Same rule as CheckFirstTeeIsNull, applied to crosses.
            if (piping is Duct)
            {
                if (!(piping as Duct).CheckDuctSetFittingCross(""))
                {
                    return true;
                }
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_CROSS_STYLE_PARAM);
            }
            if (connectInformation != null && connectInformation.AsElementId() != ElementId.InvalidElementId)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool ChangeFirstTransition(FamilySymbol fs)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Same routing as ChangeFirstTee, using the transition setter and the transition
            // parameter.
            if (piping is Duct)
            {
                return (piping as Duct).DuctType.DuctSetFittingTrans(fs);
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_TRANSITION_STYLE_PARAM);
            }
            if (connectInformation != null && connectInformation.Set(fs.Id))
            {
                rslt = true;
            }
            return rslt;
        }
        public bool CheckFirstTransition(string fsName)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Ducts return the extension's answer directly. Pipes compare the assigned
            // transition's name.
            if (piping is Duct)
            {
                return (piping as Duct).CheckDuctSetFittingTrans(fsName);
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_TRANSITION_STYLE_PARAM);
            }
            if (connectInformation != null && GetFittingName(connectInformation) == fsName)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool CheckFirstTransitionIsNull()
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Same rule as CheckFirstTeeIsNull, applied to transitions.
            if (piping is Duct)
            {
                if (!(piping as Duct).CheckDuctSetFittingTrans(""))
                {
                    return true;
                }
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_TRANSITION_STYLE_PARAM);
            }
            if (connectInformation != null && connectInformation.AsElementId() != ElementId.InvalidElementId)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool ChangeFirstTakeOff(FamilySymbol fs)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Same routing as ChangeFirstTee, using the takeoff setter and the takeoff parameter.
            if (piping is Duct)
            {
                return (piping as Duct).DuctType.DuctSetFittingTakeOff(fs);
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_TAKEOFF_STYLE_PARAM);
            }
            if (connectInformation != null && connectInformation.Set(fs.Id))
            {
                rslt = true;
            }
            return rslt;
        }
        public bool CheckFirstTakeOff(string fsName)
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Ducts return the extension's answer directly. Pipes compare the assigned takeoff's
            // name.
            if (piping is Duct)
            {
                return (piping as Duct).CheckDuctSetFittingTakeOff(fsName);
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_TAKEOFF_STYLE_PARAM);
            }
            if (connectInformation != null && GetFittingName(connectInformation) == fsName)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool CheckFirstTakeOffIsNull()
        {
            bool rslt = false;
            Parameter connectInformation = null;
            // Same rule as CheckFirstTeeIsNull, applied to takeoffs.
            if (piping is Duct)
            {
                if (!(piping as Duct).CheckDuctSetFittingTakeOff(""))
                {
                    return true;
                }
            }
            else if (piping is Pipe)
            {
                connectInformation = ((piping as Pipe).PipeType).get_Parameter(BuiltInParameter.RBS_PIPE_TAKEOFF_STYLE_PARAM);
            }
            if (connectInformation != null && connectInformation.AsElementId() != ElementId.InvalidElementId)
            {
                rslt = true;
            }
            return rslt;
        }
        public bool ChangeFirstTYDF(FamilySymbol fs)
        {
            // This fitting kind is handled for ducts only. Pipes and other types always return
            // false.
            if (piping is Duct)
            {
                return (piping as Duct).DuctType.DuctSetFittingTYDF(fs);
            }
            return false;
        }
        public bool CheckFirstTYDF(string fsName)
        {
            // Ducts only. Every other type returns false.
            if (piping is Duct)
            {
                return (piping as Duct).CheckDuctSetFittingTYDF(fsName);
            }
            return false;
        }
        public bool CheckFirstTYDFIsNull()
        {
            // Ducts only. True when the extension reports false for an empty name; every other
            // type returns false.
            if (piping is Duct)
            {
                if (!(piping as Duct).CheckDuctSetFittingTYDF(""))
                {
                    return true;
                }
            }
            return false;
        }
        public double GetOffSet()
        {
            // The element must carry the offset parameter, because its value is read without a
            // null check.
            return piping.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
        }
        public double GetHeightOrDiameter()
        {
            double val = 0;
            // Rectangular ducts report height and round ducts their diameter, chosen by whether a
            // height parameter exists. Pipes report nominal diameter, and any other type gives 0.
            if (piping is Duct)
            {
                if ((piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM) != null)
                {
                    val = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble();
                }
                else
                {
                    val = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                }
            }
            else if (piping is Pipe)
            {
                val = (piping as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            }
            return val;
        }
        public Line getPipingReferenceLine()
        {
            Line line = null;
            // Builds a unit-length plan line parallel to the piping and offset from its axis by
            // half its width or outer diameter, toward the global point. Without a global point
            // the result is null.
            if (globalPoint != null)
            {
                XYZ spointXY = new XYZ(globalPoint.X, globalPoint.Y, 0);
                double val = 0;
                Line pipingLine = ((piping.Location as LocationCurve).Curve) as Line;
                XYZ sp = new XYZ(pipingLine.GetHYEndPoint(0).X, pipingLine.GetHYEndPoint(0).Y, 0);
                XYZ ep = new XYZ(pipingLine.GetHYEndPoint(1).X, pipingLine.GetHYEndPoint(1).Y, 0);
                Line xyCurve = new HYLine(sp, ep).Line;
                // The line's direction runs from the second curve end point to the first, in plan.
                XYZ xyzVector = (sp - ep).Normalize();
                HYLine tempcurve = new HYLine(xyCurve);
                XYZ pipingPro = tempcurve.GetProject(spointXY);
                //获取方向向量
                XYZ vector = (spointXY - pipingPro).Normalize();
                if (piping is Duct)
                {
                    if ((piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM) != null)
                    {
                        val = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                    }
                    else
                    {
                        val = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                    }
                }
                else if (piping is Pipe)
                {
                    val = (piping as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                }
                // Example: axis from (0,0) to (10,0), global point (4,3), width 2. If the foot is
                // (4,0,0), the vector is (0,1,0), the origin is (4,1,0) and the line runs to
                // (3,1,0).
                XYZ newOrign = pipingPro + val / 2 * vector;
                line = new HYLine(newOrign, newOrign + 1 * xyzVector).Line;
            }
            return line;
        }
        public double GetWeightOrDiameter()
        {
            double val = 0;
            // Rectangular ducts report width and round ducts their diameter. Pipes report nominal
            // diameter, not outer diameter, and any other type gives 0.
            if (piping is Duct)
            {
                if ((piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM) != null)
                {
                    val = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                }
                else
                {
                    val = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                }
            }
            else if (piping is Pipe)
            {
                val = (piping as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
            }
            return val;
        }
        public double GetDuctEQDiameter()
        {
            double val = 0;
            // Only ducts that carry an equivalent-diameter parameter give a value; everything else
            // returns 0.
            if (piping is Duct && (piping as Duct).get_Parameter(BuiltInParameter.RBS_DUCT_EQUIVALENT_DIAMETER_PARAM) != null)
            {
                val = (piping as Duct).get_Parameter(BuiltInParameter.RBS_DUCT_EQUIVALENT_DIAMETER_PARAM).AsDouble();
            }
            return val;
        }
        public bool SetOffSet(double offSet)
        {
            // The offset parameter must exist, because Set is called without a null check.
            Parameter p = piping.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM);
            return p.Set(offSet);
        }
        public double GetXAxisAngle()
        {
            XYZ vector = null;
            // The chosen vector always points toward decreasing Y, so the angle to +X falls in [0,
            // π]. Example: start (0,0), end (1,1) gives vector (-1,-1) and 3π/4; start (0,0), end
            // (1,-1) gives (1,-1) and π/4. Runs with nearly equal Y give 0. Any Z difference is
            // part of the vector and affects the angle.
            if (Math.Abs(startConnector.Origin.Y - endConnector.Origin.Y) > 0.0001)
            {
                if (startConnector.Origin.Y > endConnector.Origin.Y)
                {
                    vector = endConnector.Origin - startConnector.Origin;
                }
                else
                {
                    vector = startConnector.Origin - endConnector.Origin;
                }
            }
            else
            {
                vector = new XYZ(1.0, 0, 0);
            }
            return vector.AngleTo(new XYZ(1.0, 0, 0));
        }
        public void Rotate(double angle)
        {
            // Only sloped or vertical runs are rotated. A horizontal piping is left unchanged.
            if (Math.Abs(startConnector.Origin.Z - endConnector.Origin.Z) > 0.0001)
            {
                Document doc = piping.Document;
                Line line = null;
                // The axis always runs from the lower end to the upper end, which fixes the sense
                // of a positive angle regardless of drawing direction.
                if (startConnector.Origin.Z < endConnector.Origin.Z)
                {
                    line = startConnector.Origin.HYGetBound(endConnector.Origin) as Line;
                }
                else
                {
                    line = endConnector.Origin.HYGetBound(startConnector.Origin) as Line;
                }
                // The axis is made unbound so RotateElement spins the element about the infinite
                // line through itself.
                line.MakeUnbound();
                ElementTransformUtils.RotateElement(doc, piping.Id, line, angle);
            }
        }
        /// <summary>
        /// 转换管道,然后连接管道
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public bool Extend(Connector conn)
        {
            bool flag = false;
            if (conn == null)
            {
                return false;
            }
            Connector connector = null;
            XYZ point = null;
            // The end farther from conn stays fixed and the nearer end is moved onto conn's
            // origin. Example: ends at 0 and 10 on X with conn at 15 give 15 > 5, so the start
            // stays and the piping becomes 0..15.
            double spDis = startConnector.Origin.DistanceTo(conn.Origin);
            double epDis = endConnector.Origin.DistanceTo(conn.Origin);
            if (spDis > epDis)
            {
                point = startConnector.Origin;
                // The fixed end's neighbour is disconnected and remembered, so it can be
                // reattached after the curve is replaced.
                connector = GetConnectConnector(startConnector.Connector);
                if (connector != null)
                {
                    connector.DisconnectFrom(startConnector.Connector);
                }
            }
            else
            {
                point = endConnector.Origin;
                connector = GetConnectConnector(endConnector.Connector);
                if (connector != null)
                {
                    connector.DisconnectFrom(endConnector.Connector);
                }
            }
            // When the fixed end already sits at conn's origin, the curve is not replaced.
            if (!point.IsAlmostEqualTo(conn.Origin))
            {
                LocationCurve lineLocation = piping.Location as LocationCurve;
                Line line = point.HYGetBound(conn.Origin);
                lineLocation.Curve = line;
                // Regenerate before ChangePiping so the re-read connectors reflect the new curve.
                conn.Owner.Document.Regenerate();
                ChangePiping(piping);
            }
            if (connector != null)
            {
                // The remembered neighbour goes back on whichever end now sits at its origin. When
                // the start does not match, the end connector is used.
                if (startConnector.Origin.IsAlmostEqualTo(connector.Origin))
                {
                    startConnector.Connector.ConnectTo(connector);
                }
                else
                {
                    endConnector.Connector.ConnectTo(connector);
                }
            }
            // The moved end is joined to conn. Once the null check passes, true is always
            // returned.
            if (startConnector.Origin.IsAlmostEqualTo(conn.Origin))
            {
                startConnector.Connector.ConnectTo(conn);
            }
            else
            {
                endConnector.Connector.ConnectTo(conn);
            }
            flag = true;
            return flag;
        }
        public T Extend(XYZ startP, XYZ endP)
        {
            T tElement = null;
            Connector spc = null;
            Connector epc = null;
            // Only ends that coincide with one of the new end points keep their neighbours. Those
            // links are broken now and restored after the reshape.
            if (startConnector.Connector.IsConnected)
            {
                if (startConnector.Origin.IsAlmostEqualTo(startP)
                    || startConnector.Origin.IsAlmostEqualTo(endP))
                {
                    spc = GetConnectConnector(startConnector.Connector);
                    startConnector.Connector.DisconnectFrom(spc);
                }
            }
            if (endConnector.Connector.IsConnected)
            {
                if (endConnector.Origin.IsAlmostEqualTo(startP)
                    || endConnector.Origin.IsAlmostEqualTo(endP))
                {
                    epc = GetConnectConnector(endConnector.Connector);
                    endConnector.Connector.DisconnectFrom(epc);
                }
            }
            // The curve is replaced by the segment startP–endP, regenerated and re-read, and the
            // same element is returned.
            Line line = startP.HYGetBound(endP) as Line;
            LocationCurve lc = piping.Location as LocationCurve;
            lc.Curve = line;
            piping.Document.Regenerate();
            ChangePiping(piping);
            if (spc != null)
            {
                // ConnectCloseConnector reattaches each saved neighbour to whichever end now
                // matches its origin.
                ConnectCloseConnector(spc);
            }
            if (epc != null)
            {
                ConnectCloseConnector(epc);
            }
            tElement = piping;
            return tElement;
        }
        public void ConnectCloseConnector(Connector conn)
        {
            if (conn != null)
            {
                // Links the connector to the first free end sitting at its origin. Nothing happens
                // when no free end matches.
                if (startConnector.Origin.IsAlmostEqualTo(conn.Origin) && !startConnector.Connector.IsConnected)
                {
                    startConnector.Connector.ConnectTo(conn);
                }
                else if (endConnector.Origin.IsAlmostEqualTo(conn.Origin) && !endConnector.Connector.IsConnected)
                {
                    endConnector.Connector.ConnectTo(conn);
                }
            }
        }
        public XYZ GetXYVectorPointToPiping(XYZ point)
        {
            XYZ xyz = null;
            // Only runs level within 0.001 give a result; others return null. The point and the
            // axis are flattened to Z=0, and the unit plan vector from the point toward its foot
            // on the unbounded axis is returned.
            if (Math.Abs(startConnector.Origin.Z - endConnector.Origin.Z) < 0.001)
            {
                HYLine pipingLine = GetXYProject();
                XYZ pointLine = new XYZ(point.X, point.Y, 0);
                pipingLine.MakeUnBound();
                XYZ pointToLine = pipingLine.GetProject(pointLine);
                xyz = (pointToLine - pointLine).Normalize();
            }
            return xyz;
        }
        public XYZ GetDistancePoint(XYZ point)
        {
            XYZ xyz = null;
            // Returns the end origin farther from the point; a null point gives null. On a tie the
            // start origin is returned.
            if (point != null)
            {
                if (point.DistanceTo(StartConnector.Origin) < point.DistanceTo(EndConnector.Origin))
                {
                    xyz = EndConnector.Origin;
                }
                else
                {
                    xyz = StartConnector.Origin;
                }
            }
            return xyz;
        }
    } 
}

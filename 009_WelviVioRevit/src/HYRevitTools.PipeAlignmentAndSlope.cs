/*
 * Geometry helpers for Revit MEP elements: they test pipes and ducts for being risers, move one
 * pipe onto another's slope line or riser axis, recompute pipe end points so a pipe follows a
 * given slope, draw detail and model lines, build grids of line end points inside a box, and read
 * duct sizes and system data. PipeAlignment routes a pipe pair to HorizontalPipeAlignment or
 * RiserPipeAlignment based on isRiserPipe, and in both paths pipe2 is the element that gets moved.
 * The slope helpers flatten points to Z 0, take plan distances and scale a Z difference by a ratio
 * of those distances. Methods that edit the model must run inside an open Revit transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    public partial class HYRevitTools
    {
        /// <summary>
        /// 判断管道是否竖管
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static bool IsRiserDuct(Duct duct)
        {
            bool isRiser = false;

            // Both end points come from the location line, so the duct must be placed by a
            // straight LocationCurve or the casts yield null.
            XYZ xyzStart = ((duct.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
            XYZ xyzEnd = ((duct.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);

            // A riser needs X and Y to match within 0.0001 and Z to differ by more than 0.015,
            // both in the document's internal length units; ends (1,2,0) and (1,2,3) pass, while
            // (1,2,0) and (1,2,0.01) fail on the Z test.
            if (Math.Abs(xyzStart.X-xyzEnd.X)<0.0001&&
                Math.Abs(xyzStart.Y - xyzEnd.Y) < 0.0001&& 
                Math.Abs(xyzStart.Z - xyzEnd.Z) >0.015)
            {
                isRiser = true;
            }

            return isRiser;
        }
        //--------------------------------------------------------------------------
        //判断两管道哪个是RightPlumb
        public List<Pipe> TwoPipesOneisRightAndOneIsNot(Pipe pipe1,Pipe pipe2)
        {
            // The list comes back with two pipes only when exactly one of them passes isRiserPipe,
            // with that pipe first; if both pass or neither does, it stays empty.
            List<Pipe> pipes = new List<Pipe>();

            if (isRiserPipe(pipe1) && !isRiserPipe(pipe2))
            {
                pipes.Add(pipe1);
                pipes.Add(pipe2);
            }
            else if (isRiserPipe(pipe2) && !isRiserPipe(pipe1))
            {
                pipes.Add(pipe2);
                pipes.Add(pipe1);
            }
            return pipes;
        }
        //-------------------------------------------------------------------------------
        /// <summary>
        /// 管道对齐算法
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="distanceRange"></param>
        /// <returns></returns>
        public static bool PipeAlignment(Pipe pipe1, Pipe pipe2, double distanceRange)
        {
            bool needMove = false;
            try
            {
                Document doc = pipe1.Document;
                // Two pipes that both pass isRiserPipe are left alone; two that both fail take the
                // horizontal path, and a mixed pair takes the riser path, which is the only one
                // that uses distanceRange.
                if (isRiserPipe(pipe1) && isRiserPipe(pipe2))
                {
                    return false;
                }
                if (!isRiserPipe(pipe1) && !isRiserPipe(pipe2))//两个都是横管
                {
                    needMove = HorizontalPipeAlignment(pipe1, pipe2, doc);
                }
                else //一个是竖管
                {
                    needMove = RiserPipeAlignment(pipe1, pipe2, distanceRange);
                }
                return needMove;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// 竖直管道的对齐
        /// </summary>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        /// <param name="distanceRange"></param>
        /// <returns></returns>
        private static bool RiserPipeAlignment(Pipe pipe1, Pipe pipe2, double distanceRange)
        {
            LocationCurve mm = pipe1.Location as LocationCurve;
            LocationCurve nn = pipe2.Location as LocationCurve;
            Line lmm = (mm.Curve as Line);
            Line lnn = (nn.Curve as Line);

            // Index 0 and 1 give the two end points of each location line; the E and F points are
            // passed on to GetDLineP in an order that depends on which pipe is the riser.
            XYZ mmE = lmm.GetHYEndPoint(0);
            XYZ mmF = lmm.GetHYEndPoint(1);
            XYZ nnE = lnn.GetHYEndPoint(0);
            XYZ nnF = lnn.GetHYEndPoint(1);

            bool isSucess = false;

            if (isRiserPipe(pipe1))
            {
                // pipe1 is the riser here: the horizontal offset is measured from dest to the
                // riser's axis at dest's height, and pipe2 is moved by exactly that offset toward
                // the axis. Example: riser at plan (0,0) and dest (3,4,z) give distnace 5 and a
                // unit vector (-0.6,-0.8,0), so pipe2 moves by (-3,-4,0) and a point at dest lands
                // on (0,0,z).
                XYZ dest = GetDLineP(mmE, mmF, nnE, nnF);
                double distnace = dest.DistanceTo(new XYZ(mmE.X,mmE.Y,dest.Z));
                // A distanceRange of zero means no limit; otherwise the offset must be strictly
                // below it, and a pipe exactly at the limit is not moved.
                if (distanceRange > distnace || distanceRange == 0)
                {
                    LocationCurve locn = pipe2.Location as LocationCurve;
                    XYZ m = new XYZ(mmE.X, mmE.Y, dest.Z) - dest;
                    locn.Move(distnace * m.Normalize());
                    isSucess = true;
                }
            }
            else
            {
                // pipe2 is the riser here, so the vector runs from its axis point to dest and
                // pipe2 itself is moved, putting its axis through dest's plan position.
                XYZ dest = GetDLineP(nnE, nnF, mmE, mmF);
                double distnace = dest.DistanceTo(new XYZ(nnE.X, nnE.Y, dest.Z));
                if (distanceRange > distnace || distanceRange == 0)
                {
                    LocationCurve locn = pipe2.Location as LocationCurve;
                    XYZ v = dest - new XYZ(nnE.X, nnE.Y, dest.Z);
                    locn.Move(distnace * v.Normalize());
                    isSucess = true;
                }
            }

            return isSucess;

        }
        /// <summary>
        /// 横管对齐
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="pipe1"></param>
        /// <param name="pipe2"></param>
        private static bool HorizontalPipeAlignment(Pipe pipe1, Pipe pipe2, Document doc)
        {
            bool needMove = false;
            try
            {
                HYPiping<Pipe> hy1 = new HYPiping<Pipe>(pipe1);
                HYPiping<Pipe> hy2 = new HYPiping<Pipe>(pipe2);

                // Despite the names these are outer diameters; pipes whose outer diameters differ
                // by more than 0.05 are not aligned and the method returns false without touching
                // the model.
                double radius1 = pipe1.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                double radius2 = pipe2.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                if (Math.Abs(radius1 - radius2) > 0.05)
                {
                    return false;
                }
                // pipe2 is first shifted in plan by the distance and direction that the HYPiping
                // helpers report between the two pipes.
                double distance = hy1.GetXYDistance(hy2.Piping);
                XYZ vector = hy1.GetXYVector(hy2.Piping);
                LocationCurve locn = (hy2.Piping as Pipe).Location as LocationCurve;
                if (locn != null)
                {
                    locn.Move(distance * vector);
                    // After the shift, mmE and mmF are pipe1's connector origins chosen by
                    // GetCloseConnector and GetDistanceConnector relative to pipe2's start
                    // connector, and nnE and nnF are pipe2's chosen the same way relative to
                    // pipe1's start connector.
                    XYZ mmE = (hy1.GetCloseConnector(hy2.StartConnector.Origin) as Connector).Origin;
                    XYZ mmF = (hy1.GetDistanceConnector(hy2.StartConnector.Origin) as Connector).Origin;
                    XYZ nnE = (hy2.GetCloseConnector(hy1.StartConnector.Origin) as Connector).Origin;
                    XYZ nnF = (hy2.GetDistanceConnector(hy1.StartConnector.Origin) as Connector).Origin;

                    // Each new Z extends pipe1's gradient from mmF: the Z change per unit of pipe1
                    // length times the 3D distance from mmF to the pipe2 end, plus mmF.Z. Example:
                    // mmF (0,0,0) and mmE (10,0,1) give 0.1 per unit, so an nnE about 12 units
                    // from mmF gets z1 = 1.2.
                    double z1 = (mmE.Z - mmF.Z) * mmF.DistanceTo(nnE) / (mmE.DistanceTo(mmF)) + mmF.Z;
                    double z2 = (mmE.Z - mmF.Z) * mmF.DistanceTo(nnF) / (mmE.DistanceTo(mmF)) + mmF.Z;

                    XYZ nnETmp = new XYZ(nnE.X, nnE.Y, z1);
                    XYZ nnFTmp = new XYZ(nnF.X, nnF.Y, z2);

                    // pipe2 keeps the plan positions of its ends and takes the heights computed
                    // above, so it lies on pipe1's slope.
                    Line appearLine = Line.CreateBound(nnETmp, nnFTmp);
                    locn.Curve = (appearLine as Curve);
                }

                // The two moves cancel each other, so pipe2 ends where the curve edit put it; they
                // only pass it through ElementTransformUtils.MoveElement twice, and the pair must
                // stay matched or the pipe drifts.
                var tr = new XYZ(0.00001, 0.00001, 0.00001);
                var v2 = -1.0 * tr;
                ElementTransformUtils.MoveElement(doc, pipe2.Id, tr);
                ElementTransformUtils.MoveElement(doc, pipe2.Id, v2);
                // True is returned whenever the diameters matched and nothing threw, even if pipe2
                // had no LocationCurve and nothing was moved.
                needMove = true;
            }
            catch (Exception)
            {
                return false;
            }
            return needMove;
        }
        //----------------------------------------------------------------
        /// <summary>
        /// 两个xyz的距离
        /// </summary>
        /// <param name="xyz1"></param>
        /// <param name="xyz2"></param>
        /// <returns></returns>
        public static double DistanceTwoXYZ(XYZ xyz1, XYZ xyz2)
        {
            return xyz1.DistanceTo(xyz2);
        }


        /// <summary>
        /// 获得一个水平向量的垂直向量
        /// </summary>
        /// <param name="hVector"></param>
        /// <returns></returns>
        public static XYZ GetVectorByHorizontal(XYZ hVector)
        {
            XYZ vVector = new XYZ();
            XYZ basisZ = new XYZ(0, 0, 1);
            // Z cross the input turns it 90 degrees counterclockwise in plan: (1,0,0) gives
            // (0,1,0). The result is not normalized, keeps the length of the input's horizontal
            // part, and is zero for a vertical input.
            vVector = basisZ.CrossProduct(hVector);

            return vVector;
        }
        /// <summary>
        /// 根据距离得到节点坐标
        /// </summary>
        /// <param name="startXYZ"></param>
        /// <param name="endXYZ"></param>
        /// <param name="distance">离endXYz点的距离</param>
        /// <returns></returns>
        public static XYZ GetXYZByDistance(XYZ startXYZ, XYZ endXYZ, double distance)
        {
            // The point lies beyond endXYZ along the start-to-end direction: start (0,0,0), end
            // (10,0,0) and distance 2 give (12,0,0); a negative distance steps back toward the
            // start. Equal start and end leave no direction to normalize.
            XYZ vType = (endXYZ - startXYZ).Normalize();
            XYZ xyz = endXYZ + distance * vType;
            return xyz;
        }
        /// <summary>
        /// 绘制辅助线(不进入链表)
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sPoint"></param>
        /// <param name="ePoint"></param>
        public static void DrawDetailLine(Document doc,View view, XYZ sPoint, XYZ ePoint)
        {
            // The detail curve is created in the given view and its handle is not returned.
            Curve detailCurve = doc.CreatHYLine(sPoint, ePoint);
            doc.Create.NewDetailCurve(view, detailCurve);
        }
        /// <summary>
        /// 绘制辅助线,以半径为原点的正太圆周上的点(不进入链表)
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="originPoint">绘制的原点</param>
        /// <param name="radius">半径</param>
        public static DetailCurve DrawRangLine(Document doc, XYZ originPoint, double radius)
        {
            View view = doc.ActiveView;
            double pSt = 0;
            double pEd = Math.PI * 2;

            // A full turn from 0 to 2π with X and Y basis vectors gives a closed circle in a
            // horizontal plane around originPoint, drawn in the active view.
            Arc arc = doc.CreatHYArc(originPoint, radius, pSt, pEd, XYZ.BasisX, XYZ.BasisY);
            Curve detailCurve = (Curve)arc;
            DetailCurve dCurve = doc.Create.NewDetailCurve(view, detailCurve);

            return dCurve;
        }
        /// <summary>
        /// 绘制模型线(注意在循环控制多次画或删除，当本循环断掉时记得回退)
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="curve"></param>
        /// <param name="sketchPlane"></param>
        /// <returns></returns>
        public static ModelLine DrawModelLine(Document doc, Curve curve, SketchPlane sketchPlane)
        {
            // The as cast gives null when the created model curve is not a straight line, for
            // example when an arc is passed in.
            ModelLine dCurve = doc.Create.NewModelCurve(curve, sketchPlane) as ModelLine;
            return dCurve;
        }
        /// <summary>
        /// 绘制模型线(注意在循环控制多次画或删除，当本循环断掉时记得回退)
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="ptStart"></param>
        /// <param name="ptEnd"></param>
        /// <param name="sketchPlane"></param>
        /// <returns></returns>
        public static ModelLine DrawModelLine(Document doc, XYZ ptStart, XYZ ptEnd, SketchPlane sketchPlane)
        {
            // The point overload builds a bound line with HYLineEx.HYGetBound and hands it to the
            // curve overload.
            Curve curve = HYLineEx.HYGetBound(ptStart, ptEnd);
            return DrawModelLine(doc, curve, sketchPlane);
        }
        /// <summary>
        /// 获取到两个管路相交连接连接点
        /// </summary>
        /// <param name="connector">一级连接</param>
        /// <returns>两级连接</returns>
        public static Connector GetConnectConnector(Connector connector)
        {
            Connector oppositeConnetor=null;
            // An unconnected connector returns null straight away; otherwise the first reference
            // that belongs to another element and has End, Curve or Physical type wins, and later
            // matches are ignored.
            if (connector.IsConnected)
            {
                ConnectorSet connectori = connector.AllRefs;
                ConnectorSetIterator conncetory = connectori.ForwardIterator();
                while (conncetory.MoveNext())
                {
                    Connector m = conncetory.Current as Connector;
                    if (m != null)
                    {
                        // Owners are compared by UniqueId so the connector's own element, which
                        // also shows up among its references, is skipped.
                        if (m.Owner.UniqueId != connector.Owner.UniqueId)
                        {
                            if (m.ConnectorType == ConnectorType.End || 
                                m.ConnectorType == ConnectorType.Curve||
                                m.ConnectorType == ConnectorType.Physical)
                            {
                                oppositeConnetor = m;
                                break;
                            }
                        }
                    }
                }
            }
            return oppositeConnetor;
        }
        /// <summary>
        /// 线条的坐标
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static IList<XYZ> GetElementEndPoint(Element elem)
        {
            IList<XYZ> xyzs = new List<XYZ>();
            LocationCurve cv=elem.Location as LocationCurve;
            XYZ startXYZ=cv.Curve.GetHYEndPoint(0);
            XYZ endXYZ = cv.Curve.GetHYEndPoint(1);
            // Both points are flattened to Z 0, with the start at index 0 and the end at index 1,
            // so only plan positions are returned.
            xyzs.Insert(0, new XYZ(startXYZ.X, startXYZ.Y, 0));
            xyzs.Insert(1, new XYZ(endXYZ.X, endXYZ.Y, 0));
            return xyzs;
        }
        /// <summary>
        /// 将之前的起点和终点问题解决
        /// </summary>
        /// <param name="pipe">pipe</param>
        /// <param name="intersectionPnt">交点</param>
        /// <returns>第一个点是起点</returns>
        public static IList<XYZ> OrderPipePoint(Pipe pipe,XYZ intersectionPnt)
        {
            IList<XYZ> xyzs = new List<XYZ>();
            XYZ startXYZ = GetElementCurve(pipe,0);
            XYZ endXYZ = GetElementCurve(pipe,1);
            XYZ orderXYZ = null;
            // The result puts the end farther from intersectionPnt first and the nearer end
            // second; on a tie no swap happens and the location curve's start stays first.
            if (intersectionPnt.DistanceTo(startXYZ) < intersectionPnt.DistanceTo(endXYZ))
            {
                orderXYZ = startXYZ;
                startXYZ = endXYZ;
                endXYZ = orderXYZ;
            }
            xyzs.Insert(0,startXYZ);
            xyzs.Insert(1, endXYZ);
            return xyzs;       
        }
        /// <summary>
        /// 调整管道的直线坐标
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="startPnt"></param>
        /// <param name="endPnt"></param>
        public static void ChangePipeSlop(ref Pipe pipe, XYZ startPnt, XYZ endPnt)
        {
            LocationCurve locn = (pipe.Location as LocationCurve);
            Document doc = pipe.Document;
            // The pipe's location is replaced by a new line between the two points, so both ends
            // move; the ref parameter is never reassigned.
            Line appearLine = doc.CreatHYLine(startPnt, endPnt);
            locn.Curve = (appearLine as Curve);
        }
        /// <summary>
        /// 调整风道的直线坐标
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="point"></param>
        public static void ChangeDuctLine(ref Duct duct, XYZ point)
        {
            Document doc = duct.Document;
            LocationCurve locn = duct.Location as LocationCurve;
            XYZ startPnt = (locn.Curve as Line).GetHYEndPoint(0);
            XYZ endPnt = (locn.Curve as Line).GetHYEndPoint(1);
            // The end farther from point is kept and the nearer end is replaced by point. Example:
            // ends (0,0,0) and (10,0,0) with point (9,0,1) give the line (0,0,0) to (9,0,1); at
            // equal distances the location curve's end is kept.
            XYZ changedPoint = (point.DistanceTo(startPnt) > point.DistanceTo(endPnt)) ? startPnt : endPnt;
              
            Line appearLine = doc.CreatHYLine(changedPoint, point);
            locn.Curve = (appearLine as Curve);

            // Regenerate updates the model so that geometry read after this call reflects the new
            // location.
            doc.Regenerate();

        }
        /// <summary>
        /// 调整管道的直线坐标
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="line"></param>
        public static void ChangePipeSlop(ref Pipe pipe,Line line)
        {
            LocationCurve locn = (pipe.Location as LocationCurve);
            locn.Curve = (line as Curve);
        }
        /// <summary>
        /// 获取一段线，起始坐标是startPnt
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="startPnt"></param>
        /// <param name="endPnt"></param>
        /// <param name="intersectionPnt">沿此坐标截取的点</param>
        /// <returns></returns>
        public static Line GetPipeLine(Document doc,XYZ startPnt, XYZ endPnt,XYZ intersectionPnt)
        {
            Line lineOne = null;
            XYZ pntOne = new XYZ(startPnt.X,startPnt.Y,0);
            XYZ pntTwo = new XYZ(endPnt.X, endPnt.Y, 0);
            double totalDis = pntOne.DistanceTo(pntTwo);
            // Plan distance from the intersection to the start, both flattened to Z 0.
            double intersectDis = new XYZ(intersectionPnt.X, intersectionPnt.Y, 0).DistanceTo(pntOne);
            // The new end height extends the gradient from the start through the intersection to
            // the end's plan distance: start (0,0,0), end plan (10,0) and intersection (4,0,0.2)
            // give z = 0.2 × 10 / 4 = 0.5. An intersection at the start's plan position makes the
            // divisor zero and the Z infinite or NaN.
            double totalZ = intersectionPnt.Z - startPnt.Z;
            double z = (totalZ * totalDis) / intersectDis;
            // Only the end point's Z changes; its plan position and the start point stay as given.
            endPnt = new XYZ(endPnt.X,endPnt.Y,startPnt.Z+z);
            lineOne = doc.CreatHYLine(startPnt, endPnt);
            return lineOne;
        }
        /// <summary>
        /// 获取坡度值
        /// </summary>
        /// <param name="startPnt"></param>
        /// <param name="endPnt"></param>
        /// <param name="intersectionPnt">沿此坐标截取的点</param>
        /// <returns></returns>
        public static double GetSlopValue(XYZ startPnt, XYZ endPnt, XYZ intersectionPnt)
        {
            double slop = 0;
            XYZ pntOne = new XYZ(startPnt.X, startPnt.Y, 0);
            XYZ pntTwo = new XYZ(endPnt.X, endPnt.Y, 0);
            double totalDis = pntOne.DistanceTo(pntTwo);
            double intersectDis = new XYZ(intersectionPnt.X, intersectionPnt.Y, 0).DistanceTo(pntOne);
            double totalZ = endPnt.Z - startPnt.Z;
            // The result is a Z offset from the start, not a ratio: a rise of 1 over a plan length
            // of 10 with the intersection 4 units from the start gives 0.4.
            slop = (totalZ * intersectDis) / totalDis;
            return slop;
        }
        /// <summary>
        /// 获取终点坐标
        /// </summary>
        /// <param name="startPnt"></param>
        /// <param name="endPnt"></param>
        /// <param name="pnt">沿此坐标截取的点</param>
        /// <returns></returns>
        public static double GetEndValue(XYZ startPnt, XYZ endPnt, XYZ pnt)
        {
            double slop = 0;
            XYZ pntOne = new XYZ(startPnt.X, startPnt.Y, 0);
            XYZ pntTwo = new XYZ(endPnt.X, endPnt.Y, 0);
            XYZ pntC = new XYZ(pnt.X, pnt.Y, 0);
            double totalDis = pntOne.DistanceTo(pntTwo);
            double endDis = pntC.DistanceTo(pntOne);
            double totalZ = pnt.Z - startPnt.Z;
            // Same extrapolation as GetPipeLine: the Z rise from startPnt to pnt scaled by total
            // plan length over pnt's plan distance, returned as an offset from startPnt.Z, so pnt
            // must not sit on the start's plan position.
            slop = (totalZ * totalDis) / endDis;
            return slop;
        }
        /// <summary>
        /// 获取调整坡度的坐标
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="pnt"></param>
        /// <returns></returns>
        public static IList<XYZ> GetSlopPoint(Pipe pipe,XYZ pnt)
        {
            IList<XYZ> xyz = new List<XYZ>();            
            // Null input gives null rather than an empty list.
            if (pipe == null || pnt == null)
            {
                return null;
            }
           
            XYZ xyzOne = GetElementCurve(pipe, 0);
            XYZ xyzTwo = GetElementCurve(pipe, 1);

            XYZ temp = null;
            // The ends are sorted by height so the lower one becomes the fixed start; only the
            // higher end's Z is recomputed.
            if (xyzOne.Z > xyzTwo.Z)
            {
                temp = xyzOne;
                xyzOne = xyzTwo;
                xyzTwo = temp;
            }
            double v = GetEndValue(xyzOne, xyzTwo, pnt);
            xyz.Add(xyzOne);
            // The higher end keeps its plan position and gets the height of the line from the
            // lower end through pnt, so the returned pair puts the pipe on the slope that pnt
            // defines.
            xyzTwo = new XYZ(xyzTwo.X,xyzTwo.Y, xyzOne.Z + v);
            xyz.Add(xyzTwo);
            return xyz;
        }
        /// <summary>
        /// 获取构件定位线的端点
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static XYZ GetElementCurve(Element elem,int index)
        {
            LocationCurve cv = elem.Location as LocationCurve;
            // index is passed straight to GetHYEndPoint, so 0 and 1 select the location curve's
            // two ends as used elsewhere in this class.
            XYZ xyz=cv.Curve.GetHYEndPoint(index);            
            return xyz;
        }
        /// <summary>
        /// 绘制详图线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sPoint"></param>
        /// <param name="ePoint"></param>
        public static DetailLine DrawDetailLine(Document doc,XYZ sPoint, XYZ ePoint)
        {
            Curve detailCurve = doc.CreatHYLine(sPoint, ePoint);
            DetailLine dCurveLine = doc.Create.NewDetailCurve(doc.ActiveView,detailCurve) as DetailLine;
            ElementSet eset = new ElementSet();
            eset.Insert(dCurveLine);
            // A new line that the active view would hide is unhidden right away so it shows after
            // creation.
            if (dCurveLine.IsHidden(doc.ActiveView))
            {
                doc.ActiveView.UnHideHYElements(eset);
            }
            return dCurveLine;
        }
        /// <summary>
        /// 根据包围盒获得线条组合
        /// </summary>
        /// <param name="minPoint">外框最小点</param>
        /// <param name="maxPoint">外框最大点</param>
        /// <param name="xDis">x轴方向的距离</param>
        /// <param name="yDis">y轴方向的距离</param>
        /// <returns></returns>
        public static Dictionary<XYZ, XYZ> GetDLEndPoint(XYZ minPoint, XYZ maxPoint, double xDis, double yDis)
        {
            Dictionary<XYZ, XYZ> sPointDic = new Dictionary<XYZ, XYZ>();
            double x = minPoint.X;
            double y = maxPoint.Y;
            // With neither spacing positive the dictionary comes back empty; each positive spacing
            // adds at least one line because the loops test their bound after adding.
            if (xDis <= 0 && yDis <= 0)
            {
                return sPointDic;
            }
            if (xDis > 0)
            {
                // Vertical lines start at minPoint.X and step right while x stays below
                // maxPoint.X: min (0,0), max (10,6) and xDis 4 give lines at x = 0, 4 and 8, each
                // running from minPoint.Y to maxPoint.Y at Z 0.
                do
                {
                    XYZ onePoint = new XYZ(x, minPoint.Y, 0);
                    XYZ twoPoint = new XYZ(x, maxPoint.Y, 0);
                    sPointDic.Add(onePoint, twoPoint);
                    x = x + xDis;
                } while (x < maxPoint.X);
            }
            if (yDis > 0)
            {
                // Horizontal lines start at maxPoint.Y and step down while y stays above
                // minPoint.Y: with yDis 3 and the same box the lines sit at y = 6 and 3, and y = 0
                // is not reached.
                do
                {
                    XYZ onePoint = new XYZ(minPoint.X, y, 0);
                    XYZ twoPoint = new XYZ(maxPoint.X, y, 0);
                    sPointDic.Add(onePoint, twoPoint);
                    y = y - yDis;
                } while (y > minPoint.Y);
            }
            return sPointDic;
        }
        /// <summary>
        /// 根据包围盒获得线条组合
        /// </summary>
        /// <param name="xOnePoint">x轴方向选择的最低点</param>
        /// <param name="xTwoPoint">x轴方向选择的最高点</param>
        /// <param name="yPoint">线条均匀组合，选择的y轴方向的任一点</param>
        /// <param name="xDis">x轴方向的距离</param>
        /// <param name="yDis">y轴方向的距离</param>
        /// <returns></returns>
        public static Dictionary<XYZ, XYZ> GetDLEndPoint(XYZ xOnePoint,XYZ xTwoPoint,XYZ yPoint, double xDis, double yDis)
        {
            Dictionary<XYZ, XYZ> sPointDic = new Dictionary<XYZ, XYZ>();
            // The box is given by an edge from xOnePoint to xTwoPoint and a side from xTwoPoint to
            // yPoint; the two directions are not forced to be perpendicular, and Z is not
            // flattened here.
            double lenX = xOnePoint.DistanceTo(xTwoPoint);
            double lenY = yPoint.DistanceTo(xTwoPoint);

            XYZ dirX = (xTwoPoint - xOnePoint).Normalize();
            XYZ dirY = (yPoint - xTwoPoint).Normalize();

            XYZ onePoint = new XYZ(0, 0, 0);
            XYZ twoPoint = new XYZ(0, 0, 0);
            double tempX = 0;
            double tempY = 0;
            if (xDis > 0)
            {
                // Lines parallel to the side direction start every xDis along the edge from
                // xOnePoint, each lenY long, while the offset stays below the edge length.
                do
                {
                    onePoint = xOnePoint + tempX * dirX;
                    twoPoint = xOnePoint + tempX * dirX + lenY * dirY;
                    sPointDic.Add(onePoint, twoPoint);
                    tempX = tempX + xDis;
                } while (tempX < lenX);
            }
            if (yDis > 0)
            {
                // Lines parallel to the edge are offset every yDis along the side direction, each
                // running from the shifted xOnePoint to the shifted xTwoPoint, while the offset
                // stays below lenY.
                do
                {
                    onePoint = xOnePoint + tempY * dirY;
                    twoPoint = xTwoPoint + tempY * dirY;
                    sPointDic.Add(onePoint, twoPoint);
                    tempY = tempY + yDis;
                } while (tempY < lenY);
            }
            return sPointDic;
        }
        /// <summary>
        /// 在一个内框内得到两条位于对角线的坐标
        /// </summary>
        /// <param name="onePoint">第一个坐标</param>
        /// <param name="twoPoint">第二个坐标</param>
        /// <param name="xSide">离内框短边一个坐标的距离</param>
        /// <param name="ySide">离内框长边一个坐标的距离</param>
        /// <returns>按顺序选择出两个坐标</returns>
        public static IList<XYZ> GetDiagonalPoint(XYZ onePoint, XYZ twoPoint, double xSide, double ySide)
        {
            IList<XYZ> xyz = new List<XYZ>();
            double min_x, max_x, min_y;
            double max_y;
            // The two corners are sorted into a min and max corner first, so the points can come
            // in any order.
            min_x = (onePoint.X > twoPoint.X) ? twoPoint.X : onePoint.X;
            max_x = (onePoint.X < twoPoint.X) ? twoPoint.X : onePoint.X;
            min_y = (onePoint.Y > twoPoint.Y) ? twoPoint.Y : onePoint.Y;
            max_y = (onePoint.Y < twoPoint.Y) ? twoPoint.Y : onePoint.Y;
            // The min corner moves right by xSide and the max corner moves down by ySide, both at
            // Z 0: corners (5,1) and (0,4) with xSide 1 and ySide 0.5 give (1,1) and (5,3.5).
            XYZ minP = new XYZ(min_x + xSide, min_y, 0);
            XYZ maxP = new XYZ( max_x, max_y - ySide, 0);
            xyz.Insert(0,minP);
            xyz.Insert(1,maxP);
            return xyz;
        }
        /// <summary>
        /// 在一个外框内最基本的的内部矩形
        /// </summary>
        /// <param name="onePoint">第一个坐标</param>
        /// <param name="twoPoint">第二个坐标</param>
        /// <param name="yPoint">第三个坐标</param>
        /// <param name="xSide">直线斜上方边距离</param>
        /// <param name="ySide">直线斜下方边距离</param>
        /// <returns>第一个坐标最小，第二个最大，第三个是跳线的参考坐标</returns>
        public static IList<XYZ> GetDiagonalPoint(XYZ onePoint, XYZ twoPoint,XYZ yPoint, double xSide, double ySide)
        {
            IList<XYZ> xyz = new List<XYZ>();
            XYZ dirX = (twoPoint - onePoint).Normalize();
            HYLine lineX = new HYLine(onePoint, twoPoint);
            lineX.MakeUnBound();
            // dirY is the unit vector from yPoint's projection onto the unbounded line through the
            // two points toward yPoint, so it is perpendicular to dirX and points to yPoint's
            // side.
            XYZ projectPnt = lineX.GetProject(yPoint);
            XYZ dirY = (yPoint - projectPnt).Normalize(); 
            lineX = new HYLine(twoPoint, twoPoint + dirY);
            lineX.MakeUnBound();
            // xSide shifts along the edge direction and ySide shifts toward yPoint's side; the max
            // corner takes only the ySide shift.
            XYZ minP = onePoint + ySide * dirY + xSide * dirX;
            XYZ maxP = twoPoint + ySide * dirY;
            xyz.Insert(0, minP);
            xyz.Insert(1, maxP);
            // The third point is yPoint when it already lies on the unbounded line through
            // twoPoint along dirY, and otherwise its projection onto that line.
            if (lineX.IsPointOnLine(yPoint))
            {
                xyz.Insert(2, yPoint);
            }
            else
            {
                xyz.Insert(2,lineX.GetProject(yPoint));
            }  
            return xyz;
        }
        #region 获取所有管道的底部信息，绘制详图线
        /// <summary>
        /// 设置详图线的样式
        /// </summary>
        public static void SetDetailLineView(ICollection<ElementId> ids,Autodesk.Revit.UI.ExternalCommandData commandData)
        {
            // Each given element gets a light grey projection-line color override in the active
            // view of the command's document.
            Color color = new Color(200, 200, 200);
            Document doc = commandData.Application.ActiveUIDocument.Document;
            doc.ActiveView.SetHYProjColorOverrideByElement(ids, color);
        }
        #endregion
        /// <summary>
        /// 风管的简化
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="duct"></param>
        public static void SetSystemSimple(Document doc,Duct duct)
        {
            string str = "";
            // The system type is mapped to an abbreviation: the three named cases give SFG, HFG
            // and PFG, and any other type gives FG.
            switch (GetDuctSystemTypeCH(((duct.MEPSystem as MechanicalSystem).SystemType).ToString()))
            {
                case "送风":
                    str = "SFG";
                    break;
                case "回风":
                    str = "HFG";
                    break;
                case "排风":
                    str = "PFG";
                    break;
                default:
                    str = "FG";
                    break;
            }
            // The abbreviation is stored on the duct system's type element, so setting it affects
            // every system of that type; it is written only when the current value is an empty
            // string, so an existing abbreviation is kept.
            Parameter sym = doc.GetElementById(duct.MEPSystem.GetTypeId()).get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_ABBREVIATION_PARAM);
            if (sym.AsString() == "")
            {
                sym.Set(str);
            }
        }
        
        /// <summary>
        /// 判断点在直线的哪儿测
        /// </summary>
        /// <param name="judgePoint">判断点</param>
        /// <param name="lPointOne">直线第一点</param>
        /// <param name="lPointTwo">直线第二点</param>
        /// <returns></returns>
        public static string JudgePointLineSite(XYZ judgePoint, XYZ lPointOne, XYZ lPointTwo)
        {
            string site = "左";
            // The sign tells the side in plan, with Z ignored. For the line from (0,0) to (1,0),
            // point (0,1) gives -1 and "左", and point (0,-1) gives +1 and "右"; only an exact zero
            // gives "中".
            double result = (lPointTwo.Y - lPointOne.Y) * judgePoint.X + (lPointOne.X - lPointTwo.X) * judgePoint.Y + 
                (lPointTwo.X * lPointOne.Y - lPointOne.X * lPointTwo.Y);
            if (result > 0)
            {
                site = "右";
            }
            else if(result == 0)
            {
                site = "中";
            }
            else if (result < 0)
            {
                site = "左";
            }
            return site;
        }
        /// <summary>
        /// 获得风管宽度和直径
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static double GetDuctWidthorDiameter(Duct duct)
        {
            double widthOrDiameter = 0;
            // Every connector is checked and the last Rect or Round one decides which parameter is
            // read; Oval connectors leave the earlier value, and a duct with none of those shapes
            // returns 0.
            foreach (Connector con in duct.ConnectorManager.Connectors)
            {
                Parameter parameter = null;
                if (con.Shape == ConnectorSharp.Oval)
                {//椭圆风管
                }
                else if (con.Shape == ConnectorSharp.Rect)
                {//矩形
                    parameter = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                    widthOrDiameter = parameter.AsDouble();
                }
                else if (con.Shape == ConnectorSharp.Round)
                {//圆形风管
                    parameter = duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                    widthOrDiameter = parameter.AsDouble();
                }
            }
            return widthOrDiameter;
        }
        /// <summary>
        /// 获得风管高度和直径
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static double GetDuctHeightorDiameter(Duct duct)
        {
            double heightOrDiameter = 0;
            // Same rule as the width method: the last Rect or Round connector picks the height or
            // diameter parameter, Oval is skipped, and 0 comes back if nothing matches.
            foreach (Connector con in duct.ConnectorManager.Connectors)
            {
                Parameter parameter = null;
                if (con.Shape == ConnectorSharp.Oval)
                {//椭圆风管
                }
                else if (con.Shape == ConnectorSharp.Rect)
                {//矩形
                    parameter = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                    heightOrDiameter = parameter.AsDouble();
                }
                else if (con.Shape == ConnectorSharp.Round)
                {//圆形风管
                    parameter = duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                    heightOrDiameter = parameter.AsDouble();
                }
            }
            return heightOrDiameter;
        }
    }
}

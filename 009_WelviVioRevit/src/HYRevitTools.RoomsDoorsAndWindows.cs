/*
 * Static Revit helpers for plumbing and room work: joining pipe connectors, measuring plane
 * angles, polygon area, point-in-polygon tests and centroids, finding doors and windows on a room
 * or space boundary, reading floor height from a plan view range, and reading sanitary fixture
 * data from extensible storage. Most methods stand alone and keep no shared state.
 * GetDoorsAndWindowsInRoom runs through the door and window wrappers into
 * GetDoorsOrWindowsInSpaceOrRoom. Centroid(Element) builds a curve array for Centroid(CurveArray).
 * The family-name overload of GetSetSanitaryData finds a matching instance and passes it to the
 * element overload.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.Revit
{
    public partial class HYRevitTools
    {
        /// <summary>
        /// 连接两个图元：暂时规定，图元的每个位置只能有一根管连接
        /// </summary>
        public static bool ConnectTwoElement(Element elem1,Pipe elem2)
        {
            // Connectors from both elements are paired only when their origins coincide, their Z
            // axes point in opposite directions (so they face each other), and neither is
            // connected yet. At most one connection is made, because the inner break plus the
            // outer isSuccess check stop both loops at the first match. The result is false when
            // no pair qualifies.
            bool isSuccess = false;

            List<Connector> conns1 = GetElementAllConnector(elem1);
            List<Connector> conns2 = GetConnectorAll(elem2);
            foreach(Connector conn1 in conns1)
            {
                foreach (Connector conn2 in conns2)
                {
                    if(conn1.Origin.IsAlmostEqualTo(conn2.Origin)
                        && conn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-conn2.CoordinateSystem.BasisZ)
                        && !conn1.IsConnected
                        && !conn2.IsConnected)
                    {
                        conn1.ConnectTo(conn2);
                        isSuccess = true;
                        break;
                    }
                }
                if(isSuccess)
                {
                    break;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// 连接两个图元：暂时规定，图元的每个位置只能有一根管连接
        /// </summary>
        public static bool ConnectTwoElement(Connector conn, Pipe elem2)
        {
            // Same matching rule as the element overload, but only the given connector is tried
            // against the pipe's connectors, and at most one link is made.
            bool isSuccess = false;
            List<Connector> conns2 = GetConnectorAll(elem2);

            foreach (Connector conn2 in conns2)
            {
                if (conn.Origin.IsAlmostEqualTo(conn2.Origin)
                    && conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-conn2.CoordinateSystem.BasisZ)
                    && !conn.IsConnected
                    && !conn2.IsConnected)
                {
                    conn.ConnectTo(conn2);
                    isSuccess = true;
                    break;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Both vectors are flattened onto XY, and the result is the angle measured
        /// counterclockwise from vector1 to vector2, in the range 0 to 2π.
        /// </summary>
        public static double GetTwoXYVectorAngle(XYZ vector1, XYZ vector2)
        {
            double angle = 0.0;

            XYZ tempVector1 = new XYZ(vector1.X, vector1.Y, 0);
            XYZ tempVector2 = new XYZ(vector2.X, vector2.Y, 0);

            // The normalized cross product is +Z when the turn from vector1 to vector2 is
            // counterclockwise. For (1,0) to (0,1) the cross is +Z, so the result is π/2. For
            // (1,0) to (0,-1) the cross is -Z, so the result is 2π − π/2 = 3π/2.
            XYZ cross = tempVector1.CrossProduct(tempVector2).Normalize();
            angle = tempVector1.AngleTo(tempVector2);
            if (!cross.IsAlmostEqualTo(XYZ.BasisZ))
            {
                angle = 2 * Math.PI - tempVector1.AngleTo(tempVector2);
            }
            return angle;
        }
        /// <summary>
        /// Same rule as GetTwoXYVectorAngle, but about an arbitrary axis and with no flattening:
        /// the plain angle is kept when vector1×vector2 points along direction, and 2π minus it
        /// otherwise. The two ifs are exact complements, so exactly one of them assigns.
        /// </summary>
        public static double GetTwoVectorAngle(XYZ vector1, XYZ vector2, XYZ direction)
        {
            double angle = 0.0;
            XYZ cross = vector1.CrossProduct(vector2).Normalize();
            if (cross.IsAlmostEqualTo(direction.Normalize()))
            {
                angle = vector1.AngleTo(vector2);
            }

            if (!cross.IsAlmostEqualTo(direction.Normalize()))
            {
                angle = 2 * Math.PI - vector1.AngleTo(vector2);
            }
            return angle;
        }

        /// <summary>
        /// 计算两个向量的夹角
        /// </summary>
        /// <param name="vectorStart">起点向量</param>
        /// <param name="vectorEnd">终点向量</param>
        /// <param name="planeNormal">法向量</param>
        /// <returns>角度</returns>
        public static double GetAngleOnPlaneTo(XYZ vectorStart, XYZ vectorEnd, XYZ planeNormal)
        {
            // Revit's AngleOnPlaneTo gives the counterclockwise angle about planeNormal, in the
            // range 0 to 2π.
            return vectorStart.AngleOnPlaneTo(vectorEnd, planeNormal);
        }

        /// <summary>
        /// diameter is in millimetres. The "公称半径" parameter is preferred and is given half the
        /// value, so 25 mm becomes 12.5 mm before conversion to feet. Only when that parameter is
        /// missing or read-only is "公称直径" given the full value. errormsg is written only when both
        /// fail.
        /// </summary>
        public static bool SetFamilyInstanceDiameter(FamilyInstance fi, double diameter, ref string errormsg)
        {
            bool issuccess = false;

            Parameter p = fi.GetParameter("公称半径");
            if (p != null && !p.IsReadOnly)
            {
                p.Set(NumbericTools.mmToFeet(diameter / 2));
                issuccess = true;
            }
            else
            {
                p = fi.GetParameter("公称直径");
                if (p != null && !p.IsReadOnly)
                {
                    p.Set(NumbericTools.mmToFeet(diameter));
                    issuccess = true;
                }
                else
                {
                    errormsg = "族实例的公称直径和公称半径均为只读";
                }
            }

            return issuccess;
        }

        public static Level GetLevelClose(XYZ xyz, Document doc)
        {
            Level result = null;
            // hMin starts at 1000 internal units, so a level farther than that from the point is
            // never chosen, and the result is null when no level is close enough. With levels at 0
            // and 10 and Z = 7, the differences are 7 and 3, so the second level wins. On a tie
            // the first level found is kept, because the comparison is strict.
            List<Element> levels = HYElementFilter.GetElementByClass(typeof(Level), doc);
            double hMin = 1000;
            double hDiff = 0;

            foreach (Level l in levels)
            {
                hDiff = Math.Abs(l.Elevation - xyz.Z);
                if (hMin > hDiff)
                {
                    result = l;
                    hMin = hDiff;
                }
            }
            return result;
        }

        public static bool IsSameSizeTwoConnector(Connector conn1, Connector conn2)
        {
            bool isSame = false;

            // Different shapes never match. Round connectors compare only their radius. Every
            // other shape compares both width and height. Each check uses a tolerance of 0.001
            // internal units.
            if (conn1.Shape == conn2.Shape)
            {
                if (conn1.Shape == ConnectorSharp.Round)
                {
                    if (Math.Abs(conn1.Radius - conn2.Radius) < 0.001)
                    {
                        isSame = true;
                    }
                }
                else
                {
                    if (Math.Abs(conn1.Width - conn2.Width) < 0.001 && Math.Abs(conn1.Height - conn2.Height) < 0.001)
                    {
                        isSame = true;
                    }
                }
            }

            return isSame;
        }

        public static void SetFamilyInstanceOffSet(Element elem, Level level, double offset)
        {
            // The level is written only when both the parameter and the level exist. The "偏移量"
            // offset is set regardless, with the value passed through unconverted, so the caller
            // must supply internal units.
            Parameter p = elem.get_Parameter(BuiltInParameter.INSTANCE_SCHEDULE_ONLY_LEVEL_PARAM);
            if (p != null && level != null)
            {
                p.Set(level.Id);
            }
            p = elem.GetParameter("偏移量");
            if (p != null)
            {
                p.Set(offset);
            }
        }

        /// <summary>
        /// The area is found by fanning triangles out from points[0] and summing the cross
        /// products, which gives twice the signed area. Only X and Y are used. For the square
        /// (0,0),(1,0),(1,1),(0,1) the two terms are 1 and 1, and the sum 2 halves to an area of 1.
        /// The absolute value makes the winding direction irrelevant.
        /// </summary>
        public static double CalArea(List<XYZ> points)
        {
            int iRc = 0;
            int iCalc = points.Count;
            int iNextPoint = 0;

            // When the last entry repeats the first, it is left out of the count, so a closed ring
            // is not treated as having an extra vertex.
            if(points.First() == points.Last())//多段线闭合的起始点在View平面上投影会有两个点重合，所以减掉点重复处的索引
            {
                iCalc -= 1;
            }

            // Fewer than three distinct vertices enclose no area, so 0 is returned.
            if (iCalc < 3)
            {
                return 0;
            }
            double dArea = 0.0;

            for (iNextPoint = 1; iNextPoint < iCalc - 1; iNextPoint++)
            {
                iRc = iNextPoint + 1;
                dArea += (points[iNextPoint].X - points[0].X) * (points[iRc].Y - points[0].Y) -
                    (points[iRc].X - points[0].X) * (points[iNextPoint].Y - points[0].Y);
            }

            if (Math.Abs(dArea) > 0.0)
            {
                return Math.Abs(dArea / 2.0);
            }
            return 0;
        }

        public static List<ViewType> ListViewNeed(int model)
        {
            // Plan and ceiling plan views are always allowed. Only model == 2 also permits 3D and
            // elevation views; every other value leaves just the two plan types.
            List<ViewType> viewTypes = new List<ViewType>();
            viewTypes.Add(ViewType.FloorPlan);
            viewTypes.Add(ViewType.CeilingPlan);
            if (model == 2)
            {
                viewTypes.Add(ViewType.ThreeD);
                viewTypes.Add(ViewType.Elevation);
            }
            return viewTypes;
        }

        public static bool ViewCheck(UIDocument uiDoc, List<ViewType> viewTypes)
        {
            Document doc = uiDoc.Document;
            bool result = false;
            // The method returns true straight away when the active view already has one of the
            // allowed types.
            foreach (ViewType vt in viewTypes)
            {
                if (doc.ActiveView.ViewType == vt)
                {
                    result = true;
                }
            }

            if (!result)
            {
                // The candidate list for the picker is built from non-template views whose type is
                // in viewTypes. The inner break adds each view once.
                List<Element> viewsTemp = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_Views);
                List<View> views = new List<View>();
                foreach (Element elem in viewsTemp)
                {
                    foreach (ViewType vt in viewTypes)
                    {
                        if ((elem as View).ViewType == vt && !(elem as View).IsTemplate)
                        {
                            views.Add(elem as View);
                            break;
                        }
                    }
                }
                // 由于视图只支持平面视图和三维视图，可能会需要进行一个切换，在这里提供一个切换视图的功能
                ViewFormSelect form = new ViewFormSelect(views);
                DialogResult dr = form.ShowDialog();
                // The user must confirm and pick a view; the active view is switched to it and
                // true is returned. Cancelling the dialog, or closing it without a choice, returns
                // false and leaves the active view unchanged.
                if (dr == DialogResult.OK && form.viewId != null)
                {
                    uiDoc.ActiveView = doc.GetElementById(form.viewId) as View;
                }
                else
                {
                    return false;
                }
                
            }
            return true;
        }

        /// <summary>
        /// This is a ray-casting test: it counts the polygon edges that a vertical ray from pt
        /// crosses above it. An odd count means inside. Only X and Y are used, and the last vertex
        /// is joined back to the first.
        /// </summary>
        public static bool Contains(XYZ pt, List<XYZ> lstPts) 
        {
            int count = 0;
            if(lstPts.Count < 3)
            {
                return false;
            }
            for (int i = 0; i < lstPts.Count; i++)
            {
                // This branch handles the closing edge from the last vertex back to lstPts[0].
                if (i == lstPts.Count - 1)
                {
                    double K = (lstPts[0].Y - lstPts[i].Y) / (lstPts[0].X - lstPts[i].X);
                    // B1 and B2 test a half-open X span, so a vertex shared by two edges is
                    // counted once. A vertical edge has an empty span and is never counted, so its
                    // infinite or undefined slope K never reaches the count.
                    bool B1 = lstPts[i].X <= pt.X && pt.X < lstPts[0].X;
                    bool B2 = lstPts[0].X <= pt.X && pt.X < lstPts[i].X;
                    // B3 is true when pt lies below the edge line evaluated at pt.X.
                    bool B3 = pt.Y < (K * (pt.X - lstPts[i].X) + lstPts[i].Y);
                    if ((B1 || B2))
                    {
                        if (B3)
                        {
                            count += 1;
                        }
                    }
                }
                else
                {
                    // K is the slope of the edge from vertex i to vertex i+1, used by B3 to find
                    // the edge's Y at pt.X.
                    double K = (lstPts[i + 1].Y - lstPts[i].Y) / (lstPts[i + 1].X - lstPts[i].X);
                    bool B1 = lstPts[i].X <= pt.X && pt.X < lstPts[i + 1].X;
                    bool B2 = lstPts[i + 1].X <= pt.X && pt.X < lstPts[i].X;
                    bool B3 = pt.Y < (K * (pt.X - lstPts[i].X) + lstPts[i].Y);

                    if (B1 || B2)
                    {
                        if (B3)
                        {
                            count += 1;
                        }
                    }
                }
            }
            bool isInside = !(count % 2 == 0);
            return isInside;
        }



        /// <summary>
        /// 返回单位已经转换为传入参数单位的质心
        /// </summary>
        public static XYZ Centroid(Element room)
        {
            CurveArray curveArray = new CurveArray();
            IList<IList<BoundarySegment>> boundarySegments = null;
            if(room is Room)
            {
                // Boundaries come from the default SpatialElementBoundaryOptions for either a Room
                // or a Space.
                boundarySegments = (room as Room).GetBoundarySegments(new SpatialElementBoundaryOptions());
            }
            else if(room is Space)
            {
                boundarySegments = (room as Space).GetBoundarySegments(new SpatialElementBoundaryOptions());
            }
            // Every boundary loop is added to one curve array; each later loop is joined to the
            // first loop's start by a pair of opposite bridge lines, which cancel in the shoelace
            // sum, so every loop is closed on its own.
            XYZ firstStart = null;
            foreach (IList<BoundarySegment> loop in boundarySegments)
            {
                List<Curve> loopCurves = loop.Select(roomBS =>
                                     (Curve)UnifiedModified.GetBoundarySegmentCurve(roomBS)).ToList();
                if (loopCurves.Count == 0)
                {
                    continue;
                }
                // Each loop is anchored at the start point of its first curve. Empty loops are
                // skipped so that they add no bridge lines.
                XYZ loopStart = loopCurves[0].GetEndPoint(0);
                if (firstStart != null)
                {
                    curveArray.Append(Line.CreateBound(firstStart, loopStart));
                }
                foreach (Curve item in loopCurves)
                {
                    curveArray.Append(item);
                }
                if (firstStart != null)
                {
                    curveArray.Append(Line.CreateBound(loopStart, firstStart));
                }
                else
                {
                    firstStart = loopStart;
                }
            }

            // Only X and Y are taken from the curve centroid. Z comes from the element's location
            // point, because Centroid(CurveArray) takes Z from the first tessellated point.
            XYZ point = Centroid(curveArray);
            XYZ point1 = (room.Location as LocationPoint).Point;
            return new XYZ(point.X, point.Y, point1.Z);
        }

        /// <summary>
        /// Each curve is tessellated and its last point dropped, because it repeats the next
        /// curve's start. The resulting polygon's centroid is then found with the standard
        /// area-weighted shoelace sums: Cx = Σ(xi + xi+1)·ci / (6A), where ci is the cross term of
        /// one edge.
        /// </summary>
        public static XYZ Centroid(CurveArray curveArray)
        {
            List<XYZ> pts = new List<XYZ>();
            foreach (Curve curve in curveArray)
            {
                IList<XYZ> xyzTemp = curve.Tessellate();
                for (int i = 0; i < xyzTemp.Count - 1; ++i)
                {
                    pts.Add(xyzTemp[i]);
                }
            }
            double signedArea = 0;
            double centroidX = 0;
            double centroidY = 0;
            int num = pts.Count;
            // The loop covers edges from i to i+1 up to the second-to-last point. The three lines
            // after it add the closing edge from the last point back to the first.
            for (int i = 0; i < num - 1; i++)
            {
                // Shoelace formula.
                signedArea += (pts[i].X * pts[i + 1].Y - pts[i + 1].X * pts[i].Y) / 2;
                centroidX += (pts[i].X * pts[i + 1].Y - pts[i + 1].X * pts[i].Y) * (pts[i].X + pts[i + 1].X);
                centroidY += (pts[i].X * pts[i + 1].Y - pts[i + 1].X * pts[i].Y) * (pts[i].Y + pts[i + 1].Y);
            }
            signedArea += (pts[num - 1].X * pts[0].Y - pts[0].X * pts[num - 1].Y) / 2;
            centroidX += (pts[num - 1].X * pts[0].Y - pts[0].X * pts[num - 1].Y) * (pts[num - 1].X + pts[0].X);
            centroidY += (pts[num - 1].X * pts[0].Y - pts[0].X * pts[num - 1].Y) * (pts[num - 1].Y + pts[0].Y);
            // Both sums and the area share the same sign, so a clockwise outline gives the same
            // centroid as a counterclockwise one. For the unit square (0,0),(1,0),(1,1),(0,1): A =
            // 1, ΣX = 3 and ΣY = 3, so the centroid is (0.5, 0.5).
            centroidX /= 6 * signedArea;
            centroidY /= 6 * signedArea;

            return new XYZ(centroidX, centroidY, pts[0].Z);
        }

        public static List<Element> GetDoorInRoom(Room room)
        {
            return GetDoorsInSpaceOrRoom(room);
        }

        public static List<Element> GetWindowsInRoom(Room room)
        {
            return GetWindowsInSpaceOrRoom(room);
        }
        public static List<Element> GetDoorsAndWindowsInRoom(Room room)
        {
            // The windows are appended to the same list the door query returned. Doors come first,
            // then windows.
            List<Element> elems = GetDoorInRoom(room);
            if (elems != null)
            {
                elems.AddRange(GetWindowsInRoom(room));
            }
            return elems;
        }

        public static List<Element> GetWindowsInSpaceOrRoom(Element spaceOrRoom)
        {
            return GetDoorsOrWindowsInSpaceOrRoom(spaceOrRoom, BuiltInCategory.OST_Windows);
        }
        public static List<Element> GetDoorsInSpaceOrRoom(Element spaceOrRoom)
        {
            return GetDoorsOrWindowsInSpaceOrRoom(spaceOrRoom, BuiltInCategory.OST_Doors);
        }

        public static bool BePipeSysClassType(Pipe pipe,MEPSystemClassification mepSysClass)
        {
            bool issuccess = false;

            // The pipe's system class is compared with mepSysClass; the result is true only on an
            // exact match.
            if(pipe.MEPSystem.GetSystemClass() == mepSysClass)
            {
                issuccess = true;
            }

            return issuccess;
        }

        public static List<Element> GetDoorsOrWindowsInSpaceOrRoom(Element spaceOrRoom, BuiltInCategory doorOrwindowBuiltInCategory)
        {
            // Elements that are neither a Room nor a Space give null rather than an empty list.
            if (!(spaceOrRoom is Room) && !(spaceOrRoom is Space))
            {
                return null;
            }
            List<Element> temp = new List<Element>();
            List<Element> eleList = new List<Element>();
            IList<IList<BoundarySegment>> boundarySegments = (spaceOrRoom as SpatialElement).
                                                             GetBoundarySegments
                                                             (new SpatialElementBoundaryOptions());
            Document doc = spaceOrRoom.Document;
            foreach(IList<BoundarySegment> item in boundarySegments)
            {
                // These are the elements that bound each segment, such as walls. Their bounding
                // boxes are used below to search for openings hosted near the boundary.
                eleList.AddRange(item.Select(segment => UnifiedModified.GetBoundarySegmentElement(doc, segment)));               
            }

            //房间相关的转换为墙边界,随后墙边界的线转换为， 以方便用函数curve.Project()
            List<Curve> roomBoundaryCurve = GetSpaceOrRoomBoundaryCurve(spaceOrRoom);

            foreach (Element dw in eleList)
            {
                // The active view's box is preferred, with the model box as a fallback. An element
                // that has neither is skipped.
                BoundingBoxXYZ bb = dw.get_BoundingBox(spaceOrRoom.Document.ActiveView) ?? dw.get_BoundingBox(null);
                if (bb == null)
                {
                    continue;
                }
                Outline myOutLn = new Outline(bb.Min, bb.Max);
                // 创建过滤器 
                BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(myOutLn);
                //输入当前文档，过滤文档元素 
                FilteredElementCollector collector2 = new FilteredElementCollector(spaceOrRoom.Document);
                //过滤所需的元素 
                IList<Element> roomL = collector2.OfCategory(doorOrwindowBuiltInCategory).WherePasses(filter).ToElements();
                foreach (Element elem in roomL)
                {
                    // The width is read from the instance first and from its type when the
                    // instance lacks the parameter. A missing width counts as 0.
                    BuiltInParameter widthBip = doorOrwindowBuiltInCategory == BuiltInCategory.OST_Windows
                        ? BuiltInParameter.WINDOW_WIDTH : BuiltInParameter.DOOR_WIDTH;
                    Parameter widthParam = elem.get_Parameter(widthBip);
                    if (widthParam == null && elem is FamilyInstance)
                    {
                        widthParam = (elem as FamilyInstance).Symbol.get_Parameter(widthBip);
                    }
                    double elemWidth = widthParam != null ? widthParam.AsDouble() : 0;
                    // The tolerance is the hypotenuse of the opening width and 300 mm converted to
                    // feet (300 / 304.8). For a 900 mm door, 2.953 ft and 0.984 ft give about 3.11
                    // ft.
                    double projectDistance = Math.Sqrt(elemWidth * elemWidth + Math.Pow(300 / 304.8, 2));
                    foreach (Curve curve in roomBoundaryCurve)
                    {
                        XYZ elemPt = (elem.Location as LocationPoint).Point;
                        HYCurve hyc = new HYCurve(curve);
                        XYZ projectPoint = hyc.GetProject(elemPt, false);
                        // A candidate is kept when its location point lies within the tolerance of
                        // the point HYCurve.GetProject returns on any room boundary curve. The
                        // break stops checking curves once one matches.
                        if (projectPoint.DistanceTo(elemPt) < projectDistance)
                        {
                            temp.Add(elem);
                            break;
                        }
                    }
                }
            }

            // The same opening can be found through several boundary elements or loops, so
            // duplicates are removed by Id, keeping the first occurrence.
            return temp.GroupBy(d => d.Id).Select(d => d.FirstOrDefault()).ToList();
        }

        public static XYZ SetZToZero(XYZ xyz)
        {
            // A null input is passed through as null rather than raising an error.
            if(xyz == null)
            {
                return null;
            }

            return new XYZ(xyz.X, xyz.Y, 0);
        }

        /// <summary>
        /// 根据标高的问题，来得到楼层的高度
        /// </summary>
        public static BraleZaRange GetFloorHeigh(Document doc, View view)
        {
            // Any exception, including the one raised when view is not a ViewPlan, ends in the
            // catch, which returns pfh with whatever has been set so far.
            BraleZaRange pfh = new BraleZaRange();
            try
            {
                ViewPlan viewPlanTemp = view as ViewPlan;
                PlanViewRange pvr = viewPlanTemp.GetViewRange();
                // The bottom clip plane's level is stored as levelTop, and the cut plane's level
                // as levelButton. The floor classification below depends on this pairing.
                ElementId eleIdTop = pvr.GetLevelId(PlanViewPlane.BottomClipPlane);
                ElementId eleIdBotton = pvr.GetLevelId(PlanViewPlane.CutPlane);
                Level levelTop = doc.GetElementById(eleIdTop) as Level;
                Level levelButton = doc.GetElementById(eleIdBotton) as Level;

                // When neither plane is tied to a level, the height is the absolute cut-plane
                // offset and the floor is treated as a middle floor.
                if (levelTop == null && levelButton == null)
                {
                    pfh.height = Math.Abs(pvr.GetOffset(PlanViewPlane.CutPlane));
                    pfh.floorM = BraleZaRange.FloorMark.MidFloor;
                    return pfh;
                }


                // When only one of the two levels resolves, the floor is marked top or bottom and
                // height keeps its default.
                if (levelTop != null && levelButton == null)
                {
                    pfh.floorM = BraleZaRange.FloorMark.TopFloor;//是顶层
                    return pfh;
                }

                if (levelTop == null && levelButton != null)
                {
                    pfh.floorM = BraleZaRange.FloorMark.ButtonFloor;//是底层
                    return pfh;
                }

                pfh.floorM = BraleZaRange.FloorMark.MidFloor;//是中间层
                // When both planes use the same level, the cut-plane offset is the only height
                // available. Otherwise the height is the elevation gap between the two levels.
                if (levelTop.Name == levelButton.Name)
                {
                    pfh.height = Math.Abs(pvr.GetOffset(PlanViewPlane.CutPlane));
                }
                else
                {
                    pfh.height = Math.Abs(levelTop.Elevation - levelButton.Elevation);
                }
                return pfh;
            }
            catch
            {
                return pfh;
            }

        }

        public static string GetSetSanitaryShortName(Element elem)
        {
            SetSanitaryData sanitaryData = new SetSanitaryData();
            // The schema is looked up with a null name. When it or the element's entity for it is
            // absent, an empty string is returned, and a failed read also yields an empty string.
            Schema schema = GetSchema(null);
            if (schema == null)
            {
                return string.Empty;
            }
            Entity entity = elem.GetEntity(schema);
            if (entity.Schema == null)
            {
                return string.Empty;
            }
            try
            {
                string shortname = GetSanitaryData<String>(schema, elem, SanitaryPara.ShortName, typeof(string));
                return shortname;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public static SetSanitaryData GetSetSanitaryData(Document doc, string familyName)
        {
            try
            {
                // The host document is searched first, then each linked document, so a matching
                // instance in the host takes priority.
                List<Document> docs = new List<Document>();
                docs.Add(doc);
                List<LinkedDocument> linkedDocs = RevitUtility.GetLinkedDocuments(doc).ToList();
                foreach (LinkedDocument lkDoc in linkedDocs)
                {
                    docs.Add(lkDoc.Document);
                }
                foreach (Document eachDoc in docs)
                {
                    FilteredElementCollector collector = new FilteredElementCollector(eachDoc);
                    collector.OfCategory(BuiltInCategory.OST_PlumbingFixtures);
                    collector.OfClass(typeof(FamilyInstance));
                    foreach (Element elem in collector)
                    {
                        // The family name is compared with exact, case-sensitive Equals. The first
                        // match is read through the element overload, using the host doc,
                        // whichever document the instance lives in.
                        if ((elem as FamilyInstance).Symbol.Family.Name.Equals(familyName))
                        {
                            return GetSetSanitaryData(doc, elem);
                        }
                    }
                }

               
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Gets the sanitary data.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <param name="elem">The Element.</param>
        /// <returns>SetSanitaryData.</returns>                
        public static SetSanitaryData GetSetSanitaryData(Document doc, Element elem)
        {
            //初始化一个数据包
            SetSanitaryData sanitaryData = new SetSanitaryData();
            Schema schema = null;
            Entity entity = null;

            // tempElem keeps the original fixture, because elem may be replaced below by
            // GetEntityData or by ProjectInformation, while hot and cold points must be placed
            // from the fixture itself.
            Element tempElem = elem;//这里是在elem改变之前让点垂直排布的元素来的它的角度

            if (elem.Document.IsLinked)
            {
                schema = GetSchema(null);
                // For a linked element, the default schema is tried first through GetEntityData,
                // which may reassign elem.
                entity = GetEntityData(ref elem, schema, doc);
                if (entity == null)
                {
                    // Otherwise a schema named with HYBathroomPre plus the family name is tried.
                    // If it exists, the data is read from the host's ProjectInformation, so elem
                    // is switched to it for every later read. If it does not exist, the default
                    // schema is read straight from elem.
                    string name = HYBathroomPre + (elem as FamilyInstance).Symbol.Family.Name;
                    schema = GetSchema(name);
                    if (schema == null)
                    {
                        schema = GetSchema(null);
                        if (schema == null)
                        {
                            return null;
                        }
                        entity = elem.GetEntity(schema);
                    }
                    else
                    {
                        entity = doc.ProjectInformation.GetEntity(schema);
                        elem = doc.ProjectInformation;
                    }
                }
            }
            else
            {
                schema = GetSchema(null);
                entity = GetEntityData(ref elem, schema, doc);
            }

            // A missing entity, or an entity without a schema (the element has no stored data),
            // gives null.
            if (entity == null || entity.Schema == null)
            {
                return null;
            }

            try
            {
                sanitaryData.SanitaryType = GetSanitaryData<String>(schema, elem, SanitaryPara.SanitaryType, typeof(string));
                sanitaryData.HotPointVector = GetSanitaryData<XYZ>(schema, elem, SanitaryPara.HotPointVector, typeof(XYZ));
                sanitaryData.ColdPointVector = GetSanitaryData<XYZ>(schema, elem, SanitaryPara.ColdPointVector, typeof(XYZ));
                sanitaryData.PointOffset = GetSanitaryData<double>(schema, elem, SanitaryPara.PointOffset, typeof(double));
                sanitaryData.ColdOffset = GetSanitaryData<double>(schema, elem, SanitaryPara.ColdOffset, typeof(double));
                sanitaryData.HotOffset = GetSanitaryData<double>(schema, elem, SanitaryPara.HotOffset, typeof(double));
                sanitaryData.Trap = GetSanitaryData<int>(schema, elem, SanitaryPara.Trap, typeof(int));
                sanitaryData.DrainEquivalent = GetSanitaryData<double>(schema, elem, SanitaryPara.DrainEquivalent, typeof(double));
                sanitaryData.DrainFlow = GetSanitaryData<double>(schema, elem, SanitaryPara.DrainFlow, typeof(double));
                sanitaryData.FeedEquivalent = GetSanitaryData<double>(schema, elem, SanitaryPara.FeedEquivalent, typeof(double));
                sanitaryData.FeedFlow = GetSanitaryData<double>(schema, elem, SanitaryPara.FeedFlow, typeof(double));
                sanitaryData.HotAngle = GetSanitaryData<double>(schema, elem, SanitaryPara.HotAngle, typeof(double));
                sanitaryData.ColdAngle = GetSanitaryData<double>(schema, elem, SanitaryPara.ColdAngle, typeof(double));
                sanitaryData.ShortName = GetSanitaryData<String>(schema, elem, SanitaryPara.ShortName, typeof(string));
                sanitaryData.KeyTerminal = GetSanitaryData<String>(schema, elem, SanitaryPara.fieldNew, typeof(string));
                // Hot and cold points are computed only for a non-zero offset vector, and only
                // when the active view is neither 3D nor a drafting view. Otherwise those points
                // keep their defaults.
                if (sanitaryData.HotPointVector != null && !sanitaryData.HotPointVector.IsAlmostEqualTo(new XYZ(0, 0, 0))
                    && doc.ActiveView.ViewType != ViewType.ThreeD && doc.ActiveView.ViewType != ViewType.DraftingView)
                {
                    sanitaryData.HotPoint = GetElemPoint(sanitaryData, sanitaryData.HotPointVector, sanitaryData.HotAngle, tempElem, doc);
                }

                if (sanitaryData.ColdPointVector != null && !sanitaryData.ColdPointVector.IsAlmostEqualTo(new XYZ(0, 0, 0))
                    && doc.ActiveView.ViewType != ViewType.ThreeD && doc.ActiveView.ViewType != ViewType.DraftingView)
                {
                    sanitaryData.ColdPoint = GetElemPoint(sanitaryData, sanitaryData.ColdPointVector, sanitaryData.ColdAngle, tempElem, doc);
                }
                return sanitaryData;
            }
            catch (Exception)
            {
                // Any failed field read shows a message box and returns null, so none of the
                // partially filled data is returned.
                MessageBox.Show("Exception");
                return null;
            }
        }
    }
}

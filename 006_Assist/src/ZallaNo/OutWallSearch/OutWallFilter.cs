/*
 * Finds exterior walls on one floor by letting Revit generate temporary rooms and checking which
 * face of each wall touches a room boundary. The public Search overloads collect the walls, either
 * from a plan view or from the caller, and gather room boundary segments through GetRoomDataInfos.
 * Inside a transaction that is always rolled back, that method deletes the rooms in the level's
 * floor plan and places new rooms in the unplaced plan circuits. GetWallDataInfos turns each wall
 * into a WallData holding its centre line and both face lines offset by half the width. The
 * private Search then marks every face that overlaps a boundary segment of the same wall. Walls
 * with a room on at most one face are appended to the output list, together with a parallel flag
 * comparing the room-derived direction with the wall's own Orientation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;

using Assist;
using Transfer.Utils;

namespace ZallaNo.OutWallSearch
{
    //外墙搜索工具类
    public class OutWallFilter
    {
        /// <summary>
        /// Convenience overload that discards the orientation flags.
        /// </summary>
        public static bool Search(Document doc, ElementId viewId, ref List<Wall> outWallList)
        {
            List<bool> isOrientationRight = new List<bool>();
            return Search(doc, viewId, ref outWallList, ref isOrientationRight);
        }

        //搜索当前平面视图所在楼层平面中的外墙——无法处理异形楼板外墙
        public static bool Search(Document doc, ElementId viewId, ref List<Wall> outWallList, ref List<bool> isOrientationRight)
        {
            //获取筛选集合，当前平面视图中的墙
            FilteredElementCollector filteredView = new FilteredElementCollector(doc, viewId);
            // The collector is scoped to the view, so only walls visible in that view are
            // considered.
            IList<Element> elms = filteredView.OfClass(typeof(Wall)).ToElements();
            //获取相同楼层标高下所有墙体对象,被水平平面剖切到的
            List<Wall> wallsByLevel = new List<Wall>();
            foreach (var elm in elms)
            {
                Wall wall = elm as Wall;

                //只保留带有“已附着顶部”参数的墙
                if (!wall.ParametersMap.Contains("已附着顶部") &&
                    !wall.ParametersMap.Contains("Top is Attached"))
                {
                    continue;
                }

                wallsByLevel.Add(wall);
            }


            // The level comes from the view's generating level. Room data is then gathered from
            // the first floor plan found at that level's elevation, which need not be this view.
            ViewPlan view = doc.GetElement(viewId) as ViewPlan;
            Level level = view.GenLevel;

            // On failure the method returns false before any wall is appended to the output lists.
            List<RoomData> roomDataList = new List<RoomData>();
            if (!GetRoomDataInfos(doc, level.Id, ref roomDataList))
            {
                return false;
            }

            List<WallData> wallDataList = new List<WallData>();
            if (!GetWallDataInfos(wallsByLevel, ref wallDataList))
            {
                return false;
            }

            return Search(doc, roomDataList, wallDataList, ref outWallList, ref isOrientationRight);
        }

        /// <summary>
        /// Convenience overload for a caller-supplied wall list that discards the orientation
        /// flags.
        /// </summary>
        public static bool Search(Document doc, ElementId levelId, List<Wall> wallsByLevel, ref List<Wall> outWallList)
        {
            List<bool> isOrientationRight = new List<bool>();
            return Search(doc, levelId, wallsByLevel, ref outWallList, ref isOrientationRight);
        }

        //搜索指定标高下方的同名平面视图中的外墙——无法处理异形楼板外墙 
        public static bool Search(Document doc, ElementId levelId, 
            List<Wall> wallsByLevel, ref List<Wall> outWallList, ref List<bool> isOrientationRight)
        {
            // Same pipeline as the view-based overload, but the caller decides which walls are
            // tested.
            List<RoomData> roomDataList = new List<RoomData>();
            if (!GetRoomDataInfos(doc, levelId, ref roomDataList))
            {
                return false;
            }

            List<WallData> wallDataList = new List<WallData>();
            if (!GetWallDataInfos(wallsByLevel, ref wallDataList))
            {
                return false;
            }

            return Search(doc, roomDataList, wallDataList, ref outWallList, ref isOrientationRight);
        }

        //获取房间信息
        private static bool GetRoomDataInfos(Document doc, ElementId levelId, ref List<RoomData> roomDataList)
        {
            // Rooms are created and deleted only to read their boundaries, and every exit path
            // rolls the transaction back. Revit rejects starting a transaction while another is
            // open; that exception is caught below and makes Search return false.
            Autodesk.Revit.DB.Transaction trans = null;
            try
            {
                trans = new Autodesk.Revit.DB.Transaction(doc);
                trans.Start("get room data");

                Level level = doc.GetElement(levelId) as Level;
                // With no floor plan at the level's elevation, no rooms can be generated, so the
                // search fails.
                ElementId viewId = GetFloorPlanViewIdByLevel(doc, level);
                if (viewId == null)
                {
                    if (trans != null && trans.HasStarted() && !trans.HasEnded())
                    {
                        trans.RollBack();
                    }

                    return false;
                }

                // Existing rooms are removed so their circuits count as unplaced and receive fresh
                // rooms whose boundaries are read below.
                RemoveRooms(doc, viewId);

                roomDataList = Create2ndGetRoomDataInfos(doc, level);

                // Rolling back undoes both the deletions and the new rooms. The boundary data was
                // already copied into RoomData objects, so it survives.
                if (trans != null && trans.HasStarted() && !trans.HasEnded())
                {
                    trans.RollBack();
                }

                return true;
            }
            catch (Exception)
            {
                if (trans != null && trans.HasStarted() && !trans.HasEnded())
                {
                    trans.RollBack();
                }

                return false;
            }
        }

        //获取楼层对应的平面视图
        private static ElementId GetFloorPlanViewIdByLevel(Document doc, Level level)
        {
            FilteredElementCollector viewCol = new FilteredElementCollector(doc);
            IList<Element> elmListView = viewCol.OfClass(typeof(View)).ToElements();
            foreach (var ele in elmListView)
            {
                try
                {
                    View v = ele as View;

                    // Views are matched by elevation, not by level id, and the first floor plan at
                    // an equal elevation wins. Views whose GenLevel is null throw here and are
                    // skipped by the catch.
                    if (v.ViewType == ViewType.FloorPlan && Geometry.IsEqual(v.GenLevel.Elevation, level.Elevation))
                    {
                        return v.Id;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
            }

            return null;
        }

        //获取墙体信息
        private static bool GetWallDataInfos(List<Wall> wallsByLevel, ref List<WallData> wallDataList)
        {
            // Null walls and walls whose location curve is neither a line nor an arc are skipped.
            // The method returns true even when nothing was added.
            foreach (var wall in wallsByLevel)
            {
                if (wall != null)
                {
                    WallData wallData = GetWallData(wall);
                    if (wallData != null)
                    {
                        wallDataList.Add(wallData);
                    }
                }
            }

            return true;
        }

        //获取墙体的数据
        private static WallData GetWallData(Wall wall)
        {
            // Half the width offsets the centre line onto each face. For example, a 0.8 ft wall
            // gives faces at +0.4 ft and -0.4 ft from its centre line.
            double halfWidth = wall.Width / 2;

            LocationCurve wallLocationCurve = wall.Location as LocationCurve;
            Curve wallCurve = wallLocationCurve.Curve;
            //分直墙和弧墙讨论
            if (wallCurve.GetType() == typeof(Line))
            {
                Line wallLine = wallCurve as Line;

                //偏移直墙中心线获得正侧+1半宽偏移线
                Line positiveLine = Geometry.OffsetLine(wallLine, halfWidth);
                EdgeInfo positiveEdge = new EdgeInfo(positiveLine);

                //偏移直墙中心线获得负侧+1半宽偏移线
                Line negativeLine = Geometry.OffsetLine(wallLine, -halfWidth);
                EdgeInfo negativeEdge = new EdgeInfo(negativeLine);

                EdgeInfo centerEdge = new EdgeInfo(wallLine);

                //构建新线的墙体类，保存墙体ID
                WallData wallData = new WallData(positiveEdge, negativeEdge, centerEdge, wall.Id);

                return wallData;
            }
            else if (wallCurve.GetType() == typeof(Arc))
            {
                Arc wallArc = wallCurve as Arc;

                //偏移弧墙中心线获得正侧+1半宽偏移线
                Arc positiveArc = Geometry.OffsetArc(wallArc, halfWidth);
                EdgeInfo positiveEdge = new EdgeInfo(positiveArc);

                //偏移弧墙中心线获得负侧+1半宽偏移线
                Arc negativeArc = Geometry.OffsetArc(wallArc, -halfWidth);
                EdgeInfo negativeEdge = new EdgeInfo(negativeArc);

                EdgeInfo centerEdge = new EdgeInfo(wallArc);

                //构建新线的墙体类，保存墙体ID
                WallData wallData = new WallData(positiveEdge, negativeEdge, centerEdge, wall.Id);

                return wallData;
            }

            return null;
        }

        //清理视图中的房间
        private static void RemoveRooms(Document doc, ElementId viewId)
        {
            // All spatial elements in the view are collected, but only rooms are deleted. Areas
            // and spaces are kept.
            FilteredElementCollector colRooms = new FilteredElementCollector(doc, viewId).
                OfClass(typeof(Autodesk.Revit.DB.SpatialElement));

            List<ElementId> roomIdList = new List<ElementId>();

            foreach (var ele in colRooms)
            {
                SpatialElement spatialElement = (SpatialElement)ele;

                Autodesk.Revit.DB.Architecture.Room room = spatialElement as Autodesk.Revit.DB.Architecture.Room;
                if (room != null)
                {
                    roomIdList.Add(room.Id);
                }
            }

            doc.Delete(roomIdList);
        }

        //创建房间信息
        private static List<RoomData> Create2ndGetRoomDataInfos(Document doc, Level level)
        {
            List<RoomData> roomDataList = new List<RoomData>();

            //面积允许误差【1000*1000平方毫米】
            double allowedArea = Assist.AssistFunc.mmToFeet(1000);
            allowedArea = allowedArea * allowedArea;

            SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions();

            PlanTopology topology = doc.get_PlanTopology(level);
            foreach (PlanCircuit circuit in topology.Circuits)
            {
                // Only circuits without a room and with an area not below the threshold get a
                // room. An area exactly at the threshold still qualifies.
                if (!circuit.IsRoomLocated && !Geometry.LessThan(circuit.Area, allowedArea))
                {
                    // Passing null for the room makes Revit create a new room in this circuit.
                    Autodesk.Revit.DB.Architecture.Room room = doc.Create.NewRoom(null, circuit);

                    List<RoomData.BoundingSegment> wallSegments = new List<RoomData.BoundingSegment>();
                    IList<IList<BoundarySegment>> boundarySegList = room.GetBoundarySegments(options);
                    foreach (IList<BoundarySegment> bSegs in boundarySegList)
                    {
                        foreach (BoundarySegment bSeg in bSegs)
                        {
                            Element elementOnBoundary = bSeg.GetElement(doc);
                            // Only segments whose element is exactly a Wall are kept, so
                            // boundaries from other elements, such as separation lines, never mark
                            // a wall face.
                            if (elementOnBoundary != null && elementOnBoundary.GetType() == typeof(Wall))
                            {
                                Curve curve = bSeg.GetCurve();
                                EdgeInfo edge = new EdgeInfo(curve);

                                RoomData.BoundingSegment wallSegment = new RoomData.BoundingSegment(edge, elementOnBoundary.Id);

                                wallSegments.Add(wallSegment);
                            }
                        }
                    }

                    // A room with no wall segments is still added and simply contributes nothing
                    // to the matching.
                    RoomData roomData = new RoomData(wallSegments);
                    roomDataList.Add(roomData);
                }
            }

            return roomDataList;
        }

        //查询外墙
        private static bool Search(Document doc, List<RoomData> roomDataList, List<WallData> wallsByLevel, 
            ref List<Wall> outWallList, ref List<bool> isOrientationRight)
        {
            // Every wall is tested against every wall segment of every room. The inner Search
            // ignores pairs whose wall ids differ.
            foreach (var roomData in roomDataList)
            {
                List<RoomData.BoundingSegment> wallSegmentList = roomData.WallSegmentList;
                foreach (var wallSegment in wallSegmentList)
                {
                    for (int ii = 0; ii < wallsByLevel.Count; ii++)
                    {
                        WallData wallData = wallsByLevel[ii];
                        Search(wallSegment, ref wallData);

                        // The Finded setters only accept true, so a face flag, once set by any
                        // segment of any room, stays set for the rest of the loop.
                        wallsByLevel[ii].FindedPositive = wallData.FindedPositive;
                        wallsByLevel[ii].FindedNegative = wallData.FindedNegative;
                    }
                }
            }

            foreach (var wallData in wallsByLevel)
            {
                // This initial value is always overwritten by IsOutWall.
                WallData.OutWallOrientations outWallOrientations = WallData.OutWallOrientations.OWO_Two_Sided;
                // IsOutWall rejects only walls with rooms on both faces. Walls touching no
                // generated room are also reported.
                if (wallData.IsOutWall(ref outWallOrientations))
                {
                    Wall wall = doc.GetElement(wallData.Id) as Wall;
                    outWallList.Add(wall);

                    bool isRight = false;
                    // The return value is ignored, so isRight stays false when the check fails.
                    // One flag is added per reported wall, keeping both lists index-aligned.
                    wallData.IsOrientationRight(doc, ref isRight);
                    isOrientationRight.Add(isRight);
                }
            }

            return true;
        }

        /// <summary>
        /// Sets the face flags of one wall from one room boundary segment. Faces are compared in
        /// plan by zeroing Z. Any overlap result other than _OT_None or _OT_Linked marks the face.
        /// A pair made of a line and an arc matches neither branch and changes nothing.
        /// </summary>
        private static void Search(RoomData.BoundingSegment segment, ref WallData wallData)
        {
            //WallSegment的Id和InnerWallDataLabel中的Id都是墙的Id
            if(segment.WallId.IntegerValue != wallData.Id.IntegerValue)
            {
                return;
            }

            //如果都不是曲线
            if(!segment.Curve.IsArc && !wallData.PositiveLine.IsArc)
            {
                EdgeInfo line = segment.Curve;

                EdgeInfo positiveLine = wallData.PositiveLine;

                XYZ intersectionPoint = null;
                XYZ overlapEnd = null;
                Geometry.OverlapType overlapType = Geometry.IsOverlapOfTwoLine(Point2d(line.StartPoint), Point2d(line.EndPoint), 
                    Point2d(positiveLine.StartPoint), Point2d(positiveLine.EndPoint), 
                    ref intersectionPoint, ref overlapEnd);
                switch (overlapType)
                {
                case Geometry.OverlapType._OT_None:
                case Geometry.OverlapType._OT_Linked:
                    break;
                default:
                    {
                        wallData.FindedPositive = true;
                    }
                    break;
                }

                EdgeInfo negativeLine = wallData.NegativeLine;
                overlapType = Geometry.IsOverlapOfTwoLine(Point2d(line.StartPoint), Point2d(line.EndPoint), 
                    Point2d(negativeLine.StartPoint), Point2d(negativeLine.EndPoint),
                    ref intersectionPoint, ref overlapEnd);
                switch (overlapType)
                {
                case Geometry.OverlapType._OT_None:
                case Geometry.OverlapType._OT_Linked:
                    break;
                default:
                    {
                        wallData.FindedNegative = true;
                    }
                    break;
                }
            }
            else if(segment.Curve.IsArc && wallData.PositiveLine.IsArc)
            {
                EdgeInfo arc1 = segment.Curve;
                XYZ arc1StartPoint = arc1.StartPoint;
                XYZ arc1EndPoint = arc1.EndPoint;
                XYZ arc1Center = null;
                // The segment's centre is computed from its original endpoint order, so the swap
                // below does not disturb it.
                Geometry.GetCenterWithBulge(arc1StartPoint, arc1EndPoint, arc1.Bulge, ref arc1Center);

                EdgeInfo arc2 = wallData.PositiveLine;

                // When the bulge signs differ, the segment's endpoints are swapped so both arcs
                // run the same way. For example, a segment bulge of -0.3 against a face bulge of
                // +0.2 triggers the swap. The negative face is then compared with the same swapped
                // points.
                if(Geometry.LessThan(arc1.Bulge, 0))
                {
                    if (Geometry.GreaterThan(arc2.Bulge, 0))
                    {
                        //交换弧线起点和终点的顺序，使得arc1和arc2的曲率方向相同【同为逆时针CCW方向】
                        arc1StartPoint = arc1.EndPoint;
                        arc1EndPoint = arc1.StartPoint;
                    }
                }
                else
                {
                    if (Geometry.LessThan(arc2.Bulge, 0))
                    {
                        arc1StartPoint = arc1.EndPoint;
                        arc1EndPoint = arc1.StartPoint;
                    }
                }

                XYZ arc2Center = null;
                Geometry.GetCenterWithBulge(arc2.StartPoint, arc2.EndPoint, arc2.Bulge, ref arc2Center);

                XYZ intersectionPoint = null;
                XYZ overlapEnd = null;
                Geometry.OverlapType overlapType = Geometry.IsOverlapOfTwoArc(Point2d(arc1StartPoint), Point2d(arc1EndPoint), Point2d(arc1Center),
                    Point2d(arc2.StartPoint), Point2d(arc2.EndPoint), Point2d(arc2Center),
                    ref intersectionPoint, ref overlapEnd);
                switch (overlapType)
                {
                case Geometry.OverlapType._OT_None:
                case Geometry.OverlapType._OT_Linked:
                    break;
                default:
                    {
                        wallData.FindedPositive = true;
                    }
                    break;
                }

                EdgeInfo arc3 = wallData.NegativeLine;
                // The positive face's centre is reused for the negative face, the two being
                // treated as offsets about one centre.
                overlapType = Geometry.IsOverlapOfTwoArc(Point2d(arc1StartPoint), Point2d(arc1EndPoint), Point2d(arc1Center),
                    Point2d(arc3.StartPoint), Point2d(arc3.EndPoint), Point2d(arc2Center),
                    ref intersectionPoint, ref overlapEnd);
                switch (overlapType)
                {
                case Geometry.OverlapType._OT_None:
                case Geometry.OverlapType._OT_Linked:
                    break;
                default:
                    {
                        wallData.FindedNegative = true;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Drops Z so that room boundaries and wall faces at different heights can still be
        /// compared in plan.
        /// </summary>
        private static XYZ Point2d(XYZ pt)
        {
            return new XYZ(pt.X, pt.Y, 0.0);
        }
    }

    //房间模型类：以平面图中的实际的墙体为边界
    public class RoomData
    {
        //外墙线段
        public List<BoundingSegment> WallSegmentList
        {
            get
            {
                return m_WallSegmentList;
            }
        }

        private List<BoundingSegment> m_WallSegmentList = new List<BoundingSegment>();

        public class BoundingSegment
        {
            private EdgeInfo m_Curve;
            private ElementId m_WallId;

            //房间边界中属于墙体的线段
            public EdgeInfo Curve
            {
                get
                {
                    return m_Curve;
                }
            }

            public ElementId WallId
            {
                get
                {
                    return m_WallId;
                }
            }

            /// <summary>
            /// Copies references, so the copy shares the same EdgeInfo and id objects.
            /// </summary>
            public BoundingSegment(BoundingSegment rhs)
            {
                m_Curve = rhs.m_Curve;
                m_WallId = rhs.m_WallId;
            }

            public BoundingSegment(EdgeInfo curve, ElementId wallId)
            {
                this.m_Curve = curve;
                this.m_WallId = wallId;
            }
        }

        //构造函数
        public RoomData(RoomData rhs)
        {
            m_WallSegmentList.Clear();
            // The list is copied, but the segment objects are shared with the source.
            m_WallSegmentList.AddRange(rhs.WallSegmentList);
        }
        public RoomData(List<BoundingSegment> wallSegmentList)
        {
            m_WallSegmentList.Clear();
            m_WallSegmentList.AddRange(wallSegmentList);
        }
    }

    //墙体相关信息
    public class WallData
    {
        //在中心线右侧
        private EdgeInfo m_PositiveLine;
        //在中心线左侧
        private EdgeInfo m_NegativeLine;
        //原始中心线
        private EdgeInfo m_CenterLine;
        //id号
        private ElementId m_Id;

        //与右侧房间边界相交
        private bool m_FindedPositive = false;
        //与左侧房间边界相交
        private bool m_FindedNegative = false;

        //外墙状态
        public enum OutWallOrientations : uint
        {
            /// <summary>
            /// The values combine as bit flags: Two_Sided (3) is Positive (1) together with
            /// Negative (2).
            /// </summary>
            OWO_None = 0,
            OWO_Positive = 1,
            OWO_Negative = 2,
            OWO_Two_Sided = 3
        };

        public EdgeInfo PositiveLine
        {
            get
            {
                return m_PositiveLine;
            }
        }

        public EdgeInfo NegativeLine
        {
            get
            {
                return m_NegativeLine;
            }
        }

        public EdgeInfo CenterLine
        {
            get
            {
                return m_CenterLine;
            }
        }

        public ElementId Id
        {
            get
            {
                return m_Id;
            }
        }

        //是否找到正侧
        public bool FindedPositive
        {
            get
            {
                return m_FindedPositive;
            }

            // A false assignment is ignored, so the flag can only go from false to true and never
            // resets.
            set
            {
                if (value)
                {
                    m_FindedPositive = value;
                }
            }
        }

        //是否找到反侧
        public bool FindedNegative
        {
            get
            {
                return m_FindedNegative;
            }

            set
            {
                if (value)
                {
                    m_FindedNegative = value;
                }
            }
        }

        /// <summary>
        /// The face flags are not copied, so a copy starts with both faces unmarked.
        /// </summary>
        public WallData(WallData rhs)
        {
            m_PositiveLine = rhs.m_PositiveLine;
            m_NegativeLine = rhs.m_NegativeLine;
            m_CenterLine = rhs.m_CenterLine;
            m_Id = rhs.m_Id;
        }

        public WallData(EdgeInfo positiveLine, EdgeInfo negativeLine, 
            EdgeInfo centerLine, ElementId id)
        {
            m_PositiveLine = positiveLine;
            m_NegativeLine = negativeLine;
            m_CenterLine = centerLine;
            m_Id = id;
        }

        public bool IsOutWall(ref OutWallOrientations orientations)
        {
            // Both faces touched means rooms on both sides, which is the only case returning
            // false. One face touched, or none, counts as exterior.
            if(m_FindedNegative && m_FindedPositive)
            {
                orientations = OutWallOrientations.OWO_Two_Sided;
                return false;
            }
            else if(m_FindedPositive)
            {
                orientations = OutWallOrientations.OWO_Positive;
                return true;
            }
            else if(m_FindedNegative)
            {
                orientations = OutWallOrientations.OWO_Negative;
                return true;
            }
            else
            {
                orientations = OutWallOrientations.OWO_None;
                return true;
            }
        }

        //是否相连【只考虑顺序相同的情况】
        public bool Linked(WallData wallData)
        {
            // All four endpoint pairings of the two centre lines are tested with Revit's default
            // point tolerance, so either end touching either end counts.
            if (this.CenterLine.StartPoint.IsAlmostEqualTo(wallData.CenterLine.StartPoint))
            {
                return true;
            }
            else if (this.CenterLine.StartPoint.IsAlmostEqualTo(wallData.CenterLine.EndPoint))
            {
                return true;
            }
            else if (this.CenterLine.EndPoint.IsAlmostEqualTo(wallData.CenterLine.StartPoint))
            {
                return true;
            }
            else if (this.CenterLine.EndPoint.IsAlmostEqualTo(wallData.CenterLine.EndPoint))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //外墙方向
        public bool GetOrientation(ref XYZ orientation)
        {
            // Returns false only for two-sided walls. When neither face was touched, orientation
            // is left as passed in but true is still returned.
            OutWallOrientations outWallOrientations = OutWallOrientations.OWO_None;
            if (!IsOutWall(ref outWallOrientations))
            {
                return false;
            }

            //曲线墙体
            if (m_PositiveLine.IsArc)
            {
                //曲线墙体的曲率期望
                XYZ ccw = XYZ.BasisZ;
                // The rotation axis is +Z for a positive bulge and -Z for a negative one, and it
                // is passed with the centre to the face-midpoint calculation.
                if(Geometry.LessThan(m_PositiveLine.Bulge, 0))
                {
                    ccw = -ccw;
                }

                XYZ center = null;
                Geometry.GetCenterWithBulge(m_PositiveLine.StartPoint, m_PositiveLine.EndPoint, m_PositiveLine.Bulge, ref center);

                XYZ positive2dMid = Geometry.CalculatMidPoint(m_PositiveLine.StartPoint,
                    m_PositiveLine.EndPoint, center, ccw);

                XYZ negative2dMid = Geometry.CalculatMidPoint(m_NegativeLine.StartPoint,
                    m_NegativeLine.EndPoint, center, ccw);

                if (m_FindedPositive)
                {
                    orientation = (negative2dMid - positive2dMid).Normalize();
                }
                else if (m_FindedNegative)
                {
                    orientation = (positive2dMid - negative2dMid).Normalize();
                }
            }
            else
            {
                // Both faces are offsets of the same line, so their start points differ by a
                // normal vector. For example, starts at (0, 0.4) and (0, -0.4) with the positive
                // face touched give (0, -1, 0), pointing away from the room.
                if (m_FindedPositive)
                {
                    orientation = (m_NegativeLine.StartPoint - m_PositiveLine.StartPoint).Normalize();
                }
                else if (m_FindedNegative)
                {
                    orientation = (m_PositiveLine.StartPoint - m_NegativeLine.StartPoint).Normalize();
                }
            }

            return true;
        }

        //判断从真实墙线边界获取到的方向是否与默认的墙体方向中的“左右”相同
        public bool IsOrientationRight(Document doc, ref bool isOrientationRight)
        {
            OutWallOrientations outWallOrientations = OutWallOrientations.OWO_None;
            // Two-sided walls get no flag value here, and the caller's flag keeps its default.
            if (!IsOutWall(ref outWallOrientations))
            {
                return false;
            }

            Wall shellWall = null;
            try
            {
                shellWall = doc.GetElement(m_Id) as Wall;
            }
            catch (Exception )
            {
                return false;
            }
            if (shellWall == null)
            {
                return false;
            }

            XYZ orientation = null;
            //曲线墙体
            if (m_PositiveLine.IsArc)
            {
                //曲线墙体的曲率期望
                XYZ ccw = XYZ.BasisZ;
                if (Geometry.LessThan(m_PositiveLine.Bulge, 0))
                {
                    ccw = -ccw;
                }

                XYZ center = null;
                Geometry.GetCenterWithBulge(m_PositiveLine.StartPoint, m_PositiveLine.EndPoint, m_PositiveLine.Bulge, ref center);

                if (m_FindedPositive)
                {
                    // For arcs, the radial direction between the face midpoints is used. It
                    // points from the face that has the room toward the other face.
                    orientation = (Geometry.CalculatMidPoint(m_NegativeLine.StartPoint, m_NegativeLine.EndPoint, center, ccw)
                        - Geometry.CalculatMidPoint(m_PositiveLine.StartPoint, m_PositiveLine.EndPoint, center, ccw)).Normalize();
                }
                else if (m_FindedNegative)
                {
                    orientation = (Geometry.CalculatMidPoint(m_PositiveLine.StartPoint, m_PositiveLine.EndPoint, center, ccw)
                        - Geometry.CalculatMidPoint(m_NegativeLine.StartPoint, m_NegativeLine.EndPoint, center, ccw)).Normalize();
                }
                else
                {
                    //墙体边界不相交：该墙体的法线方向是默认的墙体方向
                    orientation = shellWall.Orientation;
                }
            }
            else
            {
                if (m_FindedPositive)
                {
                    orientation = (m_NegativeLine.StartPoint - m_PositiveLine.StartPoint).Normalize();
                }
                else if (m_FindedNegative)
                {
                    orientation = (m_PositiveLine.StartPoint - m_NegativeLine.StartPoint).Normalize();
                }
                else
                {
                    //墙体边界不相交：该墙体的法线方向是默认的墙体方向
                    orientation = shellWall.Orientation;
                }
            }

            //方向是否需要翻转：默认方向与offset方向是反向的
            isOrientationRight = false;
            if(Geometry.IsEqual(orientation, shellWall.Orientation))
            {
                isOrientationRight = true;
            }

            return true;
        }
    }
}

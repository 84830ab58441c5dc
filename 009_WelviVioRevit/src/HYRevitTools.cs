/*
 * Static and instance helpers that read and edit Revit MEP elements. They reshape pipe and duct
 * location curves, derive directions and elevations, and order a duct's fabrication length
 * parameters. They also load family symbols from .rfa files, build a dot-dash line pattern,
 * disconnect a pipe end, sort two ducts into numbered alignment cases, create sloped pipes, and
 * swap or place family instances. Lengths are in Revit internal feet, and millimetre inputs are
 * divided by 304.8. Methods that change the document need the caller to have a transaction open,
 * and several call Regenerate so later geometry queries see the change. getAlignmentPoint walks
 * along a line through GetLineXYZList, so both are called on an instance.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit.RevitExtension;
using System.IO;
using WelviVio.LIB;
using System.Linq;
using System.Collections.Generic;
using System;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit工具类
    /// </summary>
    public partial class HYRevitTools
    {
        /// <summary>
        /// 绘制管道LocationCurve
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="xyzStart"></param>
        /// <param name="xyzEnd"></param>
        public static void WritePipingLocationCurve(Autodesk.Revit.DB.Element elem, XYZ xyzStart, XYZ xyzEnd)
        {

            // Elements located by a point or with no location fall through silently and keep their
            // geometry.
            if (elem.Location is LocationCurve)
            {
                Line line = xyzStart.HYGetBound(xyzEnd);
                LocationCurve theLocationCurve = elem.Location as LocationCurve;
                // Assigning a new Curve moves the element in the model, so this needs an open
                // transaction.
                theLocationCurve.Curve = line;
            }
        }

        /// <summary>
        /// Returns the unit vector along the element's straight location line that points toward
        /// the end lying farther from xyz, or null when the element has no location curve. Example:
        /// for a line from (0,0,0) to (10,0,0) and xyz (1,0,0), end 0 is 1 away and end 1 is 9
        /// away, so the result is (1,0,0). On a tie the vector points toward end 1.
        /// </summary>
        public static XYZ getLocationCurveDirectionfarAwayfromXYZ(Element elem, XYZ xyz)
        {
            XYZ theXYZ = null;
            if (elem.Location is LocationCurve)
            {
                LocationCurve theLocationCurve = elem.Location as LocationCurve;
                Line theLine = theLocationCurve.Curve as Line;
                XYZ theXYZ1 = theLine.GetHYEndPoint(0);
                XYZ theXYZ2 = theLine.GetHYEndPoint(1);
                theXYZ = theLine.GetHYEndPoint(0).DistanceTo(xyz) > theLine.GetHYEndPoint(1).DistanceTo(xyz)? (theXYZ1-theXYZ2) : (theXYZ2-theXYZ1) ;
            }
            // Normalizing gives a length-one direction, and the null check lets elements without a
            // location curve return null instead of throwing here.
            return theXYZ == null ? null : theXYZ.Normalize();
        }
        /// <summary>
        /// 获取带特定参数的风管管段
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static List<Parameter> GetSpecificDuctParameter(Duct duct, XYZ vector)
        {
            // The result has either no entries or exactly two. The length parameter judged to
            // match the edge found along vector comes first, and the other comes second.
            List<Parameter> list = new List<Parameter>();
            // Only the first edge of the duct's geometry that runs parallel to vector is used.
            IList<Edge> theEdges = UnifiedModified.GetDuctEdges(duct);

            Edge e = null;
            foreach (Edge edge in theEdges)
            {
                // Only the first two tessellation points set the edge's direction, which covers a
                // straight edge fully.
                var thePoints = edge.Tessellate();
                //起点
                var thePoint1 = thePoints[0];
                //终点
                var thePoint2 = thePoints[1];
                XYZ tempVector = (thePoint2 - thePoint1).Normalize();
                // Either sense is accepted because an edge may run against vector; 0.01 is the
                // tolerance passed to IsAlmostEqualTo.
                if (tempVector.IsAlmostEqualTo(vector,0.01) || tempVector.IsAlmostEqualTo(-1*vector,0.01))
                {
                    e = edge;
                    break;
                }
            }
            if (e == null)
            {
                // When no edge is parallel to vector, an empty list comes back without any
                // parameter being read.
                return list;
            }
            var lenght = e.ApproximateLength;

            var parameter1 = duct.get_Parameter(BuiltInParameter.FABRICATION_SERVICE_LENGTH_A);
            var parameter2 = duct.get_Parameter(BuiltInParameter.FABRICATION_SERVICE_LENGTH_B);
            //获取实际长度数值
            var length1 = parameter1.AsDouble();
            // 3 / 304.8 is 3 mm in feet, about 0.00984. Example: length A of 1.640 ft against an
            // edge of 1.645 ft differs by 0.005 ft, about 1.5 mm, so A is listed first. Any larger
            // gap puts B first without B being checked against the edge.
            if (Math.Abs(length1 - lenght) < 3 / 304.8)
            {
                list.Add(parameter1);
                list.Add(parameter2);
            }
            else
            {
                list.Add(parameter2);
                list.Add(parameter1);
            }
            return list;

        }
        /// <summary>
        /// 获得族类型
        /// </summary>
        /// <param name="FolderName"></param>
        /// <param name="fsName"></param>
        /// <param name="doc"></param>
        /// <param name="loadMSG"></param>
        /// <returns></returns>
        public static FamilySymbol GetFamilySymbolByName(string FolderName, string fsName, Document doc, ref string loadMSG)
        {
            // loadMSG is written only on the empty-name and missing-file failures. On success, or
            // when LoadFamily yields no family, it keeps the caller's value.
            FamilySymbol fs = null; ;

            if (string.IsNullOrEmpty(fsName))
            {
                loadMSG = "族名不能为空！";
                return fs;
            }

            // A symbol already in the document is returned without touching the disk.
            fs = HYRevitTools.GetFamilySymbol(fsName, doc);

            if (fs == null)
            {
                //检查族文件是否存在
                string filePath = Path.Combine(Product.FamilyLocation, RevitVersion.Version, FolderName, fsName + ".rfa");
                // The file is looked for under the product family folder, then the Revit version
                // folder, then FolderName, as fsName plus .rfa. The same fsName serves as the file
                // name and as the lookup key after loading.
                if (!File.Exists(filePath))
                {
                    loadMSG = "族不存在或者加载地址不正确！";
                    return fs;

                }

                // The load runs in a SubTransaction, which Revit allows only inside an already
                // started Transaction, so a failed load can be undone without ending the caller's
                // transaction.
                SubTransaction ts = new SubTransaction(doc);
                ts.Start();

                Family fam = null;
                doc.LoadFamily(filePath, out fam);
                if (fam == null)
                {
                    // Rolling back discards anything the failed load added; null is then returned
                    // with loadMSG untouched.
                    ts.RollBack();
                    return null;
                }

                // The lookup is repeated because the symbol is only in the document after
                // LoadFamily. If the lookup still finds nothing, the load is committed anyway and
                // null is returned.
                fs = GetFamilySymbol(fsName, doc);

                ts.Commit();
            }
            return fs;
        }

        /// <summary>
        /// 获得族类型
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fsName"></param>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        public static FamilySymbol GetFamilySymbolByName(string filePath, string fsName, Document doc, BuiltInCategory builtInCategory)
        {
            // Unlike the folder overload, every failure here just returns null, with no message.
            FamilySymbol fs = null; ;

            if (string.IsNullOrEmpty(fsName))
            {

                return fs;
            }

            // The lookup key is the text after the last backslash, so "Fam\Valve.rfa" gives
            // "Valve.rfa"; a path written with forward slashes is passed whole.
            fs = HYRevitTools.GetFamilySymbol(filePath.Split('\\').Last(), fsName, doc, builtInCategory);

            if (fs == null)
            {
                //检查族文件是否存在
                if (!File.Exists(filePath))
                {
                    return fs;

                }

                // Same SubTransaction pattern as the folder overload: it needs an open outer
                // Transaction and rolls back when LoadFamily yields no family.
                SubTransaction ts = new SubTransaction(doc);
                ts.Start();

                Family fam = null;
                doc.LoadFamily(filePath, out fam);
                if (fam == null)
                {
                    ts.RollBack();
                    return null;
                }

                // The lookup is repeated after loading, with the same file-name key and category.
                fs = GetFamilySymbol(filePath.Split('\\').Last(), fsName, doc, builtInCategory);

                ts.Commit();
            }
            return fs;
        }
        /// <summary>
        /// 判断两根管线哪一根标高比较高
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<Pipe> judgeWhitchPipeIsHigh(List<Pipe> list)
        {
            // Only the first two entries are read, so the list needs at least two pipes with
            // location curves. The result always holds those two, higher first.
            List<Pipe> resultList = new List<Pipe>();
            // Summing both end elevations compares average heights without dividing by two, so a
            // sloped pipe is judged by its midpoint height.
            double total1 = (list.ElementAt(0).Location as LocationCurve).Curve.GetHYEndPoint(0).Z + (list.ElementAt(0).Location as LocationCurve).Curve.GetHYEndPoint(1).Z;
            double total2 = (list.ElementAt(1).Location as LocationCurve).Curve.GetHYEndPoint(0).Z + (list.ElementAt(1).Location as LocationCurve).Curve.GetHYEndPoint(1).Z;

            // The two conditions are exact complements, so pipe1 and pipe2 are always different
            // entries. Example: Z sums of 6.0 and 4.5 differ by 1.5, so the first pipe leads. A
            // difference under 0.0000001, including a tie, puts the second pipe first.
            Pipe pipe1 = total1 - total2 >= 0.0000001 ? list.ElementAt(0) : list.ElementAt(1);
            Pipe pipe2 = total1 - total2 < 0.0000001 ? list.ElementAt(0) : list.ElementAt(1);

            resultList.Add(pipe1);
            resultList.Add(pipe2);
            return resultList;


        }
        /// <summary>
        /// 创建线样式
        /// </summary>
        /// <param name="patternName"></param>
        /// <param name="doc"></param>
        /// <param name="isZiPen"></param>
        /// <returns></returns>
        public static LinePatternElement CreateLinePatternElement(string patternName, Document doc, bool isZiPen)
        {
            // Segment lengths are in feet: a dot, a 0.02 ft gap, a 0.03 ft dash and another 0.02
            // ft gap, repeating along the line.
            List<LinePatternSegment> segments = new List<LinePatternSegment>();
            //点划线
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Dot, 0));
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.02));
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Dash, 0.03));
            segments.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.02));

            LinePattern pattern = new LinePattern(patternName);
            pattern.SetSegments(segments);

            // Creating the element adds it to the document, so a transaction must be open.
            LinePatternElement linePatternElem = LinePatternElement.Create(doc, pattern);

            return linePatternElem;
        }
        /// <summary>
        /// 判断是否是坡度管
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public static bool BeSlopePipe(Pipe pipe)
        {
            // The pipe counts as sloped when its start and end offsets differ, compared exactly.
            double rlevelStart = pipe.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM).AsDouble();
            double rlevelEnd = pipe.get_Parameter(BuiltInParameter.RBS_END_OFFSET_PARAM).AsDouble();
            if (rlevelStart != rlevelEnd)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 断开管道连接
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public static Connector SeparatePipeEndPoint(Pipe pipe)
        {
            ConnectorManager conncetorMgr = pipe.ConnectorManager;
            Connector connectFEPConnector = null;
            int count = 0;
            // Every connector on the pipe is scanned; the count of connected ones is kept, along
            // with the last connected one met.
            foreach (Connector cnn in conncetorMgr.Connectors)
            {
                if (cnn.IsConnected)
                {
                    count++;
                    connectFEPConnector = cnn;
                }
            }

            Connector connectorMid = null;
            // Only a pipe with exactly one connected connector is split off. With none or several
            // connected, nothing changes and null is returned.
            if (count == 1)
            {
                // The connector obtained from GetConnectConnector is disconnected from the pipe's
                // connected one and returned, so the caller gets the connector that was joined to
                // the pipe.
                connectorMid = GetConnectConnector(connectFEPConnector);
                connectFEPConnector.DisconnectFrom(connectorMid);
                return connectorMid;
            }
            return null;
        }
        /// <summary>
        /// 创建线样式
        /// </summary>
        /// <param name="patternName"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static LinePatternElement CreateLinePatternElement(string patternName, Document doc)
        {
            // Builds the same four-segment dot-dash sequence as the three-argument overload, with
            // lengths in feet.
            List<LinePatternSegment> listLinePatternSegment = new List<LinePatternSegment>();
            //点划线
            listLinePatternSegment.Add(new LinePatternSegment(LinePatternSegmentType.Dot, 0));
            listLinePatternSegment.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.02));
            listLinePatternSegment.Add(new LinePatternSegment(LinePatternSegmentType.Dash, 0.03));
            listLinePatternSegment.Add(new LinePatternSegment(LinePatternSegmentType.Space, 0.02));

            LinePattern pattern = new LinePattern(patternName);
            pattern.SetSegments(listLinePatternSegment);

            // Needs an open transaction, because the element is added to the document.
            LinePatternElement linePatternElem = LinePatternElement.Create(doc, pattern);

            return linePatternElem;
        }
        /// <summary>
        /// 获取线样式
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<LinePatternElement> Get_LinePatternElement(Document document)
        {
            FilteredElementCollector filter = new FilteredElementCollector(document);
            // OfClass restricts the collector to LinePatternElement, so the cast below never
            // yields null. A document without patterns gives an empty list.
            ICollection<Element> collectorLinePattern = filter.OfClass(typeof(LinePatternElement)).ToElements();
            List<LinePatternElement> linePatternElementsList = new List<LinePatternElement>();
            foreach (Element e in collectorLinePattern)
            {
                LinePatternElement linePatternElem = e as LinePatternElement;
                linePatternElementsList.Add(linePatternElem);
            }
            return linePatternElementsList;
        }

        /// <summary>
        /// 判断两根风管的对齐方式
        /// </summary>
        /// <param name="duct1"></param>
        /// <param name="duct2"></param>
        /// <returns></returns>
        public static int judgeTwoDuctAlignmentModel(Duct duct1, Duct duct2)
        {
            // Result codes are as follows. 0 means no match. 1 means the same elevation with
            // coinciding centrelines. 2 means a side face is flush. 3 and 4 mean a side face is
            // flush and the tops (3) or bottoms (4) are level. 5 and 6 mean only the tops or
            // bottoms are level. 7 and 8 are the same top/bottom split for non-parallel ducts. 9
            // means the same elevation but not parallel.
            int mark = 0;
            Line d1 = (duct1.Location as LocationCurve).Curve as Line;
            Line d2 = (duct2.Location as LocationCurve).Curve as Line;
            // Elevation is read from the first endpoint of each line only, so sloped ducts are
            // compared at their start points.
            XYZ d1_point1 = d1.GetHYEndPoint(0);
            XYZ d2_point1 = d2.GetHYEndPoint(0);
            double d1_point1_z = d1_point1.Z;
            double d2_point1_z = d2_point1.Z;
            double height1 = getDuctHeight(duct1);
            double width1 = getDuctWidth(duct1);
            double height2 = getDuctHeight(duct2);
            double width2 = getDuctWidth(duct2);
            // maxWidth and maxHeight receive the smaller of each pair, and minWidth and minHeight
            // the larger; every flush test below relies on that.
            double maxWidth = width1 > width2 ? width2 : width1;
            double minWidth = width1 < width2 ? width2 : width1;
            double maxHeight = height1 > height2 ? height2 : height1;
            double minHeight = height1 < height2 ? height2 : height1;
            HYLine lineRevit1 = new HYLine(d1);
            // Tolerances are in feet: 0.000001 for equal elevations and 0.0001 for flush faces.
            if (Math.Abs(d1_point1_z - d2_point1_z) < 0.000001)
            {
                if (lineRevit1.IsParallel(d2))
                {
                    //风管中心线重叠
                    if (lineRevit1.GetDistance(d2) < 0.0001)
                    {
                        mark = 1;
                    }
                    //风管平行管道地面对齐
                    else if (Math.Abs(maxWidth / 2 + lineRevit1.GetDistance(d2) - minWidth / 2) < 0.0001)
                    {
                        // Side flush at equal elevation means the centreline offset equals half
                        // the width difference. Example: widths 0.6 and 1.0 ft with an offset of
                        // 0.2 ft give 0.3 + 0.2 − 0.5 = 0.
                        mark = 2;
                    }
                }
                else if (Math.Abs(d1_point1_z - d2_point1_z) < 0.0001)
                {
                    // Non-parallel ducts at the same start elevation are reported as 9 without
                    // further tests.
                    mark = 9;
                }
            }
            else
            {
                if (lineRevit1.IsParallel(d2))
                {
                    // The GetDistance value is taken as the slanted distance between centrelines.
                    // Removing the squared elevation difference leaves a horizontal offset, which
                    // is tested for a flush side face as in the equal-elevation case.
                    if (Math.Abs(maxWidth / 2 + Math.Sqrt(lineRevit1.GetDistance(d2) * lineRevit1.GetDistance(d2) - Math.Abs(d1_point1_z - d2_point1_z) * Math.Abs(d1_point1_z - d2_point1_z)) - minWidth / 2) < 0.0001)
                    {
                        // For the vertical flush test, the elevation difference must equal half
                        // the height difference. Example: heights 200 and 400 mm with centres 100
                        // mm apart give 100 + 100 − 200 = 0.
                        if (Math.Abs(maxHeight / 2 + Math.Abs(d1_point1_z - d2_point1_z) - minHeight / 2) < 0.0001)
                        {
                            // When the taller duct sits lower, its centre is half the height
                            // difference below the shorter one's, so the top faces are level (3).
                            // When it sits higher, the bottom faces are level (4). Equal heights
                            // match neither branch and leave mark at 0.
                            if ((d1_point1_z < d2_point1_z && getDuctHeight(duct1) > getDuctHeight(duct2)) || (d1_point1_z > d2_point1_z && getDuctHeight(duct1) < getDuctHeight(duct2)))
                            {
                                mark = 3;
                            }
                            else if ((d1_point1_z < d2_point1_z && getDuctHeight(duct1) < getDuctHeight(duct2)) || (d1_point1_z > d2_point1_z && getDuctHeight(duct1) > getDuctHeight(duct2)))
                            {
                                mark = 4;
                            }
                        }
                        else
                        {
                            // A flush side face without level tops or bottoms is reported like the
                            // equal-elevation side case.
                            mark = 2;
                        }
                    }
                    else
                    {
                        // With the side faces not flush, only the top/bottom test decides, giving
                        // 5 for tops or 6 for bottoms.
                        if (Math.Abs(maxHeight / 2 + Math.Abs(d1_point1_z - d2_point1_z) - minHeight / 2) < 0.0001)
                        {
                            if ((d1_point1_z < d2_point1_z && getDuctHeight(duct1) > getDuctHeight(duct2)) || (d1_point1_z > d2_point1_z && getDuctHeight(duct1) < getDuctHeight(duct2)))
                            {
                                mark = 5;
                            }
                            else if ((d1_point1_z < d2_point1_z && getDuctHeight(duct1) < getDuctHeight(duct2)) || (d1_point1_z > d2_point1_z && getDuctHeight(duct1) > getDuctHeight(duct2)))
                            {
                                mark = 6;
                            }
                        }
                    }
                }
                else
                {
                    // Crossing ducts at different heights use GetDPLineDistance as the vertical
                    // gap in the same top/bottom test, giving 7 or 8.
                    if (Math.Abs(maxHeight / 2 + lineRevit1.GetDPLineDistance(d2) - minHeight / 2) < 0.0001)
                    {
                        if ((d1_point1_z < d2_point1_z && getDuctHeight(duct1) > getDuctHeight(duct2)) || (d1_point1_z > d2_point1_z && getDuctHeight(duct1) < getDuctHeight(duct2)))
                        {
                            mark = 7;
                        }
                        else if ((d1_point1_z < d2_point1_z && getDuctHeight(duct1) < getDuctHeight(duct2)) || (d1_point1_z > d2_point1_z && getDuctHeight(duct1) > getDuctHeight(duct2)))
                        {
                            mark = 8;
                        }
                    }
                }
            }
            return mark;
        }
        /// <summary>
        /// 获取风管高度
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        private static double getDuctHeight(Duct duct)
        {
            double height = 0;
            HYPiping<Duct> theDuct = new HYPiping<Duct>(duct);
            // Round ducts, recognised by the shape of the start connector, have no separate
            // height, so the diameter is used.
            if (theDuct.StartConnector.Connector.Shape == ConnectorSharp.Round)
            {
                height = duct.Diameter;
            }
            else
            {
                var theHeight = duct.Height;
                height = theHeight;
            }
            return height;
        }
        /// <summary>
        /// 获取风管宽度
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        public static double getDuctWidth(Duct duct)
        {
            double width = 0;
            HYPiping<Duct> theDuct = new HYPiping<Duct>(duct);
            // Round ducts report their diameter as width, which puts round and rectangular ducts
            // on the same scale in the alignment tests.
            if (theDuct.StartConnector.Connector.Shape == ConnectorSharp.Round)
            {
                width = duct.Diameter;
            }
            else
            {
                var theWidth = duct.Width;
                width = theWidth;
            }
            return width;
        }
        /// <summary>
        /// 生成管道
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="xyzstart"></param>
        /// <param name="xyzend"></param>
        /// <param name="diameter"></param>
        /// <param name="slope"></param>
        /// <param name="pst"></param>
        /// <param name="pt"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Pipe createPipe(double offset, XYZ xyzstart , XYZ xyzend ,double diameter , double slope , PipingSystemType pst , PipeType pt , Document doc)
        {
            Pipe newPipe = null;
            double distance = xyzstart.DistanceTo(xyzend);
            // slope is an angle in radians, since it goes through Math.Tan, and the rise is taken
            // over the 3D distance between the input points. Example: slope atan(0.01) over 10 ft
            // raises the end by 0.1 ft.
            double z = Math.Tan(slope) * distance;

            // offset is in millimetres and is converted to feet before being added to both ends.
            XYZ pipePoint1 = new XYZ(xyzstart.X, xyzstart.Y, xyzstart.Z + (offset) / 304.8);
            XYZ pipePoint2 = new XYZ(xyzend.X, xyzend.Y, xyzend.Z + (offset) / 304.8 + z);

            // The level is taken from the active view. Regenerating afterwards makes the new
            // pipe's geometry current for callers.
            newPipe = doc.CreatHYPipe(pst, pt, doc.ActiveView.GenLevel, pipePoint1, pipePoint2, diameter);
            doc.Regenerate();
            return newPipe;
        }
        /// <summary>
        /// 获得对齐点
        /// </summary>
        /// <param name="minLength"></param>
        /// <param name="witdh"></param>
        /// <param name="line"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public List<XYZ> getAlignmentPoint(double minLength, double witdh, Line line, double offset)
        {
            List<XYZ> point = new List<XYZ>();
            double distance = line.GetHYEndPoint(0).DistanceTo(line.GetHYEndPoint(1));
            // minLength and witdh are in millimetres; lines shorter than minLength get no points.
            if (distance >= minLength / 304.8)
            {
                // The line is cut into num equal parts no longer than witdh, and the num − 1
                // interior division points are used. Example: 10 ft (3048 mm) with witdh 1000
                // gives ceil(3.048) = 4 parts of 2.5 ft, with points at 2.5, 5 and 7.5 ft.
                int num = (int)Math.Ceiling(distance / (witdh / 304.8));
                double distanceForEveryTime = distance / num;
                HYCreatePipeHelper helper = new HYCreatePipeHelper();
                for (int i = 0; i < num - 1; i++)
                {
                    XYZ xyz = GetLineXYZList(line.GetHYEndPoint(0),(i+1)* distanceForEveryTime,line);
                    // Each division point goes with the line and offset to getNewParallelPipeXYZ,
                    // and that result is what gets collected.
                    XYZ xyzNew = helper.getNewParallelPipeXYZ(xyz, line, offset);
                    point.Add(xyzNew);
                }
            }
            return point;
        }
        /// <summary>
        /// 获取线上面的点
        /// </summary>
        public XYZ GetLineXYZList(XYZ globalPoint ,double distance , Line line)
        {
            XYZ xyzs = null;
            XYZ xyz1 = null;
            XYZ xyz2 = null;
            // Both candidates lie distance away from globalPoint along the line, one on each side.
            // The first one IsPointOnLine accepts is returned, and null means neither is accepted.
            // Example: on line (0,0,0)–(10,0,0) from its start with distance 2.5, the candidates
            // are (−2.5,0,0) and (2.5,0,0), and the second is returned.
            xyz1 = ((line.GetHYEndPoint(0) - line.GetHYEndPoint(1)).Normalize()) * distance + globalPoint;
            xyz2 = -((line.GetHYEndPoint(0) - line.GetHYEndPoint(1)).Normalize()) * distance + globalPoint;
            HYLine theLine = new HYLine(line);
            if (theLine.IsPointOnLine(xyz1))
            {
                xyzs = xyz1;
            }
            else if (theLine.IsPointOnLine(xyz2))
            {
                xyzs = xyz2;
            }
            return xyzs;
        }
        /// <summary>
        /// 随便获取一个XYZ
        /// </summary>
        /// <param name="xyz1"></param>
        /// <param name="xyz2"></param>
        /// <returns></returns>
        public static XYZ getNewXYZDeriction(XYZ xyz1, XYZ xyz2)
        {
            XYZ xyz3 = null;
            // Returns the midpoint of the two points moved 200 ft sideways in plan, so the result
            // lies off the segment. If the X values match, X shifts by +200 when xyz1 has the
            // greater Y and by −200 otherwise. Otherwise Y shifts by −200 when xyz1 has the
            // greater X and by +200 otherwise. Example: (0,0,0) and (0,10,0) give (−200,5,0).
            if (Math.Abs(xyz1.X - xyz2.X) < 0.0000001)
            {
                if (xyz1.Y > xyz2.Y)
                {
                    xyz3 = new XYZ((xyz1.X + xyz2.X) / 2 + 200, (xyz1.Y + xyz2.Y) / 2, (xyz1.Z + xyz2.Z) / 2);
                }
                else
                {
                    xyz3 = new XYZ((xyz1.X + xyz2.X) / 2 - 200, (xyz1.Y + xyz2.Y) / 2, (xyz1.Z + xyz2.Z) / 2);
                }
            }
            else
            {
                if (xyz1.X > xyz2.X)
                {
                    xyz3 = new XYZ((xyz1.X + xyz2.X) / 2, (xyz1.Y + xyz2.Y) / 2 - 200, (xyz1.Z + xyz2.Z) / 2);
                }
                else
                {
                    xyz3 = new XYZ((xyz1.X + xyz2.X) / 2, (xyz1.Y + xyz2.Y) / 2 + 200, (xyz1.Z + xyz2.Z) / 2);
                }
            }
            return xyz3;
        }
        /// <summary>
        /// 族替换
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="oldFamilyInstance"></param>
        /// <param name="newFamilyInstance"></param>
        public static void FamilyInstanceReplace(Document doc, FamilyInstance oldFamilyInstance, FamilyInstance newFamilyInstance)
        {
            // The host and insertion point are captured before anything is deleted, because the
            // old element cannot be read afterwards. oldFamilyInstance must be located by a point.
            Element host = null;

            if (oldFamilyInstance.Host != null) { host = oldFamilyInstance.Host; }

            XYZ xYZ = (oldFamilyInstance.Location as LocationPoint).Point;

            // Within the same category, the symbol is swapped in place, keeping the element
            // itself. If Revit rejects the swap, the code falls back to deleting and re-creating,
            // as it does for different categories.
            if (oldFamilyInstance.Symbol.Family.Category == newFamilyInstance.Symbol.Family.Category)
            {
                try
                {
                    oldFamilyInstance.Symbol = newFamilyInstance.Symbol;
                }
                catch
                {

                    doc.DeleteElement(oldFamilyInstance);

                    UnifiedModified.ActivateFamilySymbol(newFamilyInstance.Symbol);
                    // newFamilyInstance only supplies the symbol and whether it is hosted; it is
                    // neither moved nor deleted. A hosted replacement goes on the old host. If the
                    // new instance is hosted but the old one was not, nothing is placed.
                    if (newFamilyInstance.Host == null)
                    {
                        doc.Create.NewFamilyInstance(xYZ, newFamilyInstance.Symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    }
                    else if (host != null)
                    {
                        doc.Create.NewFamilyInstance(xYZ, newFamilyInstance.Symbol, host, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    }
                }
            }
            else
            {
                doc.DeleteElement(oldFamilyInstance);

                UnifiedModified.ActivateFamilySymbol(newFamilyInstance.Symbol);
                if (newFamilyInstance.Host == null)
                {
                    doc.Create.NewFamilyInstance(xYZ, newFamilyInstance.Symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                }
                else if (host != null)
                {
                    doc.Create.NewFamilyInstance(xYZ, newFamilyInstance.Symbol, host, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                }
            }

            // Regenerating makes the replacement's geometry current for later queries.
            doc.Regenerate();
        }
        /// <summary>
        /// 族替换完整版
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="oldFamilyInstance"></param>
        /// <param name="newFamilyInstance"></param>
        /// <param name="istrue"></param>
        public static void FamilyInstanceReplaces(Document doc, FamilyInstance oldFamilyInstance, FamilyInstance newFamilyInstance , bool istrue)
        {
            Element host = null;

            if (oldFamilyInstance.Host != null) 
            {
                host = oldFamilyInstance.Host; 
            }

            XYZ xYZ = (oldFamilyInstance.Location as LocationPoint).Point;
            XYZ xYZnew = ((newFamilyInstance as FamilyInstance).Location as LocationPoint).Point;
            
                // Replacement happens only when the families differ by name and the two instances
                // stand at different points. Otherwise the method returns without changes or
                // regeneration.
                if (oldFamilyInstance.Symbol.Family.Name != newFamilyInstance.Symbol.Family.Name && !xYZ.IsAlmostEqualTo(xYZnew))
                {
                    doc.DeleteElement(oldFamilyInstance);
                }
                else
                {
                    return;
                }

                // From here the flow matches the fallback in FamilyInstanceReplace: activate the
                // symbol, then place it at the old point, hosted on the old host when the new
                // instance is hosted.
                UnifiedModified.ActivateFamilySymbol(newFamilyInstance.Symbol);
               if (newFamilyInstance.Host == null)
               {
                   doc.Create.NewFamilyInstance(xYZ, newFamilyInstance.Symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
               }
                 else if (host != null)
               {
                   doc.Create.NewFamilyInstance(xYZ, newFamilyInstance.Symbol, host, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
               }
            

            doc.Regenerate();

        }
        /// <summary>
        /// 获取最长的管道
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="xyz"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Pipe getNewPipe(Pipe pipe,XYZ xyz,Document doc)
        {
            // Moves the endpoint nearer xyz onto xyz and keeps the farther one. Example: pipe
            // (0,0,0)–(10,0,0) with xyz (12,0,0) becomes (0,0,0)–(12,0,0). If xyz is equally far
            // from both ends, the pipe is left as is. The same pipe object is returned.
            LocationCurve theLocationCurve = pipe.Location as LocationCurve;
            Line theLine = theLocationCurve.Curve as Line;
            XYZ theXYZ1 = theLine.GetHYEndPoint(0);
            XYZ theXYZ2 = theLine.GetHYEndPoint(1);

            if (theXYZ1.DistanceTo(xyz) < theXYZ2.DistanceTo(xyz))
            {
                // The kept endpoint becomes the start of the new line, so the pipe's direction can
                // reverse.
                Line newLine = doc.CreatHYLine(theXYZ2, xyz, true);
                theLocationCurve.Curve = newLine;
            }
            else if (theXYZ1.DistanceTo(xyz) > theXYZ2.DistanceTo(xyz))
            {
                Line newLine = doc.CreatHYLine(theXYZ1, xyz, true);
                theLocationCurve.Curve = newLine;
            }
            return pipe;
        }

        /// <summary>
        /// Activates the symbol and places an unhosted non-structural instance at xyz. It then
        /// regenerates, so the new instance is current before HYRotateFamilyInstance turns it by
        /// angle, and returns it. It needs an open transaction.
        /// </summary>
        public static FamilyInstance LayFamilySymbol(Document doc, XYZ xyz, FamilySymbol familySymbol, double angle)
        {
            FamilyInstance fi = null;
            //更改族相关设定
            UnifiedModified.ActivateFamilySymbol(familySymbol);
            //将插座放置到某一点
            fi = doc.Create.NewFamilyInstance(xyz, familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            doc.Regenerate();
            //调整放置角度
            HYRotateFamilyInstance helper = new HYRotateFamilyInstance();
            helper.RotateElem(doc, fi, angle);
            return fi;
        }

        /// <summary>
        /// Same steps as the other overload, but the instance is placed on the given level.
        /// </summary>
        public static FamilyInstance LayFamilySymbol(Document doc, XYZ xyz, FamilySymbol familySymbol, Level level, double angle)
        {
            FamilyInstance fi = null;
            //更改族相关设定
            UnifiedModified.ActivateFamilySymbol(familySymbol);
            //将插座放置到某一点
            fi = doc.Create.NewFamilyInstance(xyz, familySymbol, level, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            doc.Regenerate();
            //调整放置角度
            HYRotateFamilyInstance helper = new HYRotateFamilyInstance();
            helper.RotateElem(doc, fi, angle);
            return fi;
        }
        /// <summary>
        /// True only for elements with a location curve whose ends lie within 0.001 ft of each
        /// other in X and Y and more than 0.015 ft (about 4.6 mm) apart in Z; other elements return
        /// false. Example: ends (1,1,0) and (1.0005,1,3) pass.
        /// </summary>
        public static bool isRiserPiping(Element pipe1)
        {
            bool isRiser = false;
            if (pipe1.Location is LocationCurve)
            {
                var line = (pipe1.Location as LocationCurve).Curve;
                XYZ xyz1 = line.GetHYEndPoint(0);
                XYZ xyz2 = line.GetHYEndPoint(1);
                if (Math.Abs(xyz1.X - xyz2.X) < 0.001 && Math.Abs(xyz1.Y - xyz2.Y) < 0.001 && Math.Abs(xyz1.Z - xyz2.Z) > 0.015)
                {
                    isRiser = true;
                }
            }
            return isRiser;
        }
        /// <summary>
        /// Same test as isRiserPiping but with a tighter 0.0001 ft plan tolerance, and the location
        /// is assumed to be a curve. The ends (1,1,0) and (1.0005,1,3) fail here.
        /// </summary>
        public static bool isRiserPipe(Pipe pipe1)
        {
            bool isRiser = false;
            var line = (pipe1.Location as LocationCurve).Curve;
            XYZ xyz1 = line.GetHYEndPoint(0);
            XYZ xyz2 = line.GetHYEndPoint(1);
            if (Math.Abs(xyz1.X - xyz2.X) < 0.0001 && Math.Abs(xyz1.Y - xyz2.Y) < 0.0001 && Math.Abs(xyz1.Z - xyz2.Z) > 0.015)
            {
                isRiser = true;
            }
            return isRiser;
        }
    }
}

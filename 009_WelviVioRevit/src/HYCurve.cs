/*
 * Wraps a Revit curve and computes layout points along it for placing elements. The constructor
 * caches the end points when the curve is bound. The IsBound getter refreshes the cached flag from
 * the curve, while GetEndPointNearProject and PointIsOnCurve read the flag as last stored. Three
 * GetLayLineXYZList overloads produce placement points: by count over tessellation indices, by
 * spacing along the tessellated length, or by stepping fixed-radius circles along the curve. Each
 * starts from whichever tessellation end lies nearer globalPoint. GetProject with unBound true
 * changes the wrapped curve in place, and later calls see that change.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit
{
    public class HYCurve
    {
        private Autodesk.Revit.DB.Curve curve;
        private bool isBound = true;
        /// <summary>
        /// These stay at the origin for an unbound curve; only the constructor assigns them.
        /// </summary>
        private Autodesk.Revit.DB.XYZ startPoint = new XYZ(0d, 0d, 0d);
        private Autodesk.Revit.DB.XYZ endPoint = new XYZ(0d, 0d, 0d);

        /// <summary>
        /// 初始化类
        /// </summary>
        /// <param name="curve"></param>
        public HYCurve(Autodesk.Revit.DB.Curve curve)
        {
            this.curve = curve;
            // Indices 0 and 1 are the curve's start and end; an unbound curve has none, so the
            // flag is cleared and the points stay at the origin.
            if (true == curve.IsBound)
            {
                this.startPoint = curve.GetHYEndPoint(0);
                this.endPoint = curve.GetHYEndPoint(1);
            }
            else
            {
                this.isBound = false;
            }
        }

        /// <summary>
        /// 当前线段的起点
        /// </summary>
        public XYZ StartPoint
        {
            get
            {
                return startPoint;
            }
        }

        /// <summary>
        /// 当前线段的终点
        /// </summary>
        public XYZ EndPoint
        {
            get
            {
                return endPoint;
            }
        }

        /// <summary>
        /// 将线段处理成无界
        /// </summary>
        public void  MakeUnBound()
        {
            // Changes the wrapped curve itself; StartPoint and EndPoint keep their earlier values.
            this.isBound = false;
            this.curve.MakeUnbound();
        }

        /// <summary>
        /// 判断是否有界
        /// </summary>
        public bool IsBound
        {
            get
            {
                // Re-reads the curve, so after GetProject(point, true) this brings the stored flag
                // in line with the now unbound curve.
                this.isBound = this.curve.IsBound;
                return this.isBound;
            }
          
        }

        /// <summary>
        /// 类中的几何曲线
        /// </summary>
        public Curve Curve
        {
            get
            {
                return curve;
            }
           
        }

        /// <summary>
        /// 取与该条线最近的点,如果没有只取第一个点
        /// </summary>
        /// <param name="otherCurve"></param>
        /// <returns></returns>
        public Autodesk.Revit.DB.XYZ IntersectionPoint(Autodesk.Revit.DB.Curve otherCurve)
        {
            Autodesk.Revit.DB.XYZ pVect = new Autodesk.Revit.DB.XYZ();
            pVect = null;
            Autodesk.Revit.DB.IntersectionResultArray com = new Autodesk.Revit.DB.IntersectionResultArray();
            // Only the first intersection result is used; null is returned when the curves are
            // disjoint or report no results.
            Autodesk.Revit.DB.SetComparisonResult sr = this.curve.Intersect(otherCurve, out com);
            if (SetComparisonResult.Disjoint != sr)
            {
                if ((null!= com)&&(!com.IsEmpty))
                {
                    pVect = com[0].XYZPoint;
                }

            }
            return pVect;
        }

        /// <summary>
        /// 返回与该曲线相交的全部点
        /// </summary>
        /// <param name="otherCurve"></param>
        /// <returns></returns>
        public List<XYZ> IntersectionAllPoint(Autodesk.Revit.DB.Curve otherCurve)
        {
            // Returns an empty list, not null, when nothing intersects; results without a point
            // are skipped.
            List<XYZ> xyzs = new List<XYZ>();

            Autodesk.Revit.DB.IntersectionResultArray com = new Autodesk.Revit.DB.IntersectionResultArray();
            Autodesk.Revit.DB.SetComparisonResult sr = this.curve.Intersect(otherCurve, out com);
            if (SetComparisonResult.Disjoint != sr)
            {
                if ((null != com) && (!com.IsEmpty))
                {
                    IntersectionResultArrayIterator iter = null;
                    iter = com.ForwardIterator();
                    while (iter.MoveNext())
                    {
                        XYZ xyz = (iter.Current as IntersectionResult).XYZPoint;
                        if (null!=xyz)
                        {
                            xyzs.Add(xyz);
                        }
                    }
                }

            }
            return xyzs;
        }



        /// <summary>
        /// 在曲线中指定位置的点布置布局（数量）
        /// </summary>
        /// <param name="globalPoint"></param>
        /// <param name="count"></param>
        /// <param name="radio"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        public List<Autodesk.Revit.DB.XYZ> GetLayLineXYZList(XYZ globalPoint,int count,double radio,double offSet)
        {
            // Count-based layout works in tessellation index space: positions are fractional
            // indices into the Tessellate() output, so spacing follows the density of tessellation
            // points rather than true length.
            List<Autodesk.Revit.DB.XYZ> xyzs = new List<XYZ>();
            if ((null==globalPoint)|| (count < 1) || (radio<-0.0001))
            {
                throw new Exception("布置参数有错误");
            }

            var xyzList = curve.Tessellate().ToList();
            // Held as a double so the spacing division below is fractional.
            double num = xyzList.Count;
            // Single point: with radio about zero it is the tessellation end nearer globalPoint;
            // otherwise it is the point at fraction radio of the list, counted from that nearer
            // end.
            if (1==count)
            {
                if (radio<0.0001)
                {
                    if (globalPoint.DistanceTo(xyzList[0]) <
                        globalPoint.DistanceTo(xyzList[(int)num - 1]))
                    {
                        xyzs.Add(xyzList[0]);
                    }else
                    {
                        xyzs.Add(xyzList[(int)num - 1]);
                    }
                    
                }else
                {
                    if (globalPoint.DistanceTo(xyzList[0]) <
                       globalPoint.DistanceTo(xyzList[(int)num - 1]))
                    {
                        // The index is rounded by adding 0.5. For example, 10 points and radio 0.3
                        // give index 3. A radio near 1 is held at Count - 1.
                        xyzs.Add(xyzList[Math.Min((int)(xyzList.Count * radio + 0.5), xyzList.Count - 1)]);
                    }
                    else
                    {
                        // When the far end is nearer, the fraction is counted from the other end
                        // through 1 - radio; for example 10 points and radio 0.3 give index 7.
                        xyzs.Add(xyzList[Math.Min((int)(xyzList.Count * (1 - radio) + 0.5), xyzList.Count - 1)]);
                    }
                }
               
            }else
            {
               
                // Spacing in index units: count intervals plus a leading offset of radio
                // intervals. Example: 11 points, count 4 and radio 0.5 give spacing 11/4.5 ≈ 2.444
                // and positions 1.222, 3.667, 6.111 and 8.556.
                double pointSpacing = num / (count+ radio);

                XYZ startPoint = null;
                XYZ endPoint = null;
                int startIndex = 0;
                int endIndex = 0;
                double indexRadio = 0;
                if (globalPoint.DistanceTo(xyzList[0]) <
                       globalPoint.DistanceTo(xyzList[(int)num - 1]))
                {
                    for (int i = 0; i < count; i++)
                    {
                        // Each position lies between its floor and ceiling indices, and indexRadio
                        // is the fractional part used to interpolate linearly between those two
                        // points; 1.222 sits 22.2% of the way from point 1 to point 2. Only the
                        // end index is clamped here.
                        startIndex = (int)Math.Floor(pointSpacing * (i + radio));
                        endIndex = (int)Math.Ceiling(pointSpacing * (i + radio));
                        indexRadio = pointSpacing * (i + radio) - startIndex;
                        endIndex = Math.Min(endIndex, (int)num - 1);
                        startPoint = xyzList[startIndex];
                        endPoint = xyzList[endIndex];
                        var xyzSubctra = endPoint - startPoint;
                        var PointPos = startPoint + xyzSubctra.GetLength() * indexRadio * xyzSubctra.Normalize();
                        // Z is replaced by offSet, so all returned points lie at that height.
                        xyzs.Add(new XYZ(PointPos.X, PointPos.Y, offSet));
                    }
                }else
                {
                    // Here indices are mirrored so counting starts at the last point: startIndex +
                    // d1 equals num - 1 - startIndex. Example: 11 points give half 5, and
                    // startIndex 1 gives d1 8, mirrored index 9. With an even count half ends in
                    // .5 and the doubled difference is still whole.
                    double halfDistance = (num - 1) / 2;
                    int d1 = 0;
                    int d2 = 0;
                    for (int i = 0; i < count; i++)
                    {
                        startIndex = (int)Math.Floor(pointSpacing * (i + radio));
                        endIndex = (int)Math.Ceiling(pointSpacing * (i + radio));
                        indexRadio = pointSpacing * (i + radio) - startIndex;

                        // Both indices are clamped to the last point before mirroring.
                        if (endIndex>num-1)
                        {
                            endIndex =(int) num - 1;
                        }

                        if (startIndex > num-1)
                        {
                            startIndex = (int)num- 1;
                        }
                        d1 =(int)((halfDistance- startIndex) * 2);
                        d2 = (int)((halfDistance - endIndex) * 2);

                        // Interpolation runs from the mirror of startIndex toward the mirror of
                        // endIndex, so positions advance from the last tessellation point toward
                        // the first.
                        startPoint = xyzList[endIndex+d2];
                        endPoint = xyzList[startIndex+d1];
                        var xyzSubctra = startPoint - endPoint;
                        var PointPos = endPoint + xyzSubctra.GetLength() * indexRadio * xyzSubctra.Normalize();
                        xyzs.Add(new XYZ(PointPos.X, PointPos.Y, offSet));
                    }
                }

               
            }


            

           


            return xyzs;
        }

        /// <summary>
        /// 指定间距方式
        /// </summary>
        /// <param name="globalPoint"></param>
        /// <param name="distance"></param>
        /// <param name="sideDistance"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        public List<Autodesk.Revit.DB.XYZ> GetLayLineXYZList(XYZ globalPoint,double distance,double sideDistance,double offSet)
        {
            List<Autodesk.Revit.DB.XYZ> xyzs = new List<XYZ>();
            // Rejects a null globalPoint, negative distances, and a spacing of almost zero.
            if ((null == globalPoint) || (distance< -0.0001) || (sideDistance< -0.0001)|| (Math.Abs(distance) <0.00001))
            {
                throw new Exception("布置参数有错误");
            }
            Autodesk.Revit.DB.XYZ sp = null;
            Autodesk.Revit.DB.XYZ ep = null;
            var xyzList = curve.Tessellate().ToList();
            double len = curve.Length;
            // Point count is ceil((length - side) / spacing). Example: length 10, side 1 and
            // spacing 3 give 3 points, at 1, 4 and 7 from the nearer end. The count uses
            // curve.Length, while positions are measured along the tessellated polyline.
            int count = (int)Math.Ceiling((len - sideDistance) / distance);
            if (len   > sideDistance)
            {
                var sc = sideDistance;
                if (globalPoint.DistanceTo(xyzList[0]) <
                       globalPoint.DistanceTo(xyzList[xyzList.Count -1]))
                {
                    // Each target distance sc is found by walking the polyline from the first
                    // point, summing segment lengths until the sum first exceeds sc, then
                    // interpolating inside that segment. A target at or beyond the total polyline
                    // length adds no point.
                    for (int i = 0; i < count; i++)
                    {
                         sc = sideDistance + distance * ( i);
                        var sLen = 0.0;
                        for (int j = 0; j < xyzList.Count; j++)
                        {
                            if (j>0)
                            {
                                sLen += xyzList[j - 1].DistanceTo(xyzList[j]);
                            }
                            

                            if ((sc < sLen)&& (j>0))
                            {
                                sp = xyzList[j-1];
                                ep = xyzList[j];
                                // dis is how far sc lies past the segment start: segment length
                                // minus the overshoot sLen - sc. Example: a segment of length 2
                                // ending at cumulative 5, with sc 4, gives 2 - 1 = 1.
                                var dis = sp.DistanceTo(ep) - (sLen - sc);
                                var direct = (ep - sp).Normalize();
                                var pos = sp + direct * dis;
                                xyzs.Add(new XYZ(pos.X, pos.Y, offSet));
                                break;
                            }
                        }
                    }
                }else
                {
                    // The same walk runs backward from the last point, so distances are measured
                    // from that end of the list.
                    for (int i = 0; i < count; i++)
                    {
                        sc = sideDistance + distance * (i);
                        var sLen = 0.0;
                        for (int j = xyzList.Count-1; j >=0; j--)
                        {
                            if (j < xyzList.Count - 1)
                            {
                                sLen += xyzList[j].DistanceTo(xyzList[j + 1]);
                            }


                            if ((sc < sLen) && (j < xyzList.Count - 1))
                            {
                                sp = xyzList[j + 1];
                                ep = xyzList[j];
                                var dis = ep.DistanceTo(sp) - (sLen - sc);
                                var direct = (ep - sp).Normalize();
                                var pos = sp + direct * dis;
                                xyzs.Add(new XYZ(pos.X, pos.Y, offSet));
                                break;
                            }
                        }
                    }
                }
               
                
              
            }else
            {
                // Reached when the curve is not longer than the side distance.
                throw new Exception("选择的线段过短，无法满足设置的参数");
            }
            return xyzs;
        }

        /// <summary>
        /// 指定间距，在线段两边放置构件
        /// </summary>
        /// <param name="globalPoint"></param>
        /// <param name="distance"></param>
        /// <param name="sideDistance"></param>
        /// <param name="offSet"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public List<Autodesk.Revit.DB.XYZ> GetLayLineXYZList(XYZ globalPoint, double distance, double sideDistance, double offSet,Document doc)
        {
            List<Autodesk.Revit.DB.XYZ> xyzs = new List<XYZ>();
            // Height of every returned point: the active view's level elevation plus offSet, so
            // the active view needs a generating level.
            double levelHeight = doc.ActiveView.GenLevel.Elevation + offSet;
            if ((null == globalPoint) || (distance < -0.0001) || (sideDistance < -0.0001) || (Math.Abs(distance) < 0.00001))
            {
                throw new Exception("布置参数有错误");
            }
            if (sideDistance>=distance)
            {
                throw new Exception("边距值必须小于间距值");
            }
            Autodesk.Revit.DB.XYZ cenPoint = null;
            Autodesk.Revit.DB.XYZ sp = null;
            var xyzList = curve.Tessellate().ToList();
            // Layout starts at the tessellation end nearer globalPoint. cenPoint is the current
            // circle centre, and sp is the reference used to tell forward from backward.
            if (globalPoint.DistanceTo(xyzList[0]) <
                       globalPoint.DistanceTo(xyzList[xyzList.Count - 1]))
            {
                cenPoint = xyzList[0];
                sp = xyzList[0];
            }else
            {
                cenPoint = xyzList[xyzList.Count-1];
                sp = xyzList[xyzList.Count - 1];
            }
            var sc = sideDistance;
            var index = 0;
            // Each pass draws a full circle of radius sc around cenPoint, sideDistance first and
            // distance afterwards, and steps to where it meets the curve. Spacing is therefore
            // straight-line chord distance, not length along the curve. At most 1000 passes run.
            do
            {
                if (index >0)
                {
                    sc = distance;
                }
               Arc arc = null;
               List<XYZ> intersections = null;
             
                if (sc<=50 / 304.8&&0==index)
                {
                    //第一个点隔边距离太小，直接取端点
                    intersections = new List<Autodesk.Revit.DB.XYZ>();
                    // The single entry sends this pass through the one-intersection branch, which
                    // records the end point and leaves the centre there.
                    intersections.Add(cenPoint);
                }else
                {
                    arc = doc.CreatHYArc(cenPoint, sc, 0,2 * Math.PI, Autodesk.Revit.DB.XYZ.BasisX, Autodesk.Revit.DB.XYZ.BasisY);
                    intersections = IntersectionAllPoint(arc);
                }
                if (null==intersections)
                {
                    throw new Exception("布置参数有错误");
                }
                // With no intersection and fewer than two points placed, the result becomes one
                // point at the middle tessellation index, (Count - Count%2)/2, which is 5 for 10
                // or 11 points. The centre does not move, so later passes find nothing again and
                // only the 1000-pass limit ends the loop.
                if (intersections.Count<1)
                {
                    if (xyzs.Count<=1)
                    {
                        //如果布置个数小于2个
                        xyzs = new List<Autodesk.Revit.DB.XYZ>();
                        var bxyz = xyzList[(int)(xyzList.Count - xyzList.Count% 2) /2];
                        xyzs.Add(new XYZ(bxyz.X,bxyz.Y, levelHeight));
                    }
                 
                }else if (intersections.Count==1)
                {
                    
                    // With two or more points placed, a single intersection ends the layout;
                    // before that, it becomes the next point and the new centre.
                    if (xyzs.Count>1)
                    {
                        break;
                    }
                    cenPoint = intersections[0];
                    xyzs.Add(new XYZ(intersections[0].X, intersections[0].Y, levelHeight));
                }else if (intersections.Count==2)
                {
                    
                    // Of two intersections the one farther from the reference is taken. Once two
                    // points exist the reference is the point before the current centre, otherwise
                    // the starting end, so layout keeps moving away from where it came from.
                    if (xyzs.Count > 1)
                    {
                        sp = xyzs[xyzs.Count-2];
                    }
                    if (sp.DistanceTo(intersections[0])>sp.DistanceTo(intersections[1]))
                    {
                        xyzs.Add(new XYZ(intersections[0].X, intersections[0].Y, levelHeight));
                        cenPoint = intersections[0];
                    }else
                    {
                        xyzs.Add(new XYZ(intersections[1].X, intersections[1].Y, levelHeight));
                        cenPoint = intersections[1];
                    }
                    
                }else
                {
                    // Three or more intersections end the layout.
                    break;
                }
                index++;

            } while (index<1000);
            
            return xyzs;
        }

        /// <summary>
        /// 求当前点的投影点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="unBound"></param>
        /// <returns></returns>
        public Autodesk.Revit.DB.XYZ GetProject(Autodesk.Revit.DB.XYZ point,bool unBound=false)
        {
            // Makes the wrapped curve unbound in place, so the projection can land beyond the ends
            // and the curve stays unbound for later calls.
            if (unBound)
            {
                this.curve.MakeUnbound();
            }

            Autodesk.Revit.DB.IntersectionResult sr = new IntersectionResult();
            sr = this.curve.Project(point);
            Autodesk.Revit.DB.XYZ xyz = null;
            // Null is returned when Project yields no result.
            if (null != sr)
            {
                xyz = sr.XYZPoint;
            }
            return xyz;
           
        }

        /// <summary>
        /// 求最近的端点
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public Autodesk.Revit.DB.XYZ GetEndPointNearProject(Autodesk.Revit.DB.XYZ point)
        {
            Autodesk.Revit.DB.XYZ xyz = null;
            Autodesk.Revit.DB.XYZ xyz2 = this.GetProject(point, false);
            // Uses the stored flag and cached end points and returns null when the flag is false;
            // the nearer end is judged from the projection, not from the point itself.
            if (this.isBound)
            {
                if (xyz2.DistanceTo(this.startPoint) < xyz2.DistanceTo(endPoint))
                {
                    xyz = this.startPoint;
                }else
                {
                    xyz = this.endPoint;
                }

            }
            return xyz;
        }

        /// <summary>
        /// 判断该点的投影是否不在该线的端点上
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool PointIsOnCurve(Autodesk.Revit.DB.XYZ point)
        {
            // Returns false only for a bound curve whose projection of point coincides, within
            // Revit's tolerance, with an end point; otherwise true, including for unbound curves.
            bool isOn = true;
            Autodesk.Revit.DB.XYZ xyz2 = this.GetProject(point, false);
            if (this.isBound)
            {
                if (xyz2.IsAlmostEqualTo(this.startPoint)|| xyz2.IsAlmostEqualTo(endPoint))
                {
                    isOn = false;
                }else
                {
                    isOn = true;
                }
            }
            return isOn;
        }
    }
}

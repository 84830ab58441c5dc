/*
 * Keeps an ordered chain of Revit curves and places evenly spaced points along it, plus a small
 * comparer that orders points by a parameter value. LinkCurve holds the curves in CurveList.
 * Divide and Liner first call Sort, which tries to reorder the curves and, where needed, reverse
 * them so that each one starts where the previous one ends. They then walk the chain curve by
 * curve, carrying a leftover length across curve boundaries so that a step begun on one curve can
 * finish on the next. Each placed point is returned as an IntersectionPoint with the chain's
 * direction angle at that spot, computed by GetAngle and formatAngle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;

namespace Assist
{
    public class LinkCurve
    {
        // 管线组中的曲线
        public List<Autodesk.Revit.DB.Curve> CurveList = new List<Autodesk.Revit.DB.Curve>();

        /// <summary>
        /// Leaves CurveList as the empty list created by its field initializer.
        /// </summary>
        public LinkCurve()
        {



        }

        public LinkCurve(List<Autodesk.Revit.DB.Curve> curveList)
        {

            // Stores the caller's list itself, not a copy, so later Add calls act on that same
            // list; Sort may later swap in a newly built list.
            CurveList = curveList;
        }
        /// <summary>
        /// 组里面添加曲线
        /// </summary>
        /// <param name="curve"></param>
        public void Add(Autodesk.Revit.DB.Curve curve)
        {

            CurveList.Add(curve);
        }


        public double Length
        {
            get
            {
                // Sum of every curve's Length; an empty group gives 0. Divide and Liner read this
                // total before they call Sort.
                double length = 0.0;
                foreach (Autodesk.Revit.DB.Curve curve in CurveList)
                {

                    length += curve.Length;
                }

                return length;
            }
        }
        /// <summary>
        /// 组里面曲线数量
        /// </summary>
        public int Count
        {
            get
            {

                return CurveList.Count;

            }

        }


        /// <summary>
        /// 返回曲线组的离散点
        /// </summary>
        public List<Autodesk.Revit.DB.XYZ> Tessellate
        {
            get
            {

                // Concatenates each curve's own tessellation in list order, so a point shared by
                // two joined curves can appear once from each of them.
                List<Autodesk.Revit.DB.XYZ> xyzlist = new List<Autodesk.Revit.DB.XYZ>();

                foreach (Autodesk.Revit.DB.Curve curve in CurveList)
                {

                    xyzlist.AddRange(curve.Tessellate());

                }



                return xyzlist;

            }



        }
        /// <summary>
        /// 将不规则的角度转化为0~2PI之内的标准角度
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        internal double formatAngle(double angle)
        {

            // The cast truncates toward zero, so subtracting whole turns leaves a value in (−2π,
            // 2π), and a negative rest is then shifted up by one turn. Examples: 7 gives 1 turn
            // and 7 − 6.283 ≈ 0.717; −1 gives 0 turns, then −1 + 6.283 ≈ 5.283; exactly 2π gives
            // 0.
            int num = (int)(angle / (2 * Math.PI));

            double ang = angle - num * 2 * Math.PI;
            if (ang < 0)
            {
                ang = ang + 2 * Math.PI;
            }
            return ang;
        }
        /// <summary>
        /// 计算向量方向与x轴正方向之间0~2PI之内的夹角
        /// </summary>
        /// <param name="ptOut"></param>
        /// <returns></returns>
        internal double GetAngle(Autodesk.Revit.DB.XYZ ptOut)
        {

            // Subtracting XYZ.Zero leaves the vector itself, so ptOut is read as a direction
            // rather than as a position.
            Autodesk.Revit.DB.XYZ vectorSub = ptOut - Autodesk.Revit.DB.XYZ.Zero;
            // Measured counterclockwise about the Z axis, from +X to the vector's projection on
            // the XY plane; a direction of (0, −1, 0) yields 3π/2. formatAngle keeps the result
            // within [0, 2π).
            double angle = Autodesk.Revit.DB.XYZ.BasisX.AngleOnPlaneTo(vectorSub, Autodesk.Revit.DB.XYZ.BasisZ);
            angle = formatAngle(angle);
            return angle;
        }

        /// <summary>
        /// 等分线段
        /// </summary>
        /// <param name="num"></param>
        /// <param name="uiApp"></param>
        /// <returns></returns>
        public List<IntersectionPoint> Divide(double num, Autodesk.Revit.UI.UIApplication uiApp)
        {

            // Step length between consecutive points is the total chain length divided by the
            // number of parts; a 10-unit chain with num = 4 gives 2.5. The walk starts every curve
            // at GetHYEndPoint(0), so it relies on Sort having put the curves head to tail.
            double len = this.Length / num;
            this.Sort(uiApp);
            List<IntersectionPoint> intersectionPointList = new List<IntersectionPoint>();
            // Distance already covered since the last placed point, carried from curve to curve;
            // the next point is sought at len − aclength along the current curve. With len 2.5, a
            // line of length 6 gets points at 2.5 and 5.0 and passes aclength 1.0 on, so the next
            // curve's first point lies 1.5 from its start.
            double aclength = 0.0;
            foreach (Autodesk.Revit.DB.Curve celine in this.CurveList)
            {
                bool flag = true;

               

                // Bound curves go through the per-type walk below; unbound ones take the else
                // branch further down.
                if (celine.IsBound == true)
                {

                    // Position the line walk measures its next step from; it moves to each point
                    // placed on this line.
                    Autodesk.Revit.DB.XYZ p1 = celine.GetHYEndPoint(0); ;
                    // Every branch clears flag once the curve is used up; the Line branch keeps
                    // looping through continue until Intersect finds nothing.
                    while (flag)
                    {
                        double angle = 0.0;
                        if (celine is Autodesk.Revit.DB.Line)
                        {

                            // A line's tangent is the same everywhere, so the first derivative at
                            // normalized parameter 1 gives its direction. That angle centres the
                            // arc window below and is also stored with each point.
                            Autodesk.Revit.DB.Transform tf = celine.ComputeDerivatives(1, true);
                            Autodesk.Revit.DB.XYZ direct = tf.get_Basis(0);
                            angle = this.GetAngle(direct);
                            // Passes p1, the distance still needed |len − aclength|, angles one
                            // radian either side of the line's direction, and the X and Y axes to
                            // CreatHYArc. The crossing of that arc with the line is taken as the
                            // next point.
                            Autodesk.Revit.DB.Arc arc = uiApp.ActiveUIDocument.Document.CreatHYArc(p1, Math.Abs(len - aclength), angle - 1, angle + 1, Autodesk.Revit.DB.XYZ.BasisX, Autodesk.Revit.DB.XYZ.BasisY);
                            Autodesk.Revit.DB.IntersectionResultArray results = new Autodesk.Revit.DB.IntersectionResultArray(); ;
                            // Revit leaves results null when the two curves do not meet, which
                            // here means less than a full step remains on this line.
                            celine.Intersect(arc, out results);
                            if (results != null)
                            {
                                // Only the first intersection is used. It becomes the new p1, the
                                // carried distance resets, and continue repeats the search from
                                // there.
                                foreach (Autodesk.Revit.DB.IntersectionResult xyz in results)
                                {
                                    p1 = xyz.XYZPoint;

                                    intersectionPointList.Add(new IntersectionPoint(p1, this.GetAngle(direct)));
                                    aclength = 0.0;
                                    break;
                                }

                                continue;

                            }
                            else
                            {
                                // With no crossing, the walk on this line ends and the distance
                                // from p1 to the line's GetHYEndPoint(1) is added to aclength for
                                // the next curve.
                                flag = false;

                                // If building that remainder line throws, nothing is added;
                                // because flag is already false, continue then ends the loop.
                                try
                                {
                                    ///没有相交完成的部分，需要剩余长度
                                    aclength += uiApp.Application.CreatHYLine(p1, celine.GetHYEndPoint(1), true).Length;
                                    continue;
                                }
                                catch
                                {
                                    continue;
                                }

                            }

                        }
                        else if (celine is Autodesk.Revit.DB.Arc)
                        {

                            // The arc walk works in parameter space. Arc length grows linearly
                            // with the parameter, so a distance d maps to a parameter step of (tp2
                            // − tp1)·d / Length. np is the parameter of the last placed point and
                            // starts at the arc's first end.
                            double tp1 = celine.GetHYEndParameter(0);
                            double tp2 = celine.GetHYEndParameter(1);
                            double np = tp1;
                            // This inner loop exits only after setting flag to false, which also
                            // ends the outer loop for this arc.
                            while (flag)
                            {
                                // Example: an arc of length 6 over parameters 0..π, with len 2.5
                                // and aclength 0, gives p = 2.5π/6 ≈ 1.309.
                                double p = np + (tp2 - tp1) * (len - aclength) / celine.Length;
                                Autodesk.Revit.DB.XYZ pt = null;
                                // IsInside tests whether p still lies within the arc's parameter
                                // bounds.
                                if (celine.IsInside(p))
                                {

                                    double n = celine.ComputeNormalizedParameter(p);
                                    // Evaluate is called in normalized mode, hence the conversion
                                    // above; the tangent below is taken at the raw parameter p
                                    // instead.
                                    pt = celine.Evaluate(n, true);
                                    Autodesk.Revit.DB.Transform tf = celine.ComputeDerivatives(p, false);
                                    Autodesk.Revit.DB.XYZ direct = tf.get_Basis(0);
                                    intersectionPointList.Add(new IntersectionPoint(pt, this.GetAngle(direct)));

                                    // Arc length left after the new point; in the example, 6·(π −
                                    // 1.309)/π = 3.5.
                                    double len2 = celine.Length * (tp2 - p) / (tp2 - tp1);

                                    // When less than one full step remains, this arc stops and
                                    // that rest carries over as aclength. In the example, 3.5 ≥
                                    // 2.5 keeps going with np = p; the next point at p ≈ 2.618
                                    // leaves 1.0 < 2.5, so 1.0 carries over.
                                    if (len2 < len)
                                    {
                                        flag = false;
                                        aclength = celine.Length * (tp2 - p) / (tp2 - tp1);
                                        break;
                                    }
                                    else
                                    {
                                        np = p;
                                        aclength = 0.0;
                                    }

                                }
                                else
                                {

                                    // When p runs past the arc's end, what remains from np to the
                                    // end is added to aclength, which may already hold leftover
                                    // from earlier curves.
                                    flag = false;
                                    aclength += celine.Length * (tp2 - np) / (tp2 - tp1);
                                    break;
                                }
                            }

                        }
                        else
                        {
                            // Any other bound curve type is approximated by its tessellation; the
                            // return values of these two parameter calls are discarded.
                            celine.GetHYEndParameter(0);
                            celine.GetHYEndParameter(1);
                            // Points are placed only on tessellation vertices. Segment lengths are
                            // summed from the previous vertex, and the first vertex that reaches
                            // len − aclength becomes a point, so each step rounds up to the next
                            // vertex.
                            IList<Autodesk.Revit.DB.XYZ> lnpts = celine.Tessellate();
                            double sumlen = 0.0;   // 不规则线往回倒数的长度
                            Autodesk.Revit.DB.XYZ pt1 = celine.GetHYEndPoint(0);
                            foreach (Autodesk.Revit.DB.XYZ pt in lnpts)
                            {
                                try
                                {

                                    sumlen += pt1.DistanceTo(pt);

                                    // On a hit both counters reset, so the next step is measured
                                    // from this vertex with no carried length.
                                    if (sumlen >= (len - aclength))
                                    {
                                        // The stored direction is that of the segment ending at
                                        // the new point.
                                        Autodesk.Revit.DB.XYZ direct2 = pt - pt1;
                                        intersectionPointList.Add(new IntersectionPoint(pt, this.GetAngle(direct2)));
                                        sumlen = 0.0;
                                        aclength = 0.0;
                                    }

                                    pt1 = pt;
                                }
                                catch (Exception ex)
                                {

                                    // An exception on one vertex is shown in a message box and the
                                    // walk goes on; in that case pt1 is not moved to that vertex.
                                    System.Windows.Forms.MessageBox.Show(ex.Message);
                                }
                            }




                            ///若没有给的个数少，则加上曲线长度
                            if (intersectionPointList.Count > 0 && lnpts.Any(lp => lp.IsAlmostEqualTo(intersectionPointList[intersectionPointList.Count - 1].Point)))
                            {

                                // The leftover for the next curve is measured from the last point
                                // found on this curve. Summing starts with the segment that ends
                                // on that vertex and runs to the final vertex, and pt1 still holds
                                // the final vertex from the walk above when this loop begins.
                                IntersectionPoint intersectionPotion = intersectionPointList[intersectionPointList.Count - 1];
                                bool againCount = false;
                                foreach (Autodesk.Revit.DB.XYZ pt in lnpts)
                                {

                                    // Matching is by position. A last point on an earlier curve
                                    // goes to the else branch instead.
                                    if (pt.IsAlmostEqualTo(intersectionPotion.Point))
                                    {
                                        againCount = true;
                                    }

                                    if (againCount)
                                    {
                                        aclength += pt1.DistanceTo(pt);
                                    }
                                    pt1 = pt;
                                }
                            }


                            else
                            {

                                // No point landed on this curve, so its whole length adds to the
                                // carried distance. With aclength 1.0 and a curve of 1.2 this
                                // gives 2.2, leaving 0.3 for a step of 2.5 on the next curve.
                                aclength += celine.Length;


                            }


                            // One pass over the tessellation finishes this curve and ends the
                            // outer loop.
                            flag = false;

                        }
                    }
                }



                ///若为闭合的曲线，加上曲线长度
                else
                {

                    // Unbound arcs use the same parameter walk as bound arcs, and other unbound
                    // types use the same tessellation walk, each in a single pass.
                    if (celine is Autodesk.Revit.DB.Arc)
                    {
                        double tp1 = celine.GetHYEndParameter(0);
                        double tp2 = celine.GetHYEndParameter(1);
                        double np = tp1;

                        while (flag)
                        {
                            double p = np + (tp2 - tp1) * (len - aclength) / celine.Length;
                            Autodesk.Revit.DB.XYZ pt = null;
                            if (celine.IsInside(p))
                            {

                                double n = celine.ComputeNormalizedParameter(p);
                                pt = celine.Evaluate(n, true);
                                Autodesk.Revit.DB.Transform tf = celine.ComputeDerivatives(p, false);
                                Autodesk.Revit.DB.XYZ direct = tf.get_Basis(0);
                                intersectionPointList.Add(new IntersectionPoint(pt, this.GetAngle(direct)));

                                double len2 = celine.Length * (tp2 - p) / (tp2 - tp1);

                                if (len2 < len)
                                {
                                    flag = false;
                                    aclength = celine.Length * (tp2 - p) / (tp2 - tp1);
                                    break;
                                }
                                else
                                {
                                    np = p;
                                    aclength = 0.0;
                                }

                            }
                            else
                            {

                                // Unlike the bound arc case, the carried length here is computed
                                // from p, not np, and is assigned rather than added.
                                flag = false;
                                aclength = celine.Length * (tp2 - p) / (tp2 - tp1);
                                break;
                            }
                        }

                    }
                    else
                    {




                        celine.GetHYEndParameter(0);
                        celine.GetHYEndParameter(1);
                        IList<Autodesk.Revit.DB.XYZ> lnpts = celine.Tessellate();
                        double sumlen = 0.0;   // 不规则线往回倒数的长度
                        Autodesk.Revit.DB.XYZ pt1 = celine.GetHYEndPoint(0);
                        foreach (Autodesk.Revit.DB.XYZ pt in lnpts)
                        {
                            try
                            {

                                sumlen += pt1.DistanceTo(pt);

                                if (sumlen >= (len - aclength))
                                {
                                    Autodesk.Revit.DB.XYZ direct2 = pt - pt1;
                                    intersectionPointList.Add(new IntersectionPoint(pt, this.GetAngle(direct2)));
                                    sumlen = 0.0;
                                    aclength = 0.0;
                                }

                                pt1 = pt;
                            }
                            catch (Exception ex)
                            {

                                System.Windows.Forms.MessageBox.Show(ex.Message);
                            }
                        }

                        // Here the leftover is measured from the last recorded point whenever any
                        // point exists, even one from an earlier curve. If that point is not on
                        // this tessellation, no vertex matches and nothing is added.
                        if (intersectionPointList.Count > 0)
                        {
                            IntersectionPoint intersectionPotion = intersectionPointList[intersectionPointList.Count - 1];
                            bool againCount = false;
                            foreach (Autodesk.Revit.DB.XYZ pt in lnpts)
                            {

                                if (pt.IsAlmostEqualTo(intersectionPotion.Point))
                                {
                                    againCount = true;
                                }

                                if (againCount)
                                {
                                    aclength += pt1.DistanceTo(pt);
                                }
                                pt1 = pt;
                            }
                        }
                        else
                        {

                            // No point has been placed anywhere yet, so this curve's whole length
                            // carries over.
                            aclength += celine.Length;

                        }

                    }



                    flag = false;
                }

            }



            // num − 1 interior points divide the chain into num parts, but the walk can also place
            // a point at the chain's very end. Only the last point is removed, and only once. With
            // num = 4 and four points found, three remain.
            if (intersectionPointList.Count > num - 1)
            {

                IntersectionPoint intersectionPotion = intersectionPointList[intersectionPointList.Count - 1];
                intersectionPointList.Remove(intersectionPotion);
            }

            return intersectionPointList;
        }


        /// <summary>
        /// 等长线段
        /// </summary>
        /// <param name="length"></param>
        /// <param name="uiApp"></param>
        /// <returns></returns>
        public List<IntersectionPoint> Liner(double length, Autodesk.Revit.UI.UIApplication uiApp)
        {

            // Number of steps of the given length needed to cover the chain, rounded up; length 3
            // on a 10-unit chain gives 4. It serves only the trailing-point check at the end,
            // because every step uses length itself, so the final segment is the short one: points
            // at 3, 6, 9 leave 1.
            double num = Math.Ceiling(this.Length / length);
            this.Sort(uiApp);
            List<IntersectionPoint> intersectionPointList = new List<IntersectionPoint>();

            // Same carried-distance scheme as in Divide, with length in place of len.
            double aclength = 0.0;
            foreach (Autodesk.Revit.DB.Curve celine in this.CurveList)
            {
                bool flag = true;
                if (celine.IsBound == true)
                {

                    Autodesk.Revit.DB.XYZ p1 = celine.GetHYEndPoint(0); ;
                    while (flag)
                    {
                        double angle = 0.0;
                        if (celine is Autodesk.Revit.DB.Line)
                        {

                            Autodesk.Revit.DB.Transform tf = celine.ComputeDerivatives(1, true);
                            Autodesk.Revit.DB.XYZ direct = tf.get_Basis(0);
                            angle = this.GetAngle(direct);
                            // The arc radius is the distance still owed to the next point, |length
                            // − aclength|.
                            Autodesk.Revit.DB.Arc arc = uiApp.ActiveUIDocument.Document.CreatHYArc(p1, Math.Abs(length - aclength), angle - 1, angle + 1, Autodesk.Revit.DB.XYZ.BasisX, Autodesk.Revit.DB.XYZ.BasisY);
                            Autodesk.Revit.DB.IntersectionResultArray results = new Autodesk.Revit.DB.IntersectionResultArray(); ;
                            celine.Intersect(arc, out results);
                            if (results != null)
                            {
                                foreach (Autodesk.Revit.DB.IntersectionResult xyz in results)
                                {
                                    p1 = xyz.XYZPoint;

                                    intersectionPointList.Add(new IntersectionPoint(p1, this.GetAngle(direct)));
                                    aclength = 0.0;
                                    break;
                                }

                                continue;

                            }
                            else
                            {
                                flag = false;

                                try
                                {
                                    ///没有相交完成的部分，需要剩余长度
                                    aclength += uiApp.Application.CreatHYLine(p1, celine.GetHYEndPoint(1), true).Length;
                                    continue;
                                }
                                catch
                                {
                                    continue;
                                }

                            }

                        }
                        else if (celine is Autodesk.Revit.DB.Arc)
                        {

                            double tp1 = celine.GetHYEndParameter(0);
                            double tp2 = celine.GetHYEndParameter(1);
                            double np = tp1;
                            while (flag)
                            {
                                // Parameter step for the remaining distance, mapped in the same
                                // linear way as in Divide's arc walk.
                                double p = np + (tp2 - tp1) * (length - aclength) / celine.Length;
                                Autodesk.Revit.DB.XYZ pt = null;
                                if (celine.IsInside(p))
                                {

                                    double n = celine.ComputeNormalizedParameter(p);
                                    pt = celine.Evaluate(n, true);
                                    Autodesk.Revit.DB.Transform tf = celine.ComputeDerivatives(p, false);
                                    Autodesk.Revit.DB.XYZ direct = tf.get_Basis(0);
                                    intersectionPointList.Add(new IntersectionPoint(pt, this.GetAngle(direct)));

                                    double len2 = celine.Length * (tp2 - p) / (tp2 - tp1);

                                    // len2 is compared with the full step length, so an end
                                    // portion shorter than one step carries over to the next
                                    // curve.
                                    if (len2 < length)
                                    {
                                        flag = false;
                                        aclength = celine.Length * (tp2 - p) / (tp2 - tp1);
                                        break;
                                    }
                                    else
                                    {
                                        np = p;
                                        aclength = 0.0;
                                    }

                                }
                                else
                                {

                                    flag = false;
                                    aclength += celine.Length * (tp2 - np) / (tp2 - tp1);
                                    break;
                                }
                            }

                        }
                        else
                        {
                            celine.GetHYEndParameter(0);
                            celine.GetHYEndParameter(1);
                            IList<Autodesk.Revit.DB.XYZ> lnpts = celine.Tessellate();
                            double sumlen = 0.0;   // 不规则线往回倒数的长度
                            Autodesk.Revit.DB.XYZ pt1 = celine.GetHYEndPoint(0);
                            foreach (Autodesk.Revit.DB.XYZ pt in lnpts)
                            {
                                try
                                {

                                    sumlen += pt1.DistanceTo(pt);

                                    // The threshold is the full step minus whatever was carried in
                                    // from earlier curves.
                                    if (sumlen >= (length - aclength))
                                    {
                                        Autodesk.Revit.DB.XYZ direct2 = pt - pt1;
                                        intersectionPointList.Add(new IntersectionPoint(pt, this.GetAngle(direct2)));
                                        sumlen = 0.0;
                                        aclength = 0.0;
                                    }

                                    pt1 = pt;
                                }
                                catch (Exception ex)
                                {

                                    System.Windows.Forms.MessageBox.Show(ex.Message);
                                }
                            }




                            ///若没有给的个数少，则加上曲线长度
                            if (intersectionPointList.Count > 0 && lnpts.Any(lp => lp.IsAlmostEqualTo(intersectionPointList[intersectionPointList.Count - 1].Point)))
                            {

                                // As in Divide, the leftover starts from the last point only when
                                // that point lies on this curve's tessellation.
                                IntersectionPoint intersectionPotion = intersectionPointList[intersectionPointList.Count - 1];
                                bool againCount = false;
                                foreach (Autodesk.Revit.DB.XYZ pt in lnpts)
                                {

                                    if (pt.IsAlmostEqualTo(intersectionPotion.Point))
                                    {
                                        againCount = true;
                                    }

                                    if (againCount)
                                    {
                                        aclength += pt1.DistanceTo(pt);
                                    }
                                    pt1 = pt;
                                }
                            }


                            else
                            {

                                // No point landed on this curve, so its full length adds to the
                                // distance owed toward the next point.
                                aclength += celine.Length;


                            }


                            flag = false;

                        }
                    }
                }



                ///若为闭合的曲线，加上曲线长度
                else
                {

                    if (celine is Autodesk.Revit.DB.Arc)
                    {
                        double tp1 = celine.GetHYEndParameter(0);
                        double tp2 = celine.GetHYEndParameter(1);
                        double np = tp1;

                        while (flag)
                        {
                            // Same parameter mapping as the bound arc walk, using the fixed step
                            // length.
                            double p = np + (tp2 - tp1) * (length - aclength) / celine.Length;
                            Autodesk.Revit.DB.XYZ pt = null;
                            if (celine.IsInside(p))
                            {

                                double n = celine.ComputeNormalizedParameter(p);
                                pt = celine.Evaluate(n, true);
                                Autodesk.Revit.DB.Transform tf = celine.ComputeDerivatives(p, false);
                                Autodesk.Revit.DB.XYZ direct = tf.get_Basis(0);
                                intersectionPointList.Add(new IntersectionPoint(pt, this.GetAngle(direct)));

                                double len2 = celine.Length * (tp2 - p) / (tp2 - tp1);

                                if (len2 < length)
                                {
                                    flag = false;
                                    aclength = celine.Length * (tp2 - p) / (tp2 - tp1);
                                    break;
                                }
                                else
                                {
                                    np = p;
                                    aclength = 0.0;
                                }

                            }
                            else
                            {

                                flag = false;
                                aclength = celine.Length * (tp2 - p) / (tp2 - tp1);
                                break;
                            }
                        }

                    }
                    else
                    {




                        celine.GetHYEndParameter(0);
                        celine.GetHYEndParameter(1);
                        IList<Autodesk.Revit.DB.XYZ> lnpts = celine.Tessellate();
                        double sumlen = 0.0;   // 不规则线往回倒数的长度
                        Autodesk.Revit.DB.XYZ pt1 = celine.GetHYEndPoint(0);
                        foreach (Autodesk.Revit.DB.XYZ pt in lnpts)
                        {
                            try
                            {

                                sumlen += pt1.DistanceTo(pt);

                                if (sumlen >= (length - aclength))
                                {
                                    Autodesk.Revit.DB.XYZ direct2 = pt - pt1;
                                    intersectionPointList.Add(new IntersectionPoint(pt, this.GetAngle(direct2)));
                                    sumlen = 0.0;
                                    aclength = 0.0;
                                }

                                pt1 = pt;
                            }
                            catch (Exception ex)
                            {

                                System.Windows.Forms.MessageBox.Show(ex.Message);
                            }
                        }

                        // Any earlier point triggers this branch, even one that lies on a previous
                        // curve.
                        if (intersectionPointList.Count > 0)
                        {
                            IntersectionPoint intersectionPotion = intersectionPointList[intersectionPointList.Count - 1];
                            bool againCount = false;
                            foreach (Autodesk.Revit.DB.XYZ pt in lnpts)
                            {

                                if (pt.IsAlmostEqualTo(intersectionPotion.Point))
                                {
                                    againCount = true;
                                }

                                if (againCount)
                                {
                                    aclength += pt1.DistanceTo(pt);
                                }
                                pt1 = pt;
                            }
                        }
                        else
                        {

                            aclength += celine.Length;

                        }

                    }



                    flag = false;
                }

            }



            // An exact multiple such as 9 with length 3 gives num = 3; a third point found at the
            // chain's end makes the count exceed 2 and is removed.
            if (intersectionPointList.Count > num - 1)
            {

                IntersectionPoint intersectionPotion = intersectionPointList[intersectionPointList.Count - 1];
                intersectionPointList.Remove(intersectionPotion);
            }

            return intersectionPointList;
        }


        /// <summary>
        ///返回两个0~2PI之内的相减的值
        /// </summary>
        /// <param name="dSAngle"></param>
        /// <param name="dEAngle"></param>
        /// <param name="range2PI"></param>
        /// <returns></returns>
        internal double BetweenTheAngles(double dSAngle, double dEAngle, bool range2PI)
        {
            // Both angles are first brought into [0, 2π), so the difference depends only on
            // direction.
            dSAngle = this.formatAngle(dSAngle);
            dEAngle = this.formatAngle(dEAngle);
            double fRes;

            // Angles within 1e-5 radians count as equal and give 0.
            if (Math.Abs(dEAngle - dSAngle) < 0.00001)
            {
                fRes = 0;
                return fRes;
            }
            // With range2PI the result is the counterclockwise sweep from start to end, within [0,
            // 2π); without it, the plain difference, which can be negative. For start 6.109 (350°)
            // and end 0.175 (10°), range2PI gives 0.349, otherwise −5.934.
            if (range2PI && dEAngle < dSAngle)
            {
                dEAngle += 2 * Math.PI;
            }

            fRes = dEAngle - dSAngle;

            return fRes;

        }


        /// <summary>
        /// 判断当前管线组是否包含某根曲线（不考虑重叠程度）
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public bool IsContains(Autodesk.Revit.UI.UIApplication uiApp, Autodesk.Revit.DB.Curve curve)
        {

            // Returns at the first curve whose overlap type with the given curve is eOverlap; an
            // empty group gives false.
            foreach (Autodesk.Revit.DB.Curve curve1 in this.CurveList)
            {

                if (CurveAssistFunc.GetOverlapType(uiApp, curve, curve1) == OverlapType.eOverlap)
                {

                    return true;
                }

            }

            return false;

        }



        private Autodesk.Revit.DB.Curve GetReverseCurve(Autodesk.Revit.DB.Curve cur, Autodesk.Revit.UI.UIApplication uiApp)
        {
            Autodesk.Revit.DB.Curve nc = null;
            // Lines are rebuilt with their two end points swapped.
            if (cur is Autodesk.Revit.DB.Line)
            {

                Autodesk.Revit.DB.XYZ spt = cur.GetHYEndPoint(0);
                Autodesk.Revit.DB.XYZ ept = cur.GetHYEndPoint(1);
                nc = uiApp.Application.CreatHYLine(ept, spt, true);

            }
            else if (cur is Autodesk.Revit.DB.Arc)
            {
                Autodesk.Revit.DB.Arc arc = cur as Autodesk.Revit.DB.Arc;
                Autodesk.Revit.DB.XYZ sp = cur.GetHYEndPoint(0);
                Autodesk.Revit.DB.XYZ ep = cur.GetHYEndPoint(1);
                // Tessellate()[1] supplies a point lying on the arc, passed together with the
                // swapped end points to CreatHYArc.
                Autodesk.Revit.DB.XYZ hp = arc.Tessellate()[1];
                nc = uiApp.Application.CreatHYArc(ep, sp, hp);

            }
            else
            {
                // Other curve types come back as the same instance, unreversed, so Sort may append
                // them with their original direction.
                nc = cur;
            }

            return nc;
        }


        /// <summary>
        /// 对线组的次序进行排序
        /// </summary>
        public void Sort(Autodesk.Revit.UI.UIApplication uiApp)
        {
            // A list of one curve is not reordered; the else branch only probes that curve. With
            // zero curves the index itself throws and the same message appears.
            if (this.CurveList.Count > 1)
            {

                List<Autodesk.Revit.DB.XYZ> intersectPtList = new List<Autodesk.Revit.DB.XYZ>();
                List<Autodesk.Revit.DB.Curve> striptList = new List<Autodesk.Revit.DB.Curve>();

                // Looks for a head curve: one that has exactly one single-point intersection with
                // the non-overlapping curves, located at its GetHYEndPoint(1). For A(P→Q) and
                // B(Q→R), A meets B only at Q, its end 1, so A becomes the head; B meets A at its
                // end 0 and does not qualify.
                foreach (Autodesk.Revit.DB.Curve cur1 in this.CurveList)
                {

                    intersectPtList.Clear();
                    foreach (Autodesk.Revit.DB.Curve cur2 in this.CurveList)
                    {

                        if (CurveAssistFunc.GetOverlapType(uiApp, cur1, cur2) != OverlapType.eOverlap)
                        {
                            Autodesk.Revit.DB.IntersectionResultArray interressetPts = new Autodesk.Revit.DB.IntersectionResultArray();
                            cur1.Intersect(cur2, out interressetPts);
                            // Only single-point intersections count; curves meeting in several
                            // points are ignored when choosing the head.
                            if (interressetPts != null && interressetPts.Size == 1)
                            {

                                intersectPtList.Add(interressetPts[0].XYZPoint);

                            }



                        }
                    }



                    if (intersectPtList.Count == 1 && intersectPtList[0].IsAlmostEqualTo(cur1.GetHYEndPoint(1)))
                    {

                        striptList.Add(cur1);
                        break;

                    }



                }

                // If no curve qualifies, the first curve in the list serves as the head.
                if (striptList.Count <= 0)
                {

                    striptList.Add(this.CurveList[0]);

                }


                // If no curve connects to the last one, the list keeps its original order. Several matches
                // in one pass can add more than one curve, or the same curve again.
                while (striptList.Count < this.CurveList.Count)
                {

                    // Extends the chain from its current last curve. A candidate must not overlap
                    // it, and its first intersection must lie on the last curve's
                    // GetHYEndPoint(1), which rules out the predecessor joined at the other end.
                    Autodesk.Revit.DB.Curve curv = striptList[striptList.Count - 1];
                    int countBefore = striptList.Count;

                    foreach (Autodesk.Revit.DB.Curve cur2 in this.CurveList)
                    {

                        if (CurveAssistFunc.GetOverlapType(uiApp, curv, cur2) != OverlapType.eOverlap)
                        {
                            Autodesk.Revit.DB.IntersectionResultArray interressetPts = new Autodesk.Revit.DB.IntersectionResultArray();
                            curv.Intersect(cur2, out interressetPts);

                            if (interressetPts != null && interressetPts.Size > 0 && interressetPts[0].XYZPoint.IsAlmostEqualTo(curv.GetHYEndPoint(1)))
                            {
                                // Candidates that already start at the joint are appended as they
                                // are; others are appended reversed so their GetHYEndPoint(0)
                                // lands on the joint. After A(P→Q), a curve C(R→Q) is added as
                                // Q→R.
                                if (interressetPts[0].XYZPoint.IsAlmostEqualTo(cur2.GetHYEndPoint(0)))
                                {

                                    striptList.Add(cur2);

                                }
                                else
                                {
                                    striptList.Add(this.GetReverseCurve(cur2, uiApp));
                                }


                            }
                        }
                    }

                    if (striptList.Count == countBefore)
                    {
                        striptList = this.CurveList;
                        break;
                    }

                }

                // Reversed curves are new objects, so CurveList may no longer hold the instances
                // originally added.
                this.CurveList = striptList;
            }
            else
            {
                try
                {
                    // Called only for its possible exception: if it throws, a message saying
                    // arrays cannot be made in a closed loop is shown, and nothing else changes.
                    this.CurveList[0].GetHYEndPoint(0);

                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("目前不能在闭合环中阵列，请重新选择。");
                }
            }
        }


    }

    #region 点排序类
    /// <summary>
    /// Pairs a point with a parameter value; PointComparer orders instances by param.
    /// </summary>
    public class PointSort
    {
        public Autodesk.Revit.DB.XYZ pt;

        public double param;


    }

    public class PointComparer : IComparer<PointSort>
    {
        /// <summary>
        /// Explicit implementation, so Compare is reached only through an
        /// IComparer&lt;PointSort&gt; reference, such as one passed to List.Sort. Values judged
        /// equal by GeoUtil.IsEqual give 0; otherwise the order is ascending by param.
        /// </summary>
        int IComparer<PointSort>.Compare(PointSort first, PointSort second)
        {
            if (GeoUtil.IsEqual(first.param, second.param))
                return 0;
            return (first.param > second.param)
                ? 1
                : -1;
        }
    }
    #endregion
}

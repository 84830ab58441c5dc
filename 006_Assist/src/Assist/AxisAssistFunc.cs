/*
 * Static geometry helpers for Revit grids. GetAllAxis collects single and multi-segment grids, and
 * GetAxisByPoint tests a point against each grid's curve. GetLocationCurves and GetConCurvesLoop
 * chain curves end to end, reversing those that face the wrong way. Reversal goes through
 * CalculateReverseCurve, which for arcs needs a point on the arc from CalculatMidPoint, which in
 * turn rotates a vector with RotateTo and TransformPoint. Every method reads its geometry from its
 * arguments or the active document and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace Assist
{
    public class AxisAssistFunc
    {
        /// <summary>
        /// 获取所有轴网
        /// </summary>
        public static List<Element> GetAllAxis(UIApplication uiApp)
        {
            // The result holds plain Grid elements first, then MultiSegmentGrid elements, in
            // collector order within each group.
            List<Element> axisGrids = new List<Element>();

            FilteredElementCollector collector = new FilteredElementCollector(uiApp.ActiveUIDocument.Document);

            IList<Element> GridCollection = collector.OfClass(typeof(Grid)).ToElements();
            foreach (var e in GridCollection)
            {
                Grid grid = e as Grid;
                if (grid != null)
                {
                    axisGrids.Add(grid);
                }
            }

            // A fresh collector is needed because OfClass narrows the collector it is called on;
            // reusing the first one would combine both class filters and match nothing.
            collector = new FilteredElementCollector(uiApp.ActiveUIDocument.Document);
            IList<Element> MultiGridCollection = collector.OfClass(typeof(MultiSegmentGrid)).ToElements();
            foreach (var e in MultiGridCollection)
            {
                MultiSegmentGrid multiGrid = e as MultiSegmentGrid;
                if (multiGrid != null)
                {
                    axisGrids.Add(multiGrid);
                }
            }

            return axisGrids;
        }

        /// <summary>
        /// 获取轴网单线
        /// </summary>
        /// <param name="ptLoc"></param>
        /// <returns></returns>
        public static List<Element> GetAxisByPoint(UIApplication uiApp, XYZ ptLoc)
        {
            List<Element> eles = new List<Element>();

            //获取文档中的所有轴网
            List<Element> axisGrids = GetAllAxis(uiApp);

            // The tolerance is in Revit internal length units, so a point counts as on a grid only
            // when it lies within 1e-6 of the closest point found on that grid's curve.
            double tol = 1e-6;

            foreach (var axis in axisGrids)
            {
                Grid grid = axis as Grid;
                if (grid != null)
                {
                    Curve curve = grid.Curve;

                    XYZ ptOnCur = CurveAssistFunc.GetClosestPointTo(uiApp, curve, ptLoc, false);

                    // A null closest point means nothing was found for this curve, and the grid is
                    // skipped.
                    if (ptOnCur == null)
                    {
                        continue;
                    }

                    if (ptOnCur.DistanceTo(ptLoc) < tol)
                    {
                        eles.Add(grid);
                    }
                }


                // An element is either a Grid or a MultiSegmentGrid, so at most one of the two
                // branches runs for it.
                MultiSegmentGrid multiGrid = axis as MultiSegmentGrid;
                if (multiGrid != null)
                {
                    // Each segment's curve is tested separately, in the order and orientation
                    // GetLocationCurves gives them.
                    List<Curve> curves = GetLocationCurves(uiApp, uiApp.ActiveUIDocument.Document, multiGrid);

                    foreach (var curve in curves)
                    {
                        XYZ ptOnCur = CurveAssistFunc.GetClosestPointTo(uiApp, curve, ptLoc, false);

                        if (ptOnCur != null && ptOnCur.DistanceTo(ptLoc) < tol)
                        {
                            eles.Add(multiGrid);
                        }
                    }
                }
            }

            return eles;
        }

        /// <summary>
        /// Chains the curves in list order into one CurveLoop, orienting each so its start meets
        /// the end of the one before. Example: A runs from (0,0,0) to (1,0,0) and B from (2,0,0) to
        /// (1,0,0). A's end equals B's end, so A is kept and the free end is (1,0,0). That matches
        /// B's end, so B is appended reversed and the free end becomes (2,0,0). With fewer than two
        /// curves the loop body never runs and the loop comes back empty.
        /// </summary>
        public static CurveLoop GetConCurvesLoop(UIApplication uiApp, List<Curve> arCurves)
        {
            //备注：曲线未闭合时不能add

            CurveLoop outerProfile = new CurveLoop();

            // This is the free end of the chain so far; the next curve must touch it at its start
            // or its end.
            XYZ hvtNextPoint = null;

            for (int i = 1; i < arCurves.Count; i++)
            {
                Curve cv1 = arCurves.ElementAt(i - 1);
                XYZ ptStart1 = cv1.GetHYEndPoint(0);
                XYZ ptEnd1 = cv1.GetHYEndPoint(1);

                Curve cv2 = arCurves.ElementAt(i);
                XYZ ptStart2 = cv2.GetHYEndPoint(0);
                XYZ ptEnd2 = cv2.GetHYEndPoint(1);

                //附加第一根曲线
                if (i == 1)
                {
                    // The first curve keeps its direction when its end touches either end of the
                    // second curve; otherwise it is reversed so that its start becomes the free
                    // end.
                    if (GeoUtil.IsPointEqual(ptEnd1, ptStart2) || GeoUtil.IsPointEqual(ptEnd1, ptEnd2))
                    {
                        outerProfile.Append(cv1);

                        hvtNextPoint = ptEnd1;
                    }
                    else
                    {
                        Curve ncv = AxisAssistFunc.CalculateReverseCurve(uiApp, cv1);
                        outerProfile.Append(ncv);

                        hvtNextPoint = ptStart1;
                    }
                }

                //附加剩余的曲线
                if (GeoUtil.IsPointEqual(hvtNextPoint, ptStart2))
                {
                    // In the forward case the curve starts at the free end, so its end becomes the
                    // new free end; a curve touching the free end at neither end is skipped and
                    // the free end stays unchanged.
                    outerProfile.Append(cv2);
                    hvtNextPoint = ptEnd2;
                }
                else if (GeoUtil.IsPointEqual(hvtNextPoint, ptEnd2))
                {
                    Curve ncv = AxisAssistFunc.CalculateReverseCurve(uiApp, cv2);
                    outerProfile.Append(ncv);
                    hvtNextPoint = ptStart2;
                }

            }

            return outerProfile;
        }

        /// <summary>
        /// Returns the segment curves of a multi-segment grid in GetGridIds order, oriented head to
        /// tail by the same chaining rules as GetConCurvesLoop but collected into a list. A grid
        /// with a single segment leaves the loop unrun and yields an empty list.
        /// </summary>
        public static List<Curve> GetLocationCurves(UIApplication uiApp, Document doc, MultiSegmentGrid grid)
        {
              // 获取多段轴线几何曲线
            List<Curve> curves = new List<Curve>();

            ICollection<ElementId> segIds = grid.GetGridIds();

            XYZ hvtNextPoint = null;

            for (int i = 1; i < segIds.Count; i++)
            {
                // Each segment id is resolved to a Grid and its Curve is read; neighbouring
                // segments are matched by their endpoints.
                Element ele1 = RevitVersionFuncs.GetElement(doc, segIds.ElementAt(i-1));  
                Grid gr1 = ele1 as Grid;
                Curve cv1 = gr1.Curve;
                XYZ ptStart1 = cv1.GetHYEndPoint(0);
                XYZ ptEnd1 = cv1.GetHYEndPoint(1);

                Element ele2 = RevitVersionFuncs.GetElement(doc, segIds.ElementAt(i));
                Grid gr2 = ele2 as Grid;
                Curve cv2 = gr2.Curve;
                XYZ ptStart2 = cv2.GetHYEndPoint(0);
                XYZ ptEnd2 = cv2.GetHYEndPoint(1);

                //附加第一根曲线
                if (i == 1)
                {
                    if (GeoUtil.IsPointEqual(ptEnd1, ptStart2) || GeoUtil.IsPointEqual(ptEnd1, ptEnd2))
                    {
                        curves.Add(cv1);

                        hvtNextPoint = ptEnd1;
                    }
                    else
                    {
                        Curve ncv = CalculateReverseCurve(uiApp,cv1);
                        curves.Add(ncv);

                        hvtNextPoint = ptStart1;
                    }
                }

                //附加剩余的曲线
                if (GeoUtil.IsPointEqual(hvtNextPoint, ptStart2))
                {
                    curves.Add(cv2);
                    hvtNextPoint = ptEnd2;
                }
                else if (GeoUtil.IsPointEqual(hvtNextPoint, ptEnd2))
                {
                    Curve ncv = CalculateReverseCurve(uiApp, cv2);
                    curves.Add(ncv);
                    hvtNextPoint = ptStart2;
                }

            }

            return curves;
        }

        /// <summary>
        /// Gives the same curve running the other way. For a Line, the end and start points are
        /// passed to HYLineEx.HYGetBound in swapped order. For an Arc, end, start and a point on
        /// the arc are passed to CreatHYArc. The type check is exact, so any other curve type
        /// returns null.
        /// </summary>
        public static Curve CalculateReverseCurve(UIApplication uiApp,Curve curve)
        {
            Curve bearingBeamCurve = null;
			if (curve.GetType() == typeof(Line))
			{
				//得到将边线反向的线
				Line bearingBeam = curve as Line;
				bearingBeamCurve = HYLineEx.HYGetBound(bearingBeam.GetHYEndPoint(1),
                    bearingBeam.GetHYEndPoint(0));
			}
			else if (curve.GetType() == typeof(Arc))
			{
				Arc bearingBeam = curve as Arc;
				//得到弧线方向内部垂直于弧线的一点
				XYZ arcCenter = bearingBeam.Center;
				XYZ arcStart = bearingBeam.GetHYEndPoint(0);
				XYZ arcEnd = bearingBeam.GetHYEndPoint(1);
				XYZ arcNormal = bearingBeam.Normal;

				// The third point fixes which of the two arcs through the swapped endpoints is
				// meant.
				XYZ midPoint = CalculatMidPoint(arcStart, arcEnd, arcCenter, arcNormal);

				bearingBeamCurve = RevitDocumentExtension.CreatHYArc(uiApp.Application, arcEnd, arcStart, midPoint);
			}
            


            return bearingBeamCurve;
        }

  
        /// <summary>
        /// 得到圆弧的中点
        /// </summary>
        /// <returns></returns>
        public static XYZ CalculatMidPoint(XYZ ptStart, XYZ ptEnd, XYZ ptCenter, XYZ normal)
        {
            // Angles below are measured counterclockwise around +Z, so for an arc whose normal
            // points down, the counterclockwise sweep runs from the end to the start, and the two
            // are swapped first.
            if (normal.Z < 0.0)
            {
                XYZ temp = ptStart;
                ptStart = ptEnd;
                ptEnd = temp;
            }
            XYZ v1 = ptStart - ptCenter;
            double radius = v1.GetLength();
            v1 = v1.Normalize();

            // AngleOnPlaneTo gives an angle in [0, 2π) around BasisZ; only the projections of the
            // vectors onto the XY plane take part.
            double startVectorAngle = XYZ.BasisX.AngleOnPlaneTo(ptStart - ptCenter, XYZ.BasisZ);
            double endVectorAngle = XYZ.BasisX.AngleOnPlaneTo(ptEnd - ptCenter, XYZ.BasisZ);
            // When the start angle is larger, the sweep crosses the +X direction, so 2π is
            // subtracted to keep the difference positive. Example: a start at 3π/2 and an end at
            // π/2 become -π/2 and π/2, and the half angle is π/2. Rotating the start direction
            // (0,-1,0) by that angle gives (1,0,0), which lies on the arc between them.
            if (startVectorAngle > endVectorAngle)
                startVectorAngle -= 2 * Math.PI;

            double halfAngle = (endVectorAngle - startVectorAngle) / 2;

            XYZ v2 = RotateTo(v1, halfAngle, XYZ.BasisZ).Normalize();

            // Example: with the centre at the origin, start (2,0,0), end (0,2,0) and normal +Z,
            // the angles are 0 and π/2 and the half angle is π/4, giving about (1.414,1.414,0).
            return ptCenter + v2 * radius;
        }

        /// <summary>
        /// 旋转点
        /// </summary>
        /// <param name="point"></param>
        /// <param name="transform"></param>
        /// <returns></returns>
        public static XYZ TransformPoint(XYZ point, Transform transform)
        {
            //定义数组XYZ
            double pointX = point.X;
            double pointY = point.Y;
            double pointZ = point.Z;
            //基础原点
            XYZ basisX = transform.get_Basis(0);
            XYZ basisY = transform.get_Basis(1);
            XYZ basisZ = transform.get_Basis(2);
            //原点
            XYZ origin = transform.Origin;
            //构件旋转后的XYZ
            double x = (pointX * basisX.X) + (pointY * basisY.X) + (pointZ * basisZ.X) + origin.X;
            double y = (pointX * basisX.Y) + (pointY * basisY.Y) + (pointZ * basisZ.Y) + origin.Y;
            double z = (pointX * basisX.Z) + (pointY * basisY.Z) + (pointZ * basisZ.Z) + origin.Z;

            // The result is the basis matrix times the point plus the origin. Example: with BasisX
            // (0,1,0), BasisY (-1,0,0), BasisZ (0,0,1) and a zero origin, the point (1,0,0) maps
            // to (0,1,0).
            return new XYZ(x, y, z);
        }

        public static XYZ RotateTo(XYZ List, double angle, XYZ axis)
        {


            // The rotation is built from the axis, the angle and the point (0,0,0);
            // CalculatMidPoint passes a direction taken from the arc centre, together with BasisZ.
            Transform trans = RevitVersionFuncs.CreateRotationAtPoint(axis, angle, new XYZ(0, 0, 0));
            //返回旋转变换
            XYZ strNewList = TransformPoint(List, trans);

            return strNewList;
        }
    }
}

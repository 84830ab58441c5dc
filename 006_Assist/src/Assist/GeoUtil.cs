/*
 * Geometry helpers for a Revit add-in: tolerance tests on numbers, points and vectors, locating a
 * point against a segment, and routines that reorder or reduce a caller's List<XYZ> in place. The
 * sorting methods share one pattern: each point is wrapped in a PointSort with a computed param (a
 * distance along a line or an angle around a center), and the list is rebuilt in the order
 * PointComparer gives. The bounding box, convex hull and area/centroid routines read only X and Y.
 * The last part gathers model or detail curves whose ends meet into LinkCurve chains, either
 * across the whole document or from a user pick filtered by ModelOrDetailCurveFilter, showing a
 * message box before rethrowing on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Windows.Forms;
using WelviVio.Revit;

namespace Assist
{
	public class GeoUtil
	{
		/// <summary>
		/// Shared absolute tolerance (1e-5) for IsEqual, IsPointEqual, the quadrant tests, the
		/// collinearity test in CompressPtsByDirect and the 2π check in SortPointByArc; comparisons
		/// are strict, so a gap of exactly 1e-5 counts as different.
		/// </summary>
		private const double precision = 0.00001;
		/// <summary>
		/// Example: 1.0 and 1.000005 differ by 5e-6 and are equal; 1.0 and 1.00002 differ by 2e-5
		/// and are not.
		/// </summary>
		public static bool IsEqual(double d1, double d2)
		{
			double dSub = Math.Abs(d1 - d2);
			return dSub < precision;
		}

		public static bool IsEqual(double d1, double d2, double dPrecision)
		{
			double dSub = Math.Abs(d1 - d2);
			return dSub < dPrecision;
		}

		/// <summary>
		/// Each axis is checked on its own, a box test rather than a distance: offsets of 0.9e-5 on
		/// all three axes pass although the straight-line gap is about 1.56e-5.
		/// </summary>
		public static bool IsPointEqual(XYZ pt1, XYZ pt2)
		{
			if (Math.Abs(pt1.X - pt2.X) < precision
				&& Math.Abs(pt1.Y - pt2.Y) < precision
				&& Math.Abs(pt1.Z - pt2.Z) < precision)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// 判断向量是否平行平行包括共线。
		/// </summary>
		/// <param name="firstVec"></param>
		/// <param name="secondVec"></param>
		/// <returns></returns>
		public static bool IsParallel(XYZ firstVec, XYZ secondVec)
		{
			// Each branch normalizes both vectors again, so one call can normalize each vector
			// twice.
			return IsSameDirection(firstVec, secondVec) || IsOppositeDirection(firstVec, secondVec);
		}

		/// <summary>
		/// 判断向量是否平行共线。
		/// </summary>
		/// <param name="firstVec"></param>
		/// <param name="secondVec"></param>
		/// <returns></returns>
		public static bool IsSameDirection(XYZ firstVec, XYZ secondVec)
		{
			XYZ firstSubVec = firstVec.Normalize();
			XYZ secondSubVec = secondVec.Normalize();
			// The dot product of unit vectors is the cosine of their angle; since cos θ ≈ 1 −
			// θ²/2, the 1e-5 tolerance accepts angles up to about 0.0045 rad (about 0.26°).
			double dDotProduct = firstSubVec.DotProduct(secondSubVec);

			return IsEqual(dDotProduct, 1.0);
		}

		/// <summary>
		/// 判断向量是否平行反向。
		/// </summary>
		/// <param name="firstVec"></param>
		/// <param name="secondVec"></param>
		/// <returns></returns>
		public static bool IsOppositeDirection(XYZ firstVec, XYZ secondVec)
		{
			XYZ firstSubVec = firstVec.Normalize();
			XYZ secondSubVec = secondVec.Normalize();
			double dDotProduct = firstSubVec.DotProduct(secondSubVec);
			// Same test against −1, so vectors within about 0.0045 rad of exactly opposite pass.
			return IsEqual(dDotProduct, -1.0);
		}

		/// <summary>
		/// 用几何点向量积计算点在直线的象限，需要区分y=0的情况
		/// </summary>
		/// <param name="ptStart">起始点</param>
		/// <param name="ptEnd">终点</param>
		/// <param name="ptTest">待测点</param>
		/// <returns>0：在直线上，1：一象限，2：二象限，3：三象限，4：四象限</returns>
		public static int GetPointQuadrant(XYZ ptStart, XYZ ptEnd, XYZ ptTest)
		{
			//将其以ptStart为原点，直线的方向向量转换为x轴，则象限确定
			XYZ vtDirect = (ptEnd - ptStart).Normalize();
			// tf is applied only through OfVector, which ignores translation, so the point
			// argument does not affect vtNormal; below, dYResult measures the test direction along
			// vtNormal and dLineResult along the segment direction.
			Transform tf = RevitVersionFuncs.CreateRotationAtPoint(-XYZ.BasisZ, Math.PI / 2, ptStart);

			//z方向的法线
			XYZ vtNormal = tf.OfVector(vtDirect);
			// The frame's origin is the segment midpoint, not ptStart. Example with ptStart
			// (0,0,0) and ptEnd (2,0,0): a test point (3,0,0) gives vtVector (1,0,0), dLineResult
			// 1, dYResult 0 and returns 1; (−1,0,0) gives dLineResult −1, dYResult 0 and falls
			// through to 3.
			XYZ ptMid = (ptStart + ptEnd) / 2;

			XYZ vtVector = (ptTest - ptMid).Normalize();
			double dYResult = vtVector.DotProduct(vtNormal);
			double dLineResult = vtVector.DotProduct(vtDirect);

			// Branch order settles boundary cases, each test allowing a ±precision band on one
			// component: dLineResult 0 with positive dYResult reaches 4, with negative dYResult
			// reaches 2. Checked case by case, 0 comes back only when both components are exactly
			// zero.
			if (dYResult > -precision && dLineResult > 0)
			{
				return 1;
			}
			else if (dYResult < 0 && dLineResult > -precision)
			{
				return 2;
			}
			else if (dYResult < precision && dLineResult < 0)
			{
				return 3;
			}
			else if (dYResult > 0 && dLineResult < precision)
			{
				return 4;
			}

			return 0;
		}

		/// <summary>
		/// 将点集按第一个参考边压缩点。
		/// </summary>
		/// <param name="uiApp">该参数是为了求交点方便。</param>
		/// <param name="arPts"></param>
		public static void CompressPtsByDirect(UIApplication uiApp, List<XYZ> arPts)
		{
			//只有一个点或者两个点，没有办法压缩。
			if (arPts.Count <= 2)
			{
				return;
			}

			//第一步，假定两条边，然后排序得出参考边上的点，否则会导致求得的点不道共线时出现问题。
			//****************************************************
			List<XYZ> arNewPts = new List<XYZ>();
			// Each pass takes the first two remaining points as a line, gathers every later point
			// whose closest point on that line (from GetClosestPointTo) lies within precision, and
			// replaces the whole group with its two extreme points. Example: A(0,0), B(1,0),
			// C(3,0), D(5,5): line AB picks up C, A and C are kept, only D remains, the loop stops
			// and the result is A, C, D.
			while (arPts.Count > 1)
			{
				List<XYZ> arSortPts = new List<XYZ>();
				Line linePara = uiApp.Application.CreatHYLine(arPts.ElementAt(0), arPts.ElementAt(1));
				arSortPts.Add(arPts.ElementAt(0));
				arSortPts.Add(arPts.ElementAt(1));

				for (int i = 2; i < arPts.Count; i++)
				{
					XYZ ptCur = arPts.ElementAt(i);
					XYZ ptVer = CurveAssistFunc.GetClosestPointTo(uiApp, linePara, ptCur);
					if (ptVer.DistanceTo(ptCur) < GeoUtil.precision)
					{
						arSortPts.Add(ptCur);
					}
				}

				//找出最远的点，然后为参考面
				double d1 = 100000;
				double d2 = 0;
				XYZ ptVer1 = null;
				XYZ ptVer2 = null;
                XYZ ptVer3 = null;
				// ptVer3 lies 10000 units behind the first point, opposite the first-to-last
				// direction, so the collected point nearest to it is one end of the run and the
				// farthest is the other; with A(0,0) and C(3,0) it is (−10000,0), giving distances
				// 10000 and 10003.
				ptVer3 = arSortPts.First() - (arSortPts.Last() - arSortPts.First()).Normalize() * 10000;
				for (int i = 0; i < arSortPts.Count; i++)
				{
					double dist = arSortPts.ElementAt(i).DistanceTo(ptVer3);
					if (dist < d1)
					{
						d1 = dist;
						ptVer1 = arSortPts.ElementAt(i);
					}
					if (dist > d2)
					{
						d2 = dist;
						ptVer2 = arSortPts.ElementAt(i);
					}
					// Every point on the current line is removed from arPts, so each pass shrinks
					// the list and the loop ends; a single leftover point that lies on no pair is
					// kept after the loop.
					arPts.Remove(arSortPts.ElementAt(i));
				}

				//****************************************************
				arNewPts.Add(ptVer1);
				arNewPts.Add(ptVer2);
			}

			// At most one point can be left, since the loop runs while more than one remains; it
			// is appended after the pairs and the caller's list is then refilled with the result.
			arNewPts.AddRange(arPts);
			arPts.Clear();
			arPts.AddRange(arNewPts);
		}

		/// <summary>
		/// 将点集按参考方向排序
		/// </summary>
		/// <param name="arPts"></param>
		/// <param name="vtDir">参考方向</param>
		public static void SortPointByDirect(UIApplication uiApp, List<XYZ> arPts, XYZ vtDir)
		{
			if (arPts.Count < 2)
			{
				return;
			}
			//辅助线
			XYZ ptStart = arPts.First() - vtDir;
			XYZ ptEnd = arPts.First() + vtDir;
			// The auxiliary line passes through the first point, running from one vtDir behind it
			// to one vtDir ahead, so its length follows vtDir's magnitude.
			Line lineAux = uiApp.Application.CreatHYLine(ptStart, ptEnd);

			//计算点到辅助线上的参数，然后合点排序
			List<PointSort> arPtSorts = new List<PointSort>();
			for (int i = 0; i < arPts.Count; i++)
			{
				PointSort pointSort = new PointSort();
				pointSort.pt = arPts.ElementAt(i);

				// param is the unsigned distance from ptStart, which sits one vtDir behind the
				// first point, so the order reflects distance from that point rather than a signed
				// position along vtDir.
				XYZ ptOverlap = CurveAssistFunc.GetClosestPointTo(uiApp, lineAux, arPts.ElementAt(i));
				//求得绝对距离。
				pointSort.param = ptOverlap.DistanceTo(ptStart);
				arPtSorts.Add(pointSort);
			}
			//排序
			PointComparer pointComparer = new PointComparer();
			// List.Sort is not stable, so points with equal params may come back in any relative
			// order.
			arPtSorts.Sort(pointComparer);

			//返回点
			arPts.Clear();
			for (int i = 0; i < arPtSorts.Count; i++)
			{
				arPts.Add(arPtSorts.ElementAt(i).pt);
			}
		}

		/// <summary>
		/// 对环形圆上的点排序
		/// </summary>
		/// <param name="arPts"></param>
		/// <param name="ptCenter"></param>
		public static void SortPointByCircle(UIApplication uiApp, List<XYZ> arPts, XYZ ptCenter)
		{
			//2个点直接返回
			if (arPts.Count <= 2)
			{
				// Lists of two or fewer points come back unchanged, so two points are never
				// reordered.
				return;
			}

			//排序结果存在一个参数里面
			List<PointSort> arPtSorts = new List<PointSort>();
			for (int i = 0; i < arPts.Count; i++)
			{
				PointSort pointSort = new PointSort();
				pointSort.pt = arPts.ElementAt(i);

				//计算当前点和Vec1的夹角。
				XYZ vtTmp = pointSort.pt - ptCenter;
				// AngleOnPlaneTo gives an angle in [0, 2π) on the plane with normal −Z from the
				// point's direction to +X; points are ranked by that angle.
				pointSort.param = vtTmp.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);
				arPtSorts.Add(pointSort);
			}
			//排序
			PointComparer pointComparer = new PointComparer();
			arPtSorts.Sort(pointComparer);

			//返回点
			arPts.Clear();
			for (int i = 0; i < arPtSorts.Count; i++)
			{
				arPts.Add(arPtSorts.ElementAt(i).pt);
			}
		}

		/// <summary>
		/// 对弧段上的点排序。
		/// </summary>
		/// <param name="uiApp"></param>
		/// <param name="arPts"></param>
		/// <param name="arc"></param>
		public static void SortPointByArc(UIApplication uiApp, List<XYZ> arPts, Arc arc)
		{
			//2个点直接返回
			if (arPts.Count <= 2)
			{
				return;
			}

			//弧圆心
			XYZ ptCenter = arc.Center;

			//首尾相对应的点。
			XYZ vtStart = arc.GetHYEndPoint(0) - ptCenter;
			// Angles are measured from the end vector when ArcAssistFunc.IsClockwise reports the
			// arc as clockwise, otherwise from the start vector, both taken relative to the
			// center.
			XYZ vtEnd = arc.GetHYEndPoint(1) - ptCenter;

			//最小弧度对应的向量
			XYZ vtMinRadian = ArcAssistFunc.IsClockwise(arc) ? vtEnd : vtStart;

			//排序结果存在一个参数里面
			List<PointSort> arPtSorts = new List<PointSort>();
			for (int i = 0; i < arPts.Count; i++)
			{
				PointSort pointSort = new PointSort();
				pointSort.pt = arPts.ElementAt(i);

				//计算当前点和Vec1的夹角。
				XYZ vtTmp = pointSort.pt - ptCenter;
				pointSort.param = vtTmp.AngleOnPlaneTo(vtMinRadian, -XYZ.BasisZ);

				//对2倍pi的处理，是因为当顺序时，起点会变到最后1个，避免点从1变到2π。
				if (Math.Abs(pointSort.param - 2 * Math.PI) < precision && ArcAssistFunc.IsClockwise(arc))
				{
					// Only a near-2π value on a clockwise arc is reset; e.g. 6.283180, within 1e-5
					// of 2π ≈ 6.283185, becomes 0 so that point sorts first instead of last.
					pointSort.param = 0;
				}
				arPtSorts.Add(pointSort);
			}
			//排序
			PointComparer pointComparer = new PointComparer();
			arPtSorts.Sort(pointComparer);

			//返回点
			arPts.Clear();
			for (int i = 0; i < arPtSorts.Count; i++)
			{
				arPts.Add(arPtSorts.ElementAt(i).pt);
			}
		}

		/// <summary>
		/// 求点集的包围盒。
		/// </summary>
		/// <param name="arPts"></param>
		/// <param name="ptMin"></param>
		/// <param name="ptMax"></param>
		public static void GetPolyBoundPts(List<XYZ> arPts, ref XYZ ptMin, ref XYZ ptMax)
		{
			// Only X and Y are scanned; the Z of the results is read from the incoming ptMin and
			// ptMax, which must therefore not be null. An empty list yields (0,0) corners.
			// Example: (1,5), (−2,3), (4,−1) give ptMin (−2,−1) and ptMax (4,5).
			double xMin = 0, yMin = 0, xMax = 0, yMax = 0;
			for (int i = 0; i < arPts.Count; i++)
			{
				XYZ ptTmp = arPts.ElementAt(i);

				if (i == 0)
				{
					xMin = ptTmp.X;
					yMin = ptTmp.Y;
					xMax = ptTmp.X;
					yMax = ptTmp.Y;
				}
				else
				{
					if (ptTmp.X < xMin)
					{
						xMin = ptTmp.X;
					}
					if (ptTmp.Y < yMin)
					{
						yMin = ptTmp.Y;
					}
					if (ptTmp.X > xMax)
					{
						xMax = ptTmp.X;
					}
					if (ptTmp.Y > yMax)
					{
						yMax = ptTmp.Y;
					}
				}
			}

			ptMin = new XYZ(xMin, yMin, ptMin.Z);
			ptMax = new XYZ(xMax, yMax, ptMax.Z);
		}

		#region 求点集的凸壳
		/// <summary>
		/// 求出 p0，p1，p2  回路方向
		/// p0->p1->p2
		/// 如果 >0 p0按着方向 转到p1 再转到p2  逆时针
		/// 如果 <0 p0按着方向 转到p1 再转到p2  顺时针
		/// 如果  =0 三点共线
		/// </summary>
		/// <param Name="p0"></param>
		/// <param Name="p1"></param>
		/// <param Name="p2"></param>
		/// <returns></returns>
		private static double multiply(XYZ p1, XYZ p2, XYZ p0)
		{
			// Z component of the cross product (p1−p0)×(p2−p0); e.g. p0 (0,0), p1 (1,0), p2 (0,1)
			// gives 1·1 − 0·0 = 1, a counterclockwise turn. The parameter order is p1, p2, p0, not
			// the summary's p0, p1, p2.
			return ((p1.X - p0.X) * (p2.Y - p0.Y) - (p2.X - p0.X) * (p1.Y - p0.Y));
		}

		/// <summary>
		/// 得到凸壳  
		/// GrahamScan算法
		/// </summary>
		/// <param Name="arPts"></param>
		public static void GrahamScan(List<XYZ> arPts)
		{
			int i, j;
			int k = 0; XYZ tmp = null;

			// Needs at least one point, since arPts[0] is read and written below; the pivot search
			// uses exact comparisons: lowest Y, ties broken by lowest X.
			int n = arPts.Count;

			for (i = 1; i < n; i++)
			{
				if (arPts[i].Y < arPts[k].Y ||
					(arPts[i].Y == arPts[k].Y) &&
					(arPts[i].X < arPts[k].X))
				{
					k = i;
				}
			}
			//保证p0的Y坐标最小  p0是绝对不会跑到栈内的  可以一开始就压进栈内
			tmp = arPts[0];
			arPts[0] = arPts[k];
			arPts[k] = tmp;

			// Selection sort by polar angle around the pivot; collinear points keep the nearer one
			// first. The scan after the sort removes the points that are not on the hull.
			for (i = 1; i < n - 1; i++)
			{
				k = i;
				for (j = i + 1; j < n; j++)
				{
					//现求条件  若是逆时针（或许共线，而且当前点和p0更加接近）更换 K 后面压栈的时候顺序就对了
					if (multiply(arPts[j], arPts[k], arPts[0]) > 0 ||
						(multiply(arPts[j], arPts[k], arPts[0]) == 0)
					   && (arPts[0].DistanceTo(arPts[j]) < arPts[0].DistanceTo(arPts[k])))
					{
						k = j;
					}
				}
				tmp = arPts[i];
				arPts[i] = arPts[k];
				arPts[k] = tmp;
			}

			int top = 0;
			for (i = 1; i < n; i++)
			{
				// The stack lives in arPts[0..top]; the top is popped while
				// stack[top−1]→stack[top]→arPts[i] turns clockwise or runs straight, so collinear
				// points on the hull edges are dropped as well.
				while (top > 0 && multiply(arPts[i], arPts[top], arPts[top - 1]) >= 0)
				{
					top--;
				}
				arPts[++top] = arPts[i];
			}
			// Keeps the top+1 hull vertices, counterclockwise from the pivot. Example: (0,0),
			// (2,0), (1,1), (2,2), (0,2) sort to (0,0), (2,0), (1,1), (2,2), (0,2); (1,1) is
			// popped when (2,2) arrives, leaving the four corners.
			arPts.RemoveRange(top + 1, n - top - 1);
		}
		#endregion

		/// <summary>
		/// 求多边形的面积和质心
		/// </summary>
		/// <param name="p"></param>
		/// <param name="Center"></param>
		/// <param name="arae"></param>
		/// <returns></returns>
		public static int polyCentriod(List<XYZ> p, ref XYZ Center, ref double area, ref double length)
		{
			// Return codes: 1 for fewer than three points, 2 for zero signed area, 0 on success;
			// Center and length are written only on success, while area is also set (to 0) on code
			// 2.
			int i, j;
			double ai;
			double atmp = 0, xtmp = 0, ytmp = 0, ltmp = 0;
			int n = p.Count;
			if (n < 3)
			{
				return 1;
			}
			i = n - 1;
			for (j = 0; j < n; j++)
			{
				// Shoelace terms over each edge from p[i] to p[j], with i trailing j so the
				// closing edge from the last point to the first is handled first. Example unit
				// square (0,0), (1,0), (1,1), (0,1): atmp 2, xtmp 3, ytmp 3, so area 1, centroid
				// (0.5,0.5) and perimeter ltmp 4.
				ai = p[i].X * p[j].Y - p[j].X * p[i].Y;
				atmp += ai;
				xtmp += (p[j].X + p[i].X) * ai;
				ytmp += (p[j].Y + p[i].Y) * ai;
				ltmp += Math.Sqrt((p[j].X - p[i].X) * (p[j].X - p[i].X) + (p[j].Y - p[i].Y) * (p[j].Y - p[i].Y));
				i = j;
			}
			area = atmp / 2;
			// Dividing xtmp and ytmp by 3·atmp carries the sign of atmp through, so the centroid
			// comes out the same for either vertex order, while area is made positive afterwards.
			if (atmp != 0)
			{
				// Z is kept from the incoming Center or set to 0.
				Center = new XYZ(xtmp / (3 * atmp), ytmp / (3 * atmp), Center == null ? 0 : Center.Z);
				length = ltmp;
				if (area < 0)
				{
					area = -area;
				}
			}
			else
			{
				return 2;
			}
			return 0;
		}

		/// <summary>
		/// 获取链接线。
		/// </summary>
		/// <param name="uiApp"></param>
		/// <returns></returns>
		public static List<LinkCurve> GetAllLinkCurve(UIApplication uiApp)
		{
			Document doc = uiApp.ActiveUIDocument.Document;
			//最后返回的结果集
			List<LinkCurve> arLinkCurves = new List<LinkCurve>();

			//查找所有的详图线
			FilteredElementCollector curveCollector = new FilteredElementCollector(doc);
			// Gathers curve elements in the line category; only those that cast to ModelCurve take
			// part, and each ordered pair is visited, so A with B and B with A both run.
			ICollection<ElementId> arIds = curveCollector.OfCategory(BuiltInCategory.OST_Lines).OfClass(typeof(CurveElement)).ToElementIds();
			foreach (ElementId curveId1 in arIds)
			{
				ModelCurve curveElem1 = doc.GetElement(curveId1) as ModelCurve;
				if (curveElem1 == null)
				{
					continue;
				}
				foreach (ElementId curveId2 in arIds)
				{
					if (curveId1 == curveId2)
					{
						continue;
					}
					ModelCurve curveElem2 = doc.GetElement(curveId2) as ModelCurve;
					if (curveElem2 == null)
					{
						continue;
					}
					//判断相交
					IntersectionResultArray arIntersections = new IntersectionResultArray();
					// Intersect fills arIntersections as an out value, which can be null when the
					// curves do not meet; that pair is then skipped.
					curveElem1.GeometryCurve.Intersect(curveElem2.GeometryCurve, out arIntersections);
					if (arIntersections == null)
					{
						continue;
					}
					// Only the first intersection result is ever examined, since every path below
					// ends in break; if it is not at an end of curve1, the pair is ignored.
					foreach (IntersectionResult intersection in arIntersections)
					{
						//这里还要考虑交点在模型线的端点
						XYZ ptStart = curveElem1.GeometryCurve.GetHYEndPoint(0);
						XYZ ptEnd = curveElem1.GeometryCurve.GetHYEndPoint(1);
						if (!intersection.XYZPoint.IsAlmostEqualTo(ptStart) && !intersection.XYZPoint.IsAlmostEqualTo(ptEnd))
						{
							break;
						}
						bool IsNotFound = true;
						// If some chain already holds curve1, curve2 is added to the first such
						// chain lacking it and no new chain is made; otherwise a new chain holding
						// both curves is started.
						foreach (LinkCurve linkCurveTmp in arLinkCurves)
						{
							//已经包含
							if (linkCurveTmp.IsContains(uiApp, curveElem1.GeometryCurve))
							{
								IsNotFound = false;
								//还不包含
								if (!linkCurveTmp.IsContains(uiApp, curveElem2.GeometryCurve))
								{
									//对于分支
									linkCurveTmp.Add(curveElem2.GeometryCurve);
									break;
								}
							}
						}
						if (!IsNotFound)
						{
							break;
						}

						LinkCurve linkCurveAdd = new LinkCurve();
						linkCurveAdd.Add(curveElem1.GeometryCurve);
						linkCurveAdd.Add(curveElem2.GeometryCurve);
						arLinkCurves.Add(linkCurveAdd);
						break;
					}
				}
			}
			return arLinkCurves;
		}

		/// <summary>
		/// 通过选择集获取链接线
		/// </summary>
		/// <param name="uiApp"></param>
		/// <returns></returns>
		public static LinkCurve GetLinkCurve(UIApplication uiApp)
		{
			Document doc = uiApp.ActiveUIDocument.Document;
			//最后返回结果
			LinkCurve lcRes = new LinkCurve();
			//选择范围
			ModelOrDetailCurveFilter selFilter = new ModelOrDetailCurveFilter();
			//选择的图元
			List<Reference> arRefs = null;
			try
			{
				// PickObjects throws when the user cancels; that becomes a message box plus a new
				// exception for the caller.
				arRefs = uiApp.ActiveUIDocument.Selection.PickObjects(ObjectType.Element, selFilter, "请选择模型线或详图线作为沿线").ToList();
			}
			catch
			{
				string strTmp = "没有选择阵列沿线。";
				MessageBox.Show(strTmp);
				throw new Exception(strTmp);
			}

			try
			{
				// The type of the first picked element decides the branch: only ModelCurves, or
				// only DetailCurves, are linked afterwards, so picks of the other type are never
				// added and trip the count check below.
				if (doc.GetElement(arRefs[0]) as ModelCurve != null)
				{
					ModelCurve curveModel = doc.GetElement(arRefs[0].ElementId) as ModelCurve;
					lcRes.Add(curveModel.GeometryCurve);

					// The chain grows only from curves already in lcRes when their pair is
					// visited, in selection order; only the first intersection of each pair is
					// checked, and curveSel is added when that point is an end of curveRef.
					foreach (Reference selId in arRefs)
					{
						if (doc.GetElement(selId) as ModelCurve != null)
						{
							ModelCurve curveRef = doc.GetElement(selId) as ModelCurve;

							foreach (Reference selIdTmp in arRefs)
							{
								if (selId != selIdTmp)
								{
									ModelCurve curveSel = doc.GetElement(selIdTmp) as ModelCurve;
									if (curveSel != null)
									{
										IntersectionResultArray arIntersections = new IntersectionResultArray();
										curveRef.GeometryCurve.Intersect(curveSel.GeometryCurve, out arIntersections);
										if (arIntersections != null)
										{
											foreach (IntersectionResult intersection in arIntersections)
											{
												try
												{
													//不考虑链接线不与另一条选择线首尾相连的意外情况。
													XYZ ptStart = curveRef.GeometryCurve.GetHYEndPoint(0);
													XYZ ptEnd = curveRef.GeometryCurve.GetHYEndPoint(1);
													if (intersection.XYZPoint.IsAlmostEqualTo(ptStart) || intersection.XYZPoint.IsAlmostEqualTo(ptEnd))
													{
														if (lcRes.IsContains(uiApp, curveRef.GeometryCurve) && !lcRes.IsContains(uiApp, curveSel.GeometryCurve))
														{
															lcRes.Add(curveSel.GeometryCurve);
															break;
														}
													}
													break;
												}
												catch
												{
													break;
												}
											}
										}
									}
								}
							}
						}
					}
				}
				else if (doc.GetElement(arRefs[0]) as DetailCurve != null)
				{
					DetailCurve curveModel = doc.GetElement(arRefs[0]) as DetailCurve;
					lcRes.Add(curveModel.GeometryCurve);

					foreach (Reference selId in arRefs)
					{
						if (doc.GetElement(selId) as DetailCurve != null)
						{
							DetailCurve curveRef = doc.GetElement(selId) as DetailCurve;

							foreach (Reference selIdTmp in arRefs)
							{
								if (selId != selIdTmp)
								{
									DetailCurve curveSel = doc.GetElement(selIdTmp) as DetailCurve;
									if (curveSel != null)
									{
										IntersectionResultArray arIntersections = new IntersectionResultArray();
										curveRef.GeometryCurve.Intersect(curveSel.GeometryCurve, out arIntersections);
										if (arIntersections != null)
										{
											foreach (IntersectionResult intersection in arIntersections)
											{
												try
												{
													//不考虑链接线不与另一条选择线首尾相连的意外情况。
													XYZ ptStart = curveRef.GeometryCurve.GetHYEndPoint(0);
													XYZ ptEnd = curveRef.GeometryCurve.GetHYEndPoint(1);
													if (intersection.XYZPoint.IsAlmostEqualTo(ptStart) || intersection.XYZPoint.IsAlmostEqualTo(ptEnd))
													{
														if (lcRes.IsContains(uiApp, curveRef.GeometryCurve) && !lcRes.IsContains(uiApp, curveSel.GeometryCurve))
														{
															lcRes.Add(curveSel.GeometryCurve);
															break;
														}
													}
													break;
												}
												catch
												{
													break;
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// Every picked reference must end up in the chain; any fewer is reported as an
				// exception.
				if (lcRes.Count < arRefs.Count)
				{
					string strTmp1 = "选择的集合中存在多条链接线或分支，请重新选择。";
					throw new Exception(strTmp1);
				}
			}
			catch (Exception)
			{
				// This catch also receives the count exception above and any other failure in the
				// block, all shown with the same message before a new exception is thrown.
				string strTmp = "选择的集合中存在多条链接线或分支，请重新选择。";
				MessageBox.Show(strTmp);
				throw new Exception(strTmp);
			}

			return lcRes;
		}
	}

	/// <summary>
	/// 选择过滤器
	/// </summary>
	public class ModelOrDetailCurveFilter : ISelectionFilter
	{
		public ModelOrDetailCurveFilter()
		{
		}

		public bool AllowElement(Element elem)
		{
			// Accepts an element only when it casts to ModelCurve or DetailCurve; AllowReference
			// refuses every reference.
			if (elem as ModelCurve != null || elem as DetailCurve != null)
			{
				return true;
			}
			return false;
		}

		public bool AllowReference(Reference reference, XYZ position)
		{
			return false;
		}
	}

	/// <summary>
	/// 相交点信息，包含交点和在沿线上面的切线角度。
	/// </summary>
	public class IntersectionPoint
	{
		/// <summary>
		/// Stores the point and the tangent value as given, without checks.
		/// </summary>
		public IntersectionPoint(XYZ pt, double ten)
		{
			Point = pt;
			Tangential = ten;
		}

		public XYZ Point { get; set; }
		public double Tangential { get; set; }
	}
}

/*
 * Computes point layouts for placing Revit family instances and places instances at those points.
 * It also collects, orders, classifies and aligns MEP elements around a target duct or pipe. The
 * layout methods produce rectangular, strip-shaped and staggered grids from corner points, picked
 * lines, counts or spacings, and return plain XYZ lists; the LayFamilyInstance overloads turn such
 * lists into instances, either in one batch or one by one on a face. The InitHYElement and
 * InitHYPipe overloads build one parameter object per element, holding its connector, its foot on
 * the duct or pipe and the vector toward it. The ordering, PositionAssign and IsElementAlign
 * methods then number, group and test those objects, and the AlignElement overloads move elements
 * so their feet line up. The class keeps no state, so every result depends only on the arguments
 * and on the Revit elements read or moved.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Linq;
namespace WelviVio.Revit {
  /// <summary>
  /// Stateless helper: apart from the two static checks, every method is an instance method, but
  /// none reads or writes fields, so one instance can be shared freely.
  /// </summary>
  public class ConnectHelper {

    /// <summary>
    /// 检测管道和族的相对位置
    /// 0 = 水平，1 = 垂直向上，2 = 垂直向下，3 = 三通类型重叠配管
    /// </summary>
    /// <param name="connBase">风管连接件</param>
    /// <param name="conn">模型的连接件</param>
    /// <returns></returns>
    public static int CheckPositionBetweenElement(Connector connBase, Connector conn) {
      // Both points keep only the connectors' elevations, so their difference is purely vertical
      // and its normalized form points straight up or straight down.
      int rtnValue = 0;
      XYZ origin = new XYZ(0, 0, connBase.Origin.Z);
      XYZ origin2 = new XYZ(0, 0, conn.Origin.Z);
      XYZ normalize = (origin2 - origin).Normalize();
      // Returns 0 when the base connector faces toward the other connector's elevation. Otherwise
      // it returns 1 when the base faces +Z, 2 when it faces −Z, and 3 for any other facing, such
      // as a horizontal one. Example: a base at Z=10 facing +Z with the other at Z=12 gives
      // direction (0,0,1) and returns 0; with the other at Z=8 the direction is (0,0,−1), the
      // first test fails and the result is 1.
      if(connBase.CoordinateSystem.BasisZ.Normalize().IsAlmostEqualTo(normalize)) {
        rtnValue = 0;
      } else if(connBase.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, 1))) {
        rtnValue = 1;
      } else if(connBase.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, -1))) {
        rtnValue = 2;
      } else {
        rtnValue = 3;
      }
      return rtnValue;
    }

    /// <summary>
    /// 60，30，都不是直角的情况，往两边偏移后不能超过原始连接位置
    /// </summary>
    /// <param name="xyzs"></param>
    /// <param name="offSet"></param>
    /// <returns></returns>
    public static bool CheckOffSet(IList<XYZ> xyzs, double offSet, double angle) {
      // Returns false for a null list or one with fewer than two points. Otherwise it tests
      // whether the run offSet/tan(angle), applied at both ends, still fits inside the segment
      // from the first point to the second.
      bool rtnValue = true;
      if (xyzs == null || xyzs.Count < 2) {
        return false;
      }
      // Math.Tan takes radians. Any tangent below 0.0001, negative ones included, is treated as
      // zero, which leaves realOffSet at 0, so only a zero-length segment can then fail.
      double tan = Math.Tan(angle);
      if (tan < 0.0001) {
        tan = 0;
      }
      double realOffSet = 0;
      if (0 != tan) {
        // Example: offSet 1 and angle π/6 (tan ≈ 0.577) give realOffSet ≈ 1.732. A segment of
        // length 3 is shorter than 3.464, so the result is false; a segment of length 4 keeps
        // true.
        realOffSet = Math.Abs(offSet / tan);
      }
      if (Math.Abs(realOffSet) < 0.0001) {
        realOffSet = 0;
      }
      // The comparison is inclusive, so an offset whose two ends would meet exactly in the middle
      // of the segment is already rejected.
      if (realOffSet * 2 >= xyzs[0].DistanceTo(xyzs[1])) {
        rtnValue = false;
      }
      return rtnValue;
    }

    /// <summary>
    /// 布置族实例风口
    /// </summary>
    /// <param name="dataList"></param>
    /// <param name="doc"></param>
    /// <returns></returns>
    public ElementSet LayFamilyInstance(List<FamilyInstanceCreationData> dataList, Autodesk.Revit.DB.Document doc) {
      // Hands the whole list to the document extension HYNewFamilyInstances in one call and
      // returns the element set it yields, unchanged.
      return doc.HYNewFamilyInstances(dataList);
    }


    /// <summary>
    /// Wraps every point with the same symbol, level and structural type, then places them through
    /// the batch overload above.
    /// </summary>
    public ElementSet LayFamilyInstance(List<XYZ> xyzList, FamilySymbol familySymbol, Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType, Autodesk.Revit.DB.Document doc) {
      List<FamilyInstanceCreationData> dataList = new List<FamilyInstanceCreationData>();
      FamilyInstanceCreationData data;
      foreach (XYZ xyz in xyzList) {
        data = new FamilyInstanceCreationData(xyz, familySymbol, level, structuralType);
        if (data != null) {
          dataList.Add(data);
        }
      }
      // An empty point list skips the batch call and returns null rather than an empty set, so
      // callers must test for null.
      if (dataList.Count > 0) {
        return LayFamilyInstance(dataList, doc);
      }
      return null;
    }



    /// <summary>
    /// 在风管点处布置族
    /// </summary>
    /// <param name="xyzList"></param>
    /// <param name="familySymbol"></param>
    /// <param name="level"></param>
    /// <param name="structuralType"></param>
    /// <param name="doc"></param>
    /// <returns></returns>
    public ElementSet LayFamilyInstance(Dictionary<XYZ, FamilySymbol> dic, Level level, Autodesk.Revit.DB.Structure.StructuralType structuralType, Autodesk.Revit.DB.Document doc) {
      // Each dictionary key is a location paired with its own symbol, so one batch can mix family
      // types; level and structural type are shared by all entries. Because keys are XYZ objects,
      // two entries with equal coordinates are still separate entries unless XYZ equality says
      // otherwise.
      List<FamilyInstanceCreationData> dataList = new List<FamilyInstanceCreationData>();
      FamilyInstanceCreationData data;
      foreach (KeyValuePair<XYZ, FamilySymbol> pair in dic) {
        data = new FamilyInstanceCreationData(pair.Key, pair.Value, level, structuralType);
        if (data != null) {
          dataList.Add(data);
        }
      }
      // As with the list overload, no entries means no batch call and a null result.
      if (dataList.Count > 0) {
        return LayFamilyInstance(dataList, doc);
      }
      return null;
    }



    /// <summary>
    /// 布置构件
    /// </summary>
    /// <param name="xyzList"></param>
    /// <param name="familySymbol"></param>
    /// <param name="level"></param>
    /// <param name="structuralType"></param>
    /// <param name="doc"></param>
    /// <returns></returns>
    public ElementSet LayFamilyInstance(List<XYZ> xyzList, Reference face, FamilySymbol familySymbol, Autodesk.Revit.DB.Document doc) {
      // Unlike the creation-data overloads, instances are created one at a time on the referenced
      // face, and an empty input gives an empty set rather than null.
      ElementSet rtnValue = new ElementSet();
      List<FamilyInstanceCreationData> dataList = new List<FamilyInstanceCreationData>();
      // Every instance gets global +X as its reference direction on the face, whatever the face's
      // orientation.
      XYZ vector = new XYZ(1, 0, 0);
      foreach (XYZ xyz in xyzList) {
        // The symbol is activated before each placement, because Revit requires an active symbol
        // before an instance of it can be created.
        familySymbol.ActivateFamilySymbol();
        FamilyInstance fi = doc.Create.NewFamilyInstance(face, xyz, vector, familySymbol);
        if (fi != null) {
          rtnValue.Insert(fi);
        }
      }

      return rtnValue;
    }



    /// <summary>
    /// 布置构件
    /// </summary>
    /// <param name="xyzList"></param>
    /// <param name="familySymbol"></param>
    /// <param name="level"></param>
    /// <param name="structuralType"></param>
    /// <param name="doc"></param>
    /// <returns></returns>
    public ElementSet LayFamilyInstance(XYZ xyz, Reference face, FamilySymbol familySymbol, Autodesk.Revit.DB.Document doc) {
      // Single-point form of the face-hosted placement; the returned set holds zero or one
      // element.
      ElementSet rtnValue = new ElementSet();
      XYZ vector = new XYZ(1, 0, 0);
      familySymbol.ActivateFamilySymbol();
      Element fi = doc.Create.NewFamilyInstance(face, xyz, vector, familySymbol);
      if (fi != null) {
        rtnValue.Insert(fi);
      }
      return rtnValue;
    }



    /// <summary>
    /// 计算布置族实例的坐标点
    /// </summary>
    /// <param name="min">布置范围左下方的点</param>
    /// <param name="max">布置范围右上方的点</param>
    /// <param name="rowDistance">行间距</param>
    /// <param name="colDistance">列间距</param>
    /// <param name="offSet">一般情况设置为零</param>
    /// <returns></returns>
    public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, double rowDistance, double colDistance, double offSet) {
      // offSet is used unchanged as the Z of every point, with no unit conversion.
      double offSetRevit = offSet;
      List<XYZ> xyzs = new List<XYZ>();
      // Zero or negative spacings and missing corners are rejected before any count is computed.
      if (min == null || max == null || rowDistance <= 0 || colDistance <= 0) {
        throw new Exception("布置参数有错误");
      }
      double restSideLengthY = 0;
      double restSideLengthX = 0;
      // Spacings are divided by 1000 and converted with UnitConvert.LengthToStd, so they arrive in
      // a smaller unit than the corner coordinates, which are used as given.
      double leafRowDistance = UnitConvert.LengthToStd(rowDistance / 1000);
      double leafColDistance = UnitConvert.LengthToStd(colDistance / 1000);
      // An area narrower than one column spacing or shorter than one row spacing is rejected.
      if (Math.Abs(max.X - min.X) < leafColDistance || Math.Abs(max.Y - min.Y) < leafRowDistance) {
        throw new Exception("选择区域过小");
      }
      double distanceInputX = 0;
      double distanceInputY = 0;
      int countInputX = 0;
      int countInputY = 0;
      distanceInputX = max.X - min.X;
      distanceInputY = max.Y - min.Y;
      // countInputX counts rows (points along Y) and countInputY counts columns (points along X);
      // each is the span divided by the spacing, rounded up.
      countInputX = (int)Math.Ceiling(Math.Abs(distanceInputY / leafRowDistance));
      countInputY = (int)Math.Ceiling(Math.Abs(distanceInputX / leafColDistance));
      // The span left over after the spacings is split equally into two margins, which centres the
      // grid. Example: width 10 and column spacing 3 give ceil(3.33) = 4 columns spanning 9, so
      // each margin is 0.5 and X runs min.X + 0.5, 3.5, 6.5, 9.5.
      restSideLengthX = (distanceInputX - (countInputY - 1) * leafColDistance) / 2;
      restSideLengthY = (distanceInputY - (countInputX - 1) * leafRowDistance) / 2;
      //设置初始XY坐标点
      double x = min.X;
      double y = min.Y;
      double z = offSetRevit;
      // Points are added row by row, so the point at index i·columns + j is row i, column j.
      for (int i = 0; i < countInputX; i++) {
        if (i == 0) {
          y = min.Y + restSideLengthY;
        } else {
          y = min.Y + leafRowDistance * i + restSideLengthY;
        }
        for (int j = 0; j < countInputY; j++) {
          if (j == 0) {
            x = min.X + restSideLengthX;
          } else {
            x = min.X + leafColDistance * j + restSideLengthX;
          }
          xyzs.Add(new XYZ(x, y, z));
        }
      }
      return xyzs;
    }

    /// <summary>
    /// Builds a staggered grid from row and column counts: every row uses the same column spacing,
    /// but even and odd rows start at different fractions of the column margin.
    /// </summary>
    public List<XYZ> CalculateLayFamilyInstanceForLingXingXYZ(XYZ min, XYZ max, int rowCount, int colCount, double ratio, double offSet, int N)    {
      double offSetRevit = offSet;
      List<XYZ> xyzs = new List<XYZ>();
      // Counts below one and a negative ratio are rejected; ratio sets how large the margin is
      // compared with one spacing.
      if (min == null || max == null || rowCount < 1 || colCount < 1 || ratio < 0)
      {
        throw new Exception("布置参数有错误");
      }
      double restSideLengthY = 0;
      double restSideLengthX = 0;
      double distanceX = 0;
      double distanceY = 0;
      double sideDisanceX = 0;
      double sideDisanceY = 0;
      distanceX = max.X - min.X;
      distanceY = max.Y - min.Y;
      // With a single column there is no spacing, and the margin is simply ratio times the width.
      if (colCount == 1)
      {
        restSideLengthX = distanceX * ratio;
        sideDisanceX = 0;
      }
      else
      {
        // With several columns the width is divided into colCount − 1 spacings plus ratio spacings
        // of margin, so spacing = width/(colCount − 1 + ratio) and margin = ratio × spacing.
        // Example: width 10, 3 columns and ratio 0.5 give spacing 4 and margin 2.
        restSideLengthX = distanceX * ratio / (colCount - 1 + ratio);
        sideDisanceX = distanceX / (colCount - 1 + ratio);
        if (N > 0)
        {
          // When N is positive, N/304.8 turns N millimetres into feet, and the spacing is cut down
          // to a whole multiple of that step. The margin then takes all of the width left over.
          // Example: spacing 4 ft with N = 100 gives a step of about 0.328 and a spacing of about
          // 3.937, which leaves a margin of about 2.126 in a width of 10.
          double value = N / 304.8;
          double shengYu = sideDisanceX % value;
          sideDisanceX = sideDisanceX - shengYu;
          restSideLengthX = distanceX - (colCount - 1) * sideDisanceX;
        }
      }
      if (rowCount == 1)
      {
        restSideLengthY = distanceY * ratio;
        sideDisanceY = 0;
      }
      else
      {
        // Rows keep a margin on both sides, hence 2·ratio in the divisor, while the columns keep a
        // single margin that the two row patterns share between them.
        restSideLengthY = distanceY * ratio / (rowCount - 1 + 2 * ratio);
        sideDisanceY = distanceY / (rowCount - 1 + 2 * ratio);
        if (N > 0)
        {
          double value = N / 304.8;
          double shengYu = sideDisanceY % value;
          sideDisanceY = sideDisanceY - shengYu;
          // After snapping, the leftover height is halved so that the rows stay centred.
          restSideLengthY = (distanceY - (rowCount - 1) * sideDisanceY)/2;
        }
      }
      //设置初始XY坐标点
      double x = min.X;
      double y = min.Y;
      double z = offSetRevit;
      for (int i = 0; i < rowCount; i++)
      {
        if (i == 0)
        {
          y = min.Y + restSideLengthY;
        }
        else
        {
          y = min.Y + sideDisanceY * i + restSideLengthY;
        }
        for (int j = 0; j < colCount; j++)
        {
          // Rows 0, 2, 4… start a quarter of the column margin in from min.X and rows 1, 3, 5…
          // start three quarters in, so neighbouring rows are shifted by half the margin. Example:
          // margin 2 gives X starts of min.X + 0.5 and min.X + 1.5.
          if (i == 0 || i % 2 == 0)
          {
          
              x = min.X + sideDisanceX * j + restSideLengthX / 4;
          }
          else
          {
            
              x = min.X + sideDisanceX * j + restSideLengthX * 3 / 4;
          }
          xyzs.Add(new XYZ(x, y, z));
        }
      }
      return xyzs;
    }

    /// <summary>
    /// 计算布置族实例的坐标点
    /// </summary>
    /// <param name="min">布置范围左下方的点</param>
    /// <param name="max">布置范围右上方的点</param>
    /// <param name="rowDistance">行间距</param>
    /// <param name="colDistance">列间距</param>
    /// <param name="offSet">默认传入0</param>
    /// <returns></returns>
    public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, int rowCount, int colCount, double ratio, double offSet, int N)    {
      // offSet becomes the Z of every point; this overload centres the grid with equal margins on
      // both sides.
      double offSetRevit = offSet;
      List<XYZ> xyzs = new List<XYZ>();
      if (min == null || max == null || rowCount < 1 || colCount < 1 || ratio < 0)
      {
        throw new Exception("布置参数有错误");
      }
      double restSideLengthY = 0;
      double restSideLengthX = 0;
      double distanceX = 0;
      double distanceY = 0;
      double sideDisanceX = 0;
      double sideDisanceY = 0;
      distanceX = max.X - min.X;
      distanceY = max.Y - min.Y;
      if (colCount == 1)
      {
        // With one column the single point sits ratio × width from min.X, so a ratio of 0.5
        // centres it.
        restSideLengthX = distanceX * ratio;
        sideDisanceX = 0;
      }
      else
      {
        // Margins on both sides: width = (colCount − 1)·spacing + 2·margin, with margin = ratio ×
        // spacing. Example: width 10, 3 columns and ratio 0.5 give spacing ≈ 3.333 and margin ≈
        // 1.667, so X lands at 1.667, 5 and 8.333 from min.X.
        restSideLengthX = distanceX * ratio / (colCount - 1 + 2 * ratio);
        sideDisanceX = distanceX / (colCount - 1 + 2 * ratio);
        if (N > 0)
        {
          // With N positive, the spacing is snapped down to a multiple of N/304.8 and the leftover
          // width is split evenly between the two margins, which keeps the grid centred.
          double value = N / 304.8;
          double shengYu = sideDisanceX % value;
          sideDisanceX = sideDisanceX - shengYu;
          restSideLengthX = (distanceX - (colCount - 1) * sideDisanceX) / 2;
        }
      }
      if (rowCount == 1)
      {
        restSideLengthY = distanceY * ratio;
        sideDisanceY = 0;
      }
      else
      {
        restSideLengthY = distanceY * ratio / (rowCount - 1 + 2 * ratio);
        sideDisanceY = distanceY / (rowCount - 1 + 2 * ratio);
        if (N > 0)
        {
          double value = N / 304.8;
          double shengYu = sideDisanceY % value;
          sideDisanceY = sideDisanceY - shengYu;
          restSideLengthY = (distanceY - (rowCount - 1) * sideDisanceY)/2;
        }
      }
      //设置初始XY坐标点
      double x = min.X;
      double y = min.Y;
      double z = offSetRevit;
      for (int i = 0; i < rowCount; i++)
      {
        if (i == 0)
        {
          y = min.Y + restSideLengthY;
        }
        else
        {
          y = min.Y + sideDisanceY * i + restSideLengthY;
        }
        for (int j = 0; j < colCount; j++)
        {
          // The j == 0 branch gives the same value as the general formula: each point is min plus
          // the margin plus j spacings.
          if (j == 0)
          {
            x = min.X + restSideLengthX;
          }
          else
          {
            x = min.X + sideDisanceX * j + restSideLengthX;
          }
          xyzs.Add(new XYZ(x, y, z));
        }
      }
      return xyzs;
    }

    /// <summary>
    /// 计算布置族实例的坐标点
    /// </summary>
    /// <param name="min">布置范围左下方的点</param>
    /// <param name="max">布置范围右上方的点</param>
    /// <param name="rowDistance">行间距</param>
    /// <param name="colDistance">列间距</param>
    /// <param name="offSet">默认传入0</param>
    /// <returns></returns>
    public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, int rowCount, int colCount, double ratio, double offSet)
    {
      // The same centred count-based grid, without step snapping. The margin-based overload
      // further down calls this one with ratio 0.
      double offSetRevit = offSet;
      List<XYZ> xyzs = new List<XYZ>();
      if (min == null || max == null || rowCount < 1 || colCount < 1 || ratio < 0)
      {
        throw new Exception("布置参数有错误");
      }
      double restSideLengthY = 0;
      double restSideLengthX = 0;
      double distanceX = 0;
      double distanceY = 0;
      double sideDisanceX = 0;
      double sideDisanceY = 0;
      distanceX = max.X - min.X;
      distanceY = max.Y - min.Y;
      if (colCount == 1)
      {
        restSideLengthX = distanceX * ratio;
        sideDisanceX = 0;
      }
      else
      {
        // With ratio 0 the margin is 0 and the spacing is width/(colCount − 1), so the outer
        // columns fall exactly on min.X and max.X. A single column with ratio 0 sits at min.X.
        restSideLengthX = distanceX * ratio / (colCount - 1 + 2 * ratio);
        sideDisanceX = distanceX / (colCount - 1 + 2 * ratio);
      }
      if (rowCount == 1)
      {
        restSideLengthY = distanceY * ratio;
        sideDisanceY = 0;
      }
      else
      {
        // Negative spans, when max lies below min, make both spacing and margin negative, so the
        // points still run from min toward max.
        restSideLengthY = distanceY * ratio / (rowCount - 1 + 2 * ratio);
        sideDisanceY = distanceY / (rowCount - 1 + 2 * ratio);
      }
      //设置初始XY坐标点
      double x = min.X;
      double y = min.Y;
      double z = offSetRevit;
      for (int i = 0; i < rowCount; i++)
      {
        if (i == 0)
        {
          y = min.Y + restSideLengthY;
        }
        else
        {
          y = min.Y + sideDisanceY * i + restSideLengthY;
        }
        for (int j = 0; j < colCount; j++)
        {
          if (j == 0)
          {
            x = min.X + restSideLengthX;
          }
          else
          {
            x = min.X + sideDisanceX * j + restSideLengthX;
          }
          xyzs.Add(new XYZ(x, y, z));
        }
      }
      return xyzs;
    }

    /// <summary>
    /// 计算被阵列对象所在的直线和投影方向直线平行时的阵列坐标
    /// </summary>
    /// <param name="pt1">参考方向起始点</param>
    /// <param name="pt2">参考方向终点</param>
    /// <param name="pt3">投影方向点</param>
    /// <param name="rowCount">行数</param>
    /// <param name="colCount">列数</param>
    /// <param name="ratio">行距或列间距与边距的比值</param>
    /// <param name="offSet">默认为0</param>
    /// <returns></returns>
    public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ pt1, XYZ pt2, XYZ pt3, int rowCount, int colCount, double ratio, double offSet) {
      // Lays a counted grid in a strip. Columns run along pt1→pt2, rows run square to that in plan
      // toward the side where pt3 lies, and every point gets Z = offSet.
      List<XYZ> xyzs = new List<XYZ>();
      if (pt1 == null || pt2 == null || pt3 == null || rowCount < 1 || colCount < 1 || ratio < 0) {
        throw new Exception("布置参数有错误");
      }
      double restSideLengthY = 0;
      double restSideLengthX = 0;
      double distanceX = 0;
      double distanceY = 0;
      double sideDisanceX = 0;
      double sideDisanceY = 0;

      // The run direction may have a Z part; crossing +Z with it gives the plan-view perpendicular
      // on its left-hand side.
      XYZ targetVector = (pt2-pt1).Normalize();
      XYZ offSetVector = new XYZ(0, 0, 1);
      XYZ offSetVector2 = offSetVector.CrossProduct(targetVector).Normalize();
      // An unbounded line through pt3 parallel to the run is built and pt2 is projected onto it.
      // The distance from pt2 to that foot is the strip width measured square to the run, wherever
      // along the run pt3 was picked.
      HYLine line = new HYLine(pt3,pt3+100*targetVector);
      line.MakeUnBound();
      pt3 = line.GetProject(pt2);
      distanceX = pt1.DistanceTo(pt2);
      distanceY = pt3.DistanceTo(pt2);
      //这几行代码为了解决投影起点和投射点位置有矛盾的问题，即先指定两个直线，再点击一点投射布置面状构件。
      XYZ testPoint = pt2 + offSetVector2 * distanceY;
      // If the left-hand perpendicular points away from pt3 (an angle over 90°), it is flipped so
      // that rows grow toward the picked side.
      if ((testPoint-pt2).AngleTo(pt3-pt2) >Math.PI/2)
      {
        offSetVector2 = -offSetVector2;
      }
      pt3 = pt2 +distanceY*offSetVector2;
      if (colCount == 1) {
        restSideLengthX = distanceX * ratio;
        sideDisanceX = 0;
      } else {
        // Both directions use the centred formula with margins at both ends, the same as the
        // rectangular count-based overloads.
        restSideLengthX = distanceX * ratio / (colCount - 1 + 2 * ratio);
        sideDisanceX = distanceX / (colCount - 1 + 2 * ratio);
      }
      if (rowCount == 1) {
        restSideLengthY = distanceY * ratio;
        sideDisanceY = 0;
      } else {
        restSideLengthY = distanceY * ratio / (rowCount - 1 + 2 * ratio);
        sideDisanceY = distanceY / (rowCount - 1 + 2 * ratio);
      }
      //设置初始XY坐标点
      XYZ xyzY = null;
      // Each row starts at pt1 moved along the perpendicular by the margin plus i spacings; each
      // column then moves along the run.
      for (int i = 0; i < rowCount; i++) {
        if (i == 0) {
          xyzY = pt1 + restSideLengthY * offSetVector2;
        } else {
          xyzY = pt1 + (sideDisanceY * i + restSideLengthY) * offSetVector2;
        }
        for (int j = 0; j < colCount; j++) {
          XYZ xyzX = null;
          if (j == 0) {
            xyzX = xyzY + restSideLengthX * targetVector;
          } else {
            xyzX = xyzY + (sideDisanceX * j + restSideLengthX) * targetVector;
          }
          // Only X and Y of the computed point are kept; Z is replaced by offSet, so a sloped pt1
          // or run direction does not change the elevation.
          xyzs.Add(new XYZ(xyzX.X, xyzX.Y, offSet));
        }
      }
      return xyzs;
    }

    /// <summary>
    /// 计算被阵列对象所在的直线和投影方向直线平行时的阵列坐标
    /// </summary>
    /// <param name="pt1">参考方向起始点</param>
    /// <param name="pt2">参考方向终点</param>
    /// <param name="pt3">投影方向点</param>
    /// <param name="colDistance">用户输入列距</param>
    /// <param name="rowDistance">用户输入行距</param>
    /// <param name="colDistanceSide">用户输入列边距</param>
    /// <param name="rowDistanceSide">用户输入行边距</param>
    /// <returns></returns>
    public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ pt1, XYZ pt2, XYZ pt3,
      double colDistance, double rowDistance, double rowDistanceSide, double colDistanceSide, double offSet) {
      // Parameter order is column spacing, row spacing, row margin, column margin. Counts follow
      // from the spacings and the strip size, not from user counts.
      List<XYZ> xyzs = new List<XYZ>();
      if (pt1 == null || pt2 == null ||
        pt3 == null || rowDistance <= 0 || colDistance <= 0) {
        throw new Exception("布置参数有错误");
      }
      // All four distances are divided by 1000 and passed through UnitConvert.LengthToStd before
      // they are compared with model lengths.
      double leafRowDistance = UnitConvert.LengthToStd(rowDistance / 1000);
      double leafColDistance = UnitConvert.LengthToStd(colDistance / 1000);
      double leafRow = UnitConvert.LengthToStd(rowDistanceSide / 1000);
      double leafCol = UnitConvert.LengthToStd(colDistanceSide / 1000);
      int rowCount = 0;
      int colCount = 0;
      double projectLength = 0;
      double height = 0;
      // The axes are set up as in the count-based strip overload: xAxis along pt1→pt2, and yAxis
      // turned toward the pt3 side by the angle test below.
      XYZ xAxis = (pt2 - pt1).Normalize();
      XYZ zAxis = new XYZ(0, 0, 1);
      XYZ yAxis = zAxis.CrossProduct(xAxis).Normalize();
      HYLine line = new HYLine(pt3, pt3 + 100 * xAxis);
      line.MakeUnBound();
      pt3 = line.GetProject(pt2);
      projectLength = pt1.DistanceTo(pt2);
      height = pt3.DistanceTo(pt2);
      //这几行代码为了解决投影起点和投射点位置有矛盾的问题，即先指定两个直线，再点击一点投射布置面状构件。
      XYZ testPoint = pt2 + yAxis * height;
      if ((testPoint - pt2).AngleTo(pt3 - pt2) > Math.PI / 2) {
        yAxis = -yAxis;
      }
      pt3 = pt2 + height * yAxis;

      // A spacing of 0.01 or less in converted units means a single line of points in that
      // direction.
      if (leafColDistance <= 0.01) {
        colCount = 1;
      } else {
        // The count is floor((length − margin)/spacing) + 1, so points start one margin in and can
        // reach the far edge but not pass it; only the near margin is subtracted. Example: width
        // 10, margin 1 and spacing 3 give floor(3) + 1 = 4 points at 1, 4, 7 and 10.
        colCount = Convert.ToInt32(Math.Floor((height - leafCol) / leafColDistance + 1));
      }
      if (leafRowDistance <= 0.01) {
        rowCount = 1;
      } else {
        // Rows step along the pt1→pt2 run (projectLength), while columns step across it (height).
        rowCount = Convert.ToInt32(Math.Floor((projectLength - leafRow) / leafRowDistance + 1));
      }
      // A margin longer than the span makes a count zero or negative, and null is returned instead
      // of a list.
      if (rowCount < 1 || colCount < 1) {
        return null;
      }
      XYZ xyzX = null;
      for (int i = 0; i < rowCount; i++) {
        if (i == 0) {
          xyzX = pt1 + leafRow * xAxis;
        } else {
          xyzX = pt1 + (leafRowDistance * i + leafRow) * xAxis;
        }
        for (int j = 0; j < colCount; j++) {
          XYZ xyzY = null;
          if (j == 0) {
            xyzY = xyzX + leafCol * yAxis;
          } else {
            xyzY = xyzX + (leafColDistance * j + leafCol) * yAxis;
          }
          // As in the count-based strip, Z is replaced by offSet and only the plan position is
          // kept.
          xyzs.Add(new XYZ(xyzY.X, xyzY.Y, offSet));
        }
      }
      return xyzs;
    }

    /// <summary>
    /// 计算被阵列对象所在的直线和投影方向直线平行时的阵列坐标
    /// </summary>
    /// <param name="pt1">参考方向起始点</param>
    /// <param name="pt2">参考方向终点</param>
    /// <param name="pt3">投影方向点</param>
    /// <param name="colDistance">用户输入列距</param>
    /// <param name="rowDistance">用户输入行距</param>
    /// <param name="colDistanceSide">用户输入列边距</param>
    /// <param name="rowDistanceSide">用户输入行边距</param>
    /// <returns></returns>
    public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max,
      double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double offSet) {
      double offSetRevit = offSet;
      List<XYZ> xyzs = new List<XYZ>();
      // Besides null corners and non-positive spacings, corners more than 0.001 apart in elevation
      // are rejected.
      if (min == null || max == null || rowDistance <= 0 || colDistance <= 0 || Math.Abs(min.Z - max.Z) > 0.001) {
        throw new Exception("布置参数有错误");
      }
      double leafRowDistance = UnitConvert.LengthToStd(rowDistance / 1000);
      double leafColDistance = UnitConvert.LengthToStd(colDistance / 1000);
      double buttonRowDistance = UnitConvert.LengthToStd(rowDistanceSide / 1000);
      double buttonColDistance = UnitConvert.LengthToStd(colDistanceSide / 1000);

      int rowCount = 0;
      int colCount = 0;
      // Counts use absolute spans, so the corners may come in any order; the direction is restored
      // by the sign flips below.
      double distanceX = Math.Abs(max.X - min.X);
      double distanceY = Math.Abs(max.Y - min.Y);

      if (leafColDistance <= 0.01) {
        colCount = 1;
      } else {
        // Example: width 10, column margin 1 and column spacing 3 give floor(9/3) + 1 = 4 columns
        // at 1, 4, 7 and 10 from min.X.
        colCount = Convert.ToInt32(Math.Floor((distanceX - buttonColDistance) / leafColDistance + 1));
      }
      if (leafRowDistance <= 0.01) {
        rowCount = 1;
      } else {
        rowCount = Convert.ToInt32(Math.Floor((distanceY - buttonRowDistance) / leafRowDistance + 1));
      }
      // When max lies left of or below min, spacing and margin are negated so points still run
      // from min toward max.
      if (max.X - min.X < 0) {
        leafColDistance = -leafColDistance;
        buttonColDistance = -buttonColDistance;
      }
      if (max.Y - min.Y < 0) {
        leafRowDistance = -leafRowDistance;
        buttonRowDistance = -buttonRowDistance;
      }
      //设置初始XY坐标点
      double x = min.X;
      double y = min.Y;
      double z = offSetRevit;
      // A non-positive count, for example when the margin exceeds the span, gives null rather than
      // an empty list.
      if (rowCount < 1 || colCount < 1) {
        return null;
      }
      for (int i = 0; i < rowCount; i++) {
        if (i == 0) {
          y = min.Y + buttonRowDistance;
        } else {
          y = min.Y + leafRowDistance * i + buttonRowDistance;
        }
        for (int j = 0; j < colCount; j++) {
          if (j == 0) {
            x = min.X + buttonColDistance;
          } else {
            x = min.X + leafColDistance * j + buttonColDistance;
          }
          xyzs.Add(new XYZ(x, y, z));
        }
      }
      return xyzs;
    }

    /// <summary>
    /// 计算布置族实例的坐标点
    /// </summary>
    /// <param name="min">布置范围左下方的点</param>
    /// <param name="max">布置范围右上方的点</param>
    /// <param name="rowCount">用户输入行数</param>
    /// <param name="colCount">用户输入列数</param>
    /// <param name="leftDistance">左边距</param>
    /// <param name="rightDistance">右边距</param>
    /// <param name="topDistance">上边距</param>
    /// <param name="bottomDistance">下边距</param>
    /// <param name="offSet"></param>
    /// <returns></returns>
    public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, int rowCount, int colCount,
      double leftDistance, double rightDistance, double topDistance, double bottomDistance, double offSet) {
      List<XYZ> xyzs = new List<XYZ>();
      // Only negative margins are rejected here; the counts are checked by the overload this one
      // delegates to.
      if (topDistance < 0 || bottomDistance < 0 || leftDistance < 0 || rightDistance < 0) {
        throw new Exception("布置参数有错误");
      }
      // Note the pairing: leafTopDistance holds the converted left margin and leafLeftDistance the
      // converted top margin. Below, leafTopDistance and leafRightDistance trim X, and
      // leafLeftDistance and leafBottomDistance trim Y.
      double leafTopDistance = UnitConvert.LengthToStd(leftDistance / 1000);
      double leafBottomDistance = UnitConvert.LengthToStd(bottomDistance / 1000);
      double leafLeftDistance = UnitConvert.LengthToStd(topDistance / 1000);
      double leafRightDistance = UnitConvert.LengthToStd(rightDistance / 1000);
      XYZ realMax = null;
      XYZ realMin = null;

      // The area must stay at least 0.0001 wider than the two X margins and taller than the two Y
      // margins.
      if (Math.Abs(max.X - min.X) - leafTopDistance - leafRightDistance < 0.0001 ||
        Math.Abs(max.Y - min.Y) - leafLeftDistance - leafBottomDistance < 0.0001) {
        throw new Exception("选择区域过小");
      }
      // Whatever the corner order, the four branches move each edge inward: the left margin always
      // trims the smaller X edge and the right margin the larger one; the top margin trims the
      // larger Y edge and the bottom margin the smaller. Example: min (0,0) and max (10,8) with
      // converted left 1 and right 2 give X from 1 to 8.
      if (max.X > min.X) {
        if (max.Y > min.Y) {
          realMax = new XYZ(max.X - leafRightDistance, max.Y - leafLeftDistance, max.Z);
          realMin = new XYZ(min.X + leafTopDistance, min.Y + leafBottomDistance, min.Z);
        } else {
          realMax = new XYZ(max.X - leafRightDistance, max.Y + leafBottomDistance, max.Z);
          realMin = new XYZ(min.X + leafTopDistance, min.Y - leafLeftDistance, min.Z);
        }
      } else {
        if (max.Y > min.Y) {
          realMax = new XYZ(max.X + leafTopDistance, max.Y - leafLeftDistance, max.Z);
          realMin = new XYZ(min.X - leafRightDistance, min.Y + leafBottomDistance, min.Z);
        } else {
          realMax = new XYZ(max.X + leafTopDistance, max.Y + leafBottomDistance, max.Z);
          realMin = new XYZ(min.X - leafRightDistance, min.Y - leafLeftDistance, min.Z);
        }
      }
      // Delegates with ratio 0, so the outer rows and columns land exactly on the trimmed edges; a
      // single row or column sits on the trimmed min edge.
      xyzs = CalculateLayFamilyInstanceXYZ(realMin, realMax, rowCount, colCount, 0, offSet);
      return xyzs;
    }

    /// <summary>
    /// 计算布置族实例的坐标点
    /// </summary>
    /// <param name="min">布置范围左下方的点</param>
    /// <param name="max">布置范围右上方的点</param>
    /// <param name="rowCount">用户输入行数</param>
    /// <param name="colCount">用户输入列数</param>
    /// <param name="leftDistance">左边距</param>
    /// <param name="rightDistance">右边距</param>
    /// <param name="topDistance">上边距</param>
    /// <param name="bottomDistance">下边距</param>
    /// <param name="offSet"></param>
    /// <param name="N">移动距离单位</param>
    /// <returns></returns>
    public List<XYZ> CalculateLaySprinklersXYZ(XYZ min, XYZ max,
      double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N) {
      // Works in millimetres: spans are converted from feet with 304.8 and truncated to whole
      // millimetres, spacings are searched in whole steps of N, and everything is turned back into
      // feet only when points are built.
      List<XYZ> xyzs = new List<XYZ>();
      double rowDis = rowDistance;
      double colDis = colDistance;
      double rowSideDis = rowDistanceSide;
      double colSideDis = colDistanceSide;
      double mmLengthY = (int)(Math.Abs(min.Y - max.Y) * 304.8);
      double mmLengthX = (int)(Math.Abs(min.X - max.X) * 304.8);

      // These first counts divide by the side margin and feed only the sign check just below;
      // every path that goes on to build points replaces them.
      int rowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / rowSideDis) + 1;
      int colCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / colSideDis) + 1;
      if (rowCount <= 0 || colCount <= 0) {
        throw new Exception("参数设置错误，可能是边距设置过大或过小");
      }

      bool flagRow = false;
      bool flagCol = false;
      if (N > 0) {
        // With N positive, candidate spacings run from rowDistance down to lessDistance
        // (inclusive) in steps of N. The first spacing that either divides the inner length (span
        // minus two margins) exactly, or leaves an end gap between 100 and the given margin, is
        // taken.
        for (int i = (int)rowDistance; i >= lessDistance; i -= N) {
          // Exact fit: for a span of 10000, margin 500 and spacing 3000, the inner 9000 divides
          // evenly, giving 4 rows at 500, 3500, 6500 and 9500.
          if ((mmLengthY - rowSideDis * 2) % i == 0) {
            rowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / i) + 1;
            flagRow = true;
            rowDis = i;
            break;
          } else if ((mmLengthY - rowSideDis * 2) % i > 0) {
            int tempRowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / i);
            // Here the spacing does not divide the inner length; the rows are counted as
            // ceil(inner/spacing) gaps, and the end gap is the span minus those gaps, halved. It
            // must be positive, no larger than the allowed margin and at least 100.
            if (mmLengthY - tempRowCount * i > 0 && (mmLengthY - tempRowCount * i) / 2 <= rowSideDis && (mmLengthY - tempRowCount * i) / 2 >= 100) {
              flagRow = true;
              rowDis = i;
              rowSideDis = (mmLengthY - tempRowCount * i) / 2;
              rowCount = tempRowCount + 1;
              // Having found a fit, the loop tries smaller spacings. Each step of N frees
              // tempRowCount·N/2 per side (integer division), which is accepted while the margin
              // stays within rowDistanceSide. Example: span 10000, margin 1000, spacing 2900, N
              // 100: 3 gaps leave 650 per side, then 2800 gives 800 and 2700 gives 950; 2600 would
              // need 1100 and stops, so the result is spacing 2700 and margin 950.
              for (int j = i - N; j >= lessDistance; j -= N) {
                if (tempRowCount * N / 2 + rowSideDis <= rowDistanceSide) {
                  rowSideDis = tempRowCount * N / 2 + rowSideDis;
                  rowDis = j;
                } else {
                  break;
                }
              }
              break;
            }
          }
        }
      } else {
        // Without a step size, an exact fit keeps the given spacing. Otherwise the margin stays as
        // given and the spacing is shrunk to inner/ceil(inner/spacing), so it never exceeds
        // rowDistance. Example: inner 9000 with spacing 4000 gives 3 gaps of 3000.
        if ((mmLengthY - rowSideDis * 2) % rowDistance == 0) {
          rowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / rowDistance) + 1;
          flagRow = true;
          rowDis = rowDistance;
        } else {
          int temRowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / rowDistance);
          flagRow = true;
          rowSideDis = rowDistanceSide;
          rowCount = temRowCount + 1;
          rowDis = (mmLengthY - rowSideDis * 2) / temRowCount;
        }
      }
      if (N > 0) {
        // Columns repeat the row search along X with the column spacing, margin and lower limit.
        for (int i = (int)colDistance; i >= lessDistance; i -= N) {
          if ((mmLengthX - colSideDis * 2) % i == 0) {
            colCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / i) + 1;
            flagCol = true;
            colDis = i;
            break;
          } else if ((mmLengthX - colSideDis * 2) % i > 0) {
            int tempColCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / i);
            if (mmLengthX - tempColCount * i > 0 && (mmLengthX - tempColCount * i) / 2 <= colSideDis && (mmLengthX - tempColCount * i) / 2 >= 100) {
              flagCol = true;
              colDis = i;
              colSideDis = (mmLengthX - tempColCount * i) / 2;
              colCount = tempColCount + 1;
              for (int j = i - N; j >= lessDistance; j -= N) {
                if (tempColCount * N / 2 + colSideDis <= colDistanceSide) {
                  colSideDis = tempColCount * N / 2 + colSideDis;
                  colDis = j;
                } else {
                  break;
                }
              }
              break;
            }
          }
        }
      } else {
        if ((mmLengthX - colSideDis * 2) % colDistance == 0) {
          colCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / colDistance) + 1;
          flagCol = true;
          colDis = colDistance;
        } else {
          int temColCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / colDistance);
          flagCol = true;
          colSideDis = colDistanceSide;
          colCount = temColCount + 1;
          colDis = (mmLengthX - colSideDis * 2) / temColCount;
        }
      }

      // With N positive a failed search leaves its flag false and ends in the exception below;
      // without N both flags are always set.
      if (flagRow == true && flagCol == true) {
        //设置初始XY坐标点
        double x = min.X;
        double y = min.Y;
        double z = offSet;
        // Negative spans flip spacing and margin so points still run from min toward max; the unit
        // change to feet follows after the flip.
        if (max.X - min.X < 0) {
          colDis = -colDis;
          colSideDis = -colSideDis;
        }
        if (max.Y - min.Y < 0) {
          rowDis = -rowDis;
          rowSideDis = -rowSideDis;
        }
        //转换为同一单位
        rowDis = rowDis / 304.8;
        colDis = colDis / 304.8;
        rowSideDis = rowSideDis / 304.8;
        colSideDis = colSideDis / 304.8;
        for (int i = 0; i < rowCount; i++) {
          if (i == 0) {
            y = min.Y + rowSideDis;
          } else {
            y = min.Y + rowDis * i + rowSideDis;
          }
          for (int j = 0; j < colCount; j++) {
            if (j == 0) {
              x = min.X + colSideDis;
            } else {
              x = min.X + colDis * j + colSideDis;
            }
            xyzs.Add(new XYZ(x, y, z));
          }
        }
      } else {
        throw new Exception("参数设置错误，可能是边距设置过大或过小");
      }
      return xyzs;
    }

    /// <summary>
    /// 计算布置族实例的坐标点
    /// </summary>
    /// <param name="min">布置范围左下方的点</param>
    /// <param name="max">布置范围右上方的点</param>
    /// <param name="rowCount">用户输入行数</param>
    /// <param name="colCount">用户输入列数</param>
    /// <param name="leftDistance">左边距</param>
    /// <param name="rightDistance">右边距</param>
    /// <param name="topDistance">上边距</param>
    /// <param name="bottomDistance">下边距</param>
    /// <param name="offSet"></param>
    /// <param name="N"></param>
    /// <returns></returns>
    public List<XYZ> CalculateLaySprinklersXYZ(XYZ min, XYZ max, XYZ end,
      double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N) {
      // Same spacing search as the rectangular version, applied to a strip: columns run along
      // min→max and rows step square to it toward the side of end. Every point gets Z = offSet.
      List<XYZ> xyzs = new List<XYZ>();
      double rowDis = rowDistance;
      double colDis = colDistance;
      double rowSideDis = rowDistanceSide;
      double colSideDis = colDistanceSide;
      HYLine line = new HYLine(min, max);
      line.MakeUnBound();
      // The strip length is the min→max distance and the strip width is end's distance from the
      // unbounded min–max line, both in whole millimetres.
      double mmLengthX = (int)(min.DistanceTo(max) * 304.8);
      double mmLengthY = (int)(line.GetProject(end).DistanceTo(end) * 304.8);

      int rowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / rowSideDis) + 1;
      int colCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / colSideDis) + 1;
      if (rowCount <= 0 || colCount <= 0) {
        throw new Exception("参数设置错误，可能是边距设置过大或过小");
      }
      XYZ targetVector = (max - min).Normalize();
      XYZ offSetVector = new XYZ(0, 0, 1);
      XYZ offSetVector2 = offSetVector.CrossProduct(targetVector).Normalize();
      // Only the direction of the test vector matters: if the left-hand perpendicular points away
      // from end, it is flipped so rows grow toward end.
      XYZ testPoint = max + offSetVector2 * mmLengthY;
      if ((testPoint - max).AngleTo(end - max) > Math.PI / 2) {
        offSetVector2 = -offSetVector2;
      }
      // Unlike the rectangular version, a failed search does not throw: the first counts, the
      // given spacing and the given margin are used as they stand.
      if (N > 0) {
        for (int i = (int)rowDistance; i >= lessDistance; i -= N) {
          if ((mmLengthY - rowSideDis * 2) % i == 0) {
            rowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / i) + 1;
            rowDis = i;
            break;
          } else if ((mmLengthY - rowSideDis * 2) % i > 0) {
            int tempRowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / i);
            if (mmLengthY - tempRowCount * i > 0 && (mmLengthY - tempRowCount * i) / 2 <= rowSideDis && (mmLengthY - tempRowCount * i) / 2 >= 100) {
              rowDis = i;
              rowSideDis = (mmLengthY - tempRowCount * i) / 2;
              rowCount = tempRowCount + 1;
              for (int j = i - N; j >= lessDistance; j -= N) {
                if (tempRowCount * N / 2 + rowSideDis <= rowDistanceSide) {
                  rowSideDis = tempRowCount * N / 2 + rowSideDis;
                  rowDis = j;
                } else {
                  break;
                }
              }
              break;
            }
          }
        }
      } else {
        if ((mmLengthY - rowSideDis * 2) % rowDistance == 0) {
          rowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / rowDistance) + 1;
          rowDis = rowDistance;
        } else {
          int temRowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / rowDistance);
          rowSideDis = rowDistanceSide;
          rowCount = temRowCount + 1;
          rowDis = (mmLengthY - rowSideDis * 2) / temRowCount;
        }
      }

      if (N > 0) {
        for (int i = (int)colDistance; i >= lessDistance; i -= N) {
          if ((mmLengthX - colSideDis * 2) % i == 0) {
            colCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / i) + 1;
            colDis = i;
            break;
          } else if ((mmLengthX - colSideDis * 2) % i > 0) {
            int tempColCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / i);
            if (mmLengthX - tempColCount * i > 0 && (mmLengthX - tempColCount * i) / 2 <= colSideDis && (mmLengthX - tempColCount * i) / 2 >= 100) {
              colDis = i;
              colSideDis = (mmLengthX - tempColCount * i) / 2;
              colCount = tempColCount + 1;
              for (int j = i - N; j >= lessDistance; j -= N) {
                if (tempColCount * N / 2 + colSideDis <= colDistanceSide) {
                  colSideDis = tempColCount * N / 2 + colSideDis;
                  colDis = j;
                } else {
                  break;
                }
              }
              break;
            }
          }
        }
      } else {
        if ((mmLengthX - colSideDis * 2) % colDistance == 0) {
          colCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / colDistance) + 1;
          colDis = colDistance;
        } else {
          int temColCount = (int)Math.Ceiling((mmLengthX - colSideDis * 2) / colDistance);
          colSideDis = colDistanceSide;
          colCount = temColCount + 1;
          colDis = (mmLengthX - colSideDis * 2) / temColCount;
        }
      }
      //设置初始XY坐标点
      XYZ xyz = null;
      // Distances are converted from millimetres inline. Rows move along the perpendicular and
      // columns along the run, so no sign flips are needed; only the plan position of each point
      // is kept.
      for (int i = 0; i < rowCount; i++) {
        if (i == 0) {
          xyz = min + rowSideDis / 304.8 * offSetVector2;
        } else {
          xyz = min + (rowDis / 304.8 * i + rowSideDis / 304.8) * offSetVector2;
        }
        for (int j = 0; j < colCount; j++) {
          XYZ xyz2 = null;
          if (j == 0) {
            xyz2 = xyz + colSideDis / 304.8 * targetVector;
          } else {
            xyz2 = xyz + (colDis / 304.8 * j + colSideDis / 304.8) * targetVector;
          }
          xyzs.Add(new XYZ(xyz2.X, xyz2.Y, offSet));
        }
      }
      return xyzs;
    }

    /// <summary>
    /// 计算布置族实例的坐标点
    /// </summary>
    /// <param name="min">布置范围左下方的点</param>
    /// <param name="max">布置范围右上方的点</param>
    /// <param name="rowCount">用户输入行数</param>
    /// <param name="colCount">用户输入列数</param>
    /// <param name="leftDistance">左边距</param>
    /// <param name="rightDistance">右边距</param>
    /// <param name="topDistance">上边距</param>
    /// <param name="bottomDistance">下边距</param>
    /// <param name="offSet"></param>
    /// <param name="N"></param>
    /// <returns></returns>
    public List<XYZ> CalculateLaySprinklersForLingXingXYZ(XYZ min, XYZ max,
      double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N)  {
      List<XYZ> xyzs = new List<XYZ>();
      double rowDis = rowDistance;
      double colDis = colDistance;
      double rowSideDis = rowDistanceSide;
      // The column margin is scaled by 4/3 because odd rows start three quarters of it in, so
      // their offset equals the user's column margin at most.
      double colSideDis = colDistanceSide * 4 / 3;
      double mmLengthY = (int)(Math.Abs(min.Y - max.Y) * 304.8);
      double mmLengthX = (int)(Math.Abs(min.X - max.X) * 304.8);

      // Rows use margins on both sides; columns use one margin, which the two staggered row
      // patterns share between their ends.
      int rowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / rowDistance) + 1;
      int colCount = (int)Math.Ceiling((mmLengthX - colSideDis) / colDistance) + 1;
      if (rowCount <= 0 || colCount <= 0)
      {
        throw new Exception("参数设置错误，可能是边距设置过大或过小");
      }

      bool flagRow = false;
      bool flagCol = false;
      if (N > 0)
      {
        for (int i = (int)rowDistance; i >= lessDistance; i -= N)
        {
          if ((mmLengthY - rowSideDis * 2) % i == 0)
          {
            rowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / i) + 1;
            flagRow = true;
            rowDis = i;
            break;
          }
          else if ((mmLengthY - rowSideDis * 2) % i > 0)
          {
            int tempRowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / i);
            if (mmLengthY - tempRowCount * i > 0 && (mmLengthY - tempRowCount * i) / 2 <= rowSideDis && (mmLengthY - tempRowCount * i) / 2 >= 100)
            {
              flagRow = true;
              rowDis = i;
              rowSideDis = (mmLengthY - tempRowCount * i) / 2;
              rowCount = tempRowCount + 1;
              for (int j = i - N; j >= lessDistance; j -= N)
              {
                if (tempRowCount * N / 2 + rowSideDis <= rowDistanceSide)
                {
                  rowSideDis = tempRowCount * N / 2 + rowSideDis;
                  rowDis = j;
                }
                else
                {
                  break;
                }
              }
              break;
            }
          }
        }
      }
      else
      {
        if ((mmLengthY - rowSideDis * 2) % rowDistance == 0)
        {
          rowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / rowDistance) + 1;
          flagRow = true;
          rowDis = rowDistance;
        }
        else
        {
          int temRowCount = (int)Math.Ceiling((mmLengthY - rowSideDis * 2) / rowDistance);
          flagRow = true;
          rowSideDis = rowDistanceSide;
          rowCount = temRowCount + 1;
          rowDis = (mmLengthY - rowSideDis * 2) / temRowCount;
        }
      }
      if (N > 0)
      {
        for (int i = (int)colDistance; i >= lessDistance; i -= N)
        {
          if ((mmLengthX - colSideDis) % i == 0)
          {
            colCount = (int)Math.Ceiling((mmLengthX - colSideDis) / i) + 1;
            flagCol = true;
            colDis = i;
            break;
          }
          else if ((mmLengthX - colSideDis) % i > 0)
          {
            int tempColCount = (int)Math.Ceiling((mmLengthX - colSideDis) / i);
            // For columns the whole end gap becomes the margin. It must not exceed the scaled
            // margin, and a quarter of it must be at least 100, so even rows keep at least 100 at
            // their near end.
            if (mmLengthX - tempColCount * i <= colSideDis && (mmLengthX - tempColCount * i) / 4 >= 100)
            {
              flagCol = true;
              colDis = i;
              colSideDis = mmLengthX - tempColCount * i;
              colCount = tempColCount + 1;
              for (int j = i - N; j >= lessDistance; j -= N)
              {
                // Shrinking the spacing by N frees tempColCount·N in total, all of it added to the
                // single column margin, capped at the scaled margin.
                if (tempColCount * N + colSideDis <= colDistanceSide * 4 / 3)
                {
                  colSideDis = tempColCount * N + colSideDis;
                  colDis = j;
                }
                else
                {
                  break;
                }
              }
              break;
            }
          }
        }
      }
      else
      {
        if ((mmLengthX - colSideDis) % colDistance == 0)
        {
          colCount = (int)Math.Ceiling((mmLengthX - colSideDis) / colDistance) + 1;
          flagCol = true;
          colDis = colDistance;
        }
        else
        {
          // Without a step size the scaled margin is kept and the spacing is shrunk to fit the
          // rest of the width.
          int temColCount = (int)Math.Ceiling((mmLengthX - colSideDis) / colDistance);
          flagCol = true;
          colDis = (mmLengthX - colSideDis) / temColCount;
          colCount = temColCount + 1;
        }
      }

      if (flagRow == true && flagCol == true)
      {
        //设置初始XY坐标点
        double x = min.X;
        double y = min.Y;
        double z = offSet;
        if (max.X - min.X < 0)
        {
          colDis = -colDis;
          colSideDis = -colSideDis;
        }
        if (max.Y - min.Y < 0)
        {
          rowDis = -rowDis;
          rowSideDis = -rowSideDis;
        }
        //转换为同一单位
        rowDis = rowDis / 304.8;
        colDis = colDis / 304.8;
        rowSideDis = rowSideDis / 304.8;
        colSideDis = colSideDis / 304.8;
        for (int i = 0; i < rowCount; i++)
        {
          if (i == 0)
          {
            y = min.Y + rowSideDis;
          }
          else
          {
            y = min.Y + rowDis * i + rowSideDis;
          }
          for (int j = 0; j < colCount; j++)
          {
            // Even rows start a quarter of the margin in and end three quarters short of max; odd
            // rows do the reverse. Each row's two end gaps therefore add up to the full margin.
            // Example: a user margin of 600 becomes 800, so even rows start 200 in and odd rows
            // 600 in.
            if (i == 0 || i % 2 == 0)
            {
              x = min.X + colDis * j + colSideDis / 4;
            }
            else
            {
              x = min.X + colDis * j + colSideDis * 3 / 4;
            }
            xyzs.Add(new XYZ(x, y, z));
          }
        }
      }
      else
      {
        // A failed column search is reported first, even when the row search failed as well.
        if (!flagCol)
        {
          throw new Exception("参数设置不合理，请调整最大列边距");
        }
        else if (!flagRow)
        {
          throw new Exception("参数设置错误，行边距设置过大或过小");
        }
      }
      return xyzs;
    }

    /// <summary>
    /// 获取投影点
    /// </summary>
    /// <param name="point">被投影点</param>
    /// <param name="curve">投影到的线对象</param>
    /// <param name="deviation"></param>
    /// <returns>等于投影点时返回null</returns>
    public XYZ Project(XYZ point, Curve curve, double deviation = 0.0001) {
      // Curve.Project gives the nearest point on the curve. For a bound curve that point becomes
      // an end when the perpendicular foot would fall beyond it.
      IntersectionResult rtnValue = new IntersectionResult();
      rtnValue = curve.Project(point);
      if (rtnValue != null && rtnValue.XYZPoint != null) {
        // On a bound curve, a nearest point within deviation of either end returns null. Null
        // therefore means the element sits at or past an end rather than alongside the curve;
        // unbound curves never take this test.
        if (curve.IsBound) {
          if (curve.GetHYEndPoint(0).DistanceTo(rtnValue.XYZPoint) < deviation ||
            curve.GetHYEndPoint(1).DistanceTo(rtnValue.XYZPoint) < deviation) {
            //风管两端点和投影点重合
            return null;
          }
        }
        return rtnValue.XYZPoint;
      }
      return null;
    }
    /// <summary>
    /// 初始化各个参数
    /// </summary>
    /// <param name="duct"></param>
    /// <param name="listElement"></param>
    /// <returns></returns>
    public IList<AutoConnectParameter> InitHYElement(Duct duct, IList<Element> listElement) {
      // Builds one parameter per element. The duct's first end connector supplies the elevation of
      // the plane onto which every element's location point is dropped.
      IList<AutoConnectParameter> rtnValue = new List<AutoConnectParameter>();
      Connector ductConn = GetDuctConnectorEnd(duct)[0];
      AutoConnectParameter param;
      foreach (Element elem in listElement) {
        param = new AutoConnectParameter();
        param.ElementId = elem.Id;
        param.Connector = GetHYElementConnector(elem);
        param.LocationPoint = GetLocationPoint(elem);
        // A 0.33 end tolerance gives a null PointOnDuct to any element whose foot falls within
        // 0.33 of either duct end or beyond it.
        param.PointOnDuct = GetProjectOnDuct(duct, elem, 0.33);
        param.PointOnFace = new XYZ(param.LocationPoint.Point.X, param.LocationPoint.Point.Y, ductConn.Origin.Z);
        if (param.PointOnDuct != null) {
          // VectorToDuct runs from the element's point on the plane to its foot on the duct. It is
          // set only when a foot exists; PositionAssign later reads a missing vector as an element
          // off the duct.
          param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
        }
        rtnValue.Add(param);
      }
      return rtnValue;
    }
    /// <summary>
    /// 初始化各个参数
    /// </summary>
    /// <param name="pipe"></param>
    /// <param name="listElement"></param>
    /// <returns></returns>
    public IList<AutoConnectParameter> InitHYElement(Pipe pipe, IList<Element> listElement) {
      IList<AutoConnectParameter> rtnValue = new List<AutoConnectParameter>();
      // Same construction as the duct version, with the pipe's first end connector fixing the
      // plane elevation.
      Connector ductConn = GetPipeConnectorEnd(pipe)[0];
      AutoConnectParameter param;
      foreach (Element elem in listElement) {
        param = new AutoConnectParameter();
        param.ElementId = elem.Id;
        param.Connector = GetHYElementConnector(elem);
        param.LocationPoint = GetLocationPoint(elem);
        // Pipes use a much tighter end tolerance of 0.03.
        param.PointOnDuct = GetProjectOnPipe(pipe, elem, 0.03);
        param.PointOnFace = new XYZ(param.LocationPoint.Point.X, param.LocationPoint.Point.Y, ductConn.Origin.Z);
        if (param.PointOnDuct != null) {
          param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
        }
        rtnValue.Add(param);
      }
      return rtnValue;
    }
    /// <summary>
    /// 初始化各个参数
    /// </summary>
    /// <param name="pipe"></param>
    /// <param name="listElement"></param>
    /// <param name="pinoutLength"></param>
    /// <returns></returns>
    public IList<AutoConnectParameter> InitHYElement(Pipe pipe, IList<Element> listElement, double pinoutLength) {
      // Only elements with a free piping connector matching the pipe's system are kept; the rest
      // are left out of the result rather than returned half filled.
      IList<AutoConnectParameter> rtnValue = new List<AutoConnectParameter>();
      Connector ductConn = GetPipeConnectorEnd(pipe)[0];
      AutoConnectParameter param;
      foreach (Element elem in listElement) {
        param = new AutoConnectParameter();
        // The cast gives null for elements that are not family instances, and such elements find
        // no connector and are skipped.
        Connector elemConn = GetMatchedConnector(ductConn, elem as FamilyInstance);//应对管道连三通的情况
        if (elemConn != null) {
          //连接件匹配则允许进行下列操作
          param.ElementId = elem.Id;
          param.Connector = elemConn;
          param.LocationPoint = GetLocationPoint(elem);
          // With two arguments this call resolves to the overload without a default parameter,
          // which projects onto the unbounded pipe axis, so PointOnDuct is never nulled near the
          // pipe ends.
          param.PointOnDuct = GetProjectOnPipe(pipe, elemConn.Origin);
          param.PointOnFace = new XYZ(elemConn.Origin.X, elemConn.Origin.Y, ductConn.Origin.Z);
          if (param.PointOnDuct != null) {
            param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
          }
          // ExtendPoint lies pinoutLength along the connector's facing direction from its origin.
          // Example: a connector at (0,0,3) facing (1,0,0) with pinoutLength 0.5 gives (0.5,0,3).
          param.ExtendPoint = elemConn.CoordinateSystem.BasisZ * pinoutLength + elemConn.Origin;
          param.ExtendPointOnDuct = GetProjectOnPipe(pipe, param.ExtendPoint);
          param.ReDirection = RelativeDirectionOfPipeAndConn(pipe, elemConn);
          rtnValue.Add(param);
        }
      }
      return rtnValue;
    }

    /// <summary>
    /// Argument order (pipe, length, elements) tells this fan-coil variant apart from the overload
    /// above that returns AutoConnectParameter.
    /// </summary>
    public IList<FanCoilParameter> InitHYElement(Pipe pipe, double pinoutLength, IList<Element> listElement) {
      IList<FanCoilParameter> rtnValue = new List<FanCoilParameter>();
      Connector pipeConn = GetPipeConnectorEnd(pipe)[0];
      FanCoilParameter param;
      foreach (Element elem in listElement) {
        param = new FanCoilParameter();
        Connector elemConn = GetMatchedConnector(pipeConn, elem as FamilyInstance);//应对管道连三通的情况
        if (elemConn != null) {
          //连接件匹配则允许进行下列操作
          param.ElementId = elem.Id;
          param.Connector = elemConn;
          param.ConnPoint = elemConn.Origin;
          param.ExtendPoint = elemConn.CoordinateSystem.BasisZ * pinoutLength + elemConn.Origin;
          // The foot is taken from the extended point, not from the connector, again on the
          // unbounded pipe axis.
          param.PointOnPipe = GetProjectOnPipe(pipe, param.ExtendPoint);

          // PointOnFace sits at the foot's plan position and at the connector's elevation.
          // HorizontalVector is then the level run from the extended point, and VerticalVector the
          // rise or drop to the pipe. Example: extend point (0,0,3) and foot (0,2,5) give
          // horizontal (0,2,0) and vertical (0,0,2).
          param.PointOnFace = new XYZ(param.PointOnPipe.X, param.PointOnPipe.Y, elemConn.Origin.Z);
          param.HorizontalVector = param.PointOnFace.Subtract(param.ExtendPoint);
          param.VerticalVector = param.PointOnPipe.Subtract(param.PointOnFace);

          param.ReDirection = RelativeDirectionOfPipeAndConn(pipe, elemConn);
          rtnValue.Add(param);
        }
      }
      return rtnValue;
    }
    /// <summary>
    /// 初始化各个参数
    /// </summary>
    /// <param name="pipe"></param>
    /// <param name="listElement"></param>
    /// <returns></returns>
    public IList<AutoConnectParameter> InitHYPipe(Pipe pipe, IList<Element> listElement) {
      // Every element in the list must be a Pipe, because the cast result is used directly.
      IList<AutoConnectParameter> rtnValue = new List<AutoConnectParameter>();
      Connector ductConn = GetPipeConnectorEnd(pipe)[0];
      AutoConnectParameter param;
      foreach (Element elem in listElement) {
        param = new AutoConnectParameter();
        param.ElementId = elem.Id;
        ConnectorSetIterator connItorSub = null;
        // The first connector in iterator order is taken as the branch pipe's connector; later
        // connectors are ignored.
        connItorSub = (elem as Pipe).ConnectorManager.Connectors.ForwardIterator();
        while (connItorSub.MoveNext()) {
          Connector connectorsub = connItorSub.Current as Connector;
          param.Connector = connectorsub;
          break;
        }

        Pipe pipePro = elem as Pipe;
        HYPiping<Pipe> piping = new HYPiping<Pipe>(pipePro);
        // PipePoint, the midpoint of the branch pipe's end connectors, is what
        // OrderByDistanceOfEnd projects when the item has no location point.
        param.PipePoint = (piping.StartConnector.Origin + piping.EndConnector.Origin) / 2;
        LocationCurve lCurve = pipe.Location as LocationCurve;
        // The connector is projected onto the target pipe's curve with a 0.03 end tolerance, so a
        // branch at or beyond an end gets no foot.
        param.PointOnDuct = Project(param.Connector.Origin, lCurve.Curve, 0.03);
        param.PointOnFace = new XYZ(param.Connector.Origin.X, param.Connector.Origin.Y, ductConn.Origin.Z);
        if (param.PointOnDuct != null) {
          param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
        }
        rtnValue.Add(param);
      }
      return rtnValue;
    }
    /// <summary>
    /// 获取线对象上距点最近投影点
    /// </summary>
    /// <param name="duct"></param>
    /// <param name="elem"></param>
    /// <returns></returns>
    public XYZ GetProjectOnDuct(Duct duct, Element elem, double deviation = 0.0001) {
      // Works only for point-based elements, because the location point is read without a check.
      LocationCurve ductLocation = duct.Location as LocationCurve;
      LocationPoint elemLocation = GetLocationPoint(elem);
      return Project(elemLocation.Point, ductLocation.Curve, deviation);
    }
    /// <summary>
    /// 获取线对象上距点最近投影点
    /// </summary>
    /// <param name="duct"></param>
    /// <param name="elem"></param>
    /// <returns></returns>
    public XYZ GetProjectOnPipe(Pipe pipe, XYZ point, double deviation = 0.001) {
      // Bounded projection with an end tolerance. Calls that pass only a pipe and a point pick the
      // unbounded overload further down, so this one is reached only when a deviation is given.
      LocationCurve pipeLocation = pipe.Location as LocationCurve;
      return Project(point, pipeLocation.Curve, deviation);
    }
    /// <summary>
    /// 获取匹配连接件
    /// 风管匹配管道连接件时可能会有问题
    /// </summary>
    /// <param name="pipeConn"></param>
    /// <param name="fi"></param>
    /// <returns></returns>
    public Connector GetMatchedConnector(Connector pipeConn, FamilyInstance fi) {
      // Checks the instance's piping connectors in iterator order and returns the first free one.
      // It must share the pipe connector's system type, or be OtherPipe while the pipe is neither
      // hydronic supply nor hydronic return. A null instance yields an empty list and therefore
      // null.
      Connector rtnValue = null;
      IList<Connector> listConn = GetHYElementConnector(fi, Domain.DomainPiping);
      foreach (Connector conn in listConn) {
        if (conn.PipeSystemType == pipeConn.PipeSystemType || (conn.PipeSystemType == PipeSystemType.OtherPipe && pipeConn.PipeSystemType != PipeSystemType.SupplyHydronic && pipeConn.PipeSystemType != PipeSystemType.ReturnHydronic)) {
          if (!conn.IsConnected) {
            rtnValue = conn;
            break;
          }
        }
      }
      return rtnValue;
    }

    /// <summary>
    /// 获取图元连接件和管道的相对方向
    /// </summary>
    /// <param name="ductConn"></param>
    /// <param name="conn"></param>
    private int RelativeDirectionOfPipeAndConn(Pipe pipe, Connector conn) {
      // The pipe direction is taken in plan, from the end connector lowered or raised to the
      // start's elevation toward the start connector.
      int rtnValue = 0;
      HYPiping<Pipe> piping = new HYPiping<Pipe>(pipe);
      XYZ startPoint = new XYZ(piping.EndConnector.Origin.X, piping.EndConnector.Origin.Y, piping.StartConnector.Origin.Z);
      XYZ pipePoint = piping.StartConnector.Origin;
      XYZ pipeVector = (pipePoint.Subtract(startPoint)).Normalize();
      XYZ conVector = conn.CoordinateSystem.BasisZ;
      // Returns 0 when the connector faces along or against the pipe, 1 when it is square to it,
      // and 2 for any other angle, with a tolerance of 0.0001 rad. Example: a pipe along X with a
      // connector facing +Y gives 1.
      double angle = pipeVector.AngleTo(conVector);
      if (angle <= 0.0001 || Math.Abs(angle - Math.PI) <= 0.0001)
      {
        rtnValue = 0;
      }
      else if (Math.Abs(angle - Math.PI / 2) <= 0.0001 || Math.Abs(angle - Math.PI * 3 / 2) <= 0.0001)
      {
        rtnValue = 1;
      }
      else
      {
        rtnValue = 2;
      }
      return rtnValue;
    }
    /// <summary>
    /// 获取线对象上距点最近投影点
    /// </summary>
    /// <param name="pipe"></param>
    /// <param name="elem"></param>
    /// <returns></returns>
    public XYZ GetProjectOnPipe(Pipe pipe, Element elem, double deviation = 0.0001) {
      // Uses the element's location point and the 0.0001 default tolerance on the bounded pipe
      // curve.
      LocationCurve ductLocation = pipe.Location as LocationCurve;
      LocationPoint elemLocation = GetLocationPoint(elem);
      return Project(elemLocation.Point, ductLocation.Curve, deviation);
    }

    /// <summary>
    /// 获取线对象上距点最近投影点
    /// </summary>
    /// <param name="pipe"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public XYZ GetProjectOnPipe(Pipe pipe, XYZ connPoint) {
      LocationCurve pipeLocation = pipe.Location as LocationCurve;

      //计算与管道垂直的点
      HYPiping<Pipe> piping = new HYPiping<Pipe>(pipe);
      HYLine line = new HYLine(piping.StartConnector.Origin, piping.EndConnector.Origin);
      line.MakeUnBound();
      return line.GetProject(connPoint);
    }

    /// <summary>
    /// 获取族实例的位置信息
    /// </summary>
    /// <param name="elem"></param>
    /// <returns></returns>
    public LocationPoint GetLocationPoint(Element elem) {
      // Null for elements without a point location. Callers in this class read .Point directly, so
      // the elements passed to them must be point-based.
      return elem.Location as LocationPoint;
    }
    /// <summary>
    /// 获得图元连接件
    /// </summary>
    /// <param name="elem"></param>
    /// <returns></returns>
    public Connector GetHYElementConnector(Element elem) {
      // Returns the first connector in iterator order of a family instance, or null for other
      // elements.
      ConnectorSetIterator connItor = null;
      Connector rtnValue = null;
      if (elem is FamilyInstance) {
        connItor = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
        while (connItor.MoveNext()) {
          Connector conn = connItor.Current as Connector;
          if (conn != null) {
            rtnValue = conn;
            break;
          }
        }
      }
      return rtnValue;
    }

    /// <summary>
    /// 获取图元的连接件，按域获取
    /// </summary>
    /// <param name="elem">目标构件</param>
    /// <param name="domain">过滤域</param>
    /// <returns></returns>
    public IList<Connector> GetHYElementConnector(FamilyInstance elem, Domain domain) {
      // Collects every connector in the given domain in iterator order; a null instance gives an
      // empty list rather than null.
      ConnectorSetIterator connItor = null;
      IList<Connector> rtnValue = new List<Connector>();
      if (elem != null) {
        connItor = elem.MEPModel.ConnectorManager.Connectors.ForwardIterator();
        while (connItor.MoveNext()) {
          Connector conn = connItor.Current as Connector;
          if (conn != null && conn.Domain == domain) {
            rtnValue.Add(conn);
          }
        }
      }
      return rtnValue;
    }

    /// <summary>
    /// Picks the connector facing global −X. The loop does not stop at a match, so if several
    /// match, the last one is returned.
    /// </summary>
    public Connector GetTeeMainConnector(FamilyInstance fi) {
      ConnectorSetIterator connItor = null;
      Connector rtnValue = null;
      if (fi != null) {
        connItor = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
        while (connItor.MoveNext()) {
          Connector conn = connItor.Current as Connector;
          if (conn != null && conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(-1, 0, 0))) {
            rtnValue = conn;
          }
        }
      }
      return rtnValue;
    }

    /// <summary>
    /// Picks the connector facing against the given vector, the last match winning.
    /// </summary>
    public Connector GetTeeOutConnector(FamilyInstance fi, XYZ vector) {
      ConnectorSetIterator connItor = null;
      Connector rtnValue = null;
      if (fi != null) {
        connItor = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
        while (connItor.MoveNext()) {
          Connector conn = connItor.Current as Connector;
          if (conn != null && conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-vector)) {
            rtnValue = conn;
          }
        }
      }
      return rtnValue;
    }

    /// <summary>
    /// Picks a connector facing neither along nor against the vector. With several such connectors
    /// the last one in iterator order wins.
    /// </summary>
    public Connector GetTeeSideConnector(FamilyInstance fi, XYZ vector) {
      ConnectorSetIterator connItor = null;
      Connector rtnValue = null;
      if (fi != null) {
        connItor = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
        while (connItor.MoveNext()) {
          Connector conn = connItor.Current as Connector;
          if (conn != null && !conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(-vector) && !conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(vector)) {
            rtnValue = conn;
          }
        }
      }
      return rtnValue;
    }

    /// <summary>
    /// Returns the connector whose origin is nearest to the given connector's origin. The
    /// comparison is strict, so ties keep the earlier connector; a null connector leaves the result
    /// null.
    /// </summary>
    public Connector GetNearConnector(FamilyInstance fi, Connector connector) {
      ConnectorSetIterator connItor = null;
      Connector rtnValue = null;
      if (fi != null) {
        connItor = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
        while (connItor.MoveNext()) {
          Connector conn = connItor.Current as Connector;
          if (conn != null && connector != null) {
            if (rtnValue != null) {
              if (conn.Origin.DistanceTo(connector.Origin) < rtnValue.Origin.DistanceTo(connector.Origin)) {
                rtnValue = conn;
              }
            } else {
              rtnValue = conn;
            }
          }
        }
      }
      return rtnValue;
    }


    /// <summary>
    /// 点和管道起点终点联系后重新排序
    /// </summary>
    /// <param name="ductLocation"></param>
    /// <param name="conn"></param>
    /// <param name="listParam"></param>
    /// <returns></returns>
    public IList<AutoConnectParameter> OrderByDistanceOfEnd(XYZ point, XYZ endPoint, IList<AutoConnectParameter> listParam) {
      // Sets DistanceOfEnd to the distance from point to each item's foot. Items without a foot
      // get one on the unbounded line point→endPoint, taken from their location point or from
      // PipePoint, and their VectorToDuct is filled in too. After this pass every item has
      // PointOnDuct.
      foreach (AutoConnectParameter param in listParam) {
        if (param.PointOnDuct != null) {
          param.DistanceOfEnd = param.PointOnDuct.DistanceTo(point);
        } else {
          XYZ pickPoint = null;
          if (param.LocationPoint != null) {
            pickPoint = param.LocationPoint.Point;
          } else {
            pickPoint = param.PipePoint;
          }
          HYLine lineDuct = new HYLine(point, endPoint);
          lineDuct.MakeUnBound();

          param.PointOnDuct = lineDuct.GetProject(pickPoint);
          param.DistanceOfEnd = param.PointOnDuct.DistanceTo(point);

          if (param.PointOnFace != null && param.PointOnDuct != null) {
            param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
          }
        }
      }
      // The sorted list holds the same objects, updated in place. OrderBy is stable, so equal
      // distances keep their input order.
      IList<AutoConnectParameter> rtnValue = listParam.OrderBy(c => c.DistanceOfEnd).ToList();
      int j = 1;
      // Neighbours closer than 0.33 share a group index and any larger gap starts the next one.
      // Because each item is compared only with the previous one, a group can span more than 0.33.
      // Example: distances 1.0, 1.2, 1.5 and 3.0 give indices 1, 1, 1 and 2.
      for (int i = 0; i < rtnValue.Count; i++) {
        if (i == 0) {
          rtnValue[i].IndexOfDuct = j;
        } else if (Math.Abs(rtnValue[i].DistanceOfEnd - rtnValue[i - 1].DistanceOfEnd) < 0.33) {
          rtnValue[i].IndexOfDuct = j;
        } else {
          j++;
          rtnValue[i].IndexOfDuct = j;
        }
      }
      return rtnValue;
    }

    public IList<FanCoilParameter> OrderByDistanceOfEnd(XYZ point, IList<FanCoilParameter> listParam) {
      // Items without PointOnPipe keep whatever DistanceOfEnd they already had.
      foreach (FanCoilParameter param in listParam) {
        if (param.PointOnPipe != null) {
          param.DistanceOfEnd = param.PointOnPipe.DistanceTo(point);
        }
      }
      IList<FanCoilParameter> rtnValue = listParam.OrderBy(c => c.DistanceOfEnd).ToList();
      int j = 1;
      for (int i = 0; i < rtnValue.Count; i++) {
        if (i == 0) {
          rtnValue[i].IndexOfPipe = j;
        } else if (Math.Abs(rtnValue[i].DistanceOfEnd - rtnValue[i - 1].DistanceOfEnd) < 0.03280839895013123) {
          rtnValue[i].IndexOfPipe = j;
        } else {
          j++;
          rtnValue[i].IndexOfPipe = j;
        }
      }
      return rtnValue;
    }



    /// <summary>
    /// 对齐族
    /// </summary>
    /// <param name="point"></param>
    /// <param name="endPoint"></param>
    /// <param name="elem"></param>
    /// <returns></returns>
    public bool AlignElement(XYZ point, XYZ endPoint, Element elem) {
      // Drops the element's location point to the line's elevation, finds its foot on the
      // unbounded line and moves the element by the offset to that foot. Elements within 0.001 are
      // left in place and give false. Like any model change, the move needs an open transaction.
      bool rtnValue = false;
      HYLine line = new HYLine(point, endPoint);
      Location locationElem = elem.Location;
      XYZ elemPoint = (locationElem as LocationPoint).Point;
      XYZ elemPoint2 = new XYZ(elemPoint.X, elemPoint.Y, point.Z);
      line.MakeUnBound();
      XYZ projectPoint = line.GetProject(elemPoint2);
      double length = line.GetDistance(elemPoint2);
      if (length > 0.001) {
        XYZ vector = length * (projectPoint - elemPoint2).Normalize();
        locationElem.Move(vector);
        rtnValue = true;
      }
      return rtnValue;
    }
    public bool AlignElement(XYZ point, XYZ endPoint, FanCoilParameter fcParam, Autodesk.Revit.DB.Document doc) {
      bool rtnValue = false;
      HYLine line = new HYLine(point, endPoint);
      // The move uses the element's stored extended connector point rather than its location
      // point, but it moves the whole element.
      Location locationElem = doc.GetElementById(fcParam.ElementId).Location;
      XYZ elemPoint = fcParam.ExtendPoint;
      XYZ elemPoint2 = new XYZ(elemPoint.X, elemPoint.Y, point.Z);
      line.MakeUnBound();
      XYZ projectPoint = line.GetProject(elemPoint2);
      double length = line.GetDistance(elemPoint2);
      if (length > 0.001) {
        XYZ vector = length * (projectPoint - elemPoint2).Normalize();
        locationElem.Move(vector);
        rtnValue = true;
      }
      return rtnValue;
    }

    /// <summary>
    /// 对齐族
    /// </summary>
    /// <param name="point"></param>
    /// <param name="endPoint"></param>
    /// <param name="elem"></param>
    /// <returns></returns>
    public bool AlignElement(XYZ point, XYZ endPoint, Element elem, Element elem2) {
      // Slides elem along the line so its foot coincides with elem2's foot; its distance from the
      // line stays the same. Always returns true.
      bool rtnValue = false;
      HYLine line = new HYLine(point, endPoint);
      Location locationElem = elem.Location;
      XYZ elemPoint = (locationElem as LocationPoint).Point;
      XYZ elemPoint2 = new XYZ(elemPoint.X, elemPoint.Y, point.Z);

      Location locationElem2 = elem2.Location;
      XYZ elemPoint15 = (locationElem2 as LocationPoint).Point;
      XYZ elemPoint25 = new XYZ(elemPoint15.X, elemPoint15.Y, point.Z);
      line.MakeUnBound();
      XYZ projectPoint = line.GetProject(elemPoint);
      XYZ projectPoint2 = line.GetProject(elemPoint15);
      double length = projectPoint.DistanceTo(projectPoint2);
      XYZ vector = length * (projectPoint2 - projectPoint).Normalize();
      locationElem.Move(vector);
      rtnValue = true;
      return rtnValue;
    }

    /// <summary>
    /// 对齐族
    /// </summary>
    /// <param name="point"></param>
    /// <param name="endPoint"></param>
    /// <param name="elem"></param>
    /// <returns></returns>
    public bool AlignElement(XYZ point, XYZ endPoint, List<Element> elems) {
      // The first element is the reference and is never moved; every other element slides along
      // the line until its foot matches the reference foot. Fewer than two elements returns false
      // and moves nothing.
      bool rtnValue = false;
      if (elems == null || elems.Count < 2) {
        return rtnValue;
      }
      HYLine line = new HYLine(point, endPoint);
      line.MakeUnBound();

      Location locationElem = elems[0].Location;
      XYZ elemPoint = (locationElem as LocationPoint).Point;
      XYZ elemPoint2 = new XYZ(elemPoint.X, elemPoint.Y, point.Z);


      for (int i = 1; i < elems.Count; i++) {
        Location locationElem2 = elems[i].Location;
        XYZ elemPoint15 = (locationElem2 as LocationPoint).Point;
        XYZ elemPoint25 = new XYZ(elemPoint15.X, elemPoint15.Y, point.Z);


        XYZ projectPoint = line.GetProject(elemPoint);
        XYZ projectPoint2 = line.GetProject(elemPoint15);
        double length = projectPoint.DistanceTo(projectPoint2);
        XYZ vector = length * (projectPoint - projectPoint2).Normalize();
        locationElem2.Move(vector);
      }
      rtnValue = true;
      return rtnValue;
    }

    public bool AlignElement(XYZ point, XYZ endPoint, List<FanCoilParameter> fcParams, Autodesk.Revit.DB.Document doc) {
      bool rtnValue = false;
      if (fcParams == null || fcParams.Count < 2) {
        return rtnValue;
      }
      HYLine line = new HYLine(point, endPoint);
      line.MakeUnBound();

      // The reference and each item's foot come from the stored ExtendPoint values, which this
      // method does not update after moving the elements.
      Location locationElem = doc.GetElementById(fcParams[0].ElementId).Location;
      XYZ param0Point = fcParams[0].ExtendPoint;
      XYZ param0PointXYZ = new XYZ(param0Point.X, param0Point.Y, point.Z);

      for (int i = 1; i < fcParams.Count; i++) {
        Location locationElem2 = doc.GetElementById(fcParams[i].ElementId).Location;
        XYZ param1Point = fcParams[i].ExtendPoint;
        XYZ param1PointXYZ = new XYZ(param1Point.X, param1Point.Y, point.Z);

        XYZ param0ProjectPoint = line.GetProject(param0Point);
        XYZ param1ProjectPoint = line.GetProject(param1Point);
        double length = param0ProjectPoint.DistanceTo(param1ProjectPoint);
        XYZ vector = length * (param0ProjectPoint - param1ProjectPoint).Normalize();
        locationElem2.Move(vector);
      }
      rtnValue = true;
      return rtnValue;
    }

    /// <summary>
    /// 获取风管连接件
    /// </summary>
    /// <param name="duct"></param>
    /// <returns></returns>
    public IList<Connector> GetDuctConnector(Duct duct) {
      // Returns every connector of the duct, including non-end ones, in iterator order.
      IList<Connector> rtnValue = new List<Connector>();
      ConnectorSetIterator connItor = (duct as MEPCurve).ConnectorManager.Connectors.ForwardIterator();
      while (connItor.MoveNext()) {
        Connector conn = connItor.Current as Connector;
        if (conn != null) {
          rtnValue.Add(conn);
        }
      }
      return rtnValue;
    }
    /// <summary>
    /// 获取风管端面的连接件
    /// </summary>
    /// <param name="duct"></param>
    /// <returns></returns>
    public IList<Connector> GetDuctConnectorEnd(Duct duct) {
      // Only End-type connectors are kept. InitHYElement takes the first of them as the duct's
      // reference elevation, so the list must not be empty.
      IList<Connector> rtnValue = new List<Connector>();
      ConnectorSetIterator connItor = (duct as MEPCurve).ConnectorManager.Connectors.ForwardIterator();
      while (connItor.MoveNext()) {
        Connector conn = connItor.Current as Connector;
        if (conn != null && conn.ConnectorType == ConnectorType.End) {
          rtnValue.Add(conn);
        }
      }
      return rtnValue;
    }

    /// <summary>
    /// The same End-type filter applied to a flexible duct.
    /// </summary>
    public IList<Connector> GetFlexDuctConnectorEnd(FlexDuct flexDuct) {
      IList<Connector> rtnValue = new List<Connector>();
      ConnectorSetIterator connItor = (flexDuct as MEPCurve).ConnectorManager.Connectors.ForwardIterator();
      while (connItor.MoveNext()) {
        Connector conn = connItor.Current as Connector;
        if (conn != null && conn.ConnectorType == ConnectorType.End) {
          rtnValue.Add(conn);
        }
      }
      return rtnValue;
    }

    /// <summary>
    /// The same End-type filter for pipes. Its first entry fixes the plane elevation in the
    /// InitHYElement overloads for pipes, in the fan-coil variant and in InitHYPipe.
    /// </summary>
    public IList<Connector> GetPipeConnectorEnd(Pipe pipe) {
      IList<Connector> rtnValue = new List<Connector>();
      ConnectorSetIterator connItor = (pipe as MEPCurve).ConnectorManager.Connectors.ForwardIterator();
      while (connItor.MoveNext()) {
        Connector conn = connItor.Current as Connector;
        if (conn != null && conn.ConnectorType == ConnectorType.End) {
          rtnValue.Add(conn);
        }
      }
      return rtnValue;
    }



    /// <summary>
    /// 将链表中的连接件数据根据和管道的向量大小正排序
    /// </summary>
    /// <param name="listParam"></param>
    /// <returns></returns>
    public IList<AutoConnectParameter> OrderByOfVector(IList<AutoConnectParameter> listParam) {
      // Items without VectorToDuct are dropped. Each remaining item goes in front of the first
      // item with the same direction and a shorter vector. If there is none, it goes after the
      // last same-direction item, or at the end when no item shares its direction. Items of one
      // direction therefore stay together, longest first.
      IList<AutoConnectParameter> listRtnValue = new List<AutoConnectParameter>();
      XYZ vectorParamunit = new XYZ();
      double vectorParamLength = 0;
      foreach (AutoConnectParameter param in listParam) {
        if (param.VectorToDuct != null) {
          bool flag = false;
          vectorParamunit = param.VectorToDuct.Normalize();
          vectorParamLength = param.VectorToDuct.GetLength();
          if (listRtnValue.Count < 1) {
            listRtnValue.Add(param);
            flag = true;
          } else {
            AutoConnectParameter paramModel = null;
            foreach (AutoConnectParameter actParam in listRtnValue) {
              if (actParam.VectorToDuct.Normalize().IsAlmostEqualTo(vectorParamunit)) {//方向是否相同
                if (actParam.VectorToDuct.GetLength() < vectorParamLength) {
                  listRtnValue.Insert(listRtnValue.IndexOf(actParam), param);
                  flag = true;
                  break;
                } else {
                  paramModel = actParam;
                }
              }
            }
            if (!flag) {
              if (paramModel == null) {
                listRtnValue.Add(param);
              } else {
                listRtnValue.Insert(listRtnValue.IndexOf(paramModel) + 1, param);
              }
            }
          }
        }
      }
      int k = 1;
      // IndexOfElement counts from 1 within each run of equal direction and restarts at 1 when the
      // direction changes. Example: vectors (0,2,0), (0,−1,0) and (0,3,0) end up ordered (0,3,0),
      // (0,2,0), (0,−1,0) with indices 1, 2 and 1.
      for (int i = 0; i < listRtnValue.Count; i++) {
        if (i == 0) {
          listRtnValue[i].IndexOfElement = k;
        } else if (i > 0 && listRtnValue[i].VectorToDuct != null) {
          if (listRtnValue[i].VectorToDuct.Normalize().IsAlmostEqualTo(listRtnValue[i - 1].VectorToDuct.Normalize())) {
            listRtnValue[i].IndexOfElement = k;
          } else {
            k = 1;
            listRtnValue[i].IndexOfElement = k;
          }
        }
        k++;
      }
      return listRtnValue;
    }

    /// <summary>
    /// The same ordering and numbering as the AutoConnectParameter version, keyed on
    /// HorizontalVector.
    /// </summary>
    public IList<FanCoilParameter> OrderByOfVector(IList<FanCoilParameter> listParam) {
      IList<FanCoilParameter> listRtnValue = new List<FanCoilParameter>();
      XYZ vectorParamunit = new XYZ();
      double vectorParamLength = 0;
      foreach (FanCoilParameter param in listParam) {
        if (param.HorizontalVector != null) {
          bool flag = false;
          vectorParamunit = param.HorizontalVector.Normalize();
          vectorParamLength = param.HorizontalVector.GetLength();
          if (listRtnValue.Count < 1) {
            listRtnValue.Add(param);
            flag = true;
          } else {
            FanCoilParameter paramModel = null;
            foreach (FanCoilParameter actParam in listRtnValue) {
              if (actParam.HorizontalVector.Normalize().IsAlmostEqualTo(vectorParamunit)) {//方向是否相同
                if (actParam.HorizontalVector.GetLength() < vectorParamLength) {
                  listRtnValue.Insert(listRtnValue.IndexOf(actParam), param);
                  flag = true;
                  break;
                } else {
                  paramModel = actParam;
                }
              }
            }
            if (!flag) {
              if (paramModel == null) {
                listRtnValue.Add(param);
              } else {
                listRtnValue.Insert(listRtnValue.IndexOf(paramModel) + 1, param);
              }
            }
          }
        }
      }
      int k = 1;
      for (int i = 0; i < listRtnValue.Count; i++) {
        if (i == 0) {
          listRtnValue[i].IndexOfElement = k;
        } else if (i > 0 && listRtnValue[i].HorizontalVector != null) {
          if (listRtnValue[i].HorizontalVector.Normalize().IsAlmostEqualTo(listRtnValue[i - 1].HorizontalVector.Normalize())) {
            listRtnValue[i].IndexOfElement = k;
          } else {
            k = 1;
            listRtnValue[i].IndexOfElement = k;
          }
        }
        k++;
      }
      return listRtnValue;
    }

    /// <summary>
    /// Splits items by the first item's horizontal direction, with a tolerance of 0.01. Matches go
    /// into the first list; every other item goes into the second, whatever its own direction, so
    /// the second list can mix opposite and square directions.
    /// </summary>
    public IList<List<FanCoilParameter>> OrderByFanCoilOfVector(IList<FanCoilParameter> listParam) {
      IList<List<FanCoilParameter>> listRtnValue = new List<List<FanCoilParameter>>();
      XYZ vectorParamunit = null;
      double vectorParamLength = 0;
      List<FanCoilParameter> listRtnValueX = new List<FanCoilParameter>();
      List<FanCoilParameter> listRtnValueY = new List<FanCoilParameter>();
      foreach (FanCoilParameter param in listParam) {
        bool flag = false;
        if (param.HorizontalVector != null) {
          if (vectorParamunit == null) {
            vectorParamunit = param.HorizontalVector.Normalize();
          }
          vectorParamLength = param.HorizontalVector.GetLength();
          if (listRtnValueX.Count < 1) {
            listRtnValueX.Add(param);
          } else if (vectorParamunit.IsAlmostEqualTo(param.HorizontalVector.Normalize(), 0.01)) {
            foreach (FanCoilParameter actParam in listRtnValueX) {

              // Insertion keeps each list in descending vector length: a new item goes in front of
              // the first shorter one, or at the end.
              if (actParam.HorizontalVector.GetLength() < vectorParamLength) {
                listRtnValueX.Insert(listRtnValueX.IndexOf(actParam), param);
                flag = true;
                break;
              }
            }
            if (!flag) {
              listRtnValueX.Add(param);
            }
          } else {
            if (listRtnValueY.Count < 1) {
              listRtnValueY.Add(param);
            } else {
              foreach (FanCoilParameter actParam in listRtnValueY) {
                if (actParam.HorizontalVector.GetLength() < vectorParamLength) {
                  listRtnValueY.Insert(listRtnValueY.IndexOf(actParam), param);
                  flag = true;
                  break;
                }
              }
              if (!flag) {
                listRtnValueY.Add(param);
              }
            }
          }

        }
      }

      // Each list is numbered 1, 2, 3… in its final order. Empty lists are left out, so the result
      // holds zero, one or two lists.
      int k = 1;
      for (int i = 0; i < listRtnValueX.Count; i++) {

        listRtnValueX[i].IndexOfElement = k;
        k++;
      }
      k = 1;
      for (int i = 0; i < listRtnValueY.Count; i++) {
        listRtnValueY[i].IndexOfElement = k;
        k++;
      }
      if (listRtnValueX.Count > 0) {
        listRtnValue.Add(listRtnValueX);
      }
      if (listRtnValueY.Count > 0) {
        listRtnValue.Add(listRtnValueY);
      }
      return listRtnValue;
    }


    /// <summary>
    /// Sets PositionFlag: 2 when an item has no vector to the duct, 1 when its vector is shorter
    /// than 0.33, and 3 otherwise. It reads DistanceOfEnd, so that value must already be set, as
    /// OrderByDistanceOfEnd does.
    /// </summary>
    public IList<AutoConnectParameter> PositionAssign(IList<AutoConnectParameter> listParam, XYZ point, XYZ endPoint) {
      double ductLength = point.DistanceTo(endPoint);
      foreach (AutoConnectParameter param in listParam) {
        if (param.VectorToDuct == null) {
          //说明布置的构件偏离风管
          param.PositionFlag = 2;
        } else if (param.VectorToDuct.GetLength() < 0.33) {
          //说明布置的构件中心点在风管上
          param.PositionFlag = 1;
          // An item on the duct but within 0.33 of either end is flagged 2 instead of 1. Example:
          // duct length 10 and DistanceOfEnd 9.8 give |9.8 − 10| = 0.2, so the flag is 2.
          if (param.DistanceOfEnd < 0.33 || Math.Abs(param.DistanceOfEnd - ductLength) < 0.33) {
            //参数端点和风管垂直投影端点属于同一位置
            param.PositionFlag = 2;
          }
        } else {
          //说明布置的构件中心点不在风管上
          param.PositionFlag = 3;
        }
      }
      return listParam;
    }

    public IList<FanCoilParameter> PositionAssign(IList<FanCoilParameter> listParam, XYZ point, XYZ endPoint) {
      double ductLength = point.DistanceTo(endPoint);
      foreach (FanCoilParameter param in listParam) {
        // Thresholds are 0.0656 (20/304.8) for being on the pipe and 0.164 (50/304.8) for being at
        // an end. HorizontalVector is read without a null check, so every item needs one.
        if (param.HorizontalVector.GetLength() < 0.06561679790026247) {
          param.PositionFlag = 1;
          if (param.DistanceOfEnd < 0.16404199475065617 || Math.Abs(param.DistanceOfEnd - ductLength) < 0.16404199475065617) {
            //参数端点和风管垂直投影端点属于同一位置
            param.PositionFlag = 2;
          }
        } else {
          if (param.DistanceOfEnd < 0.16404199475065617 || Math.Abs(param.DistanceOfEnd - ductLength) < 0.16404199475065617) {
            //参数端点和风管垂直投影端点属于同一位置
            param.PositionFlag = 2;
          }
          // Items with a longer horizontal run end with flag 3.
          param.PositionFlag = 3;
        }
      }
      return listParam;
    }
    /// <summary>
    /// 同向同距
    /// </summary>
    /// <param name="listParam"></param>
    /// <returns></returns>
    public bool IsElementAlign(IList<AutoConnectParameter> listParam) {
      // Finds the largest DistanceOfEnd difference over all pairs. It returns true when that
      // difference is at most 0.0001, which includes empty and single-item lists. Example:
      // distances 2.0, 2.0 and 2.00005 give true.
      bool rtnValue = true;
      double disValue = 0;
      for (int i = 0; i < listParam.Count; i++) {
        if (i + 1 >= listParam.Count) {
          break;
        }
        for (int j = i + 1; j < listParam.Count; j++) {
          if (Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd) > disValue) {
            disValue = Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd);
          }
        }
      }
      if (disValue > 0.0001) {
        rtnValue = false;
      }
      return rtnValue;
    }

    /// <summary>
    /// The same test over the fan-coil parameters' DistanceOfEnd values.
    /// </summary>
    public bool IsElementAlign(IList<FanCoilParameter> listParam) {
      bool rtnValue = true;
      double disValue = 0;
      for (int i = 0; i < listParam.Count; i++) {
        if (i + 1 >= listParam.Count) {
          break;
        }
        for (int j = i + 1; j < listParam.Count; j++) {
          if (Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd) > disValue) {
            disValue = Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd);
          }
        }
      }
      if (disValue > 0.0001) {
        rtnValue = false;
      }
      return rtnValue;
    }
  }
}

/*
 * Computes insertion points for placing items in a pattern: along a line by fixed step or even
 * division, over a rotated rectangle by fixed spacing or by row and column counts, and along an
 * arc or over an annular sector with an angle for each point. Every layout reads PointF and PointS
 * from the shared abstract base, and callers set all properties before asking for points. Fixed
 * spacings are divided by 1000 and passed through UnitConvert.LengthToStd, while count-based
 * layouts split a length into 2·margin + count − 1 steps, so a margin is measured in steps.
 * Rectangle layouts rotate PointS into an axis-aligned frame about PointF, build rows there, and
 * rotate every point back. The arc and sector layouts build a Revit arc through three points,
 * rotate about its center, and return each point with an angle in a dictionary.
 */
using Autodesk.Revit.DB;
using Assist;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.EZu.Tools.Bll
{
    /// <summary>
    /// 点阵基类
    /// </summary>
    public abstract class BaseLayoutPoints
    {
        /// <summary>
        /// 第一个点
        /// </summary>
        private XYZ pointF;

        /// <summary>
        ///  第二个点
        /// </summary>
        private XYZ pointS;


        /// <summary>
        /// 获取点布
        /// </summary>
        /// <returns>插入点列表</returns>
        public abstract List<XYZ> GetInsertPoints();

        /// <summary>
        /// 第一个点
        /// </summary>

        public XYZ PointF
        {
            // PointF is the origin every layout measures from: the start of the line, the
            // rectangle corner that rotations pivot on, and the first point handed to CreatHYArc.
            get { return pointF; }
            set { pointF = value; }
        }

        /// <summary>
        ///  第二个点
        /// </summary>

        public XYZ PointS
        {
            // PointS is the far end of the line or the rectangle corner opposite PointF; the arc
            // layouts pass it as the last point to CreatHYArc.
            get { return pointS; }
            set { pointS = value; }
        }
    }

    /// <summary>
    /// 线布点
    /// </summary>
    public class LayoutPointsLine : BaseLayoutPoints
    {
        /// <summary>
        /// 间距
        /// </summary>
        private double distance;

        /// <summary>
        /// 起始间距
        /// </summary>

        private double fdis;

        /// <summary>
        /// 偏移值
        /// </summary>
        private double offset;

        /// <summary>
        /// 对齐方式 AlignWay=0 从零点依次布点，1从中点成对布点
        /// </summary>

        private int alignWay;

        /// <summary>
        /// 间距
        /// </summary>

        public double Distance
        {
            // GetInsertPoints reads Distance as the step, divided by 1000 and converted with
            // UnitConvert.LengthToStd; a step of zero or less gives no points in AlignWay 0 and
            // only the midpoint otherwise.
            get { return distance; }
            set { distance = value; }
        }

        /// <summary>
        /// 起始间距
        /// </summary>

        public double Fdis
        {
            // In AlignWay 0 this is the offset from PointF to the first point, converted the same
            // way as Distance; the midpoint layout does not read it.
            get { return fdis; }
            set { fdis = value; }
        }

        /// <summary>
        /// 偏移值
        /// </summary>

        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// 对齐方式 AlignWay=0 从零点依次布点，1从中点成对布点
        /// </summary>

        public int AlignWay
        {
            // Zero selects stepping from PointF; every other value selects the symmetric layout
            // about the midpoint.
            get { return alignWay; }
            set { alignWay = value; }
        }

        /// <summary>
        /// 获取插入点
        /// </summary>
        /// <returns>点列表</returns>
        public override List<XYZ> GetInsertPoints()
        {
            List<XYZ> points = new List<XYZ>();
            // Points sit at Fdis, Fdis + Distance, … from PointF and stop before PointS. For
            // example, converted values of length 10, Fdis 1 and Distance 3 give points at 1, 4
            // and 7; the next one, at 10, would land on PointS and is left out.
            if (this.AlignWay == 0)
            {
                // Less a tolerance, so that the rounding of the summed steps puts no point on PointS.
                double alllength = this.PointF.DistanceTo(this.PointS) - 1e-9;
                // Distance and Fdis go through the same conversion, so both must be in the same
                // unit; the foot > 0 test stops a zero or negative step from looping forever.
                double foot = UnitConvert.LengthToStd(Convert.ToDouble(this.distance) / 1000);
                double fdistance = UnitConvert.LengthToStd(Convert.ToDouble(this.fdis) / 1000);
                while (foot > 0 && fdistance < alllength)
                {
                    XYZ p = this.PointF + fdistance * (this.PointS - this.PointF).Normalize();
                    points.Add(p);
                    fdistance += foot;
                }
            }
            else
            {
                // The symmetric layout adds the midpoint first, then pairs at ±Distance,
                // ±2·Distance, … while the offset stays under half the length. For example,
                // half-length 5 and step 2 give the midpoint and pairs at ±2 and ±4, five points
                // in all. The midpoint is added even when the step is zero or negative.
                double alllength = this.PointF.DistanceTo(this.PointS) * 0.5;
                double foot = UnitConvert.LengthToStd(Convert.ToDouble(this.distance) / 1000);
                double step = foot;
                XYZ midp = this.PointF + alllength * (this.PointS - this.PointF).Normalize();
                points.Add(midp);
                while (foot > 0 && step < alllength)
                {
                    // leftp lies toward PointF and rightp toward PointS, so before sorting the
                    // list alternates between the two sides.
                    XYZ leftp = midp - step * (this.PointS - this.PointF).Normalize();
                    XYZ rightp = midp + step * (this.PointS - this.PointF).Normalize();
                    points.Add(leftp);
                    points.Add(rightp);
                    step += foot;
                }

                // Sorting by distance from PointF with PointCompare puts the points in order from
                // PointF to PointS.
                points.Sort(PointCompare);

            }

            return points;


        }


        /// <summary>
        /// 比较方法
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns></returns>
        private int PointCompare(XYZ pt1, XYZ pt2)
        {
            // Distances from PointF within 0.01 of each other compare as equal. Only points that
            // close tie, and tied points keep no fixed order because List.Sort is not stable.
            if (Math.Abs(this.PointF.DistanceTo(pt1) - this.PointF.DistanceTo(pt2)) < 0.01)
            {
                return 0;
            }
            else if (this.PointF.DistanceTo(pt1) < this.PointF.DistanceTo(pt2))
            {
                return -1;
            }
            else
            {
                return 1;
            }

        }
    }

    /// <summary>
    /// 线差布点
    /// </summary>
    public class LayoutPointsLineAverage : BaseLayoutPoints
    {
        /// <summary>
        /// 数量
        /// </summary>

        private int number;

        /// <summary>
        /// 边距
        /// </summary>

        private double scale;

        /// <summary>
        /// 数量
        /// </summary>

        public int Number
        {
            // Number of points; zero or less skips the loop and gives an empty list, or an empty
            // dictionary in the arc layout.
            get { return number; }
            set { number = value; }
        }
        /// <summary>
        /// 边距
        /// </summary>

        public double Scale
        {
            // Scale is the end gap as a multiple of the point spacing, not a length: 0 puts points
            // on both ends, and 0.5 leaves half a step at each end.
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// 获取插入点
        /// </summary>
        /// <returns></returns>
        public override List<XYZ> GetInsertPoints()
        {

            List<XYZ> points = new List<XYZ>();
            double alllength = this.PointF.DistanceTo(this.PointS);
            // The length is split into 2·Scale + Number − 1 equal steps: Scale steps of margin at
            // each end and Number − 1 steps between points. For example, length 10, Number 4 and
            // Scale 0.5 give a divisor of 4, a step of 2.5, and points at 1.25, 3.75, 6.25 and
            // 8.75. A divisor within 1e-6 of zero sets the step to 0 instead of dividing, so every
            // point falls on PointF.
            double alleveryl = Math.Abs(2 * this.scale + this.Number - 1) < 0.000001 ? 0 : alllength / (2 * this.scale + this.Number - 1);
            for (int i = 0; i < this.Number; i++)
            {
                XYZ p = this.PointF + alleveryl * (this.scale + i) * (this.PointS - this.PointF).Normalize();
                points.Add(p);
            }

            return points;
        }
    }

    /// <summary>
    /// 矩形均差布点
    /// </summary>
    public class LayoutPointsRetangle : BaseLayoutPoints
    {
        /// <summary>
        /// 行间距
        /// </summary>
        private int rowDis;

        /// <summary>
        /// 列间距
        /// </summary>

        private int coluDis;

        /// <summary>
        /// 行边距
        /// </summary>

        private int rowSideDis;

        /// <summary>
        /// 列边距
        /// </summary>
        private int coluSideDis;

        /// <summary>
        /// 行角度
        /// </summary>
        private int rowAngle;

        /// <summary>
        /// 标识
        /// </summary>
        private StaggerLocationWays slway;

        /// <summary>
        /// 斜线点
        /// </summary>
        private XYZ xDiagonalPoint = XYZ.Zero;

        /// <summary>
        /// 斜线点
        /// </summary>
        private XYZ yDiagonalPoint = XYZ.Zero;

        /// <summary>
        /// 长
        /// </summary>
        private double xLength;

        /// <summary>
        /// 宽
        /// </summary>
        private double yLength;

        /// <summary>
        /// 水平间距
        /// </summary>
        private double xSpace;

        /// <summary>
        /// 垂直间距
        /// </summary>
        private double ySpace;

        /// <summary>
        /// 水平边距
        /// </summary>
        private double xMargin;

        /// <summary>
        /// 垂直边距
        /// </summary>
        private double yMargin;

        /// <summary>
        /// 水平距离
        /// </summary>
        private double xDist;

        /// <summary>
        /// 垂直距离
        /// </summary>
        private double yDist;


        /// <summary>
        /// 行间距
        /// </summary>

        public int RowDis
        {
            // RowDis becomes the step between points along a row (the rotated x direction) and
            // ColuDis the step between rows; GetListInsertPoints divides both by 1000 and converts
            // them.
            get { return rowDis; }
            set { rowDis = value; }
        }

        /// <summary>
        /// 列间距
        /// </summary>

        public int ColuDis
        {
            get { return coluDis; }
            set { coluDis = value; }
        }

        /// <summary>
        /// 行边距
        /// </summary>

        public int RowSideDis
        {
            // RowSideDis is the gap before the first point of each row, and ColuSideDis the gap
            // before the first row, both measured from PointF after the same conversion.
            get { return rowSideDis; }
            set { rowSideDis = value; }
        }

        /// <summary>
        /// 列边距
        /// </summary>

        public int ColuSideDis
        {
            get { return coluSideDis; }
            set { coluSideDis = value; }
        }

        /// <summary>
        /// 行角度
        /// </summary>

        public int RowAngle
        {
            // Whole degrees, converted with AssistFunc.AngleToRadian, that turn the rows about
            // PointF around the Z axis.
            get { return rowAngle; }
            set { rowAngle = value; }
        }

        /// <summary>
        /// 标识
        /// </summary>

        public StaggerLocationWays Slway
        {
            // Slway picks the pattern: Column or Row staggering, or any other value for a plain
            // grid.
            get { return slway; }
            set { slway = value; }
        }

        /// <summary>
        /// 获取布点列表
        /// </summary>
        /// <returns>插入点列表</returns>
        public override List<XYZ> GetInsertPoints()
        {
            List<XYZ> points = new List<XYZ>();
            List<List<XYZ>> pt = this.GetListInsertPoints();
            // A null from GetListInsertPoints (zero or negative spacing) or an empty row list
            // gives null rather than an empty list, so callers must check for null. Rows that are
            // empty are still flattened in.
            if (pt == null || pt.Count <= 0)
            {
                return null;
            }

            // Rows are flattened in the order the stagger helper produced them.
            foreach (List<XYZ> ps in pt)
            {
                points.AddRange(ps);
            }

            return points;
        }

        /// <summary>
        /// 获取布点列表
        /// </summary>
        /// <returns>插入点列表</returns>
        private List<List<XYZ>> GetListInsertPoints()

        {
            List<List<XYZ>> mainpoints = new List<List<XYZ>>();
            // The converted spacings, margins, lengths and running distances live in fields
            // because the three helper methods read and advance them. They must all be set here
            // before any helper runs.
            this.xSpace = UnitConvert.LengthToStd(Convert.ToDouble(this.RowDis) / 1000);
            this.ySpace = UnitConvert.LengthToStd(Convert.ToDouble(this.coluDis) / 1000);
            this.xMargin = UnitConvert.LengthToStd(Convert.ToDouble(this.rowSideDis) / 1000);
            this.yMargin = UnitConvert.LengthToStd(Convert.ToDouble(this.coluSideDis) / 1000);
            int angle = this.RowAngle;
            // A step of zero or less would keep the row loops from ever ending, so such input
            // returns null.
            if (this.xSpace <= 0 || this.ySpace <= 0)
            {
                return null;
            }

            double anglerad = AssistFunc.AngleToRadian(angle);
            // PointS is turned by −angle about PointF so the rectangle becomes axis-aligned, and
            // its x and y offsets from PointF give the two side corners. For example, RowAngle 0
            // with PointF (0,0,0) and PointS (10,4,0) gives xDiagonalPoint (10,0,0) and
            // yDiagonalPoint (0,4,0).
            XYZ newp = LayoutRetangleHelper.RotateTo(this.PointS, this.PointF, XYZ.BasisZ, -anglerad);
            this.xDiagonalPoint = new XYZ(newp.X, this.PointF.Y, newp.Z);
            this.yDiagonalPoint = new XYZ(this.PointF.X, newp.Y, newp.Z);
            // Less a tolerance, so that the rounding of the summed spacings puts no point on the far
            // edges.
            this.xLength = this.PointF.DistanceTo(this.xDiagonalPoint) - 1e-9;
            this.yLength = this.PointF.DistanceTo(this.yDiagonalPoint) - 1e-9;
            // The running distances restart at the margins on every call, so repeated calls give
            // the same result.
            this.xDist = this.xMargin;
            this.yDist = this.yMargin;
            if (this.Slway == StaggerLocationWays.Column)
            {
                mainpoints = this.GetInsertPointsOfCol();
            }
            else if (this.Slway == StaggerLocationWays.Row)
            {
                mainpoints = this.GetInsertPointsOfRow();
            }
            else
            {
                mainpoints = this.GetInsertPointsOfNone();
            }

            // Every point was built in the unrotated frame, so each one is turned back by +angle
            // about PointF; the lists are changed in place.
            foreach (List<XYZ> pl in mainpoints)
            {
                for (int i = 0; i < pl.Count; i++)
                {
                    XYZ p = pl[i];
                    pl[i] = LayoutRetangleHelper.RotateTo(p, this.PointF, XYZ.BasisZ, anglerad);
                }
            }

            return mainpoints;
        }

        /// <summary>
        /// 无交错，获取布点列表
        /// </summary>
        /// <returns>点列表</returns>
        private List<List<XYZ>> GetInsertPointsOfNone()
        {
            List<List<XYZ>> points = new List<List<XYZ>>();
            // Rows go from yMargin in steps of ySpace while they stay below yLength. Within each
            // row, x restarts at xMargin and steps by xSpace. For example, xLength 10, xMargin 1
            // and xSpace 3 give x offsets 1, 4 and 7 in every row.
            while (this.yDist < this.yLength)
            {
                List<XYZ> line = new List<XYZ>();
                this.xDist = this.xMargin;
                // The row start lies yDist along the side toward yDiagonalPoint. That direction
                // follows where PointS lies, so the grid grows toward PointS whichever corner it
                // is.
                XYZ newpoint = this.PointF + this.yDist * (this.yDiagonalPoint - this.PointF).Normalize();
                while (this.xDist < this.xLength)
                {
                    XYZ p = newpoint + this.xDist * (this.xDiagonalPoint - this.PointF).Normalize();
                    this.xDist += this.xSpace;
                    line.Add(p);
                }

                this.yDist += this.ySpace;
                points.Add(line);
            }

            return points;
        }

        /// <summary>
        /// 按行交错，获取布点列表
        /// </summary>
        /// <returns>插入点</returns>
        private List<List<XYZ>> GetInsertPointsOfRow()
        {
            List<List<XYZ>> points = new List<List<XYZ>>();
            int rowindex = 1;
            while (this.yDist < this.yLength)
            {
                List<XYZ> line = new List<XYZ>();
                // rowindex counts from 1. Rows for which AssistFunc.IsOdd returns true start at
                // xMargin, and the others start half a step further, so alternate rows interleave.
                // With xMargin 1 and xSpace 3 in a length of 10, rows alternate between 1, 4, 7
                // and 2.5, 5.5, 8.5.
                this.xDist = AssistFunc.IsOdd(rowindex) == true ? this.xMargin : this.xMargin + this.xSpace / 2;
                XYZ newpoint = this.PointF + this.yDist * (this.yDiagonalPoint - this.PointF).Normalize();
                while (this.xDist < this.xLength)
                {
                    XYZ p = newpoint + this.xDist * (this.xDiagonalPoint - this.PointF).Normalize();
                    this.xDist += this.xSpace;
                    line.Add(p);
                }

                rowindex++;
                this.yDist += this.ySpace;
                points.Add(line);
            }

            return points;
        }

        /// <summary>
        /// 按列交错，获取布点列表
        /// </summary>
        /// <returns>点列表</returns>
        private List<List<XYZ>> GetInsertPointsOfCol()
        {
            List<List<XYZ>> points = new List<List<XYZ>>();
            int rowindex = 1;
            while (this.yDist < this.yLength)
            {
                List<XYZ> line = new List<XYZ>();
                // Here rows advance by half of ySpace, and each row takes every other column:
                // IsOdd rows start at xMargin and the rest one xSpace further. Each column so
                // keeps its points ySpace apart, with neighbouring columns offset by half that.
                // With xMargin 1 and xSpace 3 in a length of 10, rows alternate between offsets 1,
                // 7 and offset 4.
                this.xDist = AssistFunc.IsOdd(rowindex) == true ? this.xMargin : this.xMargin + this.xSpace;
                XYZ newpoint = this.PointF + this.yDist * (this.yDiagonalPoint - this.PointF).Normalize();
                while (this.xDist < this.xLength)
                {
                    XYZ p = newpoint + this.xDist * (this.xDiagonalPoint - this.PointF).Normalize();
                    this.xDist += this.xSpace * 2;
                    line.Add(p);
                }

                rowindex++;
                this.yDist += this.ySpace / 2;
                points.Add(line);
            }

            return points;
        }

    }

    /// <summary>
    /// 矩形差布点
    /// </summary>
    public class LayoutPointsRetangleAverage : BaseLayoutPoints
    {
        /// <summary>
        /// 行数
        /// </summary>
        private int rowCount;

        /// <summary>
        /// 列数
        /// </summary>
        private int colCount;

        /// <summary>
        /// 边距
        /// </summary>
        private double margin;

        /// <summary>
        /// 行角度
        /// </summary>
        private int rowAngle;

        /// <summary>
        /// 标识
        /// </summary>
        private StaggerLocationWays slway;

        /// <summary>
        /// 水平差值
        /// </summary>
        private double xSpace;

        /// <summary>
        /// 垂直差值
        /// </summary>
        private double ySpace;

        /// <summary>
        /// 斜线点
        /// </summary>
        private XYZ xDiagonalPoint = XYZ.Zero;

        /// <summary>
        /// 斜线点
        /// </summary>
        private XYZ yDiagonalPoint = XYZ.Zero;

        /// <summary>
        /// 行数
        /// </summary>

        public int RowCount
        {
            // RowCount is the number of rows along the rotated y direction, and ColCount the
            // number of points per row; either one at zero or less makes GetListInsertPoints
            // return null.
            get { return rowCount; }
            set { rowCount = value; }
        }

        /// <summary>
        /// 列数
        /// </summary>

        public int ColCount
        {
            get { return colCount; }
            set { colCount = value; }
        }

        /// <summary>
        /// 边距
        /// </summary>

        public double Margin
        {
            // Margin is the end gap as a multiple of the spacing, as Scale is for the line: each
            // side is split into 2·Margin + count − 1 steps.
            get { return margin; }
            set { margin = value; }
        }

        /// <summary>
        /// 行角度
        /// </summary>

        public int RowAngle
        {
            // Whole degrees, used the same way as RowAngle in LayoutPointsRetangle.
            get { return rowAngle; }
            set { rowAngle = value; }
        }

        /// <summary>
        /// 标识
        /// </summary>

        public StaggerLocationWays Slway
        {
            get { return slway; }
            set { slway = value; }
        }

        /// <summary>
        /// 获取插入点列表
        /// </summary>
        /// <returns>插入点列表</returns>
        public override List<XYZ> GetInsertPoints()
        {
            List<XYZ> points = new List<XYZ>();
            List<List<XYZ>> pt = this.GetListInsertPoints();
            // Null, not an empty list, comes back when either count is zero or less.
            if (pt == null || pt.Count <= 0)
            {
                return null;
            }

            foreach (List<XYZ> ps in pt)
            {
                points.AddRange(ps);
            }

            return points;
        }

        /// <summary>
        /// 获取插入点列表
        /// </summary>
        /// <returns>插入点列表</returns>
        private List<List<XYZ>> GetListInsertPoints()
        {
            List<List<XYZ>> mainpoints = new List<List<XYZ>>();
            if (this.rowCount <= 0 || this.colCount <= 0)
            {
                return null;
            }

            // One row and one column gives the center of the rectangle, the midpoint of PointF and
            // PointS. No rotation is needed because that midpoint does not depend on the angle.
            if (this.rowCount == 1 && this.colCount == 1)
            {
                List<XYZ> newpoints = new List<XYZ>();
                XYZ newpoint = this.PointF + 0.5 * (this.PointS - this.PointF);
                newpoints.Add(newpoint);
                mainpoints.Add(newpoints);
                return mainpoints;
            }

            double anglerad = AssistFunc.AngleToRadian(this.rowAngle);
            // As in LayoutPointsRetangle, PointS is turned into the axis-aligned frame about
            // PointF to find the two side corners.
            XYZ p = LayoutRetangleHelper.RotateTo(this.PointS, this.PointF, XYZ.BasisZ, -anglerad);
            this.xDiagonalPoint = new XYZ(p.X, this.PointF.Y, p.Z);
            this.yDiagonalPoint = new XYZ(this.PointF.X, p.Y, p.Z);
            double xdis = this.PointF.DistanceTo(this.xDiagonalPoint);
            double ydis = this.PointF.DistanceTo(this.yDiagonalPoint);
            // For example, a side of 12 with ColCount 4 and Margin 0.5 gives a divisor of 4 and a
            // step of 3, so columns sit at 1.5, 4.5, 7.5 and 10.5. A divisor near zero gives a
            // step of 0 and stacks the points on PointF.
            this.xSpace = Math.Abs(2 * this.margin + this.colCount - 1) < 0.000001 ? 0 : xdis / (2 * this.margin + this.colCount - 1);
            this.ySpace = Math.Abs(2 * this.margin + this.rowCount - 1) < 0.000001 ? 0 : ydis / (2 * this.margin + this.rowCount - 1);
            if (this.Slway == StaggerLocationWays.Column)
            {
                mainpoints = this.GetInsertPointsOfCol();
            }
            else if (this.Slway == StaggerLocationWays.Row)
            {
                mainpoints = this.GetInsertPointsOfRow();
            }
            else
            {
                mainpoints = this.GetInsertPointsOfNone();
            }

            // Points are turned back by +angle about PointF in place, undoing the turn used to
            // find the corners.
            foreach (List<XYZ> pl in mainpoints)
            {
                for (int i = 0; i < pl.Count; i++)
                {
                    XYZ p1 = pl[i];
                    pl[i] = LayoutRetangleHelper.RotateTo(p1, this.PointF, XYZ.BasisZ, anglerad);
                }
            }

            return mainpoints;
        }

        /// <summary>
        /// 无交错，获取插入点列表
        /// </summary>
        /// <returns>插入点列表</returns>
        private List<List<XYZ>> GetInsertPointsOfNone()
        {
            List<List<XYZ>> points = new List<List<XYZ>>();
            // Point (j, i) lies Margin + j y-steps and Margin + i x-steps from PointF, matching
            // the divisors worked out above.
            for (int j = 0; j < this.rowCount; j++)
            {
                List<XYZ> xpoints = new List<XYZ>();
                XYZ newpoint = this.PointF + this.ySpace * (this.margin + j) * (this.yDiagonalPoint - this.PointF).Normalize();
                for (int i = 0; i < this.colCount; i++)
                {
                    XYZ p = newpoint + this.xSpace * (this.margin + i) * (this.xDiagonalPoint - this.PointF).Normalize();
                    xpoints.Add(p);
                }

                points.Add(xpoints);
            }

            return points;
        }

        /// <summary>
        /// 按行交错，获取插入点列表
        /// </summary>
        /// <returns>插入点列表</returns>
        private List<List<XYZ>> GetInsertPointsOfRow()
        {
            List<List<XYZ>> points = new List<List<XYZ>>();
            // Rows 0, 2, 4, … get ColCount points. Rows 1, 3, … follow in a second pass with
            // ColCount − 1 points shifted half an x-step, so each sits between two points of the
            // row beside it. The returned list holds every even row before any odd row.
            for (int j = 0; j < this.rowCount; j+=2)
            {
                List<XYZ> xpoints = new List<XYZ>();
                XYZ newpoint = this.PointF + this.ySpace * (this.margin + j) * (this.yDiagonalPoint - this.PointF).Normalize();
                for (int i = 0; i < this.colCount; i++)
                {
                    XYZ p = newpoint + this.xSpace * (this.margin + i) * (this.xDiagonalPoint - this.PointF).Normalize();
                    xpoints.Add(p);
                }

                points.Add(xpoints);
            }

            for (int j = 1; j < this.rowCount; j+=2)
            {
                List<XYZ> xpoints = new List<XYZ>();
                XYZ newpoint = this.PointF + this.ySpace * (this.margin + j) * (this.yDiagonalPoint - this.PointF).Normalize();
                for (int i = 0; i < this.colCount - 1; i++)
                {
                    XYZ p = newpoint + this.xSpace * (this.margin + 0.5 + i) * (this.xDiagonalPoint - this.PointF).Normalize();
                    xpoints.Add(p);
                }

                points.Add(xpoints);
            }

            return points;
        }

        /// <summary>
        /// 按列交错，获取插入点列表
        /// </summary>
        /// <returns>插入点列表</returns>
        private List<List<XYZ>> GetInsertPointsOfCol()
        {
            List<List<XYZ>> points = new List<List<XYZ>>();
            // Every row first takes columns 0, 2, 4, …. The second pass adds RowCount − 1
            // half-rows, each half a y-step past row j, holding columns 1, 3, …. For example,
            // RowCount 3 and ColCount 4 give three lists of columns 0 and 2, then two lists of
            // columns 1 and 3 at rows 0.5 and 1.5.
            for (int j = 0; j < this.rowCount; j++)
            {
                List<XYZ> xpoints = new List<XYZ>();
                XYZ newpoint = this.PointF + this.ySpace * (this.margin + j) * (this.yDiagonalPoint - this.PointF).Normalize();
                for (int i = 0; i < this.colCount; i+=2)
                {
                    XYZ p = newpoint + this.xSpace * (this.margin + i) * (this.xDiagonalPoint - this.PointF).Normalize();
                    xpoints.Add(p);
                }

                points.Add(xpoints);
            }


            for (int j = 0; j < this.rowCount-1; j++)
            {
                List<XYZ> xpoints = new List<XYZ>();
                XYZ newpoint = this.PointF + this.ySpace * (this.margin + 0.5+ j) * (this.yDiagonalPoint - this.PointF).Normalize();
                for (int i = 1; i < this.colCount; i+=2)
                {
                    XYZ p = newpoint + this.xSpace * (this.margin + i) * (this.xDiagonalPoint - this.PointF).Normalize();
                    xpoints.Add(p);
                }

                points.Add(xpoints);
            }

            return points;
        }
    }

    /// <summary>
    /// 弧形布点
    /// </summary>
    public class LayoutPointsArcs : LayoutPointsLineAverage
    {
        /// <summary>
        /// 圆弧上的第三个点
        /// </summary>
        private XYZ pointT;

        /// <summary>
        /// 是否自动角度
        /// </summary>
        private bool isAutoAngle;

        /// <summary>
        /// 角度
        /// </summary>
        private double angle;

        /// <summary>
        /// 当前文档
        /// </summary>
        private Document doc;

        /// <summary>
        /// 圆心
        /// </summary>
        private XYZ centerPoint;

        /// <summary>
        /// 圆弧上的第三个点
        /// </summary>

        public XYZ PointT
        {
            // PointT is passed to CreatHYArc as the middle argument, between PointF and PointS.
            get { return pointT; }
            set { pointT = value; }
        }

        /// <summary>
        /// 是否自动角度
        /// </summary>

        public bool IsAutoAngle
        {
            // When true, each point's angle follows its position on the arc; when false, every
            // point gets the fixed Angle.
            get { return isAutoAngle; }
            set { isAutoAngle = value; }
        }

        /// <summary>
        /// 角度
        /// </summary>

        public double Angle
        {
            // Read only when IsAutoAngle is false, and passed through AssistFunc.AngleToRadian.
            get { return angle; }
            set { angle = value; }
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc">文档</param>
        public LayoutPointsArcs(Document doc)
        {
            // GetArcInsertPoints reads this document's Application to build the arc.
            this.doc = doc;
        }

        /// <summary>
        /// 获取弧形布点列表
        /// </summary>
        /// <returns>插入点集合</returns>
        public Dictionary<XYZ, double> GetArcInsertPoints()
        {
            Dictionary<XYZ, double> points = new Dictionary<XYZ, double>();
            Arc arc = RevitDocumentExtension.CreatHYArc(this.doc.Application, this.PointF, this.PointT, this.PointS);
            XYZ normal = arc.Normal;
            this.centerPoint = arc.Center;
            // All rotations below turn by a positive angle about BasisZ from this start point, so
            // when the arc's normal points down the start switches from PointF to PointT.
            XYZ maxBasePoint = normal.Z < 0 ? this.PointT : this.PointF;
            // The absolute difference of the arc's end parameters is used as the total angle to
            // spread the points over, split with the same 2·Scale + Number − 1 divisor as
            // LayoutPointsLineAverage. For example, a sweep of 1.2 with Number 3 and Scale 0.5
            // gives steps of 0.4 and points at 0.2, 0.6 and 1.0 from the start.
            double parameterTotal = Math.Abs(arc.GetHYEndParameter(1) - arc.GetHYEndParameter(0));
            double space = Math.Abs(2 * this.Scale + this.Number - 1) < 0.000001 ? 0 : parameterTotal / (2 * this.Scale + this.Number - 1);
            for (int i = 0; i < this.Number; i++)
            {
                // A step of 0 puts every point on PointF instead of rotating.
                XYZ p = space < 0.000001 ? this.PointF : LayoutRetangleHelper.RotateTo(maxBasePoint, this.centerPoint, XYZ.BasisZ, (this.Scale + i) * space);
                // The angle is the direction from the center, measured about Z from the X axis. In
                // auto mode a quarter turn is subtracted so it is perpendicular to that radius.
                // Either branch ends in radians, and RadianToAngle converts the stored value back.
                double angle = XYZ.BasisX.AngleOnPlaneTo(p - this.centerPoint, XYZ.BasisZ);
                angle = this.isAutoAngle == true ? angle - Math.PI / 2 : AssistFunc.AngleToRadian(this.Angle);
                angle = AssistFunc.RadianToAngle(angle);
                // Each point is a key with its angle as value; Dictionary.Add throws on a key
                // already present.
                points.Add(p, angle);
            }

            return points;
        }
    }


    /// <summary>
    /// 扇形布点
    /// </summary>
    public class LayoutPointsSector : LayoutPointsRetangleAverage
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc">当前文档</param>
        public LayoutPointsSector(Document doc)
        {
            // GetSectorInsertPoints reads this document's Application to build the arc. RowCount,
            // ColCount, Margin and Slway come from the base class.
            this.doc = doc;
        }

        /// <summary>
        /// 圆弧上的第三个点
        /// </summary>
        private XYZ pointT;

        /// <summary>
        /// 平行于起点和第二个点的另外一个点
        /// </summary>
        private XYZ otherpoint;

        /// <summary>
        /// 是否自动角度
        /// </summary>
        private bool isAutoAngle;

        /// <summary>
        /// 角度
        /// </summary>
        private double angle;

        /// <summary>
        /// 当前文档
        /// </summary>
        private Document doc;

        /// <summary>
        /// 圆心
        /// </summary>
        private XYZ centerPoint;

        /// <summary>
        /// 最大行的基本点
        /// </summary>
        private XYZ maxBasePoint;

        /// <summary>
        /// 行间距
        /// </summary>
        private double rSpace;

        /// <summary>
        /// 行角度
        /// </summary>
        private double spaceAngle;

        /// <summary>
        /// 圆弧上的第三个点
        /// </summary>

        public XYZ PointT
        {
            // PointT is passed to CreatHYArc as the middle argument, between PointF and PointS.
            get { return pointT; }
            set { pointT = value; }
        }
        /// <summary>
        /// 平行于起点和第二个点的另外一个点
        /// </summary>

        public XYZ Otherpoint
        {
            // The distance of Otherpoint from the arc center sets the second radius, so the rings
            // fill the band between it and the arc, inside or outside the arc.
            get { return otherpoint; }
            set { otherpoint = value; }
        }

        /// <summary>
        /// 是否自动角度
        /// </summary>

        public bool IsAutoAngle
        {
            // Chooses between the angle from each point's position and the fixed Angle, exactly as
            // in LayoutPointsArcs.
            get { return isAutoAngle; }
            set { isAutoAngle = value; }
        }

        /// <summary>
        /// 角度
        /// </summary>

        public double Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// 获取扇形插入点集合
        /// </summary>
        /// <returns>插入点集合</returns>
        public Dictionary<XYZ, double> GetSectorInsertPoints()
        {
            Dictionary<XYZ, double> points = new Dictionary<XYZ, double>();
            // RowCount counts rings across the band between the two radii, and ColCount counts
            // rays across the sweep; either one at zero or less gives null.
            if (this.RowCount <= 0 || this.ColCount <= 0)
            {
                return null;
            }

            Arc arc = RevitDocumentExtension.CreatHYArc(this.doc.Application, this.PointF, this.pointT, this.PointS);
            this.centerPoint = arc.Center;
            double radius = arc.Radius;
            // radiusdis is the swept angle from the end parameters, not a distance.
            double radiusdis = Math.Abs(arc.GetHYEndParameter(1) - arc.GetHYEndParameter(0));
            this.maxBasePoint = arc.Normal.Z < 0 ? this.pointT : this.PointF;
            double maxrow = this.centerPoint.DistanceTo(this.Otherpoint);
            // maxBasePoint is moved onto the outer of the two circles: it stays on the arc when
            // Otherpoint is closer to the center than the radius, and otherwise it moves out to
            // distance maxrow along the same ray. Rings are then laid inward from it. For example,
            // radius 10 and maxrow 6 keep it at 10, and the rings run from 10 toward 6.
            this.maxBasePoint = maxrow < radius ? this.maxBasePoint : this.centerPoint + maxrow * (this.maxBasePoint - this.centerPoint).Normalize();
            if (this.RowCount == 1 && this.ColCount == 1)
            {
                points = new Dictionary<XYZ, double>();
                // A single point sits at the mean of the two radii, halfway through the sweep.
                XYZ newpoint = this.centerPoint + 0.5 * (radius + maxrow) * (this.maxBasePoint - this.centerPoint).Normalize();
                XYZ p = LayoutRetangleHelper.RotateTo(newpoint, this.centerPoint, XYZ.BasisZ, radiusdis / 2);
                double angle = XYZ.BasisX.AngleOnPlaneTo(p - this.centerPoint, XYZ.BasisZ);
                angle = this.isAutoAngle == true ? angle - Math.PI / 2 : AssistFunc.AngleToRadian(this.Angle);
                angle = AssistFunc.RadianToAngle(angle);
                points.Add(p, angle);
                return points;
            }

            // rSpace splits the radial band and spaceAngle splits the sweep with the 2·Margin +
            // count − 1 divisor. For example, radius 10, maxrow 4, RowCount 3 and Margin 0.5 give
            // rSpace 2 and rings 9, 7 and 5 from the center.
            this.rSpace = Math.Abs(2 * this.Margin + this.RowCount - 1) < 0.000001 ? 0 : Math.Abs(radius - maxrow) / (2 * this.Margin + this.RowCount - 1);
            this.spaceAngle = Math.Abs(2 * this.Margin + this.ColCount - 1) < 0.000001 ? 0 : radiusdis / (2 * this.Margin + this.ColCount - 1);
            List<List<XYZ>> pointlist = new List<List<XYZ>>();
            // Column staggers along the rings (GetInsertPointsOfArc), Row staggers along the rays
            // (GetInsertPointsOfRadius), and any other value gives the plain pattern.
            if (this.Slway == StaggerLocationWays.Column)
            {
                pointlist = this.GetInsertPointsOfArc();
            }
            else if (this.Slway == StaggerLocationWays.Row)
            {
                pointlist = this.GetInsertPointsOfRadius();
            }
            else
            {
                pointlist = this.GetInsertPointsOfNone();
            }

            foreach (List<XYZ> pts in pointlist)
            {
                foreach (XYZ pt in pts)
                {
                    // Angles follow the same rule as in LayoutPointsArcs, measured from the
                    // sector's center.
                    double angle = XYZ.BasisX.AngleOnPlaneTo(pt - this.centerPoint, XYZ.BasisZ);
                    angle = this.isAutoAngle == true ? angle - Math.PI / 2 : AssistFunc.AngleToRadian(this.Angle);
                    angle = AssistFunc.RadianToAngle(angle);
                    points.Add(pt, angle);
                }
            }

            return points;
        }

        /// <summary>
        /// 无交错，获取插入点
        /// </summary>
        /// <returns>点列表</returns>
        private List<List<XYZ>> GetInsertPointsOfNone()
        {
            List<List<XYZ>> points = new List<List<XYZ>>();
            for (int i = 0; i < this.ColCount; i++)
            {
                List<XYZ> lines = new List<XYZ>();
                // Ray i is the start point turned by Margin + i angle steps. Point j sits Margin +
                // j radial steps in from the outer circle, so each list holds one ray, from the
                // outside in.
                XYZ basePt = LayoutRetangleHelper.RotateTo(this.maxBasePoint, this.centerPoint, XYZ.BasisZ, (this.Margin + i) * this.spaceAngle);
                for (int j = 0; j < this.RowCount; j++)
                {
                    XYZ p = basePt + this.rSpace * (this.Margin + j) * (this.centerPoint - basePt).Normalize();
                    lines.Add(p);
                }

                points.Add(lines);
            }

            return points;
        }


        /// <summary>
        /// 按行交错，获取插入点
        /// </summary>
        /// <returns>插入点列表</returns>
        private List<List<XYZ>> GetInsertPointsOfRadius()
        {
            List<List<XYZ>> points = new List<List<XYZ>>();
            // Rays 0, 2, … take RowCount points. Rays 1, 3, … follow after all of them with
            // RowCount − 1 points shifted half a radial step inward, so they fall between the
            // rings of the neighbouring rays.
            for (int i = 0; i < this.ColCount; i+=2)
            {
                List<XYZ> lines = new List<XYZ>();
                XYZ basePt = LayoutRetangleHelper.RotateTo(this.maxBasePoint, this.centerPoint, XYZ.BasisZ, (this.Margin + i) * this.spaceAngle);
                for (int j = 0; j < this.RowCount; j++)
                {
                    XYZ p = basePt + this.rSpace * (this.Margin + j) * (this.centerPoint - basePt).Normalize();
                    lines.Add(p);
                }

                points.Add(lines);
            }


            for (int i = 1; i < this.ColCount; i+=2)
            {
                List<XYZ> lines = new List<XYZ>();
                XYZ basePt = LayoutRetangleHelper.RotateTo(this.maxBasePoint, this.centerPoint, XYZ.BasisZ, (this.Margin + i) * this.spaceAngle);
                for (int j = 0; j < this.RowCount - 1; j++)
                {
                    XYZ p = basePt + this.rSpace * (this.Margin + 0.5 + j) * (this.centerPoint - basePt).Normalize();
                    lines.Add(p);
                }

                points.Add(lines);
            }

            return points;
        }

        /// <summary>
        /// 按列交错，获取插入点
        /// </summary>
        /// <returns>点列表</returns>
        private List<List<XYZ>> GetInsertPointsOfArc()
        {
            List<List<XYZ>> points = new List<List<XYZ>>();
            for (int i = 0; i < this.RowCount; i++)
            {
                List<XYZ> lines = new List<XYZ>();
                // Ring i is placed on the start ray, Margin + i radial steps in, and then rotated
                // into place point by point.
                XYZ basePt = this.maxBasePoint + this.rSpace * (this.Margin + i) * (this.centerPoint - this.maxBasePoint).Normalize();
                // Odd rings hold ColCount - 1 points and start half an angular step further along,
                // so they sit between the points of the even rings. For example, ColCount 4 gives
                // rings of 4, 3, 4, 3 points.
                for (int j = 0; j < this.ColCount - i % 2; j++)
                {
                    XYZ p = LayoutRetangleHelper.RotateTo(basePt, this.centerPoint, XYZ.BasisZ, (this.Margin + 0.5 * (i % 2) + j) * this.spaceAngle);
                    lines.Add(p);
                }

                points.Add(lines);
            }

            return points;
        }
    }
}

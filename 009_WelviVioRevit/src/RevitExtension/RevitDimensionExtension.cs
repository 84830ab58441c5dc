/*
 * Repositions the value text of linear dimensions so that neighbouring values do not overlap. Text
 * width is estimated as tick size times view scale, times text size, times a character count from
 * GetCharNum. ResetDimVertTextPos staggers the text of multi-segment dimensions whose values are
 * wider than their segment. ResetDimHoriTextPos shifts a single text, or splits two texts to
 * either side of the segments' midpoint. Both leave non-straight dimensions untouched and swallow
 * errors raised while moving text, so no error reaches the caller. The remaining methods are small
 * helpers for segment text positions and point ordering.
 */
using System;
using System.Text;
using Autodesk.Revit.DB;

namespace WelviVio.Revit.RevitExtension
{
    public static class RevitDimensionExtension
    {
        #region 重调文字方位 RedimTextPos
        //重调文字方位
        /// <summary>
        /// 重调文字方位
        /// </summary>
        public static void ResetDimVertTextPos(Dimension dim)
        {

            if (dim.Curve.GetType() != typeof(Line)) return;   //是否为直线
            if (dim.Segments.Size < 2) return;    //少于两段的标注不处理

            DimensionType dimType = dim.DimensionType;   //线性标注类型
            var wideParameter = dimType.GetParameter(BuiltInParameter.LINE_TICK_SIZE);//箭头长度参数
            var textHeightParameter = dimType.GetParameter(BuiltInParameter.TEXT_SIZE); //线性标注类型，文字大小参数
            var dimTextOffsetHeight = dimType.GetParameter(BuiltInParameter.TEXT_OFFSET_DIM_LINE);
            var dimTextFontStyle = dimType.GetParameter(BuiltInParameter.TEXT_FONT);

            double textHeight = textHeightParameter.AsDouble();
            double viewScale = dim.Document.ActiveView.Scale;
            // Tick size and text offset are scaled by the active view scale. Text size is not
            // scaled and enters the width estimate as a factor below.
            double wide = wideParameter.AsDouble() * viewScale;
            double offsetHeight = dimTextOffsetHeight.AsDouble() * viewScale;
            string fontStyle = dimTextFontStyle.AsString();

            //获取文字到垂直向的向上偏移量(向下看，文字位于标注文字右侧区域)
            double offset = offsetHeight + wide;
            // The extra gap depends on the type's font name: 0.6, 1.0 or 0.2 of the scaled tick
            // size. Example: offsetHeight 2, wide 1 and font RomanD give offset 2 + 1 + 1 = 4.
            if (fontStyle == "微软雅黑")
            {
                offset += 0.6 * wide;  //微软雅黑下，高度略低于字高，该参数是测试得出
            }
            else if (fontStyle == "RomanD")
            {
                offset += 1.0 * wide;  //RomanD下，该参数是测试得出
            }
            else
            {
                offset += 0.2 * wide;
            }
            Line dimLine = dim.Curve as Line;
            DimensionSegment dimSeg = dim.Segments[0];
            XYZ dimLeaderEndPos = dimSeg.LeaderEndPosition;
            // textVecDir points from the dimension line toward the first segment's leader end.
            // Moved text goes the opposite way, to the other side of the line.
            XYZ textCenterPos = dimLine.Project(dimLeaderEndPos).XYZPoint;
            var textVecDir = (dimLeaderEndPos - textCenterPos).Normalize();
            try
            {
                // flag true means the next crowded segment is moved outside, and after each
                // crowded segment it flips. So of three crowded segments in a row, the first and
                // third move and the second keeps its place. A segment whose text fits resets flag
                // to true.
                bool flag = true;
                foreach (DimensionSegment dimSegTemp in dim.Segments)
                {
                    if (dimSegTemp.IsTextPositionAdjustable())
                    {
                        // A segment with no value counts as length 0, so its text always counts as
                        // too wide.
                        double itempWide = dimSegTemp.Value ?? 0;
                        // The width estimate is shrunk by 0.8. Example: "1200" counts 4
                        // characters, giving 3.2 × wide × textHeight to compare against the
                        // segment value.
                        double itempTextWidth = wide * textHeight * GetCharNum(dimSegTemp.ValueString); //文字宽度
                        itempTextWidth *= 0.8;  //从距离上拉近测算文字宽度与构件距离
                        if (itempTextWidth > itempWide)
                        {
                            if (flag == true)      //外侧放置
                            {
                                dimSegTemp.TextPosition = dimSegTemp.Origin - textVecDir * offset;
                            }
                            flag = !flag;    //当前位置与上一个文字の位置错开
                        }
                        else
                        {
                            if (flag == false)    //上一个文字在同一位置
                            {
                                flag = true;
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 调整标注多段文字位置：横向标注
        /// </summary>
        public static void ResetDimHoriTextPos(Dimension dim)
        {
            if (dim.Curve.GetType() != typeof(Line)) return;

            DimensionType dimType = dim.DimensionType;   //线性标注类型
            var wideParameter = dimType.GetParameter(BuiltInParameter.LINE_TICK_SIZE);//箭头长度参数
            var textHeightParameter = dimType.GetParameter(BuiltInParameter.TEXT_SIZE); //线性标注类型，文字大小参数
            if (wideParameter == null || textHeightParameter == null) return;

            double textHeight = textHeightParameter.AsDouble();
            double viewScale = dim.Document.ActiveView.Scale;
            double wide = wideParameter.AsDouble() * viewScale;

            try
            {
                Line line = dim.Curve as Line;
                // With one segment, the text shifts along the line by half of text width plus
                // shoulder length. It moves toward the smaller-X end, or the smaller-Y end when
                // the line is vertical.
                if (dim.NumberOfSegments < 2)
                {
                    XYZ startPt = line.Origin;
                    XYZ endPt = startPt + line.Direction * 10;
                    SortPoint(ref startPt, ref endPt);
                    XYZ dirPt = (startPt - endPt).Normalize();
                    //获取文字到垂直向的向上偏移量(向下看，文字位于标注右侧区域)
                    double offset = RevitElementExtension.GetParameter(dim, BuiltInParameter.SPOT_ELEV_LEADER_SHOULDER_LENGTH).AsDouble();
                    double textWidth = wide * textHeight * GetCharNum(dim.ValueString); //文字宽度
                    dim.TextPosition += dirPt * (textWidth + offset) / 2;
                }
                else if (dim.NumberOfSegments == 2)
                {
                    var dimSeg0 = dim.Segments[0];
                    var dimSeg1 = dim.Segments[1];
                    if (!dimSeg0.IsTextPositionAdjustable() || !dimSeg1.IsTextPositionAdjustable()) return;
                    var p0 = dimSeg0.Origin;
                    var p1 = dimSeg1.Origin;
                    // pc is the midpoint of the two segment origins, and pDir points from the
                    // second origin toward the first.
                    var pc = p0 + (p1 - p0) / 2;
                    var pDir = (p0 - p1).Normalize();

                    //获取文字到垂直向的向上偏移量(向下看，文字位于标注右侧区域)
                    double offset = RevitElementExtension.GetParameter(dim, BuiltInParameter.SPOT_ELEV_LEADER_SHOULDER_LENGTH).AsDouble();
                    //放第一个
                    var ptTemp = line.Project(dimSeg0.TextPosition).XYZPoint;
                    // Perpendicular offset of the first text from the dimension line. Both texts
                    // reuse it, so they stay on the same side at the same distance.
                    var ptVecTemp = dimSeg0.TextPosition - ptTemp;
                    double textWidth = wide * textHeight * GetCharNum(dimSeg0.ValueString); //文字宽度
                    // The first text goes toward the first origin and the second toward the other.
                    // Each sits half of its own width plus shoulder length from the midpoint, so
                    // they are apart rather than stacked at pc. Dimensions with more than two
                    // segments are left unchanged.
                    var ptInsertText = pc + pDir * (offset + textWidth) / 2;
                    dimSeg0.TextPosition = ptInsertText + ptVecTemp;
                    //放第二个
                    textWidth = wide * textHeight * GetCharNum(dimSeg1.ValueString);
                    ptInsertText = pc - pDir * (offset + textWidth) / 2;
                    dimSeg1.TextPosition = ptInsertText + ptVecTemp;
                }
            }
            catch
            {
            }
        }
        #endregion
        public static XYZ GetDimSegTextCenter(Dimension dim, DimensionSegment dimSeg)
        {
            XYZ textCenter = null;
            if (dim.Curve.GetType() != typeof(Line)) return textCenter;    //的确是直线吗？是，才进行运算
            Line line = dim.Curve as Line;
            // Unbound line through the leader end, parallel to the dimension. Projecting the
            // segment origin onto it gives the text centre. Returns null for a non-straight
            // dimension.
            Line lineSeg = Line.CreateUnbound(dimSeg.LeaderEndPosition, line.Direction);
            textCenter = lineSeg.Project(dimSeg.Origin).XYZPoint;
            return textCenter;
        }
        public static bool IsTextPosAdjustable(DimensionSegment dimSeg)
        {
            bool isAdjustable = false;
            isAdjustable = dimSeg.IsTextPositionAdjustable();   //判断该段文字位置是否可调整
            return isAdjustable;
        }
        public static void SetDimSegTextPos(DimensionSegment dimSeg, XYZ ptPos)
        {
            dimSeg.TextPosition = ptPos;   //设置尺寸标注文字的的原始位置
        }
        /// <summary>
        /// 概述：重排两点：按左右上下排序两点
        /// 概述2：目的是文字插入的时候按一定的方向执行插入
        /// </summary>
        public static void SortPoint(ref XYZ pt1, ref XYZ pt2)
        {
            // Points whose X values differ by more than 0.0001 are ordered by X, otherwise by Y.
            // Example: (5,0),(1,0) are swapped. For (1.00005,3),(1,2) Y is compared and they are
            // swapped, putting (1,2) first.
            if (Math.Abs(pt1.X - pt2.X) > 0.0001)
            {
                if (pt1.X > pt2.X)
                {
                    var temp = pt1;
                    pt1 = pt2;
                    pt2 = temp;
                }
            }
            else
            {
                if (pt1.Y > pt2.Y)
                {
                    var temp = pt1;
                    pt1 = pt2;
                    pt2 = temp;
                }
            }
        }

        /// <summary>
        /// 获取字符长度
        /// </summary>
        public static int GetCharNum(string sText)
        {
            // An empty string gives 0.
            if (sText.Length == 0) return 0;
            int number = 0;
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            var bytes = asciiEncoding.GetBytes(sText);
            foreach (byte b in bytes)
            {
                // ASCIIEncoding encodes each character outside ASCII as byte 63, the '?'
                // replacement. Each such character counts 2 and every other counts 1. Example:
                // "12层" gives 1 + 1 + 2 = 4.
                if (b == 63)   //中文
                {
                    number += 2;
                }
                else
                {
                    number++;
                }
            }
            return number;
        }

    }
}

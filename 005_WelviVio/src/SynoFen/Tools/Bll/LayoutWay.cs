/*
 * Places copies of one family symbol on the active view's level from points the user picks, in six
 * modes: along a line by spacing, along a line by count, in a grid by spacing, in a grid by count,
 * along a three-point arc, and over a sector between concentric arcs. Each subclass shows its
 * options form modelessly, then loops over pick rounds. Each round picks points, feeds them and
 * the form values to a point generator, and passes the result to one of the two base Layout
 * overloads. Layout places, rotates and offsets the instances inside one transaction per round.
 * Rounds repeat until a pick is cancelled, the form is closed, or an exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using Assist;
using WelviVio.EZu.Tools;
using WelviVio.EZu.Tools.Bll;
using WelviVio.EZu.Tools.UI;
using WelviVio.SynoFen.Tools.UI;
using WelviVio.Revit;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

namespace WelviVio.SynoFen.Tools.Bll
{
    /// <summary>
    /// Base holding the selection, document and family symbol shared by every mode; subclasses
    /// supply the pick loop in CreateInstances and reuse Layout and GetLineAngle.
    /// </summary>
    public abstract class LayoutWay
    {
        public Selection Sel { get; set; }
        public Document Doc { get; set; }
        /// <summary>
        /// Symbol placed by both Layout overloads; it is passed unchanged to
        /// ConnectHelper.LayFamilyInstance.
        /// </summary>
        public FamilySymbol Fs { get; set; }
        protected LayoutWay(Selection sel,Document doc, FamilySymbol fs)
        {
            Sel = sel;
            Doc = doc;
            Fs = fs;
        }

        /// <summary>
        /// Runs the interactive loop. In the shown subclasses a cancelled pick closes the form and
        /// returns true, and any other exception returns false. When the form has been disposed,
        /// the loop ends and the method returns the value that subclass gives after the loop.
        /// </summary>
        public abstract bool CreateInstances();

        /// <summary>
        /// Places one non-structural instance per point on the active view's GenLevel, then turns
        /// every instance by the same angle and applies the same offset, all in one transaction, so
        /// one pick round is one undo step.
        /// </summary>
        public void Layout(List<XYZ> points, double angle,double offset)
        {
            Transaction t = new Transaction(Doc, "布置族");
            // Both overloads commit only at the end; an exception before that propagates to
            // CreateInstances without the commit being reached.
            t.Start();
            var ch = new ConnectHelper();
            var eleSet = ch.LayFamilyInstance(points, Fs, Doc.ActiveView.GenLevel, StructuralType.NonStructural, Doc);
            // Regenerate so the new instances have current locations before they are rotated.
            Doc.Regenerate();
            var r = new HYRotateFamilyInstance();
            foreach (var item in eleSet)
            {
                // The cast yields null for any element that is not a FamilyInstance.
                FamilyInstance fi = item as FamilyInstance;
                r.RotateElem(Doc, fi, angle);
                // Offset is applied after rotation; SetOffsetForInstance decides which parameter
                // receives it.
                SetParaForInstance.SetOffsetForInstance(item as Element, offset, Doc);
            }
            Doc.Regenerate();
            t.Commit();
        }

        /// <summary>
        /// Overload for modes where each point carries its own angle: keys are insertion points,
        /// values the angle for the instance placed there.
        /// </summary>
        public void Layout(Dictionary<XYZ,double> dic,double offset)
        {
            // Only the keys reach the placement helper, so each angle has to be recovered
            // afterwards by matching the placed instance back to its key.
            List<XYZ> points = dic.Select(d => d.Key).ToList();
            Transaction t = new Transaction(Doc, "布置族");
            t.Start();
            var ch = new ConnectHelper();
            var eleSet = ch.LayFamilyInstance(points, Fs, Doc.ActiveView.GenLevel, StructuralType.NonStructural, Doc);
            Doc.Regenerate();
            var r = new HYRotateFamilyInstance();
            foreach (var item in eleSet)
            {
                var fi = item as FamilyInstance;
                // Finds the first entry whose X and Y equal the instance's location point after
                // UnitConvert.Fix(..., 3); Z is not compared. If two keys share the same fixed X
                // and Y, both instances get the first entry's angle. If nothing matches, including
                // when fi is null or not point-based, First throws InvalidOperationException.
                double angle = dic.First(d =>
                {
                    if (fi!=null)
                    {
                        if (fi.Location is LocationPoint lp)
                            return (UnitConvert.Fix(d.Key.X, 3) == UnitConvert.Fix(lp.Point.X, 3) && UnitConvert.Fix(d.Key.Y, 3) == UnitConvert.Fix(lp.Point.Y, 3));
                    }
                    return false;
                }).Value;
                r.RotateElem(Doc, fi, angle);
                SetParaForInstance.SetOffsetForInstance(item as Element, offset, Doc);
            }
            Doc.Regenerate();
            t.Commit();
        }

        /// <summary>
        /// Angle of the segment start→end, counterclockwise from the X axis about Z. AngleOnPlaneTo
        /// projects onto the XY plane and gives radians in [0, 2π), which AssistFunc.RadianToAngle
        /// converts. Example: start (0,0,0), end (−1,0,0) gives π before conversion.
        /// </summary>
        public double GetLineAngle(XYZ startPoint, XYZ endPoint)
        {
            double angle = XYZ.BasisX.AngleOnPlaneTo(endPoint - startPoint, XYZ.BasisZ);
            return AssistFunc.RadianToAngle(angle);
        }
    }

    /// <summary>
    /// Line mode by spacing: each round LayoutPointsLine turns two picked points plus the form's
    /// spacing, distance to start and alignment into insertion points, and all instances share one
    /// angle.
    /// </summary>
    public class LayoutWayLine : LayoutWay
    {
        public LayoutWayLine(Selection sel, Document doc,FamilySymbol fs) : base(sel, doc,fs)
        {
        }

        public override bool CreateInstances()
        {
            // The form stays open between rounds, so the user can change its values and each round
            // reads them afresh.
            FormDrawLineLayout fdl = new FormDrawLineLayout();
            fdl.Show(WindowHelper.HWndRevit);
            WindowHelper.SendMessageToWndRevit();
            // The loop ends only when the form is found disposed at the top of a round or an
            // exception leaves it.
            while(true)
            {
                if (fdl.IsDisposed)
                    break;
                try
                {
                    var startPoint = Sel.PickPoint("请选取起点");
                    var endPoint = Sel.PickPoint("请选取终点");
                    // Identical points give no direction, so the round restarts without placing
                    // anything.
                    if ((endPoint - startPoint).IsZeroLength())
                    {
                        HYMessageBox.Show("选取的两点为同一点，请选取两个不同点。");
                        continue;
                    }
                    LayoutPointsLine lpl = new LayoutPointsLine();
                    lpl.PointF = startPoint;
                    lpl.PointS = endPoint;
                    lpl.Distance = fdl.Space;
                    lpl.Fdis = fdl.SpaceToStart;
                    lpl.AlignWay = fdl.AlignWay;
                    // A null or empty result skips placement and starts the next round.
                    var points = lpl.GetInsertPoints();
                    if (points != null)
                    {
                        if (points.Count > 0)
                        {
                            // The form's angle is used unless auto angle is on; then instances
                            // follow the picked line's direction via GetLineAngle.
                            double angle = Convert.ToDouble(fdl.Angle);
                            if (fdl.IsAutoAngle)
                                angle = GetLineAngle(startPoint, endPoint);
                            Layout(points, angle, fdl.Offset);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // Esc during PickPoint raises OperationCanceledException. The form is closed
                    // and the mode returns true; instances from earlier rounds stay committed.
                    fdl.Close();
                    return true;
                }
                catch (Exception)
                {
                    // Any other failure, including one from Layout, ends the mode with false and
                    // leaves the form open.
                    return false;
                }
            }
            // Reached when the form was closed between rounds.
            return false;
        }

    }

    /// <summary>
    /// Line mode by count: LayoutPointsLineAverage gets the form's count and margin instead of a
    /// spacing; picking and angle handling match LayoutWayLine.
    /// </summary>
    public class LayoutWayLineAverage : LayoutWay
    {
        public LayoutWayLineAverage(Selection sel, Document doc, FamilySymbol fs) : base(sel, doc, fs)
        {
        }
        public override bool CreateInstances()
        {
            FormLineAverage fla = new FormLineAverage();
            fla.Show(WindowHelper.HWndRevit);
            WindowHelper.SendMessageToWndRevit();
            while (true)
            {
                if (fla.IsDisposed)
                    break;
                try
                {
                    // Cancelling either pick ends the mode through the OperationCanceledException
                    // handler.
                    var startPoint = Sel.PickPoint("请选取起点");
                    var endPoint = Sel.PickPoint("请选取终点");
                    if ((endPoint - startPoint).IsZeroLength())
                    {
                        HYMessageBox.Show("选取的两点为同一点，请选取两个不同点。");
                        continue;
                    }
                    LayoutPointsLineAverage lpl = new LayoutPointsLineAverage();
                    lpl.PointF = startPoint;
                    lpl.PointS = endPoint;
                    lpl.Number = fla.Count;
                    lpl.Scale = fla.Margin;
                    var points = lpl.GetInsertPoints();
                    if (points != null)
                    {
                        if (points.Count > 0)
                        {
                            // Same auto-angle rule as the spacing line mode.
                            double angle = Convert.ToDouble(fla.Angle);
                            if (fla.IsAutoAngle)
                                angle = GetLineAngle(startPoint, endPoint);
                            Layout(points, angle, fla.Offset);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    fla.Close();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

    }



    /// <summary>
    /// Grid mode by spacing: the two picked points go to LayoutPointsRetangle with row and column
    /// spacing, side margins and row angle.
    /// </summary>
    public class LayoutWayRetangle : LayoutWay
    {
        public LayoutWayRetangle(Selection sel, Document doc, FamilySymbol fs) : base(sel, doc, fs)
        {
        }

        public override bool CreateInstances()
        {
            FormRetangleLayout fdr = new FormRetangleLayout();
            fdr.Show(WindowHelper.HWndRevit);
            WindowHelper.SendMessageToWndRevit();
            while (true)
            {
                if (fdr.IsDisposed)
                    break;
                try
                {
                    var startPoint = Sel.PickPoint("请选取起点");
                    var endPoint = Sel.PickPoint("请选取终点");
                    if ((endPoint - startPoint).IsZeroLength())
                    {
                        HYMessageBox.Show("选取的两点为同一点，请选取两个不同点。");
                        continue;
                    }

                    LayoutPointsRetangle lpr = new LayoutPointsRetangle();
                    lpr.PointF = startPoint;
                    lpr.PointS = endPoint;
                    lpr.RowDis = fdr.RowSpace;
                    lpr.ColuDis = fdr.ColSpace;
                    lpr.RowSideDis = fdr.RowMargin;
                    lpr.ColuSideDis = fdr.ColMargin;
                    lpr.RowAngle = fdr.RowAngle;
                    // Form index maps to stagger: 0 none, 1 rows, and every other value, negatives
                    // included, columns.
                    switch (fdr.DislocationWay)
                    {
                        case 0:
                            lpr.Slway = StaggerLocationWays.None;
                            break;
                        case 1:
                            lpr.Slway = StaggerLocationWays.Row;
                            break;
                        default:
                            lpr.Slway = StaggerLocationWays.Column;
                            break;
                    }
                    
                    var points = lpr.GetInsertPoints();
                    if (points != null)
                    {
                        if (points.Count > 0)
                        {
                            // Every instance uses the form's fixed angle; this mode has no
                            // auto-angle option.
                            double angle = Convert.ToDouble(fdr.Angle);
                           
                            Layout(points, angle, fdr.Offset);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    fdr.Close();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Grid mode by count: same flow as LayoutWayRetangle, but rows and columns are given as counts
    /// with a single margin.
    /// </summary>
    public class LayoutWayRetangleAverage : LayoutWay
    {
        public LayoutWayRetangleAverage(Selection sel, Document doc, FamilySymbol fs) : base(sel, doc, fs)
        {
        }

        public override bool CreateInstances()
        {
            FormRetangleAverageLayout fdr = new FormRetangleAverageLayout();
            fdr.Show(WindowHelper.HWndRevit);
            WindowHelper.SendMessageToWndRevit();
            while (true)
            {
                if (fdr.IsDisposed)
                    break;
                try
                {
                    var startPoint = Sel.PickPoint("请选取起点");
                    var endPoint = Sel.PickPoint("请选取终点");
                    if ((endPoint - startPoint).IsZeroLength())
                    {
                        HYMessageBox.Show("选取的两点为同一点，请选取两个不同点。");
                        continue;
                    }

                    LayoutPointsRetangleAverage lpr = new LayoutPointsRetangleAverage();
                    lpr.PointF = startPoint;
                    lpr.PointS = endPoint;
                    lpr.RowCount = fdr.RowCount;
                    lpr.ColCount = fdr.ColCount;
                    lpr.Margin = fdr.Margin;
                    lpr.RowAngle = fdr.RowAngle;
                    switch (fdr.DislocationWay)
                    {
                        case 0:
                            lpr.Slway = StaggerLocationWays.None;
                            break;
                        case 1:
                            lpr.Slway = StaggerLocationWays.Row;
                            break;
                        default:
                            lpr.Slway = StaggerLocationWays.Column;
                            break;
                    }
                     
                    // Null or empty results place nothing and begin another round.
                    var points = lpr.GetInsertPoints();
                    if (points != null)
                    {
                        if (points.Count > 0)
                        {
                            double angle = Convert.ToDouble(fdr.Angle);

                            Layout(points, angle, fdr.Offset);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    fdr.Close();
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Arc mode: the user picks the start, any point on the arc, and the end. LayoutPointsArcs
    /// returns a point→angle map so each instance can get its own rotation.
    /// </summary>
    public class LayoutWayArcLine : LayoutWay
    {
        public LayoutWayArcLine(Selection sel, Document doc, FamilySymbol fs) : base(sel, doc, fs)
        {
        }
        
        public override bool CreateInstances()
        {
            FormArcLineLayout fdr = new FormArcLineLayout();
            fdr.Show(WindowHelper.HWndRevit);
            WindowHelper.SendMessageToWndRevit();
            while (true)
            {
                if (fdr.IsDisposed)
                    break;
                try
                {
                    var startPoint = Sel.PickPoint("请选取圆弧起点");
                    var middlePoint = Sel.PickPoint("请选取圆弧中间任意一点");
                    var endPoint = Sel.PickPoint("请选取圆弧终点");
                    // All three points must differ; any coincident pair restarts the round.
                    if ((middlePoint - startPoint).IsZeroLength()
                        || (endPoint - startPoint).IsZeroLength()
                        || (endPoint - middlePoint).IsZeroLength())
                    {
                        HYMessageBox.Show("三点不能重合，请选取三个不同点。");
                        continue;
                    }
                    // If start→middle and middle→end point the same or opposite ways, no arc
                    // passes through the three points, so the round restarts. Example: (0,0),
                    // (1,0), (2,0) give equal directions and are rejected.
                    XYZ dir1 = (middlePoint - startPoint).Normalize();
                    XYZ dir2 = (endPoint - middlePoint).Normalize();
                    if (dir1.IsAlmostEqualTo(dir2) || dir1.Negate().IsAlmostEqualTo(dir2))
                    {
                        HYMessageBox.Show("三点不能共线。");
                        continue;
                    }
                    LayoutPointsArcs lpa = new LayoutPointsArcs(Doc);
                    lpa.PointF = startPoint;
                    lpa.PointS = middlePoint;
                    lpa.PointT = endPoint;
                    lpa.Number = fdr.Count;
                    lpa.Scale = fdr.Margin;
                    // The fixed angle and auto flag go to the generator, which produces the
                    // per-point angles, instead of being resolved here.
                    lpa.Angle = fdr.Angle;
                    lpa.IsAutoAngle = fdr.IsAutoAngle;
                    var dicPoints = lpa.GetArcInsertPoints();
                    if (dicPoints != null)
                    {
                        if (dicPoints.Count > 0)
                        {
                            // Uses the dictionary overload so each angle is matched back to its
                            // instance.
                            Layout(dicPoints, fdr.Offset);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    fdr.Close();
                    return true;
                }
                catch (Exception ex)
                {
                    // Only this mode shows the exception text before returning false.
                    HYMessageBox.Show(ex.ToString());
                    return false;
                }
            }
            // Closing the form ends this mode with true, where the line and grid modes return
            // false.
            return true;
        }
        
    }

    /// <summary>
    /// Sector mode: four picks define an arc and a concentric arc through another point.
    /// LayoutPointsSector fills rows and columns between them with per-point angles and optional
    /// stagger.
    /// </summary>
    public class LayoutWaySector : LayoutWay
    {
        public LayoutWaySector(Selection sel, Document doc, FamilySymbol fs) : base(sel, doc, fs)
        {
        }

        public override bool CreateInstances()
        {
            FormSectorLayout fdr = new FormSectorLayout();
            fdr.Show(WindowHelper.HWndRevit);
            WindowHelper.SendMessageToWndRevit();
            while (true)
            {
                if (fdr.IsDisposed)
                    break;
                try
                {
                    // Picks come in the order start, end, middle, then a point on the concentric
                    // arc; below, middle is passed as PointS and end as PointT.
                    var startPoint = Sel.PickPoint("请选取圆弧起点");
                    var endPoint = Sel.PickPoint("请选取圆弧终点");
                    var middlePoint = Sel.PickPoint("请选取圆弧中间任意一点");
                    var otherPoint = Sel.PickPoint("请选取同心圆弧上任意一点");
               
                    // Only the three arc points are checked; the concentric-arc point is not
                    // compared with them.
                    if ((middlePoint - startPoint).IsZeroLength()
                       || (endPoint - startPoint).IsZeroLength()
                       || (endPoint - middlePoint).IsZeroLength())
                    {
                        HYMessageBox.Show("三点不能重合，请选取三个不同点。");
                        continue;
                    }
                    XYZ dir1 = (middlePoint - startPoint).Normalize();
                    XYZ dir2 = (endPoint - middlePoint).Normalize();
                    if (dir1.IsAlmostEqualTo(dir2) || dir1.Negate().IsAlmostEqualTo(dir2))
                    {
                        HYMessageBox.Show("三点不能共线。");
                        continue;
                    }
                   
                    LayoutPointsSector lpr = new LayoutPointsSector(Doc);
                    lpr.PointF = startPoint;
                    lpr.PointS = middlePoint;
                    lpr.PointT = endPoint;
                    lpr.Otherpoint = otherPoint;
                    lpr.RowCount = fdr.RCount;
                    lpr.ColCount = fdr.CCount;
                    lpr.Margin = fdr.Margin;
                    lpr.Angle = fdr.Angle;
                    lpr.IsAutoAngle = fdr.IsAutoAngle;
                    switch (fdr.DislocationWay)
                    {
                        case 0:
                            lpr.Slway = StaggerLocationWays.None;
                            break;
                        case 1:
                            lpr.Slway = StaggerLocationWays.Row;
                            break;
                        default:
                            lpr.Slway = StaggerLocationWays.Column;
                            break;
                    }

                    var dicPoints = lpr.GetSectorInsertPoints();
                    if (dicPoints != null)
                    {
                        if (dicPoints.Count > 0)
                        {
                            Layout(dicPoints, fdr.Offset);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    fdr.Close();
                    return true;
                }
                catch (Exception)
                {
                    // Failure returns false without showing a message.
                    return false;
                }
            }
            // Closing the form ends this mode with false.
            return false;
        }
    }
}

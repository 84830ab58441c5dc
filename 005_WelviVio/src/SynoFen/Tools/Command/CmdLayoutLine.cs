/*
 * Lets the user copy a picked point-based family instance onto points generated along picked
 * lines, arcs, rectangles and sectors, and also rename family types in bulk. Each layout command
 * picks the source instance through GetFamilyInstance, opens a modeless settings form, then loops
 * picking points. Each pass sends the picks and the current form values to a point generator, and
 * a Layout method copies, rotates and offsets at the resulting points in one transaction. The loop
 * ends when the user presses Esc during a pick, or when the form is found disposed at the top of a
 * pass.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Exceptions;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using WelviVio.Controls;
using WelviVio.SynoFen.Tools.UI;
using WelviVio.SynoFen.Tools.Bll;
using WelviVio.EZu.Tools;
using WelviVio.EZu.Tools.Bll;
using WelviVio.EZu.Tools.UI;
namespace WelviVio.SynoFen.Tools.Command
{
    /// <summary>
    /// Base for the layout commands. It holds the shared source-instance pick, the point-list
    /// Layout, and a line layout loop that each subclass replaces with its own HYExecute.
    /// </summary>
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdLayoutBase : HYNoTranExternalCommand
    {
        /// <summary>
        /// 得到选择的族实例
        /// </summary>
        /// <returns></returns>
        public FamilyInstance GetFamilyInstance()
        {
            // PickObject throws OperationCanceledException when the user presses Esc. Callers
            // invoke this method outside their try block, so that exception leaves HYExecute
            // instead of reaching their catch.
            Reference refer = Sel.PickObject(ObjectType.Element, "请在当前视图中点选一个族实例");
            Element e = Doc.GetElement(refer);
            FamilyInstance fs = e as FamilyInstance;
            // Null is returned for any element that is not a FamilyInstance, and every caller
            // turns null into Result.Failed.
            if (fs == null)
            {
                HYMessageBox.Show("没有得到族实例，选择的实体无法进行布置");
                return null;
            }
            // Only instances whose GetFamilyHost result is 点式构件 are accepted; face-based or
            // wall-based instances get a message and null.
            if (fs.GetFamilyHost() != FamilyLayoutPlace.点式构件)
            {
                HYMessageBox.Show("选择的实体不能是基于面或者基于墙布置的");
                return null;
            }

            return fs;

        }
        /// <summary>
        /// 旋转复制族到指定点
        /// </summary>
        /// <param name="fs">被布置的族实例</param>
        /// <param name="points">点集</param>
        /// <param name="angle">角度</param>
        /// <param name="offset">偏移量</param>
        public void Layout(FamilyInstance fs, List<XYZ> points, double angle, double offset)
        {
            // The whole batch runs in one transaction, so each Layout call is a single undo step.
            Transaction tran = new Transaction(Doc, "布置族");

            tran.Start();

            List<ElementId> targetFamilys = new List<ElementId>();

            LocationPoint rLp;
            XYZ vector;

            // Each point becomes a copy moved by the vector from the source location to that
            // point. For example, a source at (2,1,0) and a point (5,1,0) give a copy shifted by
            // (3,0,0); the source itself stays put. If the source has no LocationPoint, nothing is
            // copied and an empty transaction is committed.
            foreach (var item in points)
            {
                rLp = fs.Location as LocationPoint;
                if (rLp != null)
                {
                    vector = item - rLp.Point;
                   // CopyElement returns every new element id, and all of them are kept so each
                   // receives the rotation and offset below.
                   targetFamilys.AddRange(ElementTransformUtils.CopyElement(Doc, fs.Id, vector).ToList());
                }

            }

            // The document is regenerated after the copies exist and before they are rotated; the
            // class uses manual regeneration, so this is not done automatically.
            Doc.Regenerate();

            HYRotateFamilyInstance rotate = new HYRotateFamilyInstance();
            FamilyInstance reFam;
            // Every copy gets the same angle and the same offset; the source instance is neither
            // rotated nor offset.
            foreach (var item in targetFamilys)
            {

                reFam = Doc.GetElementById(item) as FamilyInstance;
                rotate.RotateElem(Doc, reFam, angle);

                SetParaForInstance.SetOffsetForInstance(Doc.GetElement(item), offset, Doc);
            }
            Doc.Regenerate();
            tran.Commit();
        }

        /// <summary>
        /// 根据直线的起始和终点坐标得到直线的朝示角
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private double GetLineAngle(XYZ startPoint, XYZ endPoint)
        {
            // AngleOnPlaneTo measures counter-clockwise about Z from the X axis and gives a value
            // in [0, 2π). From (0,0,0) to (0,5,0) gives π/2, and the reverse direction gives 3π/2.
            // A height difference between the picks does not change the result because the vector
            // is projected onto the plane.
            double radian = XYZ.BasisX.AngleOnPlaneTo(endPoint - startPoint, XYZ.BasisZ);

            // The radian value goes through RadianToAngle before it replaces form.Angle, so both
            // reach Layout through the same angle parameter.
            return Assist.AssistFunc.RadianToAngle(radian);
        }

        /// <summary>
        /// Line layout loop. This version has no general exception handler, so any exception other
        /// than a cancelled pick propagates out of HYExecute.
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            FamilyInstance fs = GetFamilyInstance();
            if (fs == null) return Autodesk.Revit.UI.Result.Failed;

            // The form is modeless and shown over the Revit window, so the user can change
            // spacing, alignment, angle and offset between passes; every pass reads the form
            // afresh.
            FormDrawLineLayout form = new FormDrawLineLayout();
            form.Show(WindowHelper.HWndRevit);

            WindowHelper.SendMessageToWndRevit();


            try
            {
                XYZ pos;
                XYZ pose;
                while (true)
                {
                    // Disposal is checked only at the top of a pass. Closing the form during
                    // picking does not stop the picks already under way, and this break path
                    // returns Cancelled.
                    if (form.IsDisposed)
                    {
                        break;
                    }

                    pos = Sel.PickPoint("请选取起点");
                    pose = Sel.PickPoint("请选取终点");
                    // Identical picks would give a zero-length segment with no direction. The pass
                    // is skipped after a message and both points are picked again.
                    if ((pose - pos).IsZeroLength())
                    {
                        HYMessageBox.Show("选取的两点为同一点，请选取两个不同点。");
                        continue;
                    }

                    // PointF and PointS are the segment ends. Distance, Fdis and AlignWay take the
                    // form's spacing, start spacing and alignment; how they place points is up to
                    // LayoutPointsLine.
                    LayoutPointsLine lp = new LayoutPointsLine()
                        {
                            PointF = pos,
                            PointS = pose,
                            Distance = form.Space,
                            Fdis = form.SpaceToStart,
                            AlignWay = form.AlignWay
                        };

                    List<XYZ> pots = lp.GetInsertPoints();

                    // A null or empty point list skips Layout, so nothing is written for that
                    // pass.
                    if (pots != null && pots.Count > 0)
                    {

                        // The form angle is used unless IsAutoAngle is set. In that case the
                        // segment direction from GetLineAngle replaces it.
                        double angle = Convert.ToDouble(form.Angle);
                        if (form.IsAutoAngle)
                        {
                            angle = GetLineAngle(pos, pose);
                        }

                        this.Layout(fs, pots, angle, form.Offset);

                    }

                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Esc during any pick lands here. This is the normal way out: it closes the form
                // and reports Succeeded.
                form.Close();
                return Autodesk.Revit.UI.Result.Succeeded;
            }

          
                // Reached only when the form was found disposed at the top of a pass.
                return Autodesk.Revit.UI.Result.Cancelled;
        }
      
    }

    /// <summary>
    /// Runs the same line layout loop as the base, with its own private GetLineAngle. Unlike the
    /// base, any other exception thrown inside the loop is caught and the command returns
    /// Cancelled.
    /// </summary>
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdLayoutLine : CmdLayoutBase
    {
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            FamilyInstance fs = GetFamilyInstance();
            if (fs == null) return Autodesk.Revit.UI.Result.Failed;

            FormDrawLineLayout form = new FormDrawLineLayout();
            form.Show(WindowHelper.HWndRevit);

            WindowHelper.SendMessageToWndRevit();


            try
            {
                XYZ pos;
                XYZ pose;
                while (true)
                {
                    if (form.IsDisposed)
                    {
                        break;
                    }

                    pos = Sel.PickPoint("请选取起点");
                    pose = Sel.PickPoint("请选取终点");
                    if ((pose - pos).IsZeroLength())
                    {
                        HYMessageBox.Show("选取的两点为同一点，请选取两个不同点。");
                        continue;
                    }

                    LayoutPointsLine lp = new LayoutPointsLine()
                    {
                        PointF = pos,
                        PointS = pose,
                        Distance = form.Space,
                        Fdis = form.SpaceToStart,
                        AlignWay = form.AlignWay
                    };

                    List<XYZ> pots = lp.GetInsertPoints();

                    if (pots != null && pots.Count > 0)
                    {

                        double angle = Convert.ToDouble(form.Angle);
                        if (form.IsAutoAngle)
                        {
                            angle = GetLineAngle(pos, pose);
                        }
                        Layout(fs, pots, angle, form.Offset);

                    }

                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                form.Close();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (System.Exception)
            {
            }

                // Reached when the form was found disposed, or when an exception other than a
                // cancelled pick was caught.
                return Autodesk.Revit.UI.Result.Cancelled;
        }
        
        /// <summary>
        /// 根据直线的起始和终点坐标得到直线的朝示角
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <returns></returns>
        private double GetLineAngle(XYZ startPoint, XYZ endPoint)
        {
            // Same computation as the base method: a counter-clockwise angle from the X axis in
            // [0, 2π), converted with RadianToAngle.
            double radian = XYZ.BasisX.AngleOnPlaneTo(endPoint - startPoint, XYZ.BasisZ);

            return Assist.AssistFunc.RadianToAngle(radian);
        }
    }

    /// <summary>
    /// 在线上平均布置
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdLayoutLineAverage : CmdLayoutBase
    {
        /// <summary>
        /// Even layout along a picked segment. The generator receives a count and a margin instead
        /// of a spacing; the rest of the pass matches the line command.
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            FamilyInstance fs = GetFamilyInstance();
            if (fs == null) return Autodesk.Revit.UI.Result.Failed;

            FormLineAverage form = new FormLineAverage();
            form.Show(WindowHelper.HWndRevit);

            WindowHelper.SendMessageToWndRevit();


            try
            {
                XYZ pos;
                XYZ pose;
                while (true)
                {
                    if (form.IsDisposed)
                    {
                        break;
                    }

                    pos = Sel.PickPoint("请选取起点");
                    pose = Sel.PickPoint("请选取终点");

                    if ((pose - pos).IsZeroLength())
                    {
                        HYMessageBox.Show("选取的两点为同一点，请选取两个不同点。");
                        continue;
                    }

                    // Number is form.Count and Scale is form.Margin; how these place the points is
                    // up to LayoutPointsLineAverage.
                    LayoutPointsLineAverage lp = new LayoutPointsLineAverage()
                    {
                        PointF = pos,
                        PointS = pose,
                        Number = form.Count,
                        Scale = form.Margin,
                    };

                    List<XYZ> pots = lp.GetInsertPoints();

                    if (pots != null && pots.Count > 0)
                    {

                        double angle = Convert.ToDouble(form.Angle);
                        if (form.IsAutoAngle)
                        {
                            angle = GetLineAngle(pos, pose);
                        }

                        Layout(fs, pots, angle, form.Offset);

                    }

                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                form.Close();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (System.Exception)
            {
            }
 


            // Reached after the form was found disposed, or after any caught exception other than
            // cancellation.
            return Autodesk.Revit.UI.Result.Cancelled;
            
        }

        private double GetLineAngle(XYZ startPoint, XYZ endPoint)
        {
            double radian = XYZ.BasisX.AngleOnPlaneTo(endPoint - startPoint, XYZ.BasisZ);

            return Assist.AssistFunc.RadianToAngle(radian);
        }
    }

    /// <summary>
    /// 批量修改族类型名称
    /// </summary>
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdBatchRenameSymbols : HYNoTranExternalCommand
    {
        /// <summary>
        /// Shows the rename dialog modally. Renaming runs only when the dialog returns OK, and the
        /// command reports Succeeded either way.
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            FormBatchRenameSymbols form = new FormBatchRenameSymbols(Doc);
            DialogResult rt = form.ShowDialog();
            if (rt == DialogResult.OK)
            {
                BatchRenameLogic bl = new BatchRenameLogic(Doc);
               
                    bl.RenameFamilySymbols(form.GetRenameSymbols());
        

            }

            return Autodesk.Revit.UI.Result.Succeeded;


        }
    }

      /// <summary>
    /// 矩形布置
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdLayoutRetangle : CmdLayoutBase
    {
        /// <summary>
        /// Rectangular grid layout. The two picks, the row and column spacings, the margins and the
        /// row angle from the form go to LayoutPointsRetangle, and the stagger mode is set before
        /// points are generated.
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            FamilyInstance fs = GetFamilyInstance();
            if (fs == null) return Autodesk.Revit.UI.Result.Failed;

            FormRetangleLayout form = new FormRetangleLayout();
            form.Show(WindowHelper.HWndRevit);

            WindowHelper.SendMessageToWndRevit();


            try
            {
                XYZ pos;
                XYZ pose;
                while (true)
                {
                    if (form.IsDisposed)
                    {
                        break;
                    }
                    pos = Sel.PickPoint("请选取起点");
                    pose = Sel.PickPoint("请选取终点");
                    if ((pose - pos).IsZeroLength())
                    {
                        HYMessageBox.Show("选取的两点为同一点，请选取两个不同点。");
                        continue;
                    }


                    LayoutPointsRetangle lpc = new LayoutPointsRetangle()
                    {
                        PointF = pos,
                        PointS = pose,
                        RowDis = form.RowSpace,
                        ColuDis = form.ColSpace,
                        RowSideDis = form.RowMargin,
                        ColuSideDis = form.ColMargin,
                        RowAngle = form.RowAngle,
                    };

                    // Maps the form's DislocationWay index: 0 gives no stagger, 1 staggers rows,
                    // and any other value, including negatives, staggers columns.
                    switch (form.DislocationWay)
                    {
                        case 0:
                            lpc.Slway = StaggerLocationWays.None;
                            break;
                        case 1:
                            lpc.Slway = StaggerLocationWays.Row;
                            break;
                        default:
                            lpc.Slway = StaggerLocationWays.Column;
                            break;
                    }


                    List<XYZ> pols = lpc.GetInsertPoints();

                    if (pols != null && pols.Count > 0)
                    {

                        // There is no automatic angle here, so form.Angle is always used; RowAngle
                        // is handled separately by the generator.
                        double angle = Convert.ToDouble(form.Angle);

                        Layout(fs, pols, angle, form.Offset);

                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                form.Close();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (System.Exception)
            {
            }


            return Autodesk.Revit.UI.Result.Cancelled;

        }
    }

    /// <summary>
    /// 矩形平均布置
    /// </summary>
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdLayoutRetangleAverage : CmdLayoutBase
    {
        /// <summary>
        /// Same flow as the rectangle command, but the grid is defined by row and column counts and
        /// a single margin instead of spacings.
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            FamilyInstance fs = GetFamilyInstance();
            if (fs == null) return Autodesk.Revit.UI.Result.Failed;

            FormRetangleAverageLayout form = new FormRetangleAverageLayout();
            form.Show(WindowHelper.HWndRevit);

            WindowHelper.SendMessageToWndRevit();


            try
            {
                XYZ pos;
                XYZ pose;
                while (true)
                {
                    if (form.IsDisposed)
                    {
                        break;
                    }

                    pos = Sel.PickPoint("请选取起点");
                    pose = Sel.PickPoint("请选取终点");
                    if ((pose - pos).IsZeroLength())
                    {
                        HYMessageBox.Show("选取的两点为同一点，请选取两个不同点。");
                        continue;
                    }


                    LayoutPointsRetangleAverage lpc = new LayoutPointsRetangleAverage()
                    {
                        PointF = pos,
                        PointS = pose,
                        RowCount = form.RowCount,
                        ColCount = form.ColCount,
                        Margin = form.Margin,
                        RowAngle = form.RowAngle,
                    };

                    // Same index mapping as the rectangle command: 0 means none, 1 means rows,
                    // anything else means columns.
                    switch (form.DislocationWay)
                    {
                        case 0:
                            lpc.Slway = StaggerLocationWays.None;
                            break;
                        case 1:
                            lpc.Slway = StaggerLocationWays.Row;
                            break;
                        default:
                            lpc.Slway = StaggerLocationWays.Column;
                            break;
                    }


                    List<XYZ> pols = lpc.GetInsertPoints();

                    if (pols != null && pols.Count > 0)
                    {

                        double angle = Convert.ToDouble(form.Angle);

                        Layout(fs, pols, angle, form.Offset);

                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                form.Close();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (System.Exception)
            {
            }

            return Autodesk.Revit.UI.Result.Cancelled;

        }
    }

    /// <summary>
    /// 圆弧布置
    /// </summary>
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdLayoutArcLine : CmdLayoutBase
    {
        /// <summary>
        /// Arc layout through three picks: start, any middle point, and end. The generator returns
        /// each insertion point paired with its own rotation, which the dictionary Layout overload
        /// below applies.
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            FamilyInstance fs = GetFamilyInstance();
            if (fs == null) return Autodesk.Revit.UI.Result.Failed;

            FormArcLineLayout form = new FormArcLineLayout();
            form.Show(WindowHelper.HWndRevit);

            WindowHelper.SendMessageToWndRevit();


            try
            {
                XYZ pos;
                XYZ posmid;
                XYZ pose;
                while (true)
                {
                    if (form.IsDisposed)
                    {
                        break;
                    }

                    pos = Sel.PickPoint("请选取圆弧起点");

                    posmid = Sel.PickPoint("请选取圆弧中间任意一点");

                    pose = Sel.PickPoint("请选取圆弧终点");
                    // All three pairs are compared, so any two coincident picks reject the pass.
                    if ((posmid - pos).IsZeroLength() || (pose - pos).IsZeroLength() || (pose - posmid).IsZeroLength())
                    {
                        HYMessageBox.Show("三点不能重合，请选取三个不同点。");
                        continue;
                    }

                    // Compares the unit directions start→middle and middle→end. Equal or opposite
                    // directions mean the three points lie on one line and define no arc; for
                    // example, (0,0,0), (1,0,0) and (3,0,0) both give (1,0,0).
                    XYZ vera = (posmid - pos).Normalize();
                    XYZ verb = (pose - posmid).Normalize();

                    if (vera.IsAlmostEqualTo(verb) || vera.Negate().IsAlmostEqualTo(verb))
                    {
                        HYMessageBox.Show("三点不能共线。");
                        continue;
                    }


                    // Angle and IsAutoAngle go to the generator, which decides each point's
                    // rotation; GetLineAngle is not used for arcs.
                    LayoutPointsArcs lpa =
                        new LayoutPointsArcs(Doc)
                        {
                            PointF = pos,
                            PointS = posmid,
                            PointT = pose,
                            Number = form.Count,
                            Scale = form.Margin,
                            Angle = form.Angle,
                            IsAutoAngle = form.IsAutoAngle
                        };


                    Dictionary<XYZ, double> dic = lpa.GetArcInsertPoints();


                    if (dic != null && dic.Count > 0)
                    {

                        Layout(fs, dic, form.Offset);

                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                form.Close();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (System.Exception)
            {
            }
 

            return Autodesk.Revit.UI.Result.Cancelled;

        }

        /// <summary>
        /// Dictionary overload. Each key is an insertion point and each value is the rotation for
        /// the copy placed there, so copies can face different directions along the arc.
        /// </summary>
        public void Layout(FamilyInstance fs, Dictionary<XYZ, double> dic, double offset)
        {
            Transaction tran = new Transaction(Doc, "布置族");

            tran.Start();

            Dictionary<ElementId, double> temp = new Dictionary<ElementId, double>();
            HYRotateFamilyInstance rotate = new HYRotateFamilyInstance();

            LocationPoint rLp;
            XYZ vector;
            foreach (var item in dic)
            {
                rLp = fs.Location as LocationPoint;
                if (rLp != null)
                {
                    vector = item.Key - rLp.Point;
                    // Only the first id returned by CopyElement is paired with the rotation; any
                    // further ids from that copy get neither rotation nor offset.
                    temp.Add(ElementTransformUtils.CopyElement(Doc, fs.Id, vector).ToList().First(), item.Value);
                }

            }
            Doc.Regenerate();

            FamilyInstance reFam;
            foreach (var item in temp)
            {

                reFam = Doc.GetElementById(item.Key) as FamilyInstance;
                // Each copy is rotated by its own value and then given the same offset as every
                // other copy.
                rotate.RotateElem(Doc, reFam, item.Value);

                SetParaForInstance.SetOffsetForInstance(Doc.GetElement(item.Key), offset, Doc);
            }
            Doc.Regenerate();
            tran.Commit();
        }
    }

    /// <summary>
    /// 圆弧形阵列
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdLayoutSector : CmdLayoutArcLine
    {


        /// <summary>
        /// Concentric-arc array built on the arc command and reusing its dictionary Layout. Points
        /// are picked in the order start, end, middle, then a point on a concentric arc; PointS
        /// still receives the middle pick and PointT the end pick.
        /// </summary>
        public override Autodesk.Revit.UI.Result HYExecute()
        {
            FamilyInstance fs = GetFamilyInstance();
            if (fs == null) return Autodesk.Revit.UI.Result.Failed;

            FormSectorLayout form = new FormSectorLayout();
            form.Show(WindowHelper.HWndRevit);

            WindowHelper.SendMessageToWndRevit();


            try
            {
                XYZ pos;
                XYZ posmid;
                XYZ pose;
                XYZ oriPoint;
                while (true)
                {
                    if (form.IsDisposed)
                    {
                        break;
                    }


                    pos = Sel.PickPoint("请选取圆弧起点");
                    pose = Sel.PickPoint("请选取圆弧终点");
                    posmid = Sel.PickPoint("请选取圆弧中间任意一点");
                    oriPoint = Sel.PickPoint("请选取同心圆弧上任意一点");

                    // The check covers only the three arc picks; the concentric point is passed on
                    // without any check.
                    if ((posmid - pos).IsZeroLength() || (pose - pos).IsZeroLength() || (pose - posmid).IsZeroLength())
                    {
                        HYMessageBox.Show("三点不能重合，请选取三个不同点。");
                        continue;
                    }

                    XYZ vera = (posmid - pos).Normalize();
                    XYZ verb = (pose - posmid).Normalize();

                    if (vera.IsAlmostEqualTo(verb) || vera.Negate().IsAlmostEqualTo(verb))
                    {
                        HYMessageBox.Show("三点不能共线。");
                        continue;
                    }

                    LayoutPointsSector lps = new LayoutPointsSector(this.Doc)
                    {
                        PointF = pos,
                        PointS = posmid,
                        PointT = pose,
                        Otherpoint = oriPoint,
                        RowCount = form.RCount,
                        ColCount = form.CCount,
                        Margin = form.Margin,
                        Angle = form.Angle,
                        IsAutoAngle = form.IsAutoAngle,

                    };

                    // Same stagger mapping as the grid commands: 0 means none, 1 means rows,
                    // anything else means columns.
                    switch (form.DislocationWay)
                    {
                        case 0:
                            lps.Slway = StaggerLocationWays.None;
                            break;
                        case 1:
                            lps.Slway = StaggerLocationWays.Row;
                            break;
                        default:
                            lps.Slway = StaggerLocationWays.Column;
                            break;
                    }



                    // Points and their per-point rotations come from GetSectorInsertPoints, using
                    // the row and column counts, the margin and the stagger mode.
                    Dictionary<XYZ, double> dic = lps.GetSectorInsertPoints();
                    if (dic != null && dic.Count > 0)
                    {

                        this.Layout(fs, dic, form.Offset);

                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                form.Close();
                return Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (System.Exception)
            {
            }

            return Autodesk.Revit.UI.Result.Cancelled;

        }

    }


}

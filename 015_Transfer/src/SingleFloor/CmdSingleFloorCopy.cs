/*
 * Copies the picked elements to a new place on the same level. It runs the same save check and
 * pick-or-confirm loop as the level copy. The user then defines one rigid transform, either from a
 * source wall and a target wall or from two points. GeneralElementsTransfer applies that transform
 * to the chosen elements. Flags tell the transfer to leave out windows, doors and wall openings
 * whose categories are selected but not ticked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Transfer.CommonUnit;
using Transfer.Utils;
using WelviVio.Revit;

namespace Transfer.SingleFloor
{
    /// <summary>
    /// 批量复制：当前平面选择集中勾选类型的构件，按一对墙（源墙到目标墙）或一对点复制到同层的新位置
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdSingleFloorCopy : HYExternalCommand
    {
        public override Result HYExecute(ref string TranName)
        {
            TranName = "批量复制";
            SelectionSetManager manager = new SelectionSetManager(Doc.PathName, Doc.ActiveView.Id);
            if (manager.FileIsNotSaved())
            {
                MessageBox.Show("请先保存项目文件", "鸿业提示");
                return Result.Cancelled;
            }
            manager.ReadInfoFromFile(Doc);
            TransformTypeForm form;
            while (true)
            {
                form = new TransformTypeForm(commandData, manager);
                if (form.ShowDialog() != DialogResult.OK)
                    return Result.Cancelled;
                if (!form.DialogResultIsSelecteElement)
                    break;
                SelectionSetPicker.AddPicked(UiDoc, manager);
            }
            manager.WriteInfoToFile();

            List<Element> elements = form.SelectElements();
            List<ComponentType> types = form.SelectedTypeList();
            Transform transform = form.IsByWall() ? GetTransformByWalls(form.Tolerance()) : GetTransformByPoints();
            // Null means the wall pair was rejected, and the command ends as cancelled.
            if (transform == null)
                return Result.Cancelled;
            GeneralElementsTransfer transfer = new GeneralElementsTransfer(commandData, transform);
            transfer.CoypWindows = !IsDropped(elements, types, BuiltInCategory.OST_Windows);
            transfer.CopyDoors = !IsDropped(elements, types, BuiltInCategory.OST_Doors);
            // Openings are dropped if either the straight or the arc wall-opening category is
            // selected but not ticked.
            transfer.CopyOpenings = !IsDropped(elements, types, BuiltInCategory.OST_SWallRectOpening) && !IsDropped(elements, types, BuiltInCategory.OST_ArcWallRectOpening);
            List<ElementId> ids = SelectionSetPicker.Chosen(elements, types).ConvertAll(element => element.Id);
            return transfer.TrasformGeneralElements(ids) ? Result.Succeeded : Result.Failed;
        }

        /// <summary>
        /// 源墙到目标墙：转过两墙方向的夹角，源墙中点到目标墙中点；两墙须为长度相差不超过容差的直墙
        /// </summary>
        private Transform GetTransformByWalls(double tolerance)
        {
            Wall fromWall = Doc.GetElement(Sel.PickObject(ObjectType.Element, new WallFilter(), "请选择源位置的墙")) as Wall;
            Wall toWall = Doc.GetElement(Sel.PickObject(ObjectType.Element, new WallFilter(), "请选择目标位置对应的墙")) as Wall;
            Line from = (fromWall.Location as LocationCurve).Curve as Line;
            Line to = (toWall.Location as LocationCurve).Curve as Line;
            // Both walls need straight location lines whose lengths differ by at most the
            // tolerance; e.g. 5.00 and 5.02 pass with a tolerance of 0.05.
            if (from == null || to == null || !Geometry.Lessthan_Or_Equal(Math.Abs(from.Length - to.Length), tolerance))
            {
                MessageBox.Show("两墙应为长度相同的直墙", "鸿业提示");
                return null;
            }
            // The turn is the difference between the two directions' angles from the geometry
            // helper, target minus source.
            double angle = Geometry.getAngle(XYZ.Zero, to.Direction) - Geometry.getAngle(XYZ.Zero, from.Direction);
            Transform rotation = Transform.CreateRotation(XYZ.BasisZ, angle);
            // Rotate first, then translate so the rotated source midpoint lands on the target
            // midpoint; e.g. with no turn, midpoints (2,0,0) and (2,10,0) give a move of (0,10,0).
            return Transform.CreateTranslation(to.Evaluate(0.5, true) - rotation.OfPoint(from.Evaluate(0.5, true))) * rotation;
        }

        private Transform GetTransformByPoints()
        {
            XYZ from = Sel.PickPoint("请指定基点");
            XYZ to = Sel.PickPoint("请指定目标点");
            // Pure translation, so orientation is kept; e.g. base (1,1,0) and target (4,5,0) move
            // everything by (3,4,0).
            return Transform.CreateTranslation(to - from);
        }

        /// <summary>
        /// 选择集中有该类别的构件，而类型过滤中没有勾选它：随墙复制的该类构件要去掉
        /// </summary>
        private bool IsDropped(List<Element> elements, List<ComponentType> types, BuiltInCategory category)
        {
            // Compares by category name, because ComponentType stores names rather than ids.
            string name = Category.GetCategory(Doc, category).Name;
            // E.g. a selection holding a door with only walls ticked returns true, so doors are
            // not copied.
            return elements.Exists(element => element.Category.Name == name) && !types.Exists(type => type.m_Category == name);
        }
    }
}

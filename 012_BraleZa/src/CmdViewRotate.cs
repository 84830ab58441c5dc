/*
 * Rotates the scope box assigned to the active plan view by an angle taken from a picked straight
 * wall, grid, model line or detail line, and stores that angle on the scope box. If the view has
 * no scope box yet, the model must contain at least one, and the user assigns it through
 * DlgSetCorp. The rotation turns about a vertical axis through the box's centre. Any angle stored
 * by an earlier run is rotated back first, and then rotate applies the new angle and writes it
 * with ExtensibleStorageManager. LineObj both limits the pick to elements with a straight line and
 * extracts that line.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;
using Assist;

namespace BraleZa
{
    [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class CmdViewRotate : Assist.HYCommandManual
    {
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            CmdViewType usableTypes = CmdViewType.ViewPlan;
            // Returns Failed, not Cancelled, when the active view cannot be used as a plan view.
            if (SwitchView.SetUsableView(usableTypes, cmdData) != Result.Succeeded)
            {
                return Result.Failed;
            }

            Document doc = cmdData.Application.ActiveUIDocument.Document;
            View curView = cmdData.Application.ActiveUIDocument.ActiveView;
            Parameter bim360Folder = curView.get_Parameter(BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP);

			// A value of -1 is the invalid id, meaning the view has no scope box assigned; the id
			// is compared through its string form.
			if (bim360Folder.AsElementId().ToString() == "-1")
			{
				FilteredElementCollector fec = new FilteredElementCollector(doc);
				fec.WhereElementIsNotElementType();
				if (null != fec)
				{
					// Collects only element instances in the scope box category, leaving out
					// element types.
					fec.OfCategory(BuiltInCategory.OST_VolumeOfInterest);
				}

				IList<Element> scopeBoxes = fec.ToElements();

				if (scopeBoxes.Count <= 0)
				{
					MessageBox.Show("当前模型没有范围框，请先创建范围框。", "鸿业提示");
					// This early exit still goes through the base HYExcute, as every exit after
					// the view check does.
					return base.HYExcute(cmdData, ref message, elements);
				}

				DlgSetCorp dlg = new DlgSetCorp(doc, curView, scopeBoxes);
				if (dlg.ShowDialog() != DialogResult.OK)
				{
					return base.HYExcute(cmdData, ref message, elements);
				}
			}

            // Read again after the dialog, so a scope box assigned there is the one that gets
            // rotated.
            Parameter scopeBoxId = curView.get_Parameter(BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP);
            try
            {
                // Only elements that LineObj.AllowElement accepts can be picked. Cancelling the
                // pick throws into the outer empty catch, which ends the command quietly.
                Reference refObj = m_uiDoc.Selection.PickObject(ObjectType.Element, new LineObj(), "请选择线性参照物对象");
                Element elementObj = doc.GetElement(refObj);
                Line pickLine = LineObj.GetLine(elementObj);

                Transaction tr = new Transaction(doc, "Rotate");
                try
                {
                    tr.Start();
                    // The crop box is hidden inside the same transaction, so it is rolled back
                    // together with the rotation.
                    curView.CropBoxVisible = false;
                    Element curScopeBox = doc.GetElement(scopeBoxId.AsElementId());
                    // The box's bounds in this view give its centre as the midpoint of Min and
                    // Max, and the vertical axis below passes through that point.
                    BoundingBoxXYZ bbxyz = curScopeBox.get_BoundingBox(curView);
                    //中心点坐标
                    XYZ centerPoint = bbxyz.Min.Add(bbxyz.Max).Divide(2.0);
                    //构造线
                    Line axis = Line.CreateBound(centerPoint, new XYZ(centerPoint.X, centerPoint.Y, -1));
                    //设置旋转角度

                    double angle = 0.0;
                    // Leaves angle at 0 when no value is stored or the read fails, which sends
                    // control down the plain rotation branch.
                    ExtensibleStorageManager.ReadRampExtensibleStorage(curScopeBox, ref angle);
                    if (angle != 0.0)
                    {
                        //先还原之前的角度
                        ElementTransformUtils.RotateElement(doc, scopeBoxId.AsElementId(), axis, angle);
                        //再进行旋转
                        angle = rotate(doc, scopeBoxId, axis, pickLine, curScopeBox, angle);
                    }
                    else
                    {
                        angle = rotate(doc, scopeBoxId, axis, pickLine, curScopeBox, angle);
                    }

                    tr.Commit();
                }
                catch
                {
                    // Any failure inside the transaction undoes all of it, including the rollback
                    // of the earlier angle and the hidden crop box.
                    tr.RollBack();
                }
            }
            catch
            {
            }

            return base.HYExcute(cmdData, ref message, elements);
        }

        private static double rotate(Document doc, Parameter param, Line axis, Line line, Element elem, double angle)
        {
            // AngleTo returns a value from 0 to π. Example: a direction at 120° from X gives 2π/3,
            // so angle is π/3. A direction at 30° gives 5π/6, which exceeds π/2 and becomes 7π/6.
            angle = Math.PI - Autodesk.Revit.DB.XYZ.BasisX.AngleTo(line.Direction);
            if (angle > Math.PI / 2)
            {
                angle = Math.PI * 2 - angle;
            }
            ElementTransformUtils.RotateElement(doc, param.AsElementId(), axis, -angle);
            // The stored value is +angle while the box was turned by -angle, which is why the
            // caller undoes a stored value by rotating with +angle.
            ExtensibleStorageManager.WriteRampExtensibleStorage(elem, angle);
            return angle;
        }

        public class LineObj : ISelectionFilter
        {
            /// <summary>
            /// Returns null for any other kind of element, or when the curve is not a Line.
            /// AllowElement accepts only the four kinds handled here, and only when their curve is
            /// a Line.
            /// </summary>
            public static Line GetLine(Element lineObj)
            {
                Line result = null;
                if (lineObj is Wall)
                {
                    Wall wall = (Wall)lineObj;
                    LocationCurve curve = (LocationCurve)wall.Location;
                    result = curve.Curve as Line;
                }
                else if (lineObj is Autodesk.Revit.DB.Grid)
                {
                    Autodesk.Revit.DB.Grid grid = (Autodesk.Revit.DB.Grid)lineObj;
                    result = grid.Curve as Line;
                }
                else if (lineObj is ModelLine)
                {
                    ModelLine model = (ModelLine)lineObj;
                    result = model.GeometryCurve as Line;
                }
                else if (lineObj is DetailLine)
                {
                    DetailLine detailLine = (DetailLine)lineObj;
                    result = ((LocationCurve)detailLine.Location).Curve as Line;
                }
                return result;
            }

            /// <summary>
            /// The cases match GetLine exactly, so any element that passes this filter yields a
            /// non-null line there.
            /// </summary>
            public bool AllowElement(Element elem)
            {
                if (elem is Wall)
                {
                    Wall wall = (Wall)elem;
                    LocationCurve curve = (LocationCurve)wall.Location;
                    if (curve.Curve is Autodesk.Revit.DB.Line)
                    {
                        return true;
                    }
                    return false;

                }
                else if (elem is Autodesk.Revit.DB.Grid)
                {
                    Autodesk.Revit.DB.Grid grid = (Autodesk.Revit.DB.Grid)elem;
                    if (grid.Curve is Autodesk.Revit.DB.Line)
                        return true;
                    return false;
                }
                else if (elem is ModelLine)
                {
                    ModelLine model = (ModelLine)elem;
                    if (model.GeometryCurve is Autodesk.Revit.DB.Line)
                        return true;
                    return false;
                }
                else if (elem is DetailLine)
                {
                    DetailLine detailLine = (DetailLine)elem;
                    if (((LocationCurve)detailLine.Location).Curve is Autodesk.Revit.DB.Line)
                        return true;
                    return false;
                }
                return false;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                // Rejects every reference.
                return false;
            }
        }
    }
}

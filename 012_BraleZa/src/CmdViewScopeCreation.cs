/*
 * Sets the active view's crop box to a rectangle the user drags, then turns on both the crop
 * region and its visibility. The picked corners are mapped into the crop box's own frame with the
 * inverse of its transform. Their X and Y values are sorted into a proper minimum and maximum, and
 * the Z range of the existing crop box is kept. The view is refused when its crop visibility
 * parameter is missing or read-only.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace BraleZa
{
    [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    public class CmdViewScopeCreation : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string messages, ElementSet elements)
        {
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            Selection selection = cmdData.Application.ActiveUIDocument.Selection;
            // The ?. turns a missing parameter into null, and null != false is true, so a view
            // without the parameter is refused just like a read-only one.
            if ((cmdData.Application.ActiveUIDocument.ActiveView.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE) as Parameter)?.IsReadOnly != false)
            {
                System.Windows.Forms.MessageBox.Show("当前视图不可以设置视图范围。", "鸿业提示");
                return Result.Cancelled;
            }
            PickedBox pickBox = null;
            try
            {
                // Cancelling the box pick, or any other pick error, ends the command as Failed.
                pickBox = selection.PickBox(PickBoxStyle.Directional, "请框选视图范围");
            }
            catch
            {
                return Result.Failed;
            }
            Transform tf = cmdData.Application.ActiveUIDocument.ActiveView.CropBox.Transform;
            XYZ curMin = cmdData.Application.ActiveUIDocument.ActiveView.CropBox.Min;
            XYZ curMax = cmdData.Application.ActiveUIDocument.ActiveView.CropBox.Max;

            // PickBox returns model coordinates, while the crop box's Min and Max are in its local
            // frame given by Transform, so the inverse transform maps the corners into that frame.
            XYZ min = tf.Inverse.OfPoint(pickBox.Min);
            XYZ max = tf.Inverse.OfPoint(pickBox.Max);

            XYZ pointMin = new XYZ(min.X, min.Y, curMin.Z);
            XYZ pointMax = new XYZ(max.X, max.Y, curMax.Z);

            double minX = 0;
            double minY = 0;
            double maxX = 0;
            double maxY = 0;

            // A directional box can be dragged either way, so its corners may arrive swapped.
            // Example: corner X values of 5 and 2 give minX 2 and maxX 5.
            minX = pointMin.X < pointMax.X ? pointMin.X : pointMax.X;
            maxX = pointMin.X < pointMax.X ? pointMax.X : pointMin.X;

            minY = pointMin.Y < pointMax.Y ? pointMin.Y : pointMax.Y;
            maxY = pointMin.Y < pointMax.Y ? pointMax.Y : pointMin.Y;

            pointMin = new XYZ(minX, minY, pointMin.Z);
            pointMax = new XYZ(maxX, maxY, pointMax.Z);

            // The view's crop box is edited with the new bounds and then assigned back, keeping
            // its transform.
            BoundingBoxXYZ bb = cmdData.Application.ActiveUIDocument.ActiveView.CropBox;
            bb.Min = pointMin;
            bb.Max = pointMax;
            Transaction tr = new Transaction(doc, "ViewScopeCreation");
            tr.Start();
            // Setting both parameters to 1 turns on cropping and makes the crop region visible.
            cmdData.Application.ActiveUIDocument.ActiveView.CropBox = bb;
            (cmdData.Application.ActiveUIDocument.ActiveView.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION_VISIBLE) as Parameter).Set(1);
            (cmdData.Application.ActiveUIDocument.ActiveView.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION) as Parameter).Set(1);
            tr.Commit();

            return Result.Succeeded;
        }

    }
}

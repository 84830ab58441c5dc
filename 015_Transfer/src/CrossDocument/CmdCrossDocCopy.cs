/*
 * Inserts a standard arrangement from another file. A dialog picks the source file, the angle and
 * the mirror flag, and the user then picks an insertion point. Copy moves the selected elements
 * across with one transform: groups are copied inside one transaction, then a separate manager
 * places hosted instances and wires with the same transform. The source document is closed without
 * saving even when the copy throws.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;

namespace Transfer.CrossDocument
{
    /// <summary>
    /// 做法插入：源文档（标准房间或其他文件）中勾选类别的构件，以房间原点对准插入点，按角度、镜像复制到当前文档
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdCrossDocCopy : HYNoTranExternalCommand
    {
        public override Result HYExecute()
        {
            ElementSelector selector = new ElementSelector(commandData);
            CrossDocCopyForm form = new CrossDocCopyForm(UiApp, selector);
            string sourceFile = null;
            // 源文件在对话框关闭时取：Mono 的树在对话框关闭后不再报告选中的节点
            form.FormClosing += (sender, e) =>
            {
                if (!e.Cancel && form.DialogResult == DialogResult.OK)
                    sourceFile = form.GetSourceFileName();
            };
            // sourceFile was set by the FormClosing handler, which runs only on OK, so it is
            // filled here.
            if (form.ShowDialog() != DialogResult.OK)
                return Result.Cancelled;
            Document source = App.OpenDocumentFile(sourceFile);
            try
            {
                XYZ insertPoint = Sel.PickPoint("请指定插入点");
                Copy(commandData, source, selector, insertPoint, form.Angle, form.Mirror);
            }
            finally
            {
                // Closing with saveModified false leaves the source file unchanged on disk.
                source.Close(false);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// 收集源文档中勾选类别的构件，分组复制到当前文档，再放置依附构件与导线
        /// </summary>
        public static void Copy(ExternalCommandData cmdData, Document source, ElementSelector selector, XYZ insertPoint, double angle, bool mirror)
        {
            Document doc = cmdData.Application.ActiveUIDocument.Document;
            selector.GetTransformElementsIdList(source, false);
            List<List<ElementId>> groups = new List<List<ElementId>>();
            selector.GetGeneralElementsIdList(ref groups);

            // Transforms apply right to left: first the room origin is subtracted, then X is
            // mirrored if asked, then the result is rotated about Z and moved to the insert point.
            // E.g. origin (10,0,0), point (12,0,0), 90° and no mirror give (2,0,0), then (0,2,0),
            // then insertPoint + (0,2,0).
            Transform transform = Transform.CreateTranslation(insertPoint) * Transform.CreateRotation(XYZ.BasisZ, angle);
            if (mirror)
                transform = transform * Transform.CreateReflection(new Plane(XYZ.BasisX, XYZ.Zero));
            transform = transform * Transform.CreateTranslation(-GetOrigin(source));

            Transaction trans = new Transaction(doc, "做法插入");
            trans.Start();
            foreach (List<ElementId> group in groups)
            {
                // Each non-empty group is copied in its own call, so connected pieces travel
                // together.
                if (group.Count > 0)
                    RevitVersionFuncs.CopyElements(source, group, doc, transform);
            }
            trans.Commit();

            // Hosted instances and wires are handled after the commit, so the hosts and devices
            // copied above already exist when they are searched for in the current document.
            List<FamilyInstance> onWall = null, onCeiling = null, onSurface = null;
            List<Element> wires = null;
            selector.GetManualCopyEntitiesList(ref onWall, ref onCeiling, ref onSurface, ref wires);
            new ManualCopyEntitiesManager(cmdData, source, transform).Copy(onWall, onCeiling, onSurface, wires);
        }

        /// <summary>
        /// 房间的原点：带原点标记的模型线上记下的点；没有标记时为项目原点
        /// </summary>
        private static XYZ GetOrigin(Document source)
        {
            // Defaults to the project origin; the loop stops at the first model line whose storage
            // yields a point.
            XYZ origin = XYZ.Zero;
            foreach (Element element in new FilteredElementCollector(source).OfClass(typeof(CurveElement)))
            {
                ModelCurve curve = element as ModelCurve;
                if (curve != null && ExtensibleStorageManager.ReadOriginExtensibleStorageFromCurve(curve, ref origin))
                    break;
            }
            return origin;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;

namespace BraleZa
{
    /// <summary>
    /// 按局部三维对话框的楼层和偏移生成带剖面框的三维视图（在调用者的事务中）
    /// </summary>
    public class CreatePartial3dView
    {
        private const string m_viewName = "局部三维";
        private ExternalCommandData m_cmdData;

        public CreatePartial3dView(ExternalCommandData cmdData)
        {
            m_cmdData = cmdData;
        }

        /// <summary>
        /// 对话框取消时 view3d 保持 null
        /// </summary>
        public void Create(ref View3D view3d)
        {
            Document doc = m_cmdData.Application.ActiveUIDocument.Document;
            Partial3DViewForm form = new Partial3DViewForm(m_cmdData);
            if (form.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // 平面范围取模型构件的范围，高度取所选楼层加偏移
            BoundingBoxXYZ box = GetModelBox(doc);
            // The plan extent comes from the model, and the heights come from the dialog. The Z of
            // 0 from GetModelBox is therefore always replaced.
            box.Min = new XYZ(box.Min.X, box.Min.Y, form.BottomElevation());
            box.Max = new XYZ(box.Max.X, box.Max.Y, form.TopElevation());

            // The view is centred on the box, e.g. a box from (0,0,0) to (10,20,3) gives
            // (5,10,1.5).
            view3d = doc.CreatHYSubView3D(new XYZ(1, 1, -1), (box.Min + box.Max) / 2);
            view3d.SetHYSectionBox(box);
            view3d.DetailLevel = form.DetailLevel;
            view3d.DisplayStyle = form.ViewDisplayStyle;
            view3d.SetCategoryHidden(new ElementId(BuiltInCategory.OST_SectionBox), !form.ShowSectionBox);
            view3d.SetCategoryHidden(new ElementId(BuiltInCategory.OST_Grids), !form.Show3DGird);
            SetViewName(doc, view3d, form.Temp3dViewNameSetting);
        }

        private BoundingBoxXYZ GetModelBox(Document doc)
        {
            List<BoundingBoxXYZ> boxes = new FilteredElementCollector(doc).WhereElementIsNotElementType()
                .Where(e => e.Category != null && e.Category.CategoryType == CategoryType.Model)
                .Select(e => e.get_BoundingBox(null)).Where(b => b != null).ToList();
            // With no model element boxes, the active view's crop box gives the plan extent
            // instead.
            if (boxes.Count == 0)
            {
                return doc.ActiveView.CropBox;
            }
            BoundingBoxXYZ box = new BoundingBoxXYZ();
            // The plan union of all model element boxes. Z is left at 0 because Create sets it.
            box.Min = new XYZ(boxes.Min(b => b.Min.X), boxes.Min(b => b.Min.Y), 0);
            box.Max = new XYZ(boxes.Max(b => b.Max.X), boxes.Max(b => b.Max.Y), 0);
            return box;
        }

        /// <summary>
        /// 覆盖时删除上次生成的局部三维视图并沿用其名称，否则按序号取新名称
        /// </summary>
        private void SetViewName(Document doc, View3D view3d, bool overwrite)
        {
            // The new view is excluded, so it is never deleted or counted as taking a name.
            List<View3D> views = new FilteredElementCollector(doc).OfClass(typeof(View3D)).Cast<View3D>()
                .Where(v => !v.IsTemplate && v.Id != view3d.Id).ToList();
            if (overwrite)
            {
                // Every other non-template 3D view with exactly this name is deleted first,
                // because view names must be unique.
                foreach (View3D v in views.Where(v => v.Name == m_viewName))
                {
                    doc.Delete(v.Id);
                }
                view3d.Name = m_viewName;
                return;
            }
            // The lowest free suffix is used: with 局部三维1 and 局部三维2 taken, the new view becomes
            // 局部三维3; a gap such as a free 1 is filled first.
            int num = 1;
            while (views.Any(v => v.Name == m_viewName + num))
            {
                num++;
            }
            view3d.Name = m_viewName + num;
        }
    }
}

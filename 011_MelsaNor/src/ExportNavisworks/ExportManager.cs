/*
 * Exports the active Revit document to Navisworks one floor at a time, using the choices made in
 * ExportSettingForm. Export first loops on the form: a Yes result lets the user pick an element
 * whose system the form then marks. Any other result ends the loop, and only OK goes on to ask for
 * an output folder. For each selected LevelInfo, Export creates a temporary 3D view clipped to
 * that floor's height band and hides content according to the form's mode. It exports the view
 * under the floor name if any visible element passes the phase check, then deletes the view in a
 * separate transaction.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows.Forms;
using System.Linq;
using WelviVio.Revit;

namespace MelsaNor.ExportNavisworks
{
    public class ExportManager
    {
        private ExternalCommandData m_Revit = null;
        private List<List<ElementId>> m_ElementIdByView = new List<List<ElementId>>();
        public ExportManager(ExternalCommandData cmdData)
        {
            m_Revit = cmdData;
        }
        public void Export()
        {
            Document doc = m_Revit.Application.ActiveUIDocument.Document;
            Selection sel = m_Revit.Application.ActiveUIDocument.Selection;

            ExportSettingForm form = new ExportSettingForm(m_Revit);
            DialogResult res;
            // Yes means the user wants to pick an element from the model; after the pick the form
            // is shown again, so the loop ends only on some other result, which res keeps for the
            // check below.
            while (DialogResult.Yes == (res = form.ShowDialog()))
            {
                Reference refElem;
                try
                {
                    refElem = sel.PickObject(ObjectType.Element, "请选择系统中的元素");
                }
                catch
                {
                    // A failed or cancelled pick, which PickObject reports by throwing, just
                    // returns to the form.
                    continue;
                }
                Element elem = doc.GetElement(refElem);
                form.SetSystemStateByElement(elem);
            }

            if (DialogResult.OK == res)
            {
                List<LevelInfo> LevelInfoList = form.GetSelectedLevelInfo();

                FolderBrowserDialog folderBrowseDlg = new FolderBrowserDialog();
                DialogResult result = folderBrowseDlg.ShowDialog();
                if (result != DialogResult.OK)
                {
                    return;
                }
                string path = folderBrowseDlg.SelectedPath;

                foreach (LevelInfo level in LevelInfoList)
                {
                    // The floor band runs from bottom elevation plus offset to top elevation plus
                    // offset; for example, bottom 10 with offset -1 and top 20 with offset 0.5
                    // give floor 9 and ceil 20.5.
                    double ceil = level.m_TopElevation + level.m_TopOffset;
                    double floor = level.m_BottomElevation + level.m_BottomOffset;
                    BoundingBoxXYZ sectionBox = new BoundingBoxXYZ();
                    // X and Y span the full double range, so only the vertical band clips the
                    // view.
                    sectionBox.Min = new XYZ(double.MinValue, double.MinValue, floor);
                    sectionBox.Max = new XYZ(double.MaxValue, double.MaxValue, ceil);


                    using (Transaction trans = new Transaction(doc, "Export Navisworks"))
                    {
                        trans.Start();

                        View3D view3d = Assist.RevitVersionFuncs.NewView3D(doc, new XYZ(-1,1,-1));
                        SetProperty(ref view3d, sectionBox, false);

                        // Mode 0 hides the categories the user left unselected, mode 1 works per
                        // element by system, and any other mode leaves the view as set above.
                        if (form.m_mode == 0)
                        {
                            IList<ElementId> noSelectedCategories = form.GetNoSelectedCategories();
                            if (noSelectedCategories.Count > 0)
                            {
                                view3d.HideCategoriesTemporary(noSelectedCategories);
                            }
                        }
                        else if (form.m_mode == 1)
                        {
                            List<MEPSystem> mepSystems = form.GetSelectedMEPSystems();
                            List<ElementId> mepSystemElementIds = new List<ElementId>();
                            foreach (MEPSystem sys in mepSystems)
                            {
                                mepSystemElementIds.AddRange(form.GetElementsBySystem(sys));
                            }

                            HYSystemElementFilter name = new HYSystemElementFilter(doc);
                            FilteredElementCollector CollectProblemElems = name.GetAllElementSet();
                            List<ElementId> problemElementIds = CollectProblemElems.ToElementIds().ToList();
                            if (problemElementIds.Count > 0)
                            {
                                // Everything the HYSystemElementFilter collector returns is hidden
                                // first and the selected systems' elements are unhidden
                                // afterwards, so those elements stay visible even when the filter
                                // also returned them.
                                view3d.HideElements(problemElementIds);
                            }
                            if (mepSystemElementIds.Count > 0)
                            {
                                view3d.UnhideElements(mepSystemElementIds);
                            }
                        }

                        trans.Commit();


                        // The collector is scoped to the new view, so it yields only what the view
                        // shows after the hiding above.
                        FilteredElementCollector fec = new FilteredElementCollector(doc, view3d.Id);
                        ICollection<Element> eles = fec.ToElements();
                        List<Element> eleList = new List<Element>();

                        foreach (Element ele in eles)
                        {
                            // Only elements whose created phase is valid for them count as
                            // exportable.
                            if (ele.IsPhaseCreatedValid(ele.CreatedPhaseId))
                            {
                                eleList.Add(ele);
                            }
                        }
                        if (eleList.Count == 0)
                        {
                            string name = string.Format("{0}没有可导出的实体，不生成此楼层文件。", level.m_FloorName);
                            TaskDialog.Show("BIM工具", name);
                            DeletePartialView3d(view3d);
                            // An empty floor is reported and its view deleted before skipping to
                            // the next level, so no file is written for it.
                            continue;
                        }

                        Assist.RevitVersionFuncs.ExportNavisworks(path, doc, view3d.Id, level.m_FloorName);

                        // The view is deleted after the export in its own transaction; a failed
                        // delete is rolled back and leaves the view in place.
                        DeletePartialView3d(view3d);
                    }
                }
            }
        }
        /// <summary>
        /// Builds a 3D view looking along (-1, 1, -1) with the given section box inside its own
        /// transaction; on an exception the transaction is rolled back and the method still returns
        /// view3d, which is null when NewView3D threw or returned null.
        /// </summary>
        private View3D CreatePartialView3d(BoundingBoxXYZ sectionBox)
        {
            View3D view3d = null;
            Transaction trans = null;
            trans = new Transaction(m_Revit.Application.ActiveUIDocument.Document);
            trans.Start("create view");
            try
            {
                XYZ direction = new XYZ(-1, 1, -1); // to with datum xyz coordinates
                view3d = Assist.RevitVersionFuncs.NewView3D(m_Revit.Application.ActiveUIDocument.Document, direction);
                if (view3d != null)
                    SetProperty(ref view3d, sectionBox, false);
                trans.Commit();
                return view3d;
            }
            catch (Exception e)
            {
                trans.RollBack();
                return view3d;
            }
        }
        private void DeletePartialView3d(View3D view3d)
        {
            Transaction trans = null;
            trans = new Transaction(m_Revit.Application.ActiveUIDocument.Document);
            trans.Start("delete view");
            try
            {
                m_Revit.Application.ActiveUIDocument.Document.Delete(view3d.Id);
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.RollBack();
            }
        }

        /// <summary>
        /// Applies the section box through SetHYSectionBox, fine detail and realistic style;
        /// ELEM_PARTITION_PARAM is set to 0 only when setViewCropRegion is true, which Export never
        /// passes.
        /// </summary>
        private void SetProperty(ref View3D view3d, BoundingBoxXYZ boundingBox, bool setViewCropRegion)
        {
            view3d.SetHYSectionBox(boundingBox);
            view3d.DetailLevel = ViewDetailLevel.Fine;
            view3d.DisplayStyle = DisplayStyle.Realistic;
            if (setViewCropRegion == true)
            {
                view3d.get_Parameter(BuiltInParameter.ELEM_PARTITION_PARAM).Set(0);
            }
        }

        /// <summary>
        /// Stores the plan's current underlay element id in oldValue and then clears the underlay
        /// to InvalidElementId; on an exception the change is rolled back, and oldValue keeps
        /// whatever it held when the exception occurred.
        /// </summary>
        private void HideBaseline(ViewPlan floor, ref ElementId oldValue)
        {
            Transaction trans = null;
            trans = new Transaction(m_Revit.Application.ActiveUIDocument.Document);
            trans.Start("HideBaseline");
            try
            {
                oldValue = floor.GetUnderLayParameter().AsElementId();
                floor.GetUnderLayParameter().Set(ElementId.InvalidElementId);
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.RollBack();
            }
        }
        /// <summary>
        /// Puts back an underlay id, such as the oldValue filled in by HideBaseline, in its own
        /// transaction.
        /// </summary>
        private void UnhideBaseline(ViewPlan floor, ElementId oldValue)
        {
            Transaction trans = null;
            trans = new Transaction(m_Revit.Application.ActiveUIDocument.Document);
            trans.Start("UnhideBaseline");
            try
            {
                floor.GetUnderLayParameter().Set(oldValue);
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.RollBack();
            }
        }
    }

}

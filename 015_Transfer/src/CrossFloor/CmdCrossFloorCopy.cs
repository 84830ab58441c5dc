/*
 * Copies the picked elements of the current plan to other levels. The selection set is tied to the
 * project path and active view, so the project must be saved first. The user can switch between
 * the type dialog and picking more elements. The ticked types and the chosen target levels then
 * drive ClassificationBatchConverterData.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Transfer.SingleFloor;
using WelviVio.Revit;

namespace Transfer.CrossFloor
{
    /// <summary>
    /// 楼层复制：当前平面选择集中勾选类型的构件复制到选定的其他楼层
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdCrossFloorCopy : HYExternalCommand
    {
        public override Result HYExecute(ref string TranName)
        {
            TranName = "楼层复制";
            SelectionSetManager manager = new SelectionSetManager(Doc.PathName, Doc.ActiveView.Id);
            if (manager.FileIsNotSaved())
            {
                MessageBox.Show("请先保存项目文件", "鸿业提示");
                return Result.Cancelled;
            }
            manager.ReadInfoFromFile(Doc);
            TransformTypeForm form;
            // Each pass builds a fresh dialog. Asking to pick elements adds the picks to the set
            // and reopens the dialog, OK without picking leaves the loop, and Cancel ends the
            // command.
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

            Level baseLevel = Doc.ActiveView.GenLevel;
            // The active plan's level is the base and is left out of the targets, which are listed
            // from lowest to highest elevation.
            List<Level> levels = new FilteredElementCollector(Doc).OfClass(typeof(Level)).Cast<Level>()
                .Where(level => level.Id != baseLevel.Id).OrderBy(level => level.Elevation).ToList();
            LevelSelectForm levelForm = new LevelSelectForm(levels);
            // Confirming with no level checked counts as a cancel.
            if (levelForm.ShowDialog() != DialogResult.OK || levelForm.SelectedLevels.Count == 0)
                return Result.Cancelled;

            ClassificationBatchConverterData data = new ClassificationBatchConverterData(Doc);
            data.Classify(SelectionSetPicker.Chosen(form.SelectElements(), form.SelectedTypeList()));
            data.CopyToLevels(baseLevel, levelForm.SelectedLevels, form.Tolerance());
            return Result.Succeeded;
        }
    }
}

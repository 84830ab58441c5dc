/*
 * A fixed-size dialog with a checklist of levels by name. The rows follow the order of the level
 * list passed in, so checked indices map straight back to Level objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Form = System.Windows.Forms.Form;

namespace Transfer.CrossFloor
{
    /// <summary>
    /// 楼层复制的目标楼层
    /// </summary>
    public class LevelSelectForm : Form
    {
        private List<Level> m_Levels;
        private CheckedListBox clbLevels = new CheckedListBox();

        public LevelSelectForm(List<Level> levels)
        {
            m_Levels = levels;
            Text = "选择目标楼层";
            ClientSize = new System.Drawing.Size(220, 250);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            clbLevels.Name = "clbLevels";
            // One click toggles a check instead of first selecting the row.
            clbLevels.CheckOnClick = true;
            clbLevels.SetBounds(8, 8, 204, 200);
            foreach (Level level in levels)
                clbLevels.Items.Add(level.Name);
            Button btnOk = new Button { Name = "btnOk", Text = "确定", DialogResult = DialogResult.OK };
            btnOk.SetBounds(76, 216, 64, 23);
            Button btnCancel = new Button { Name = "btnCancel", Text = "取消", DialogResult = DialogResult.Cancel };
            btnCancel.SetBounds(148, 216, 64, 23);
            Controls.AddRange(new Control[] { clbLevels, btnOk, btnCancel });
            // Enter and Esc close the dialog with OK and Cancel through these buttons'
            // DialogResult.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public List<Level> SelectedLevels
        {
            // Returns levels in list order, not click order; e.g. checking row 2 and then row 0
            // yields levels 0 and 2.
            get { return clbLevels.CheckedIndices.Cast<int>().Select(index => m_Levels[index]).ToList(); }
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BraleZa
{
    /// <summary>
    /// 列出有基线的平面视图，勾选要隐藏基线的视图
    /// </summary>
    public class HideBaselineForm : Form
    {
        private CheckedListBox clbViews;
        private Button btnOk;
        private Button btnCancel;

        public HideBaselineForm(List<string> viewPlanInfos)
        {
            InitializeComponent();
            clbViews.Items.AddRange(viewPlanInfos.ToArray());
        }

        /// <summary>
        /// 勾选的视图在列表中的序号
        /// </summary>
        public List<int> SelectedIndex()
        {
            return clbViews.CheckedIndices.Cast<int>().ToList();
        }

        private void InitializeComponent()
        {
            clbViews = new CheckedListBox { Name = "clbViews", CheckOnClick = true, Location = new System.Drawing.Point(8, 8), Size = new System.Drawing.Size(300, 200) };
            btnOk = new Button { Name = "btnOk", Text = "确定", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(152, 216), Size = new System.Drawing.Size(75, 23) };
            btnCancel = new Button { Name = "btnCancel", Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(233, 216), Size = new System.Drawing.Size(75, 23) };
            Controls.AddRange(new Control[] { clbViews, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(316, 247);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "隐藏基线";
        }
    }
}

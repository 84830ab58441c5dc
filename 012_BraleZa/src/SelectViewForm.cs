using System.Collections.Generic;
using System.Windows.Forms;

namespace BraleZa
{
    /// <summary>
    /// 同一标高有多个平面视图时，选择要切换到的视图
    /// </summary>
    public class SelectViewForm : Form
    {
        private ListBox lbViews;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// 选中的视图在列表中的序号
        /// </summary>
        public int SelectIndex
        {
            get { return lbViews.SelectedIndex; }
        }

        public SelectViewForm(List<string> viewNames)
        {
            InitializeComponent();
            lbViews.Items.AddRange(viewNames.ToArray());
            lbViews.SelectedIndex = 0;
        }

        private void InitializeComponent()
        {
            lbViews = new ListBox { Name = "lbViews", Location = new System.Drawing.Point(8, 8), Size = new System.Drawing.Size(220, 160) };
            btnOk = new Button { Name = "btnOk", Text = "确定", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(72, 176), Size = new System.Drawing.Size(75, 23) };
            btnCancel = new Button { Name = "btnCancel", Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(153, 176), Size = new System.Drawing.Size(75, 23) };
            Controls.AddRange(new Control[] { lbViews, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(236, 207);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "选择视图";
        }
    }
}

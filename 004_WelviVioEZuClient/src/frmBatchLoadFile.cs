using System.Windows.Forms;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 选择要批量加载的族文件（*.rfa），多个文件以分号分隔。
    /// </summary>
    internal class frmBatchLoadFile : Form
    {
        private TextBox txtRFA = new TextBox { Name = "txtRFA", Left = 10, Top = 15, Width = 330 };
        private Button btnBrowse = new Button { Name = "btnBrowse", Text = "浏览...", Left = 350, Top = 13, Width = 70 };
        private Button btnOK = new Button { Name = "btnOK", Text = "加载", Left = 260, Top = 50, DialogResult = DialogResult.OK };
        private Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 345, Top = 50, DialogResult = DialogResult.Cancel };

        /// <summary>
        /// 所选族文件的全路径，以分号分隔
        /// </summary>
        public string RFA
        {
            get { return txtRFA.Text.Trim(); }
        }

        public frmBatchLoadFile()
        {
            Text = "批量加载族";
            ClientSize = new System.Drawing.Size(430, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.AddRange(new Control[] { txtRFA, btnBrowse, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnBrowse.Click += (s, e) =>
            {
                OpenFileDialog dlg = new OpenFileDialog { Filter = "族文件(*.rfa)|*.rfa", Multiselect = true };
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    txtRFA.Text = string.Join(";", dlg.FileNames);
                }
            };
        }
    }
}

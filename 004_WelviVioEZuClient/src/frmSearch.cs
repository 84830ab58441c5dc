/*
 * Modal dialog that only collects a search keyword. Enter presses 搜索 and Esc presses 取消; each
 * closes the form through its button's DialogResult, after which the caller reads FamilyName.
 */
using System.Windows.Forms;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 按名称搜索族：输入族名（或类别名）的关键字。
    /// </summary>
    internal class frmSearch : Form
    {
        private TextBox txtName = new TextBox { Name = "txtName", Left = 70, Top = 15, Width = 200 };
        private Button btnOK = new Button { Name = "btnOK", Text = "搜索", Left = 110, Top = 50, DialogResult = DialogResult.OK };
        private Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 195, Top = 50, DialogResult = DialogResult.Cancel };

        public string FamilyName
        {
            // The text is trimmed, so a keyword of only spaces comes back as an empty string.
            get { return txtName.Text.Trim(); }
        }

        public frmSearch()
        {
            Text = "搜索族";
            ClientSize = new System.Drawing.Size(290, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = "族名称：", Left = 10, Top = 18, Width = 60 });
            Controls.AddRange(new Control[] { txtName, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}

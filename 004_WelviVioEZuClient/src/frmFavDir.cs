/*
 * Modal dialog for editing a favorites folder's name and sort number. The constructor fills both
 * fields, and after the dialog closes with OK the caller reads FavName and Serial. Enter presses
 * OK and Esc presses Cancel.
 */
using System.Windows.Forms;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 收藏夹属性：名称和排序号。
    /// </summary>
    internal class frmFavDir : Form
    {
        private TextBox txtName = new TextBox { Name = "txtName", Left = 70, Top = 15, Width = 200 };
        private NumericUpDown nudSerial = new NumericUpDown { Name = "nudSerial", Left = 70, Top = 45, Width = 80, Maximum = 99999 };
        private Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 110, Top = 80, DialogResult = DialogResult.OK };
        private Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 195, Top = 80, DialogResult = DialogResult.Cancel };

        public string FavName
        {
            // Surrounding spaces are dropped, so "  Doors " comes back as "Doors" and input of
            // only spaces comes back as an empty string.
            get { return txtName.Text.Trim(); }
        }

        public int Serial
        {
            get { return (int)nudSerial.Value; }
        }

        public frmFavDir(string favName, int serial)
        {
            Text = "收藏夹";
            ClientSize = new System.Drawing.Size(290, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            txtName.Text = favName;
            // NumericUpDown keeps its default Minimum of 0 and the Maximum of 99999 set above, so
            // a serial outside 0–99999 makes this assignment throw instead of being clamped.
            nudSerial.Value = serial;
            Controls.Add(new Label { Text = "名称：", Left = 10, Top = 18, Width = 60 });
            Controls.Add(new Label { Text = "排序号：", Left = 10, Top = 48, Width = 60 });
            Controls.AddRange(new Control[] { txtName, nudSerial, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }
    }
}

/*
 * Shows an about dialog with the product name and the version of the assembly it runs from. It is
 * built entirely in code; its one button closes it with OK, and both Enter and Esc trigger that
 * button.
 */
using System.Windows.Forms;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 关于：产品名称和版本。
    /// </summary>
    internal class frmAbout : Form
    {
        public frmAbout()
        {
            Text = "关于";
            ClientSize = new System.Drawing.Size(300, 110);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Name = "lblProduct", Text = "鸿业云族360客户端", Left = 20, Top = 20, Width = 260 });
            Controls.Add(new Label { Name = "lblVersion", Text = "版本：" + GetType().Assembly.GetName().Version, Left = 20, Top = 45, Width = 260 });
            Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 205, Top = 75, DialogResult = DialogResult.OK };
            Controls.Add(btnOK);
            AcceptButton = CancelButton = btnOK;
        }
    }
}

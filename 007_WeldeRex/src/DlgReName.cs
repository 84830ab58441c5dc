/*
 * Builds a fixed-size modal dialog in code, with the message above a text box. Both buttons close
 * the dialog through their DialogResult, and AcceptButton and CancelButton make Enter and Esc do
 * the same. The caller reads the name from the public txtName after the dialog returns. Nothing
 * here checks the text, so an empty or unchanged name comes back exactly as typed.
 */
using System.Windows.Forms;

namespace WeldeRex
{
    /// <summary>
    /// Asks for a new name (txtName) with the given message.
    /// </summary>
    public class DlgReName : Form
    {
        private Label lblMessage;
        /// <summary>
        /// Public so the caller can read its Text after ShowDialog; it starts empty.
        /// </summary>
        public TextBox txtName;
        private Button btnOK;
        private Button btnCancel;

        public DlgReName(string message)
        {
            this.lblMessage = new Label();
            this.txtName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Size = new System.Drawing.Size(300, 36);
            this.lblMessage.Text = message;
            this.txtName.Location = new System.Drawing.Point(12, 54);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(300, 21);
            this.btnOK.Location = new System.Drawing.Point(156, 86);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "确定";
            // Setting DialogResult on the button closes the modal dialog on click, so no Click
            // handler is needed.
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(237, 86);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 121);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgReName";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "重命名";
        }
    }
}

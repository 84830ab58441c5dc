/*
 * A dialog that sends a message from a fixed sender to a recipient chosen from all users.
 */
using System;
using System.Windows.Forms;

namespace DBService
{
    public class DlgSendMessage : DlgBase
    {
        private DbUser mSender;
        private ComboBox cbReceiver;
        private TextBox tbMessage;

        public DlgSendMessage(DbUser sender) : base("发信息")
        {
            mSender = sender;
            cbReceiver = AddCombo("收件人", "cbReceiver");
            cbReceiver.Items.AddRange(DbUser.GetAllUsers(BimServerDB.Default).ToArray());
            tbMessage = Add("内容", "tbMessage", new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical }, 120);
            AddOkCancel(btnOK_Click, "发送");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Trim is used only for the emptiness test; the text is sent as typed.
            if (cbReceiver.SelectedItem == null || tbMessage.Text.Trim() == "")
            {
                MessageBox.Show("请选择收件人并填写内容。");
                return;
            }
            // The message's author is mSender; the handler's own sender parameter is the button.
            mSender.SendMessage((DbUser)cbReceiver.SelectedItem, tbMessage.Text);
            MessageBox.Show("发送成功。");
            DialogResult = DialogResult.OK;
        }
    }
}

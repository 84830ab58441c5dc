/*
 * An inbox for one user: it lists messages, shows the selected message's text, marks it as read,
 * and deletes the selected message. LoadMessages fills mMessages and the list box together, so
 * list index i is message i. Deleting reloads both so the pairing still holds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 收件箱：选中一条消息即显示内容并标为已读。
    /// </summary>
    public class DlgMessageBox : DlgBase
    {
        private DbUser mUser;
        /// <summary>
        /// Runs parallel to lbMessages.Items; the same index refers to the same message in both.
        /// </summary>
        private List<DbUserMessage> mMessages;
        private ListBox lbMessages;
        private TextBox tbText;

        public DlgMessageBox(DbUser user) : base("收件箱")
        {
            mUser = user;
            lbMessages = Add("消息", "lbMessages", new ListBox(), 120);
            tbText = Add("内容", "tbText", new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical }, 100);
            lbMessages.SelectedIndexChanged += lbMessages_SelectedIndexChanged;
            AddButton("关闭", "btnCancel", (s, e) => Close());
            AddButton("删除", "btnDelete", btnDelete_Click);
            LoadMessages();
        }

        private static string ItemText(DbUserMessage message)
        {
            // Each item shows the bracketed read status, the sender and the date to the minute. It
            // is rebuilt whenever the status changes.
            return "[" + message.StatusString + "] " + message.Sender + " " + message.Date.ToString("yyyy-MM-dd HH:mm");
        }

        private void LoadMessages()
        {
            mMessages = mUser.GetMessages();
            lbMessages.Items.Clear();
            // The text box is cleared because the reload drops the selection.
            tbText.Text = "";
            foreach (DbUserMessage message in mMessages)
            {
                lbMessages.Items.Add(ItemText(message));
            }
        }

        private void lbMessages_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = lbMessages.SelectedIndex;
            // The index is -1 when nothing is selected, for example after the reload clears the
            // items.
            if (index < 0)
            {
                return;
            }
            DbUserMessage message = mMessages[index];
            tbText.Text = message.Text;
            if (message.Status == ReadStatus.Unread)
            {
                // Only unread messages are written back, so selecting a message that is already
                // read makes no database call.
                message.SetStatus(ReadStatus.Readed);
                message.UpdateToDb();
                // Replacing the item text updates its status label in place without reloading the
                // whole list.
                lbMessages.Items[index] = ItemText(message);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lbMessages.SelectedIndex >= 0)
            {
                // After the removal, the whole list is reloaded from GetMessages so the indexes
                // line up again.
                mMessages[lbMessages.SelectedIndex].RemoveFromDb();
                LoadMessages();
            }
        }
    }
}

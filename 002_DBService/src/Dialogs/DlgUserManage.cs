/*
 * A user management hub. It lists every user with a status label and offers buttons that open the
 * individual management dialogs, passing group to the role and right dialogs. After any of those
 * dialogs closes, the user list is reloaded.
 */
using System;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 用户管理：列出用户及状态，按钮打开各管理对话框（职位和权限属于 group 组）。
    /// </summary>
    public class DlgUserManage : DlgBase
    {
        private ListBox lbUsers;

        public DlgUserManage(string group) : base("用户管理")
        {
            lbUsers = Add("用户", "lbUsers", new ListBox(), 160);
            // AddButton first places these in a single right-to-left row; the loop below moves
            // them into a grid under the list.
            Button[] buttons =
            {
                Open("审核用户", "btnVerify", () => new DlgVerifyUser()),
                Open("注销用户", "btnUnregister", () => new DlgUnregisterUser()),
                Open("删除用户", "btnRemove", () => new DlgRemoveUser()),
                Open("职位设置", "btnSetRole", () => new DlgSetRole(group)),
                Open("添加职位", "btnAddRole", () => new DlgAddRole(group)),
                Open("删除职位", "btnRemoveRole", () => new DlgRemoveRole(group)),
                Open("权限设置", "btnSetRight", () => new DlgSetRight(group)),
            };
            for (int i = 0; i < buttons.Length; i++)
            {
                // The grid has four buttons per row, spaced 90 pixels across and 31 down. For
                // example, i = 5 gives column 1, row 1, so x is 102 and y is lbUsers.Bottom + 39.
                buttons[i].Location = new System.Drawing.Point(12 + 90 * (i % 4), lbUsers.Bottom + 8 + 31 * (i / 4));
            }
            // The second button row ends at Bottom + 62 (8 + 31 + 23), and the remaining pixels
            // form the bottom margin.
            ClientSize = new System.Drawing.Size(380, lbUsers.Bottom + 78);
            LoadUsers();
        }

        private Button Open(string text, string name, Func<Form> create)
        {
            return AddButton(text, name, (s, e) =>
            {
                // The using block disposes each child dialog. The list is then reloaded whether
                // the dialog was confirmed or cancelled.
                using (Form dlg = create())
                {
                    dlg.ShowDialog(this);
                }
                LoadUsers();
            });
        }

        private void LoadUsers()
        {
            lbUsers.Items.Clear();
            foreach (DbUser user in DbUser.GetAllUsers(BimServerDB.Default))
            {
                // Any status other than Registered or UnVerified is shown as unregistered.
                string status = user.Status == DbUserStatus.Registered ? "已注册" : user.Status == DbUserStatus.UnVerified ? "待审核" : "已注销";
                lbUsers.Items.Add(user.Name + " [" + status + "]");
            }
        }
    }
}

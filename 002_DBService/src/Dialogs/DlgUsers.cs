/*
 * A checklist of users chosen by a filter, with one action applied to every checked user on
 * confirm. The three subclasses fix the filter and action: approving unverified users,
 * deregistering registered ones, and deleting any user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 用户勾选列表：列出符合条件的用户，确定时对每个勾选的用户执行同一操作。
    /// </summary>
    public class DlgUsers : DlgBase
    {
        private CheckedListBox clbUsers;
        private Action<DbUser> mAction;

        public DlgUsers(string text, Func<DbUser, bool> filter, Action<DbUser> action) : base(text)
        {
            mAction = action;
            clbUsers = Add("用户", "clbUsers", new CheckedListBox { CheckOnClick = true }, 160);
            foreach (DbUser user in DbUser.GetAllUsers(BimServerDB.Default).Where(filter))
            {
                clbUsers.Items.Add(user);
            }
            // The confirm button uses the first two characters of the title, for example "审核" from
            // "审核用户". A title shorter than two characters makes Substring throw.
            AddOkCancel(btnOK_Click, text.Substring(0, 2));
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The checked users are copied before the actions run. With nothing checked, the
            // dialog closes with OK and nothing changes.
            foreach (DbUser user in clbUsers.CheckedItems.Cast<DbUser>().ToList())
            {
                mAction(user);
            }
            DialogResult = DialogResult.OK;
        }
    }

    public class DlgVerifyUser : DlgUsers
    {
        /// <summary>
        /// Only UnVerified users are listed, and each one checked becomes Registered and is saved.
        /// </summary>
        public DlgVerifyUser() : base("审核用户", u => u.Status == DbUserStatus.UnVerified, u => { u.Status = DbUserStatus.Registered; u.UpdateToDb(); })
        {
        }
    }

    public class DlgUnregisterUser : DlgUsers
    {
        /// <summary>
        /// Only Registered users are listed, and each one checked becomes Unregistered and is
        /// saved.
        /// </summary>
        public DlgUnregisterUser() : base("注销用户", u => u.Status == DbUserStatus.Registered, u => { u.Status = DbUserStatus.Unregistered; u.UpdateToDb(); })
        {
        }
    }

    public class DlgRemoveUser : DlgUsers
    {
        /// <summary>
        /// The filter accepts every user, so accounts in any status can be removed.
        /// </summary>
        public DlgRemoveUser() : base("删除用户", u => true, u => u.RemoveFromDb())
        {
        }
    }
}

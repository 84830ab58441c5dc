/*
 * A dialog that edits one user's roles within a group. Choosing a user ticks the roles they hold,
 * and OK replaces them through SetRoles for mGroup. The role list is filled before the user combo,
 * so the selection handler always has rows to tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 职位设置：选一个用户，勾选他在本组的职位。
    /// </summary>
    public class DlgSetRole : DlgBase
    {
        private string mGroup;
        private ComboBox cbUser;
        private CheckedListBox clbRoles;

        public DlgSetRole(string group) : base("职位设置")
        {
            mGroup = group;
            BimServerDB db = BimServerDB.Default;
            cbUser = AddCombo("用户", "cbUser");
            clbRoles = Add("职位", "clbRoles", new CheckedListBox { CheckOnClick = true }, 160);
            clbRoles.Items.AddRange(DbRole.GetAllRoles(db, group).ToArray());
            // The handler is attached before users are added; adding items selects none, so the
            // roles start unticked.
            cbUser.SelectedIndexChanged += cbUser_SelectedIndexChanged;
            cbUser.Items.AddRange(DbUser.GetAllUsers(db).ToArray());
            AddOkCancel(btnOK_Click);
        }

        private void cbUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            // GetRoles takes no group argument, so ticks reflect whichever of the user's roles
            // match items listed for this group.
            List<DbRole> roles = ((DbUser)cbUser.SelectedItem).GetRoles();
            for (int i = 0; i < clbRoles.Items.Count; i++)
            {
                // Every row is set explicitly, so switching users clears ticks left over from the
                // previous user.
                clbRoles.SetItemChecked(i, roles.Contains((DbRole)clbRoles.Items[i]));
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without a selected user there is nobody to assign, so the dialog stays open.
            if (cbUser.SelectedItem == null)
            {
                MessageBox.Show("请选择用户。");
                return;
            }
            ((DbUser)cbUser.SelectedItem).SetRoles(clbRoles.CheckedItems.Cast<DbRole>().ToList(), mGroup);
            DialogResult = DialogResult.OK;
        }
    }
}

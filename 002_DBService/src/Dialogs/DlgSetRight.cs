/*
 * A dialog that edits one role's rights within a group. Choosing a role ticks the rights it
 * already has, and OK saves the ticked set through UpdateRights. The rights list is filled before
 * roles can be selected, so the handler always has items to tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 权限设置：选一个职位，勾选它的权限。
    /// </summary>
    public class DlgSetRight : DlgBase
    {
        private ComboBox cbRole;
        private CheckedListBox clbRights;

        public DlgSetRight(string group) : base("权限设置")
        {
            BimServerDB db = BimServerDB.Default;
            cbRole = AddCombo("职位", "cbRole");
            clbRights = Add("权限", "clbRights", new CheckedListBox { CheckOnClick = true }, 160);
            clbRights.Items.AddRange(DbRight.GetAllRights(db, group).ToArray());
            // Adding items does not select one, so the dialog opens with no role selected and all
            // rights unticked.
            cbRole.SelectedIndexChanged += cbRole_SelectedIndexChanged;
            cbRole.Items.AddRange(DbRole.GetAllRoles(db, group).ToArray());
            AddOkCancel(btnOK_Click);
        }

        private void cbRole_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Membership is decided by List.Contains, which uses DbRight's equality to compare the
            // role's rights with the listed ones.
            List<DbRight> rights = ((DbRole)cbRole.SelectedItem).GetRights();
            for (int i = 0; i < clbRights.Items.Count; i++)
            {
                // Every row is set explicitly, so switching roles clears ticks left over from the
                // previous role.
                clbRights.SetItemChecked(i, rights.Contains((DbRight)clbRights.Items[i]));
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without this check the cast below would yield null and UpdateRights would have no
            // role to act on.
            if (cbRole.SelectedItem == null)
            {
                MessageBox.Show("请选择职位。");
                return;
            }
            ((DbRole)cbRole.SelectedItem).UpdateRights(clbRights.CheckedItems.Cast<DbRight>().ToList());
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * A dialog that lists a group's roles with checkboxes and removes every checked role from the
 * database on confirm.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace DBService
{
    public class DlgRemoveRole : DlgBase
    {
        private CheckedListBox clbRoles;

        public DlgRemoveRole(string group) : base("删除职位")
        {
            clbRoles = Add("职位", "clbRoles", new CheckedListBox { CheckOnClick = true }, 160);
            clbRoles.Items.AddRange(DbRole.GetAllRoles(BimServerDB.Default, group).ToArray());
            AddOkCancel(btnOK_Click, "删除");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The checked items are copied before the removal calls. With nothing checked, the
            // dialog still closes with OK and changes nothing.
            foreach (DbRole role in clbRoles.CheckedItems.Cast<DbRole>().ToList())
            {
                role.RemoveFromDb();
            }
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * A dialog that adds a role, with a name and description, to the default database under the group
 * passed in by the caller.
 */
using System;
using System.Windows.Forms;

namespace DBService
{
    public class DlgAddRole : DlgBase
    {
        private string mGroup;
        private TextBox tbName;
        private TextBox tbDescription;

        public DlgAddRole(string group) : base("添加职位")
        {
            mGroup = group;
            tbName = AddText("职位名称", "tbName");
            tbDescription = AddText("说明", "tbDescription");
            AddOkCancel(btnOK_Click);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (tbName.Text.Trim() == "")
            {
                MessageBox.Show("职位名称不能为空。");
                return;
            }
            // The name is trimmed and the description is stored as typed. The group comes from the
            // constructor, not from user input.
            new DbRole(tbName.Text.Trim(), tbDescription.Text, mGroup).AddToDb(BimServerDB.Default);
            DialogResult = DialogResult.OK;
        }
    }
}

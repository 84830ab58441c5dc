/*
 * A registration dialog that creates a new user with status UnVerified and can assign one role
 * from the given group. The checks run in order (non-empty name and password, matching
 * confirmation, unused name) before anything is written.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 注册：新用户待管理员审核（UnVerified），可选一个本组职位。
    /// </summary>
    public class DlgRegistrate : DlgBase
    {
        private string mGroup;
        private TextBox tbName;
        private TextBox tbPassword;
        private TextBox tbConfirm;
        private ComboBox cbRole;

        public DlgRegistrate(string group) : base("注册")
        {
            mGroup = group;
            tbName = AddText("用户名", "tbName");
            tbPassword = AddText("密码", "tbPassword", true);
            tbConfirm = AddText("确认密码", "tbConfirm", true);
            cbRole = AddCombo("职位", "cbRole");
            // The combo starts with no selection, so choosing a role is optional.
            cbRole.Items.AddRange(DbRole.GetAllRoles(BimServerDB.Default, group).ToArray());
            AddOkCancel(btnOK_Click, "注册");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string name = tbName.Text.Trim();
            if (name == "" || tbPassword.Text == "")
            {
                MessageBox.Show("用户名和密码不能为空。");
                return;
            }
            if (tbPassword.Text != tbConfirm.Text)
            {
                MessageBox.Show("两次输入的密码不一致。");
                return;
            }
            BimServerDB db = BimServerDB.Default;
            // The name is checked after trimming, which is the same form that gets stored.
            if (DbUser.GetUser(name, db) != null)
            {
                MessageBox.Show("用户名已存在。");
                return;
            }
            // The password is stored as its ToMd5 value, and the account starts as UnVerified.
            DbUser user = new DbUser(name, DbUser.ToMd5(tbPassword.Text), DbUserStatus.UnVerified);
            user.AddToDb(db);
            // Roles are set only after the user has been added; if no role is selected, none is
            // assigned.
            if (cbRole.SelectedItem != null)
            {
                user.SetRoles(new List<DbRole> { (DbRole)cbRole.SelectedItem }, mGroup);
            }
            MessageBox.Show("注册成功，请等待管理员审核。");
            DialogResult = DialogResult.OK;
        }
    }
}

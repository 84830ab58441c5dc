/*
 * A dialog that changes the stored password of the named user after checking the old one. Both the
 * old-password check and the stored value use DbUser.ToMd5, so the typed text is never compared
 * directly with Password.
 */
using System;
using System.Windows.Forms;

namespace DBService
{
    public class DlgChangePassword : DlgBase
    {
        private string mName;
        private TextBox tbOld;
        private TextBox tbNew;
        private TextBox tbConfirm;

        public DlgChangePassword(string name) : base("修改密码")
        {
            mName = name;
            tbOld = AddText("原密码", "tbOld", true);
            tbNew = AddText("新密码", "tbNew", true);
            tbConfirm = AddText("确认密码", "tbConfirm", true);
            AddOkCancel(btnOK_Click);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DbUser user = DbUser.GetUser(mName, BimServerDB.Default);
            // A user who is not found gets the same message as a wrong old password.
            if (user == null || user.Password != DbUser.ToMd5(tbOld.Text))
            {
                MessageBox.Show("原密码错误。");
                return;
            }
            // The new password must be non-empty and match the confirmation. It is not trimmed, so
            // spaces count.
            if (tbNew.Text == "" || tbNew.Text != tbConfirm.Text)
            {
                MessageBox.Show("新密码为空或两次输入不一致。");
                return;
            }
            user.Password = DbUser.ToMd5(tbNew.Text);
            // The change is written only after all checks have passed.
            user.UpdateToDb();
            MessageBox.Show("密码修改成功。");
            DialogResult = DialogResult.OK;
        }
    }
}

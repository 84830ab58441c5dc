/*
 * A login dialog that looks up the user by trimmed name, compares the ToMd5 value of the typed
 * password, checks the account status, and exposes the match through User. Callers read User after
 * an OK result; in every other case it stays null.
 */
using System;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 登录：用户名和密码对上且账号未注销时 User 为该用户；勾选自动登录则写入 Config.xml 的 AutoUser/AutoPwd。
    /// </summary>
    public class DlgLogin : DlgBase
    {
        private TextBox tbName;
        private TextBox tbPassword;
        private CheckBox cbAuto;

        public DbUser User { get; private set; }

        public DlgLogin() : base("登录")
        {
            tbName = AddText("用户名", "tbName");
            tbPassword = AddText("密码", "tbPassword", true);
            cbAuto = Add("", "cbAuto", new CheckBox { Text = "自动登录" });
            AddOkCancel(btnOK_Click, "登录");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            DbUser user = DbUser.GetUser(tbName.Text.Trim(), BimServerDB.Default);
            // An unknown name and a wrong password produce the same message.
            if (user == null || user.Password != DbUser.ToMd5(tbPassword.Text))
            {
                MessageBox.Show("用户名或密码错误。");
                return;
            }
            // Only Unregistered accounts are refused here; every other status passes this check.
            if (user.Status == DbUserStatus.Unregistered)
            {
                MessageBox.Show("该账号已注销。");
                return;
            }
            if (cbAuto.Checked)
            {
                // These entries are written only when the box is ticked; leaving it unticked does
                // not clear entries written earlier.
                XmlUtils.WriteConfigFile(BimServerDB.ConfigName, "AutoUser", "value", user.Name);
                XmlUtils.WriteConfigFile(BimServerDB.ConfigName, "AutoPwd", "value", tbPassword.Text);
            }
            User = user;
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * Modal login dialog. The constructor prefills the user name and the auto-login box through
 * UserBLL, and the OK button's Click handler runs Login before the button's DialogResult closes
 * the form. Login fetches the server's public key and signs in with it. On success it keeps the
 * name and Id and saves the credentials. Any exception becomes BLogin false plus ErrorText.
 */
using System;
using System.Windows.Forms;
using WelviVio.EZu.Client.BLL;
using WelviVio.EZu.Client.BLL.SysInfo;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 登录云族360：用户名和密码用服务器的RSA公钥加密后登录；成功后登录信息写入 HYEZuClient.ini（密码用本机票据加密）。
    /// 登录失败也以 OK 关闭，由调用者按 BLogin、ErrorText 提示。
    /// </summary>
    internal class frmLogin : Form
    {
        private readonly string m_Ticket;
        private readonly UserBLL m_user;
        private TextBox txtUserName = new TextBox { Name = "txtUserName", Left = 70, Top = 15, Width = 200 };
        private TextBox txtPassword = new TextBox { Name = "txtPassword", Left = 70, Top = 45, Width = 200, UseSystemPasswordChar = true };
        private CheckBox chkAutoLogin = new CheckBox { Name = "chkAutoLogin", Text = "自动登录", Left = 70, Top = 75, Width = 120 };
        private Button btnOK = new Button { Name = "btnOK", Text = "登录", Left = 110, Top = 105, DialogResult = DialogResult.OK };
        private Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 195, Top = 105, DialogResult = DialogResult.Cancel };

        public bool BLogin { get; private set; }

        public string UserName { get; private set; } = "";

        public int UserId { get; private set; } = -1;

        /// <summary>
        /// 连接服务器出错时的错误信息；为空时是用户名或密码不对
        /// </summary>
        public string ErrorText { get; private set; } = "";

        public frmLogin(string ticket, string workingLocation)
        {
            m_Ticket = ticket;
            m_user = new UserBLL(workingLocation, ticket);
            Text = "登录云族360";
            ClientSize = new System.Drawing.Size(290, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = "用户名：", Left = 10, Top = 18, Width = 60 });
            Controls.Add(new Label { Text = "密码：", Left = 10, Top = 48, Width = 60 });
            Controls.AddRange(new Control[] { txtUserName, txtPassword, chkAutoLogin, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            txtUserName.Text = m_user.GetUserNameFromINI();
            chkAutoLogin.Checked = m_user.IsAtuoLogin();
            // The user name is trimmed but the password is passed exactly as typed, so leading or
            // trailing spaces in a password count.
            btnOK.Click += (s, e) => Login(txtUserName.Text.Trim(), txtPassword.Text);
        }

        private void Login(string userName, string password)
        {
            try
            {
                T_UserBLL bll = new T_UserBLL(EZuData.FamilyDbType.EZu, m_Ticket);
                // A fresh public key is fetched on every attempt, and the same key is handed to
                // both Login and WriteUserInfoToINI.
                string publicKey = bll.GetRSAPublicKey();
                int userId;
                BLogin = bll.Login(userName, password, publicKey, out userId);
                if (BLogin)
                {
                    UserName = userName;
                    UserId = userId;
                    // Runs only after a successful sign-in. UserName and UserId are already set at
                    // this point, so if the INI write throws, the catch clears BLogin while those
                    // two keep the new values.
                    m_user.WriteUserInfoToINI(userName, password, publicKey, chkAutoLogin.Checked);
                }
            }
            catch (Exception ex)
            {
                // Set explicitly so that any exception, even one thrown after Login returned true,
                // leaves the dialog reporting failure.
                BLogin = false;
                ErrorText = ex.Message;
            }
        }
    }
}

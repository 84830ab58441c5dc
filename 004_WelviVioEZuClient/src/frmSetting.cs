/*
 * Modal settings dialog over UserBLL. The constructor reads the site URL, the proxy flag and the
 * proxy URL. The OK click handler writes the edited values back before the dialog closes. Cancel
 * closes without writing anything.
 */
using System.Windows.Forms;
using WelviVio.EZu.Client.BLL;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 系统设置：工作目录中 HYEZuClient.ini 的网站地址和代理服务。
    /// </summary>
    internal class frmSetting : Form
    {
        private readonly UserBLL m_user;
        private TextBox txtWebSite = new TextBox { Name = "txtWebSite", Left = 90, Top = 15, Width = 260 };
        private CheckBox chkUseAgent = new CheckBox { Name = "chkUseAgent", Text = "使用代理服务", Left = 10, Top = 45, Width = 200 };
        private TextBox txtAgentURL = new TextBox { Name = "txtAgentURL", Left = 90, Top = 75, Width = 260 };
        private Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 190, Top = 110, DialogResult = DialogResult.OK };
        private Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 275, Top = 110, DialogResult = DialogResult.Cancel };

        public frmSetting(string workingLocation)
        {
            // An empty ticket is passed, and this form only calls the URL and proxy getters and
            // setters.
            m_user = new UserBLL(workingLocation, "");
            Text = "系统设置";
            ClientSize = new System.Drawing.Size(365, 150);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Text = "网站地址：", Left = 10, Top = 18, Width = 80 });
            Controls.Add(new Label { Text = "代理地址：", Left = 10, Top = 78, Width = 80 });
            Controls.AddRange(new Control[] { txtWebSite, chkUseAgent, txtAgentURL, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            txtWebSite.Text = m_user.GetWebSiteURLFromINI();
            chkUseAgent.Checked = m_user.IsUseAgent();
            txtAgentURL.Text = m_user.GetAgentServiceURLFromINI();
            // Click runs before btnOK's DialogResult closes the form, so the values are already
            // stored by the time ShowDialog returns OK.
            btnOK.Click += (s, e) =>
            {
                m_user.SetWebSiteURL(txtWebSite.Text.Trim());
                // The flag and the trimmed proxy URL are handed over together, whether or not the
                // box is checked.
                m_user.SetAgentService(chkUseAgent.Checked, txtAgentURL.Text.Trim());
            };
        }
    }
}

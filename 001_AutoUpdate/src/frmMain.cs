/*
 * A window that checks for updates when it loads, lists the files, and downloads them one at a
 * time with a progress bar. Load fills m_dt from GetUpdateFiles. The update button, or the Shown
 * event when the form is started non-manually, runs DoUpdate, which downloads each row, records
 * the new version and closes the window. m_dt stays null when the check fails or nothing is newer,
 * which keeps the button disabled and prevents the automatic start.
 */
using System;
using System.Data;
using System.Windows.Forms;
using AutoUpdate.BLL;

namespace AutoUpdate
{
    /// <summary>
    /// 更新窗口：列出要更新的文件，下载到安装目录并显示进度，记录新版本后关闭。
    /// </summary>
    public class frmMain : Form
    {
        private readonly AutoUpdateBLL m_bll = new AutoUpdateBLL();
        private readonly bool m_manual;
        private DataTable m_dt;
        private ListView lvFiles = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private Label lblInfo = new Label { Dock = DockStyle.Bottom, Height = 24 };
        private ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Bottom };
        private Button btnUpdate = new Button { Name = "btnUpdate", Text = "开始更新", Dock = DockStyle.Bottom, Enabled = false };

        public frmMain() : this(true)
        {
        }

        /// <param name="manual">false：由 /s 静默启动，显示后立即开始更新</param>
        public frmMain(bool manual)
        {
            m_manual = manual;
            Text = "自动更新";
            Width = 520;
            Height = 360;
            StartPosition = FormStartPosition.CenterScreen;
            lvFiles.Columns.Add("文件", 360);
            lvFiles.Columns.Add("版本", 100);
            Controls.Add(lvFiles);
            Controls.Add(lblInfo);
            Controls.Add(progressBar);
            Controls.Add(btnUpdate);
            btnUpdate.Click += (s, e) => DoUpdate();
            Load += frmMain_Load;
            // Shown fires after Load, so m_dt is already set here. The null check skips the
            // automatic update when the check failed or found nothing.
            Shown += (s, e) => { if (!m_manual && m_dt != null) DoUpdate(); };
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Errors from downloading or parsing the list land in the catch below, leaving
                // m_dt null.
                m_dt = m_bll.GetUpdateFiles();
            }
            catch (Exception ex)
            {
                lblInfo.Text = "检查更新失败：" + ex.Message;
                return;
            }
            if (m_dt == null)
            {
                lblInfo.Text = "当前已是最新版本";
                return;
            }
            foreach (DataRow row in m_dt.Rows)
            {
                lvFiles.Items.Add(new ListViewItem(new[] { (string)row["File"], (string)row["Version"] }));
            }
            lblInfo.Text = string.Format("有 {0} 个文件需要更新", m_dt.Rows.Count);
            btnUpdate.Enabled = true;
        }

        private void DoUpdate()
        {
            btnUpdate.Enabled = false;
            // Maximum equals the row count, so Value reaches Maximum on the last file; for
            // example, with three files it steps 0, 1, 2, 3.
            progressBar.Maximum = m_dt.Rows.Count;
            // The downloads run on the UI thread, so the form and label are repainted explicitly;
            // otherwise nothing would redraw until the loop ends.
            Refresh();
            try
            {
                foreach (DataRow row in m_dt.Rows)
                {
                    lblInfo.Text = "正在下载：" + row["File"];
                    lblInfo.Refresh();
                    m_bll.DownloadFile((string)row["File"]);
                    progressBar.Value++;
                    progressBar.Refresh();
                }
                // This is reached only if every download succeeded. A failure jumps to the catch,
                // so the recorded version is not raised and the same files are offered next time.
                m_bll.SaveVersion(m_dt);
            }
            catch (Exception ex)
            {
                MessageBox.Show("更新失败：" + ex.Message, "自动更新");
            }
            // The window closes after both success and failure.
            Close();
        }
    }
}

/*
 * Dialog for choosing .rfa files from one folder. Any change to the folder text, typed or picked
 * through the browse dialog, rebuilds the list with every file checked. RFA returns the checked
 * files as full paths joined by semicolons.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 选择要批量加载的族文件：一个文件夹中勾选的 *.rfa（默认全选）。
    /// </summary>
    internal class frmBatchLoadFile : Form
    {
        private TextBox txtFolder = new TextBox { Name = "txtFolder", Left = 10, Top = 15, Width = 330 };
        private Button btnBrowse = new Button { Name = "btnBrowse", Text = "浏览...", Left = 350, Top = 13, Width = 70 };
        private CheckedListBox clbFiles = new CheckedListBox { Name = "clbFiles", Left = 10, Top = 45, Width = 410, Height = 200, CheckOnClick = true };
        private Button btnOK = new Button { Name = "btnOK", Text = "加载", Left = 260, Top = 255, DialogResult = DialogResult.OK };
        private Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 345, Top = 255, DialogResult = DialogResult.Cancel };

        /// <summary>
        /// 所选族文件的全路径，以分号分隔
        /// </summary>
        public string RFA
        {
            // Paths are joined with the folder text as it is now, and no checked items gives "".
            // For example, folder "D:\f" with A.rfa and B.rfa checked gives
            // "D:\f\A.rfa;D:\f\B.rfa".
            get { return string.Join(";", clbFiles.CheckedItems.Cast<string>().Select(f => Path.Combine(txtFolder.Text.Trim(), f))); }
        }

        public frmBatchLoadFile()
        {
            Text = "批量加载族";
            ClientSize = new System.Drawing.Size(430, 290);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.AddRange(new Control[] { txtFolder, btnBrowse, clbFiles, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            txtFolder.TextChanged += (s, e) =>
            {
                // The list is cleared first, so a missing or partly typed folder leaves it empty
                // and earlier checks are lost.
                clbFiles.Items.Clear();
                string folder = txtFolder.Text.Trim();
                if (!Directory.Exists(folder)) return;
                // Only files directly in the folder are listed, with no subfolders, sorted by
                // path.
                foreach (string file in Directory.GetFiles(folder, "*.rfa").OrderBy(f => f))
                {
                    // Only the file name is shown. RFA adds the folder back when it builds the
                    // paths.
                    clbFiles.Items.Add(Path.GetFileName(file), true);
                }
            };
            btnBrowse.Click += (s, e) =>
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Setting the text raises TextChanged, which fills the list.
                    txtFolder.Text = dlg.SelectedPath;
                }
            };
        }
    }
}

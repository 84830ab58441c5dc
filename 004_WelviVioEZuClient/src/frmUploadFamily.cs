/*
 * Builds the upload form row by row at run time. AddRow stacks a label and a control 28 px apart
 * and counts the rows in m_Row, and AddFileRow adds a browse button to a row. The final row count
 * places the buttons and sizes the window. OK runs Check, which sets DialogResult only when the
 * inputs pass. The caller then reads the trimmed values through the properties, and Stage gives
 * the selected dictionary entry's Id.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WelviVio.Controls;
using WelviVio.EZu.Client.BLL.SysInfo;
using WelviVio.EZu.Entity.SysInfo;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 上传族：族文件、族的资料（设计阶段取自族库的数据字典）、缩略图、效果图和其他文件（多个以“;”分隔）。
    /// </summary>
    internal class frmUploadFamily : Form
    {
        private const string PicFilter = "图片文件|*.jpg;*.jpeg;*.png;*.bmp";
        private int m_Row;
        private ComboBox cobStage = new ComboBox { Name = "cobStage", DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private TextBox txtRFA, txtFamilyName, txtVersion, txtDownloadValue, txtComponentName, txtGBClassNo, txtGBClassTitle,
            txtManufacturer, txtBrand, txtDescription, txtThumbnail, txtPic, txtOther;

        /// <summary>
        /// 0 means no design stage is selected, which happens when dictionary group 1 has no
        /// entries.
        /// </summary>
        public int Stage { get { return cobStage.SelectedItem == null ? 0 : ((T_DataDict)cobStage.SelectedItem).Id; } }
        public string FamilyName { get { return txtFamilyName.Text.Trim(); } }
        public string Version { get { return txtVersion.Text.Trim(); } }
        public string DownloadValue { get { return txtDownloadValue.Text.Trim(); } }
        public string ComponentName { get { return txtComponentName.Text.Trim(); } }
        public string GBClassNo { get { return txtGBClassNo.Text.Trim(); } }
        public string GBClassTitle { get { return txtGBClassTitle.Text.Trim(); } }
        public string Manufacturer { get { return txtManufacturer.Text.Trim(); } }
        public string Brand { get { return txtBrand.Text.Trim(); } }
        public string Description { get { return txtDescription.Text.Trim(); } }
        public string RFA { get { return txtRFA.Text.Trim(); } }
        public string Thumbnail { get { return txtThumbnail.Text.Trim(); } }
        public string Pic { get { return txtPic.Text.Trim(); } }
        public string Other { get { return txtOther.Text.Trim(); } }

        public frmUploadFamily(EZuData.FamilyDbType fdbType, string ticket, string catName)
        {
            Text = "上传族";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            AddRow("所属分类：", new Label { Name = "lblCategory", Text = catName });
            txtRFA = AddFileRow("txtRFA", "族文件：", "族文件|*.rfa", false);
            txtFamilyName = AddRow("族名称：", new TextBox { Name = "txtFamilyName" });
            AddRow("设计阶段：", cobStage);
            txtVersion = AddRow("版本：", new TextBox { Name = "txtVersion", Text = "1" });
            txtDownloadValue = AddRow("下载财富值：", new TextBox { Name = "txtDownloadValue", Text = "0" });
            txtComponentName = AddRow("构件名称：", new TextBox { Name = "txtComponentName" });
            txtGBClassNo = AddRow("国标编号：", new TextBox { Name = "txtGBClassNo" });
            txtGBClassTitle = AddRow("国标名称：", new TextBox { Name = "txtGBClassTitle" });
            txtManufacturer = AddRow("生产厂商：", new TextBox { Name = "txtManufacturer" });
            txtBrand = AddRow("品牌：", new TextBox { Name = "txtBrand" });
            txtDescription = AddRow("描述：", new TextBox { Name = "txtDescription" });
            txtThumbnail = AddFileRow("txtThumbnail", "缩略图：", PicFilter, false);
            txtPic = AddFileRow("txtPic", "效果图：", PicFilter, true);
            txtOther = AddFileRow("txtOther", "其他文件：", "所有文件|*.*", true);
            // After the fifteen rows above, m_Row is 15, so the buttons sit at 20 + 28 × 15 = 440
            // and the window height is 55 + 420 = 475. btnOK has no DialogResult, so the form
            // stays open until Check sets one.
            Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 220, Top = 20 + 28 * m_Row };
            Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 305, Top = 20 + 28 * m_Row, DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { btnOK, btnCancel });
            ClientSize = new System.Drawing.Size(390, 55 + 28 * m_Row);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            btnOK.Click += (s, e) => Check();
            // The stages are the group 1 dictionary entries ordered by Serial and shown by their
            // Name through DisplayMember. The first entry is preselected when any exist.
            cobStage.Items.AddRange(new T_DataDictBLL(fdbType, ticket).GetDataColBygroupId(1).Values.Cast<T_DataDict>().OrderBy(d => d.Serial).ToArray());
            if (cobStage.Items.Count > 0) cobStage.SelectedIndex = 0;
        }

        private T AddRow<T>(string label, T control) where T : Control
        {
            // m_Row is read and then incremented, so the first row sits at 15 and the second at
            // 43. The label is moved down 3 px to line up with the 23 px high control.
            int top = 15 + 28 * m_Row++;
            Controls.Add(new Label { Text = label, Left = 10, Top = top + 3, Width = 85 });
            control.SetBounds(95, top, 280, 23);
            Controls.Add(control);
            return control;
        }

        private TextBox AddFileRow(string name, string label, string filter, bool multiselect)
        {
            TextBox txt = AddRow(label, new TextBox { Name = name });
            // The box is narrowed from 280 to 245 so that it ends at 340. This leaves room for the
            // 30 px browse button at 345, which ends at 375, the same right edge as the other
            // rows.
            txt.Width = 245;
            Button btn = new Button { Name = name + "Browse", Text = "...", Left = 345, Top = txt.Top - 1, Width = 30 };
            btn.Click += (s, e) =>
            {
                using (OpenFileDialog dlg = new OpenFileDialog { Filter = filter, Multiselect = multiselect })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return;
                    // Several chosen files are joined with ";", so a.png and b.png become
                    // "a.png;b.png". A single file is just its path.
                    txt.Text = string.Join(";", dlg.FileNames);
                    // Only after choosing the family file, and only while the name is still blank,
                    // the name is filled from the file name without its extension, e.g. Door.rfa
                    // gives Door.
                    if (txt == txtRFA && FamilyName == "") txtFamilyName.Text = Path.GetFileNameWithoutExtension(dlg.FileName);
                }
            };
            Controls.Add(btn);
            return txt;
        }

        private void Check()
        {
            int n;
            // The rules are checked in order and only the first failing one is shown. Both numbers
            // must parse as integers, but once both succeed n holds the second one. So only the
            // download value must also be non-negative: a Version of -1 passes, while a
            // DownloadValue of -1 is rejected.
            if (!File.Exists(RFA))
                HYMessageBox.Show("请选择族文件！");
            else if (FamilyName == "")
                HYMessageBox.Show("请输入族名称！");
            else if (!int.TryParse(Version, out n) || !int.TryParse(DownloadValue, out n) || n < 0)
                HYMessageBox.Show("版本和下载财富值须为整数！");
            else
                DialogResult = DialogResult.OK;
        }
    }
}

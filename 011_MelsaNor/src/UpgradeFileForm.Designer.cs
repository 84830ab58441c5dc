using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using Assist;

namespace MelsaNor
{
    public class UpgradeFileForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeFileForm));
            this.label1 = new System.Windows.Forms.Label();
            this.tbSPath = new System.Windows.Forms.TextBox();
            this.btnSPath = new System.Windows.Forms.Button();
            this.btnDPath = new System.Windows.Forms.Button();
            this.tbDPath = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkRFT = new System.Windows.Forms.CheckBox();
            this.chkRTE = new System.Windows.Forms.CheckBox();
            this.chkRFA = new System.Windows.Forms.CheckBox();
            this.chbRVT = new System.Windows.Forms.CheckBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.btnStart = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.tbOutput = new System.Windows.Forms.TextBox();
            this.labelCurrentUpdate = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "待升级文件夹";
            // 
            // tbSPath
            // 
            this.tbSPath.Location = new System.Drawing.Point(94, 9);
            this.tbSPath.Name = "tbSPath";
            this.tbSPath.Size = new System.Drawing.Size(289, 21);
            this.tbSPath.TabIndex = 1;
            this.tbSPath.Validating += new System.ComponentModel.CancelEventHandler(this.tbSPath_Validating);
            // 
            // btnSPath
            // 
            this.btnSPath.Location = new System.Drawing.Point(390, 8);
            this.btnSPath.Name = "btnSPath";
            this.btnSPath.Size = new System.Drawing.Size(75, 23);
            this.btnSPath.TabIndex = 2;
            this.btnSPath.Text = "浏览...";
            this.btnSPath.UseVisualStyleBackColor = true;
            this.btnSPath.Click += new System.EventHandler(this.btnSPath_Click);
            // 
            // btnDPath
            // 
            this.btnDPath.Location = new System.Drawing.Point(390, 35);
            this.btnDPath.Name = "btnDPath";
            this.btnDPath.Size = new System.Drawing.Size(75, 23);
            this.btnDPath.TabIndex = 5;
            this.btnDPath.Text = "浏览...";
            this.btnDPath.UseVisualStyleBackColor = true;
            this.btnDPath.Click += new System.EventHandler(this.btnDPath_Click);
            // 
            // tbDPath
            // 
            this.tbDPath.Location = new System.Drawing.Point(94, 36);
            this.tbDPath.Name = "tbDPath";
            this.tbDPath.Size = new System.Drawing.Size(289, 21);
            this.tbDPath.TabIndex = 4;
            this.tbDPath.Validating += new System.ComponentModel.CancelEventHandler(this.tbDPath_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 39);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "升级后拷贝到";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkRFT);
            this.groupBox1.Controls.Add(this.chkRTE);
            this.groupBox1.Controls.Add(this.chkRFA);
            this.groupBox1.Controls.Add(this.chbRVT);
            this.groupBox1.Location = new System.Drawing.Point(15, 64);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(449, 63);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "文件类型过滤";
            // 
            // chkRFT
            // 
            this.chkRFT.AutoSize = true;
            this.chkRFT.Location = new System.Drawing.Point(244, 31);
            this.chkRFT.Name = "chkRFT";
            this.chkRFT.Size = new System.Drawing.Size(54, 16);
            this.chkRFT.TabIndex = 3;
            this.chkRFT.Text = "*.RFT";
            this.chkRFT.UseVisualStyleBackColor = true;
            // 
            // chkRTE
            // 
            this.chkRTE.AutoSize = true;
            this.chkRTE.Location = new System.Drawing.Point(167, 31);
            this.chkRTE.Name = "chkRTE";
            this.chkRTE.Size = new System.Drawing.Size(54, 16);
            this.chkRTE.TabIndex = 2;
            this.chkRTE.Text = "*.RTE";
            this.chkRTE.UseVisualStyleBackColor = true;
            // 
            // chkRFA
            // 
            this.chkRFA.AutoSize = true;
            this.chkRFA.Location = new System.Drawing.Point(90, 31);
            this.chkRFA.Name = "chkRFA";
            this.chkRFA.Size = new System.Drawing.Size(54, 16);
            this.chkRFA.TabIndex = 1;
            this.chkRFA.Text = "*.RFA";
            this.chkRFA.UseVisualStyleBackColor = true;
            // 
            // chbRVT
            // 
            this.chbRVT.AutoSize = true;
            this.chbRVT.Location = new System.Drawing.Point(13, 31);
            this.chbRVT.Name = "chbRVT";
            this.chbRVT.Size = new System.Drawing.Size(54, 16);
            this.chbRVT.TabIndex = 0;
            this.chbRVT.Text = "*.RVT";
            this.chbRVT.UseVisualStyleBackColor = true;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(15, 279);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(449, 23);
            this.progressBar.TabIndex = 7;
            // 
            // btnStart
            // 
            this.btnStart.Location = new System.Drawing.Point(284, 308);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(75, 23);
            this.btnStart.TabIndex = 8;
            this.btnStart.Text = "开始升级";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnExit.Location = new System.Drawing.Point(389, 308);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 9;
            this.btnExit.Text = "退出";
            this.btnExit.UseVisualStyleBackColor = true;
            // 
            // tbOutput
            // 
            this.tbOutput.Location = new System.Drawing.Point(15, 133);
            this.tbOutput.Multiline = true;
            this.tbOutput.Name = "tbOutput";
            this.tbOutput.ReadOnly = true;
            this.tbOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbOutput.Size = new System.Drawing.Size(449, 118);
            this.tbOutput.TabIndex = 10;
            // 
            // labelCurrentUpdate
            // 
            this.labelCurrentUpdate.AutoSize = true;
            this.labelCurrentUpdate.Location = new System.Drawing.Point(13, 257);
            this.labelCurrentUpdate.Name = "labelCurrentUpdate";
            this.labelCurrentUpdate.Size = new System.Drawing.Size(53, 12);
            this.labelCurrentUpdate.TabIndex = 12;
            this.labelCurrentUpdate.Text = "等待升级";
            // 
            // UpgradeFileForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnExit;
            this.ClientSize = new System.Drawing.Size(477, 342);
            this.Controls.Add(this.labelCurrentUpdate);
            this.Controls.Add(this.tbOutput);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnDPath);
            this.Controls.Add(this.tbDPath);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnSPath);
            this.Controls.Add(this.tbSPath);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UpgradeFileForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "文件批量升级";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpgradeFileForm_FormClosing);
            this.Load += new System.EventHandler(this.UpgradeFileForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Autodesk.Revit.UI.ExternalCommandData m_Revit;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSPath;
        private System.Windows.Forms.Button btnSPath;
        private System.Windows.Forms.Button btnDPath;
        private System.Windows.Forms.TextBox tbDPath;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkRFT;
        private System.Windows.Forms.CheckBox chkRTE;
        private System.Windows.Forms.CheckBox chkRFA;
        private System.Windows.Forms.CheckBox chbRVT;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.TextBox tbOutput;
        private System.Windows.Forms.Label labelCurrentUpdate;

        //文件是否存在
        [DllImport("kernel32.dll")]
        public static extern IntPtr _lopen(string lpPathName, int iReadWrite);
        [DllImport("kernel32.dll")]
        public static extern bool CloseHandle(IntPtr hObject);

        //构造函数
        public UpgradeFileForm(Autodesk.Revit.UI.ExternalCommandData cmdData)
        {
            m_Revit = cmdData;
            InitializeComponent();
        }

        private void UpgradeFileForm_Load(object sender, EventArgs e)
        {
            LoadCompornentData();
        }

        //窗体Closing
        private void UpgradeFileForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveCompornentData();
        }

        //停止升级
        private void OnStop()
        {
            labelCurrentUpdate.Text = "等待升级";
            progressBar.Value = 0;
        }

        //开始升级按钮
        private void btnStart_Click(object sender, EventArgs e)
        {
            if (!chbRVT.Checked && !chkRFA.Checked && !chkRTE.Checked && !chkRFT.Checked)
            {
                MessageBox.Show("没有选中文件类型！", "Contoso提示");
                return;
            }
            if (tbSPath.Text.CompareTo("") == 0)
            {
                MessageBox.Show("源路径不能为空！", "Contoso提示");
                OnStop();
                return;
            }
            if (tbDPath.Text.CompareTo("") == 0)
            {
                MessageBox.Show("目标路径不能为空！", "Contoso提示");
                OnStop();
                return;
            }
            if (tbSPath.Text.CompareTo(tbDPath.Text) == 0)
            {
                MessageBox.Show("源路径不能与目标路径相同！", "Contoso提示");
                OnStop();
                return;
            }
            tbOutput.Text = "";

            List<Document> docList = new List<Document>();
            List<string> fileFillPathList = new List<string>();

            List<string> fileFillPathOldList = GetAllFile(SourcePath());
            if (fileFillPathOldList.Count == 0)
            {
                tbOutput.Text = "没有需要升级的文件!";
                return;
            }

            this.progressBar.Maximum = fileFillPathOldList.Count;
            this.progressBar.Value = 0;

            string outputString = "";
            for (int i = 0; i < fileFillPathOldList.Count; i++)
            {
                try
                {
                    string oneFileFillPath = "";
                    int docCount = docList.Count;
                    UpgradeFile(i + 1, fileFillPathOldList[i], ref oneFileFillPath, ref docList, ref outputString);
                    if (docList.Count > docCount)
                    {
                        fileFillPathList.Add(oneFileFillPath);
                    }
                    progressBar.Value += 1;
                    Refresh();
                }
                catch (Exception err)
                {
                    err.ToString();
                    progressBar.Value += 1;
                    Refresh();
                }
            }
            outputString += "文件升级完毕。";

            SaveAsOptions OpSave = new SaveAsOptions();
            OpSave.OverwriteExistingFile = true;
            for (int i = 0; i < docList.Count; i++)
            {
                try
                {

                    RevitVersionFuncs.SaveAs(docList[i], fileFillPathList[i], OpSave);
                    docList[i].Close();
                }
                catch (Exception er)
                {
                    string messageStr = er.Message;
                    outputString += GetFileName(fileFillPathList[i]) + "保存失败:" + messageStr + "\r\n";
                }

            }

            tbOutput.Text = outputString;
            OnStop();
        }

        //浏览源路径
        private void btnSPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog openDlg = new FolderBrowserDialog();
            if (openDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string mydocpath = openDlg.SelectedPath.ToString();
            if (mydocpath.CompareTo(tbDPath.Text) == 0)
            {
                MessageBox.Show("源路径不能与目标路径相同！", "Contoso提示");
                return;
            }
            this.tbSPath.Text = mydocpath;
        }

        //浏览目标路径
        private void btnDPath_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog openDlg = new FolderBrowserDialog();
            if (openDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            string mydocpath = openDlg.SelectedPath.ToString();
            if (mydocpath.CompareTo(tbSPath.Text) == 0)
            {
                MessageBox.Show("源路径不能与目标路径相同！", "Contoso提示");
                return;
            }
            this.tbDPath.Text = mydocpath;
        }

        //源路径改变
        private void tbSPath_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (tbSPath.Text.CompareTo("") == 0) return;
            if ((Path.HasExtension(tbSPath.Text)))
            {
                System.Windows.Forms.MessageBox.Show("源路径无效.", "Contoso提示");
                e.Cancel = true;
                this.tbSPath.Text = "";
            }
        }

        //目标路径改变
        private void tbDPath_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (tbDPath.Text.CompareTo("") == 0) return;
            if ((Path.HasExtension(tbDPath.Text)))
            {
                System.Windows.Forms.MessageBox.Show("目标路径无效.", "Contoso提示");
                e.Cancel = true;
                this.tbDPath.Text = "";
            }
        }

        //根据过滤类型获取文件
        private List<string> GetAllFile(string directory)
        {

            List<string> ret = new List<string>();
            DirectoryInfo dir = new DirectoryInfo(directory);
            //升级RVT文件
            if (chbRVT.Checked)
            {
                FileInfo[] rvtFiles = Array.FindAll(dir.GetFiles(), f => f.Extension.ToUpper() == ".RVT");
                foreach (var file in rvtFiles)
                {
                    ret.Add(file.FullName);
                }
            }
            //升级RFA文件
            if (chkRFA.Checked)
            {
                FileInfo[] rfaFiles = Array.FindAll(dir.GetFiles(), f => f.Extension.ToUpper() == ".RFA");
                foreach (var file in rfaFiles)
                {
                    ret.Add(file.FullName);
                }
            }
            //升级RTE文件
            if (chkRTE.Checked)
            {
                FileInfo[] rteFiles = Array.FindAll(dir.GetFiles(), f => f.Extension.ToUpper() == ".RTE");
                foreach (var file in rteFiles)
                {
                    ret.Add(file.FullName);
                }
            }
            //升级RFT文件
            if (chkRFT.Checked)
            {
                FileInfo[] rftFiles = Array.FindAll(dir.GetFiles(), f => f.Extension.ToUpper() == ".RFT");
                foreach (var file in rftFiles)
                {
                    ret.Add(file.FullName);
                }
            }
            //递归所有文件夹文件
            DirectoryInfo[] directories = dir.GetDirectories("*");
            foreach (var item in directories)
            {
                ret.AddRange(GetAllFile(item.FullName));
            }
            return ret;
        }

        //升级一个文件
        private void UpgradeFile(int index, string sFileFillPath, ref string dFileFillPath, ref List<Document> docList, ref string outputString)
        {
            labelCurrentUpdate.Text = "正在升级文件:" + sFileFillPath;
            Refresh();

            //文件的相对路径
            string tempPath = SourcePath();
            string relativeFillPath = sFileFillPath.Substring(tempPath.Length, sFileFillPath.Length - tempPath.Length);
            //文件目标部分带名称的的文件夹
            dFileFillPath = DestinationPath() + relativeFillPath;
            //文件的扩展名
            string ext = relativeFillPath.Substring(relativeFillPath.Length - 4, 4);

            //修改后文件的目录
            string path = GetPath(dFileFillPath);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            //复制文件到临时目录，升级后另存到目标目录.
            string tempfile = "temp" + index.ToString() + ext;
            string tempFilePath = Path.GetTempPath() + tempfile;

            //复制文件到临时目录
            try
            {
                File.Copy(sFileFillPath, tempFilePath, true);
            }
            catch (Exception er)
            {
                string messageStr = er.Message;
                outputString += GetFileName(sFileFillPath) + "升级失败\r\n";
                return;
            }

            //打开文件
            Document doc = null;
            doc = m_Revit.Application.Application.OpenDocumentFile(tempFilePath);
            if (doc == null)
            {
                outputString += GetFileName(sFileFillPath) + "升级失败\r\n";               
                return;
            }
            docList.Add(doc);
            outputString += GetFileName(sFileFillPath) + "升级成功\r\n";
        }

        //获得源文件夹路径
        private string SourcePath()
        {
            string path = tbSPath.Text;
            int len = path.Length - 1;
            if (path.LastIndexOf("\\") != len && path.LastIndexOf("/") != len)
            {
                path += "\\";
            }
            return path;
        }

        //获得转换后文件的绝对路径
        private string DestinationPath()
        {
            string path = tbDPath.Text;
            int len = path.Length - 1;
            if (path.LastIndexOf("\\") != len && path.LastIndexOf("/") != len)
            {
                path += "\\";
            }
            return path;
        }

        //根据文件的绝对路径得到文件的目录
        private string GetPath(string fileFillPath)
        {
            int index = fileFillPath.LastIndexOfAny(new[] { '\\', '/' });
            string path = fileFillPath.Substring(0, index + 1);
            return path;
        }

        //根据文件的绝对路径得到文件名
        private string GetFileName(string fileFillPath)
        {
            //得到文件名
            int index = fileFillPath.LastIndexOfAny(new[] { '\\', '/' });
            string filename = fileFillPath.Substring(index + 1, fileFillPath.Length - index - 1);
            return filename;
        }

        //加载组件上次保存数据
        private void LoadCompornentData()
        {
            tbOutput.Text = "";
            progressBar.Value = 0;
            labelCurrentUpdate.Text = "等待升级";
            OnStop();

            string path = Path.GetTempPath();
            string tempDataFileName = path + "UpgradeFileForm.dat";
            if (!File.Exists(tempDataFileName))
            {
                tbSPath.Text = "";
                tbDPath.Text = "";

                chbRVT.Checked = true;
                chkRFA.Checked = true;
                chkRTE.Checked = true;
                chkRFT.Checked = true;
                return;
            }
            FileStream fileStream = new FileStream(tempDataFileName, FileMode.Open);
            StreamReader sr = new StreamReader(fileStream);
            sr.BaseStream.Seek(0, SeekOrigin.Begin);
            //读取数据
            this.tbSPath.Text = sr.ReadLine();
            this.tbDPath.Text = sr.ReadLine();
            this.chbRVT.Checked = Convert.ToBoolean(sr.ReadLine());
            this.chkRFA.Checked = Convert.ToBoolean(sr.ReadLine());
            this.chkRTE.Checked = Convert.ToBoolean(sr.ReadLine());
            this.chkRFT.Checked = Convert.ToBoolean(sr.ReadLine());
            sr.Close();
            fileStream.Close();
        }

        //保存组件数据
        private void SaveCompornentData()
        {
            //保存上次打开文件夹的路径
            string path = Path.GetTempPath();
            string tempDataFileName = path + "UpgradeFileForm.dat";

            FileStream fileStream = new FileStream(tempDataFileName, FileMode.Create);
            StreamWriter sw = new StreamWriter(fileStream);
            //开始写入
            sw.WriteLine(this.tbSPath.Text);
            sw.WriteLine(this.tbDPath.Text);
            sw.WriteLine(chbRVT.Checked);
            sw.WriteLine(chkRFA.Checked);
            sw.WriteLine(chkRTE.Checked);
            sw.WriteLine(chkRFT.Checked);
            //清空缓冲区
            sw.Flush();
            //关闭流
            sw.Close();
            fileStream.Close();
        }
    }
}

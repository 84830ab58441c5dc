/*
 * A modal dialog lets the user choose the local-file mode (0) or the server mode (1), and a path
 * to an XML file for file mode. The constructor argument sets dlgType. When it is 0, Browse shows
 * a save dialog; any other value shows an open dialog. OK closes the dialog with DialogResult.OK
 * only when file mode has a non-empty path. ReadDlgData and SaveDlgData store the mode and the
 * path as two lines in a temp-folder file, and they go through the properties so the controls
 * match the loaded values.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Assist
{

	/// <summary>
	/// DlgSynergyType 的摘要说明。
	/// </summary>
	public class DlgSynergyType : System.Windows.Forms.Form
	{
		// 0: 协同数据设置
		// 1: 协同数据检查
		private int dlgType;

		// 0: 文件方式 
		// 1: 服务器方式
		private int synergyType;

		/// <summary>
		/// Kept in step with the text box by tbFileName_TextChanged, by the FileName setter and by
		/// Browse.
		/// </summary>
		private string fileName;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton rbByFile;
		private System.Windows.Forms.RadioButton rbByServer;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox tbFileName;
		private System.Windows.Forms.Button btnBrowse;

		public DlgSynergyType()
		{
			InitializeComponent();
		}

		/// <summary>
		/// type picks the browse dialog: 0 gives save, any other value gives open. The
		/// parameterless constructor leaves it at 0.
		/// </summary>
		public DlgSynergyType(int type)
		{
			InitializeComponent();

			this.dlgType = type;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			if(this.rbByFile.Checked == true)
			{
				this.synergyType = 0;

				// Goes through the setter, which writes the same text back into the box.
				this.FileName = this.tbFileName.Text; 
				if(string.IsNullOrEmpty(this.FileName))
				{
					MessageBox.Show("请先选择协同数据文件！");
					this.tbFileName.Focus();
					return;
				}
			}
			else
			{
				this.synergyType = 1;
			}

			// 设置对话框，返回OK，在调试程序中通过对话框的DialogResult属性判断是否单击了OK
		    this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The setter checks the file button for 0 and the server button for any other value, while
		/// the field keeps the raw value.
		/// </summary>
		public int SynergyType
		{
			set
			{
				this.synergyType = value;
				if(this.synergyType == 0)
				{
					this.rbByFile.Checked = true;
					return;
				}
				this.rbByServer.Checked = true;
			}
			get{return this.synergyType;}
		}
		 
		public string FileName
		{
			set
			{
				this.fileName = value;
				this.tbFileName.Text = this.fileName;
			}
			get
			{
				return this.fileName;
			}
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			if(this.dlgType == 0)	
			{
				// 协同数据设置
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "协同数据文件|*.xml";
				dlg.RestoreDirectory = true;
				dlg.FilterIndex = 1;

				if(dlg.ShowDialog() == DialogResult.OK)
				{
					this.tbFileName.Text = dlg.FileName;
					this.fileName = this.tbFileName.Text;
				}
			}
			else	
			{
				// 协同数据检查
				OpenFileDialog dlg = new OpenFileDialog();
				dlg.Filter = "协同数据文件|*.xml";
				dlg.RestoreDirectory = true;
				dlg.FilterIndex = 1;

				if(dlg.ShowDialog() == DialogResult.OK)
				{
					this.tbFileName.Text = dlg.FileName;
					this.fileName = this.tbFileName.Text;
				}
			}
		}

		public void ReadDlgData(string cmdName)
		{
			string dataPath = System.IO.Path.GetTempPath();
			// GetTempPath ends with a separator, so the result is the temp folder, then cmdName,
			// then ".dat".
			string strFileName = dataPath + cmdName + ".dat";
			// With no saved file, the designer defaults stay: file mode and the default path.
			if(!File.Exists(strFileName))
				return;

			FileStream fs = new FileStream(strFileName, FileMode.Open);
			StreamReader rd = new StreamReader(fs);

			rd.BaseStream.Seek(0,SeekOrigin.Begin);

			string str;
			str = rd.ReadLine();
			// The first line holds the mode. Convert.ToInt32 turns a null line into 0 and throws
			// FormatException on non-numeric text.
			this.SynergyType = Convert.ToInt32(str);

			str = rd.ReadLine();
			// The second line holds the path. It is null when the file has only one line.
			this.FileName = str;
		 
			rd.Close();
			fs.Close();
		}

		public void SaveDlgData(string cmdName)
		{
			string dataPath = System.IO.Path.GetTempPath();
			string strFileName = dataPath + cmdName + ".dat";

			// FileMode.Create overwrites any earlier file for the same cmdName.
			FileStream fs = new FileStream(strFileName, FileMode.Create);
			StreamWriter wr = new StreamWriter(fs);

			// This line order must match ReadDlgData: mode first, then path.
			wr.WriteLine(this.SynergyType.ToString());
			wr.WriteLine(this.FileName);

			wr.Flush();
			wr.Close();
			fs.Close();
		}

		

		private void rbByFile_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.rbByFile.Checked == true)
			{
				this.btnBrowse.Enabled = true;
				this.tbFileName.Enabled = true;
			}
			else
			{
				this.btnBrowse.Enabled = false;
				this.tbFileName.Enabled = false;
			}
		}

		private void rbByServer_CheckedChanged(object sender, System.EventArgs e)
		{
			// Tests rbByFile, not its own button, so both handlers apply the same enable rule.
			if(this.rbByFile.Checked == true)
			{
				this.btnBrowse.Enabled = true;
				this.tbFileName.Enabled = true;
			}
			else
			{
				this.btnBrowse.Enabled = false;
				this.tbFileName.Enabled = false;
			}
		}

		private void tbFileName_TextChanged(object sender, System.EventArgs e)
		{
			// Keeps the field current while the user types, so FileName matches the box before OK
			// is pressed.
			this.fileName = this.tbFileName.Text;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgSynergyType));
			this.rbByFile = new System.Windows.Forms.RadioButton();
			this.rbByServer = new System.Windows.Forms.RadioButton();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tbFileName = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// rbByFile
			// 
			this.rbByFile.AutoSize = true;
			this.rbByFile.Checked = true;
			this.rbByFile.Location = new System.Drawing.Point(25, 21);
			this.rbByFile.Name = "rbByFile";
			this.rbByFile.Size = new System.Drawing.Size(95, 16);
			this.rbByFile.TabIndex = 0;
			this.rbByFile.TabStop = true;
			this.rbByFile.Text = "本地文件方式";
			this.rbByFile.UseVisualStyleBackColor = true;
			this.rbByFile.CheckedChanged += new System.EventHandler(this.rbByFile_CheckedChanged);
			// 
			// rbByServer
			// 
			this.rbByServer.AutoSize = true;
			this.rbByServer.Location = new System.Drawing.Point(25, 56);
			this.rbByServer.Name = "rbByServer";
			this.rbByServer.Size = new System.Drawing.Size(83, 16);
			this.rbByServer.TabIndex = 0;
			this.rbByServer.Text = "服务器方式";
			this.rbByServer.UseVisualStyleBackColor = true;
			this.rbByServer.CheckedChanged += new System.EventHandler(this.rbByServer_CheckedChanged);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(68, 89);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "确定";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(235, 89);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "取消";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// tbFileName
			// 
			this.tbFileName.Location = new System.Drawing.Point(126, 20);
			this.tbFileName.Name = "tbFileName";
			this.tbFileName.Size = new System.Drawing.Size(184, 21);
			this.tbFileName.TabIndex = 2;
			this.tbFileName.Text = "C:\\SynergyData.xml";
			this.tbFileName.TextChanged += new System.EventHandler(this.tbFileName_TextChanged);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(316, 18);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(32, 23);
			this.btnBrowse.TabIndex = 3;
			this.btnBrowse.Text = "...";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// DlgSynergyType
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 128);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.tbFileName);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.rbByServer);
			this.Controls.Add(this.rbByFile);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgSynergyType";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "选择协同工作方式";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}

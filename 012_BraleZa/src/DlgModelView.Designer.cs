namespace BraleZa
{
    partial class DlgModelView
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
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgModelView));
            this.tvByCategory = new BraleZa.HcTriStateTreeView();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.tvByLevel = new BraleZa.HcTriStateTreeView();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tvByCategory
            // 
            this.tvByCategory.CheckBoxes = true;
            this.tvByCategory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvByCategory.Location = new System.Drawing.Point(4, 4);
            this.tvByCategory.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tvByCategory.Name = "tvByCategory";
            this.tvByCategory.Size = new System.Drawing.Size(283, 583);
            this.tvByCategory.TabIndex = 0;
            this.tvByCategory.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvByCategory_AfterCheck);
            this.tvByCategory.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvByCategory_NodeMouseDoubleClick);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(299, 620);
            this.tabControl1.TabIndex = 1;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.tvByCategory);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPage1.Size = new System.Drawing.Size(291, 591);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "类别";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.tvByLevel);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tabPage2.Size = new System.Drawing.Size(291, 591);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "标高";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tvByLevel
            // 
            this.tvByLevel.CheckBoxes = true;
            this.tvByLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvByLevel.Location = new System.Drawing.Point(4, 4);
            this.tvByLevel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.tvByLevel.Name = "tvByLevel";
            this.tvByLevel.Size = new System.Drawing.Size(283, 583);
            this.tvByLevel.TabIndex = 1;
            this.tvByLevel.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvByLevel_AfterCheck);
            this.tvByLevel.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvByLevel_AfterSelect);
            this.tvByLevel.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvByLevel_NodeMouseDoubleClick);
            // 
            // DlgModelView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(299, 620);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgModelView";
            this.ShowInTaskbar = false;
            this.Text = "模型浏览器";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgModelView_FormClosing);
            this.Load += new System.EventHandler(this.DlgModelView_Load);
            this.MouseLeave += new System.EventHandler(this.DlgModelView_MouseLeave);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public HcTriStateTreeView tvByCategory;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        public HcTriStateTreeView tvByLevel;
    }
}

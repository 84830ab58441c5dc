namespace WelviVio.SynoFen.Tools.FormatPainter
{
    partial class FormatPainterForm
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatPainterForm));
            this.btnSelNone = new System.Windows.Forms.Button();
            this.btnSelAll = new System.Windows.Forms.Button();
            this.btnSelReverse = new System.Windows.Forms.Button();
            this.dbgPropertiesList = new System.Windows.Forms.DataGridView();
            this.ColumnName = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnExit = new System.Windows.Forms.Button();
            this.dataGridViewCheckBoxColumn1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dbgPropertiesList)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSelNone
            // 
            this.btnSelNone.Location = new System.Drawing.Point(268, 47);
            this.btnSelNone.Name = "btnSelNone";
            this.btnSelNone.Size = new System.Drawing.Size(75, 23);
            this.btnSelNone.TabIndex = 11;
            this.btnSelNone.Text = "全不选";
            this.btnSelNone.UseVisualStyleBackColor = true;
            this.btnSelNone.Click += new System.EventHandler(this.btnSelNone_Click);
            // 
            // btnSelAll
            // 
            this.btnSelAll.Location = new System.Drawing.Point(268, 8);
            this.btnSelAll.Name = "btnSelAll";
            this.btnSelAll.Size = new System.Drawing.Size(75, 23);
            this.btnSelAll.TabIndex = 10;
            this.btnSelAll.Text = "全选";
            this.btnSelAll.UseVisualStyleBackColor = true;
            this.btnSelAll.Click += new System.EventHandler(this.btnSelAll_Click);
            // 
            // btnSelReverse
            // 
            this.btnSelReverse.Location = new System.Drawing.Point(268, 86);
            this.btnSelReverse.Name = "btnSelReverse";
            this.btnSelReverse.Size = new System.Drawing.Size(75, 23);
            this.btnSelReverse.TabIndex = 12;
            this.btnSelReverse.Text = "反选";
            this.btnSelReverse.UseVisualStyleBackColor = true;
            this.btnSelReverse.Click += new System.EventHandler(this.btnSelReverse_Click);
            // 
            // dbgPropertiesList
            // 
            this.dbgPropertiesList.AllowUserToAddRows = false;
            this.dbgPropertiesList.AllowUserToDeleteRows = false;
            this.dbgPropertiesList.AllowUserToResizeRows = false;
            this.dbgPropertiesList.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dbgPropertiesList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dbgPropertiesList.ColumnHeadersHeight = 24;
            this.dbgPropertiesList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dbgPropertiesList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName,
            this.ColumnValue});
            this.dbgPropertiesList.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dbgPropertiesList.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dbgPropertiesList.Location = new System.Drawing.Point(11, 8);
            this.dbgPropertiesList.MultiSelect = false;
            this.dbgPropertiesList.Name = "dbgPropertiesList";
            this.dbgPropertiesList.RowHeadersVisible = false;
            this.dbgPropertiesList.RowTemplate.Height = 20;
            this.dbgPropertiesList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dbgPropertiesList.Size = new System.Drawing.Size(251, 354);
            this.dbgPropertiesList.StandardTab = true;
            this.dbgPropertiesList.TabIndex = 16;
            this.dbgPropertiesList.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dbgPropertiesList_CellPainting);
            // 
            // ColumnName
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.NullValue = false;
            this.ColumnName.DefaultCellStyle = dataGridViewCellStyle1;
            this.ColumnName.HeaderText = "参数名";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.Width = 150;
            // 
            // ColumnValue
            // 
            this.ColumnValue.HeaderText = "参数值";
            this.ColumnValue.Name = "ColumnValue";
            this.ColumnValue.ReadOnly = true;
            this.ColumnValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColumnValue.Width = 80;
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(268, 339);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(75, 23);
            this.btnExit.TabIndex = 18;
            this.btnExit.Text = "退出";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // dataGridViewCheckBoxColumn1
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.NullValue = false;
            this.dataGridViewCheckBoxColumn1.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewCheckBoxColumn1.HeaderText = "参数名";
            this.dataGridViewCheckBoxColumn1.Name = "dataGridViewCheckBoxColumn1";
            this.dataGridViewCheckBoxColumn1.Width = 110;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.HeaderText = "参数值";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn1.Width = 60;
            // 
            // FormatPainterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(347, 372);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.dbgPropertiesList);
            this.Controls.Add(this.btnSelReverse);
            this.Controls.Add(this.btnSelNone);
            this.Controls.Add(this.btnSelAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormatPainterForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "格式刷";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormatPainterForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormatPainterForm_FormClosed);
            this.Load += new System.EventHandler(this.FormatPainterForm_Load);
            this.MouseLeave += new System.EventHandler(this.FormatPainterForm_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.dbgPropertiesList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSelNone;
        private System.Windows.Forms.Button btnSelAll;
        private System.Windows.Forms.Button btnSelReverse;
        private System.Windows.Forms.DataGridView dbgPropertiesList;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnValue;
    }
}

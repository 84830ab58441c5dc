namespace WelviVio.SynoFen.Tools.UI
{
    partial class FormArcLineLayout
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkAngle = new System.Windows.Forms.CheckBox();
            this.txtAngle = new WelviVio.Controls.HYTextBox();
            this.labelAngle = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelSpaceToStart = new System.Windows.Forms.Label();
            this.txtMargin = new WelviVio.Controls.HYTextBox();
            this.txtCount = new WelviVio.Controls.HYTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tblevel = new WelviVio.Controls.HYTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkAngle);
            this.groupBox2.Controls.Add(this.txtAngle);
            this.groupBox2.Controls.Add(this.labelAngle);
            this.groupBox2.Location = new System.Drawing.Point(5, 92);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(170, 76);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "设备角度";
            // 
            // checkAngle
            // 
            this.checkAngle.AutoSize = true;
            this.checkAngle.Location = new System.Drawing.Point(9, 22);
            this.checkAngle.Name = "checkAngle";
            this.checkAngle.Size = new System.Drawing.Size(156, 16);
            this.checkAngle.TabIndex = 7;
            this.checkAngle.Text = "相对于圆弧切线自动调整";
            this.checkAngle.UseVisualStyleBackColor = true;
            this.checkAngle.CheckedChanged += new System.EventHandler(this.checkAngle_CheckedChanged);
            // 
            // txtAngle
            // 
            this.txtAngle.Efficacious = -1;
            this.txtAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtAngle.IsEmpty = false;
            this.txtAngle.IsInputMinus = false;
            this.txtAngle.IsInputPlus = false;
            this.txtAngle.IsInt = WelviVio.Controls.NumberType.Int;
            this.txtAngle.IsNumber = WelviVio.Controls.InputSelection.OnlyNumber;
            this.txtAngle.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtAngle.IsRecord = true;
            this.txtAngle.IsRemoveZero = true;
            this.txtAngle.Location = new System.Drawing.Point(76, 44);
            this.txtAngle.Name = "txtAngle";
            this.txtAngle.Prefix = "";
            this.txtAngle.Size = new System.Drawing.Size(83, 21);
            this.txtAngle.TabIndex = 0;
            // 
            // labelAngle
            // 
            this.labelAngle.AutoSize = true;
            this.labelAngle.Location = new System.Drawing.Point(8, 48);
            this.labelAngle.Name = "labelAngle";
            this.labelAngle.Size = new System.Drawing.Size(65, 12);
            this.labelAngle.TabIndex = 1;
            this.labelAngle.Text = "角度(°)：";
            this.labelAngle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelSpaceToStart);
            this.groupBox1.Controls.Add(this.txtMargin);
            this.groupBox1.Controls.Add(this.txtCount);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(5, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(170, 80);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "设置";
            // 
            // labelSpaceToStart
            // 
            this.labelSpaceToStart.AutoSize = true;
            this.labelSpaceToStart.Location = new System.Drawing.Point(20, 51);
            this.labelSpaceToStart.Name = "labelSpaceToStart";
            this.labelSpaceToStart.Size = new System.Drawing.Size(53, 12);
            this.labelSpaceToStart.TabIndex = 4;
            this.labelSpaceToStart.Text = "边距比：";
            this.labelSpaceToStart.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtMargin
            // 
            this.txtMargin.Efficacious = -1;
            this.txtMargin.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtMargin.IsEmpty = false;
            this.txtMargin.IsInputMinus = false;
            this.txtMargin.IsInputPlus = false;
            this.txtMargin.IsInt = WelviVio.Controls.NumberType.Double;
            this.txtMargin.IsNumber = WelviVio.Controls.InputSelection.OnlyNumber;
            this.txtMargin.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtMargin.IsRecord = true;
            this.txtMargin.IsRemoveZero = true;
            this.txtMargin.Location = new System.Drawing.Point(76, 47);
            this.txtMargin.Name = "txtMargin";
            this.txtMargin.Prefix = "";
            this.txtMargin.Size = new System.Drawing.Size(83, 21);
            this.txtMargin.TabIndex = 1;
            // 
            // txtCount
            // 
            this.txtCount.Efficacious = -1;
            this.txtCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtCount.IsEmpty = false;
            this.txtCount.IsInputMinus = false;
            this.txtCount.IsInputPlus = false;
            this.txtCount.IsInt = WelviVio.Controls.NumberType.Int;
            this.txtCount.IsNumber = WelviVio.Controls.InputSelection.OnlyNumber;
            this.txtCount.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtCount.IsRecord = true;
            this.txtCount.IsRemoveZero = true;
            this.txtCount.Location = new System.Drawing.Point(76, 21);
            this.txtCount.Name = "txtCount";
            this.txtCount.Prefix = "";
            this.txtCount.Size = new System.Drawing.Size(83, 21);
            this.txtCount.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "数量：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tblevel
            // 
            this.tblevel.Efficacious = -1;
            this.tblevel.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tblevel.IsEmpty = true;
            this.tblevel.IsInputMinus = true;
            this.tblevel.IsInputPlus = false;
            this.tblevel.IsInt = WelviVio.Controls.NumberType.Double;
            this.tblevel.IsNumber = WelviVio.Controls.InputSelection.OnlyNumber;
            this.tblevel.IsPositive = WelviVio.Controls.SymbolSelect.All;
            this.tblevel.IsRecord = false;
            this.tblevel.IsRemoveZero = false;
            this.tblevel.Location = new System.Drawing.Point(81, 178);
            this.tblevel.Name = "tblevel";
            this.tblevel.Prefix = "";
            this.tblevel.Size = new System.Drawing.Size(83, 21);
            this.tblevel.TabIndex = 14;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(1, 181);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 12);
            this.label4.TabIndex = 13;
            this.label4.Text = "相对标高(m)：";
            // 
            // FormArcLineLayout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(181, 209);
            this.Controls.Add(this.tblevel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormArcLineLayout";
            this.Text = "弧线均布";
            this.Deactivate += new System.EventHandler(this.FormArcLineLayout_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormArcLineLayout_FormClosing);
            this.Load += new System.EventHandler(this.FormArcLineLayout_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkAngle;
        private WelviVio.Controls.HYTextBox txtAngle;
        private System.Windows.Forms.Label labelAngle;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelSpaceToStart;
        private WelviVio.Controls.HYTextBox txtMargin;
        private WelviVio.Controls.HYTextBox txtCount;
        private System.Windows.Forms.Label label1;
        private WelviVio.Controls.HYTextBox tblevel;
        private System.Windows.Forms.Label label4;
    }
}

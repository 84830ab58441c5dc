namespace WelviVio.SynoFen.Tools.UI
{
    partial class FormSectorLayout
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioC = new System.Windows.Forms.RadioButton();
            this.radioR = new System.Windows.Forms.RadioButton();
            this.radioNone = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkAngle = new System.Windows.Forms.CheckBox();
            this.txtAngle = new WelviVio.Controls.HYTextBox();
            this.labelAngle = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtMargin = new WelviVio.Controls.HYTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtCCount = new WelviVio.Controls.HYTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRCount = new WelviVio.Controls.HYTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tblevel = new WelviVio.Controls.HYTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioC);
            this.groupBox3.Controls.Add(this.radioR);
            this.groupBox3.Controls.Add(this.radioNone);
            this.groupBox3.Location = new System.Drawing.Point(5, 198);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(177, 49);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "错位方式";
            // 
            // radioC
            // 
            this.radioC.AutoSize = true;
            this.radioC.Location = new System.Drawing.Point(100, 22);
            this.radioC.Name = "radioC";
            this.radioC.Size = new System.Drawing.Size(71, 16);
            this.radioC.TabIndex = 2;
            this.radioC.TabStop = true;
            this.radioC.Text = "周向递减";
            this.radioC.UseVisualStyleBackColor = true;
            // 
            // radioR
            // 
            this.radioR.AutoSize = true;
            this.radioR.Location = new System.Drawing.Point(49, 22);
            this.radioR.Name = "radioR";
            this.radioR.Size = new System.Drawing.Size(47, 16);
            this.radioR.TabIndex = 1;
            this.radioR.TabStop = true;
            this.radioR.Text = "径向";
            this.radioR.UseVisualStyleBackColor = true;
            // 
            // radioNone
            // 
            this.radioNone.AutoSize = true;
            this.radioNone.Location = new System.Drawing.Point(10, 22);
            this.radioNone.Name = "radioNone";
            this.radioNone.Size = new System.Drawing.Size(35, 16);
            this.radioNone.TabIndex = 0;
            this.radioNone.Text = "无";
            this.radioNone.UseVisualStyleBackColor = true;
            this.radioNone.CheckedChanged += new System.EventHandler(this.radioNone_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkAngle);
            this.groupBox2.Controls.Add(this.txtAngle);
            this.groupBox2.Controls.Add(this.labelAngle);
            this.groupBox2.Location = new System.Drawing.Point(5, 116);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(177, 76);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "设备角度";
            // 
            // checkAngle
            // 
            this.checkAngle.AutoSize = true;
            this.checkAngle.Location = new System.Drawing.Point(10, 22);
            this.checkAngle.Name = "checkAngle";
            this.checkAngle.Size = new System.Drawing.Size(156, 16);
            this.checkAngle.TabIndex = 9;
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
            this.txtAngle.IsInt = WelviVio.Controls.NumberType.Integer;
            this.txtAngle.IsNumber = WelviVio.Controls.InputSelection.YinYes;
            this.txtAngle.IsPositive = WelviVio.Controls.SymbolSelect.accord;
            this.txtAngle.IsRecord = true;
            this.txtAngle.IsRemoveZero = true;
            this.txtAngle.Location = new System.Drawing.Point(70, 44);
            this.txtAngle.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.txtAngle.Name = "txtAngle";
            this.txtAngle.Prefix = "";
            this.txtAngle.Size = new System.Drawing.Size(96, 21);
            this.txtAngle.TabIndex = 0;
            // 
            // labelAngle
            // 
            this.labelAngle.AutoSize = true;
            this.labelAngle.Location = new System.Drawing.Point(7, 48);
            this.labelAngle.Name = "labelAngle";
            this.labelAngle.Size = new System.Drawing.Size(65, 12);
            this.labelAngle.TabIndex = 1;
            this.labelAngle.Text = "角度(°)：";
            this.labelAngle.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtMargin);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtCCount);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtRCount);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(5, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(177, 105);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "设置";
            // 
            // txtMargin
            // 
            this.txtMargin.Efficacious = -1;
            this.txtMargin.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtMargin.IsEmpty = false;
            this.txtMargin.IsInputMinus = false;
            this.txtMargin.IsInputPlus = false;
            this.txtMargin.IsInt = WelviVio.Controls.NumberType.Decimal;
            this.txtMargin.IsNumber = WelviVio.Controls.InputSelection.YinYes;
            this.txtMargin.IsPositive = WelviVio.Controls.SymbolSelect.accord;
            this.txtMargin.IsRecord = true;
            this.txtMargin.IsRemoveZero = true;
            this.txtMargin.Location = new System.Drawing.Point(70, 72);
            this.txtMargin.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.txtMargin.Name = "txtMargin";
            this.txtMargin.Prefix = "";
            this.txtMargin.Size = new System.Drawing.Size(96, 21);
            this.txtMargin.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "边距比：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtCCount
            // 
            this.txtCCount.Efficacious = -1;
            this.txtCCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtCCount.IsEmpty = false;
            this.txtCCount.IsInputMinus = false;
            this.txtCCount.IsInputPlus = false;
            this.txtCCount.IsInt = WelviVio.Controls.NumberType.Integer;
            this.txtCCount.IsNumber = WelviVio.Controls.InputSelection.YinYes;
            this.txtCCount.IsPositive = WelviVio.Controls.SymbolSelect.accord;
            this.txtCCount.IsRecord = true;
            this.txtCCount.IsRemoveZero = true;
            this.txtCCount.Location = new System.Drawing.Point(70, 46);
            this.txtCCount.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.txtCCount.Name = "txtCCount";
            this.txtCCount.Prefix = "";
            this.txtCCount.Size = new System.Drawing.Size(96, 21);
            this.txtCCount.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "周向数量：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtRCount
            // 
            this.txtRCount.Efficacious = -1;
            this.txtRCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRCount.IsEmpty = false;
            this.txtRCount.IsInputMinus = false;
            this.txtRCount.IsInputPlus = false;
            this.txtRCount.IsInt = WelviVio.Controls.NumberType.Integer;
            this.txtRCount.IsNumber = WelviVio.Controls.InputSelection.YinYes;
            this.txtRCount.IsPositive = WelviVio.Controls.SymbolSelect.accord;
            this.txtRCount.IsRecord = true;
            this.txtRCount.IsRemoveZero = true;
            this.txtRCount.Location = new System.Drawing.Point(70, 20);
            this.txtRCount.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.txtRCount.Name = "txtRCount";
            this.txtRCount.Prefix = "";
            this.txtRCount.Size = new System.Drawing.Size(96, 21);
            this.txtRCount.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "径向数量：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tblevel
            // 
            this.tblevel.Efficacious = -1;
            this.tblevel.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tblevel.IsEmpty = true;
            this.tblevel.IsInputMinus = true;
            this.tblevel.IsInputPlus = false;
            this.tblevel.IsInt = WelviVio.Controls.NumberType.Decimal;
            this.tblevel.IsNumber = WelviVio.Controls.InputSelection.YinYes;
            this.tblevel.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.tblevel.IsRecord = false;
            this.tblevel.IsRemoveZero = false;
            this.tblevel.Location = new System.Drawing.Point(88, 256);
            this.tblevel.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tblevel.Name = "tblevel";
            this.tblevel.Prefix = "";
            this.tblevel.Size = new System.Drawing.Size(94, 21);
            this.tblevel.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 259);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "相对标高(m)：";
            // 
            // FormSectorLayout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(186, 286);
            this.Controls.Add(this.tblevel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSectorLayout";
            this.Text = "扇形均布";
            this.Deactivate += new System.EventHandler(this.FormSectorLayout_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSectorLayout_FormClosing);
            this.Load += new System.EventHandler(this.FormSectorLayout_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioC;
        private System.Windows.Forms.RadioButton radioR;
        private System.Windows.Forms.RadioButton radioNone;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkAngle;
        private Controls.HYTextBox txtAngle;
        private System.Windows.Forms.Label labelAngle;
        private System.Windows.Forms.GroupBox groupBox1;
        private Controls.HYTextBox txtMargin;
        private System.Windows.Forms.Label label3;
        private Controls.HYTextBox txtCCount;
        private System.Windows.Forms.Label label2;
        private Controls.HYTextBox txtRCount;
        private System.Windows.Forms.Label label1;
        private Controls.HYTextBox tblevel;
        private System.Windows.Forms.Label label4;
    }
}

using WelviVio.Controls;

namespace WelviVio.SynoFen.Tools.UI
{
    partial class FormRetangleAverageLayout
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioCol = new System.Windows.Forms.RadioButton();
            this.radioRow = new System.Windows.Forms.RadioButton();
            this.radioNone = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtAngle = new WelviVio.Controls.HYTextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtRowAngle = new WelviVio.Controls.HYTextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtMargin = new WelviVio.Controls.HYTextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtColCount = new WelviVio.Controls.HYTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtRowCount = new WelviVio.Controls.HYTextBox();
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
            this.groupBox3.Controls.Add(this.radioCol);
            this.groupBox3.Controls.Add(this.radioRow);
            this.groupBox3.Controls.Add(this.radioNone);
            this.groupBox3.Location = new System.Drawing.Point(7, 202);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(170, 49);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "错位方式";
            // 
            // radioCol
            // 
            this.radioCol.AutoSize = true;
            this.radioCol.Location = new System.Drawing.Point(126, 22);
            this.radioCol.Name = "radioCol";
            this.radioCol.Size = new System.Drawing.Size(35, 16);
            this.radioCol.TabIndex = 2;
            this.radioCol.TabStop = true;
            this.radioCol.Text = "列";
            this.radioCol.UseVisualStyleBackColor = true;
            // 
            // radioRow
            // 
            this.radioRow.AutoSize = true;
            this.radioRow.Location = new System.Drawing.Point(68, 22);
            this.radioRow.Name = "radioRow";
            this.radioRow.Size = new System.Drawing.Size(35, 16);
            this.radioRow.TabIndex = 1;
            this.radioRow.TabStop = true;
            this.radioRow.Text = "行";
            this.radioRow.UseVisualStyleBackColor = true;
            // 
            // radioNone
            // 
            this.radioNone.AutoSize = true;
            this.radioNone.Checked = true;
            this.radioNone.Location = new System.Drawing.Point(10, 22);
            this.radioNone.Name = "radioNone";
            this.radioNone.Size = new System.Drawing.Size(35, 16);
            this.radioNone.TabIndex = 0;
            this.radioNone.TabStop = true;
            this.radioNone.Text = "无";
            this.radioNone.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.txtAngle);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(7, 143);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(170, 53);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "设备角度";
            // 
            // txtAngle
            // 
            txtAngle.Efficacious = ((short)(-1));
            this.txtAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
            txtAngle.IsEmpty = false;
            txtAngle.IsInputMinus = false;
            txtAngle.IsInputPlus = false;
            txtAngle.IsInt = WelviVio.Controls.NumberType.正整数或负整数;
            txtAngle.IsNumber = WelviVio.Controls.InputSelection.数字限制;
            txtAngle.IsPositive = WelviVio.Controls.SymbolSelect.正数;
            txtAngle.IsRecord = true;
            txtAngle.IsRemoveZero = true;
            this.txtAngle.Location = new System.Drawing.Point(82, 20);
            this.txtAngle.Name = "txtAngle";
            txtAngle.Prefix = "";
            this.txtAngle.Size = new System.Drawing.Size(77, 21);
            this.txtAngle.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(19, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 1;
            this.label6.Text = "角度(°)：";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtRowAngle);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtMargin);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtColCount);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtRowCount);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(7, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(170, 131);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "设置";
            // 
            // txtRowAngle
            // 
            txtRowAngle.Efficacious = ((short)(-1));
            this.txtRowAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
            txtRowAngle.IsEmpty = false;
            txtRowAngle.IsInputMinus = false;
            txtRowAngle.IsInputPlus = false;
            txtRowAngle.IsInt = WelviVio.Controls.NumberType.正整数或负整数;
            txtRowAngle.IsNumber = WelviVio.Controls.InputSelection.数字限制;
            txtRowAngle.IsPositive = WelviVio.Controls.SymbolSelect.正数;
            txtRowAngle.IsRecord = true;
            txtRowAngle.IsRemoveZero = true;
            this.txtRowAngle.Location = new System.Drawing.Point(82, 98);
            this.txtRowAngle.Name = "txtRowAngle";
            txtRowAngle.Prefix = "";
            this.txtRowAngle.Size = new System.Drawing.Size(77, 21);
            this.txtRowAngle.TabIndex = 4;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 102);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "行向角(°)：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtMargin
            // 
            txtMargin.Efficacious = ((short)(-1));
            this.txtMargin.ImeMode = System.Windows.Forms.ImeMode.Disable;
            txtMargin.IsEmpty = false;
            txtMargin.IsInputMinus = false;
            txtMargin.IsInputPlus = false;
            txtMargin.IsInt = WelviVio.Controls.NumberType.分数;
            txtMargin.IsNumber = WelviVio.Controls.InputSelection.数字限制;
            txtMargin.IsPositive = WelviVio.Controls.SymbolSelect.正数;
            txtMargin.IsRecord = true;
            txtMargin.IsRemoveZero = true;
            this.txtMargin.Location = new System.Drawing.Point(82, 72);
            this.txtMargin.Name = "txtMargin";
            txtMargin.Prefix = "";
            this.txtMargin.Size = new System.Drawing.Size(77, 21);
            this.txtMargin.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(31, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "边距比：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtColCount
            // 
            txtColCount.Efficacious = ((short)(-1));
            this.txtColCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            txtColCount.IsEmpty = false;
            txtColCount.IsInputMinus = false;
            txtColCount.IsInputPlus = false;
            txtColCount.IsInt = WelviVio.Controls.NumberType.正整数或负整数;
            txtColCount.IsNumber = WelviVio.Controls.InputSelection.数字限制;
            txtColCount.IsPositive = WelviVio.Controls.SymbolSelect.正数;
            txtColCount.IsRecord = true;
            txtColCount.IsRemoveZero = true;
            this.txtColCount.Location = new System.Drawing.Point(82, 46);
            this.txtColCount.Name = "txtColCount";
            txtColCount.Prefix = "";
            this.txtColCount.Size = new System.Drawing.Size(77, 21);
            this.txtColCount.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(43, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "列数：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txtRowCount
            // 
            txtRowCount.Efficacious = ((short)(-1));
            this.txtRowCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            txtRowCount.IsEmpty = false;
            txtRowCount.IsInputMinus = false;
            txtRowCount.IsInputPlus = false;
            txtRowCount.IsInt = WelviVio.Controls.NumberType.正整数或负整数;
            txtRowCount.IsNumber = WelviVio.Controls.InputSelection.数字限制;
            txtRowCount.IsPositive = WelviVio.Controls.SymbolSelect.正数;
            txtRowCount.IsRecord = true;
            txtRowCount.IsRemoveZero = true;
            this.txtRowCount.Location = new System.Drawing.Point(82, 20);
            this.txtRowCount.Name = "txtRowCount";
            txtRowCount.Prefix = "";
            this.txtRowCount.Size = new System.Drawing.Size(77, 21);
            this.txtRowCount.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(43, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "行数：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tblevel
            // 
            tblevel.Efficacious = ((short)(-1));
            this.tblevel.ImeMode = System.Windows.Forms.ImeMode.Disable;
            tblevel.IsEmpty = true;
            tblevel.IsInputMinus = true;
            tblevel.IsInputPlus = false;
            tblevel.IsInt = WelviVio.Controls.NumberType.分数;
            tblevel.IsNumber = WelviVio.Controls.InputSelection.数字限制;
            tblevel.IsPositive = WelviVio.Controls.SymbolSelect.无;
            tblevel.IsRecord = false;
            tblevel.IsRemoveZero = false;
            this.tblevel.Location = new System.Drawing.Point(89, 261);
            this.tblevel.Name = "tblevel";
            tblevel.Prefix = "";
            this.tblevel.Size = new System.Drawing.Size(77, 21);
            this.tblevel.TabIndex = 14;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 264);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(83, 12);
            this.label4.TabIndex = 13;
            this.label4.Text = "相对标高(m)：";
            // 
            // FormRetangleAverageLayout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(185, 290);
            this.Controls.Add(this.tblevel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRetangleAverageLayout";
            this.Text = "矩形均布";
            this.Deactivate += new System.EventHandler(this.FormRetangleAverageLayout_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormRetangleAverageLayout_FormClosing);
            this.Load += new System.EventHandler(this.FormRetangleAverageLayout_Load);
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
        private System.Windows.Forms.RadioButton radioCol;
        private System.Windows.Forms.RadioButton radioRow;
        private System.Windows.Forms.RadioButton radioNone;
        private System.Windows.Forms.GroupBox groupBox2;
        private HYTextBox txtAngle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private HYTextBox txtRowAngle;
        private System.Windows.Forms.Label label5;
        private HYTextBox txtMargin;
        private System.Windows.Forms.Label label3;
        private HYTextBox txtColCount;
        private System.Windows.Forms.Label label2;
        private HYTextBox txtRowCount;
        private System.Windows.Forms.Label label1;
        private HYTextBox tblevel;
        private System.Windows.Forms.Label label4;
    }
}

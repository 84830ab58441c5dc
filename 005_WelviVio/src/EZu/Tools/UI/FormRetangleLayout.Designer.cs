namespace WelviVio.EZu.Tools.UI
{
    partial class FormRetangleLayout
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioCol = new System.Windows.Forms.RadioButton();
            this.radioRow = new System.Windows.Forms.RadioButton();
            this.radioNone = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tblevel = new WelviVio.Controls.HYTextBox();
            this.txtAngle = new WelviVio.Controls.HYTextBox();
            this.txtRowAngle = new WelviVio.Controls.HYTextBox();
            this.txtColMargin = new WelviVio.Controls.HYTextBox();
            this.txtRowMargin = new WelviVio.Controls.HYTextBox();
            this.txtColSpace = new WelviVio.Controls.HYTextBox();
            this.txtRowSpace = new WelviVio.Controls.HYTextBox();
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
            this.groupBox3.Location = new System.Drawing.Point(7, 228);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(170, 49);
            this.groupBox3.TabIndex = 5;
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
            this.groupBox2.Location = new System.Drawing.Point(7, 169);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(170, 53);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "设备角度";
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
            this.groupBox1.Controls.Add(this.txtColMargin);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtRowMargin);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.txtColSpace);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.txtRowSpace);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(7, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(170, 158);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "设置";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(7, 128);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "行向角(°)：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 102);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "列边距(mm)：";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(77, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "行边距(mm)：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "列间距(mm)：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "行间距(mm)：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 291);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 12);
            this.label7.TabIndex = 13;
            this.label7.Text = "相对标高(m)：";
            // 
            // tblevel
            // 
            this.tblevel.Efficacious = -1;
            this.tblevel.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tblevel.IsEmpty = true;
            this.tblevel.IsInputMinus = true;
            this.tblevel.IsInputPlus = false;
            this.tblevel.IsInt = WelviVio.Controls.NumberType.Double;
            this.tblevel.IsNumber = WelviVio.Controls.InputSelection.Yes;
            this.tblevel.IsPositive = WelviVio.Controls.SymbolSelect.None;
            this.tblevel.IsRecord = false;
            this.tblevel.IsRemoveZero = false;
            this.tblevel.Location = new System.Drawing.Point(89, 288);
            this.tblevel.Name = "tblevel";
            this.tblevel.Prefix = "";
            this.tblevel.Size = new System.Drawing.Size(77, 21);
            this.tblevel.TabIndex = 14;
            // 
            // txtAngle
            // 
            this.txtAngle.Efficacious = -1;
            this.txtAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtAngle.IsEmpty = false;
            this.txtAngle.IsInputMinus = false;
            this.txtAngle.IsInputPlus = false;
            this.txtAngle.IsInt = WelviVio.Controls.NumberType.Int;
            this.txtAngle.IsNumber = WelviVio.Controls.InputSelection.Yes;
            this.txtAngle.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtAngle.IsRecord = true;
            this.txtAngle.IsRemoveZero = true;
            this.txtAngle.Location = new System.Drawing.Point(82, 20);
            this.txtAngle.Name = "txtAngle";
            this.txtAngle.Prefix = "";
            this.txtAngle.Size = new System.Drawing.Size(77, 21);
            this.txtAngle.TabIndex = 0;
            // 
            // txtRowAngle
            // 
            this.txtRowAngle.Efficacious = -1;
            this.txtRowAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRowAngle.IsEmpty = false;
            this.txtRowAngle.IsInputMinus = false;
            this.txtRowAngle.IsInputPlus = false;
            this.txtRowAngle.IsInt = WelviVio.Controls.NumberType.Int;
            this.txtRowAngle.IsNumber = WelviVio.Controls.InputSelection.Yes;
            this.txtRowAngle.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtRowAngle.IsRecord = true;
            this.txtRowAngle.IsRemoveZero = true;
            this.txtRowAngle.Location = new System.Drawing.Point(82, 124);
            this.txtRowAngle.Name = "txtRowAngle";
            this.txtRowAngle.Prefix = "";
            this.txtRowAngle.Size = new System.Drawing.Size(77, 21);
            this.txtRowAngle.TabIndex = 4;
            // 
            // txtColMargin
            // 
            this.txtColMargin.Efficacious = -1;
            this.txtColMargin.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtColMargin.IsEmpty = false;
            this.txtColMargin.IsInputMinus = false;
            this.txtColMargin.IsInputPlus = false;
            this.txtColMargin.IsInt = WelviVio.Controls.NumberType.Int;
            this.txtColMargin.IsNumber = WelviVio.Controls.InputSelection.Yes;
            this.txtColMargin.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtColMargin.IsRecord = true;
            this.txtColMargin.IsRemoveZero = true;
            this.txtColMargin.Location = new System.Drawing.Point(82, 98);
            this.txtColMargin.Name = "txtColMargin";
            this.txtColMargin.Prefix = "";
            this.txtColMargin.Size = new System.Drawing.Size(77, 21);
            this.txtColMargin.TabIndex = 3;
            // 
            // txtRowMargin
            // 
            this.txtRowMargin.Efficacious = -1;
            this.txtRowMargin.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRowMargin.IsEmpty = false;
            this.txtRowMargin.IsInputMinus = false;
            this.txtRowMargin.IsInputPlus = false;
            this.txtRowMargin.IsInt = WelviVio.Controls.NumberType.Int;
            this.txtRowMargin.IsNumber = WelviVio.Controls.InputSelection.Yes;
            this.txtRowMargin.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtRowMargin.IsRecord = true;
            this.txtRowMargin.IsRemoveZero = true;
            this.txtRowMargin.Location = new System.Drawing.Point(82, 72);
            this.txtRowMargin.Name = "txtRowMargin";
            this.txtRowMargin.Prefix = "";
            this.txtRowMargin.Size = new System.Drawing.Size(77, 21);
            this.txtRowMargin.TabIndex = 2;
            // 
            // txtColSpace
            // 
            this.txtColSpace.Efficacious = -1;
            this.txtColSpace.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtColSpace.IsEmpty = false;
            this.txtColSpace.IsInputMinus = false;
            this.txtColSpace.IsInputPlus = false;
            this.txtColSpace.IsInt = WelviVio.Controls.NumberType.Int;
            this.txtColSpace.IsNumber = WelviVio.Controls.InputSelection.Yes;
            this.txtColSpace.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtColSpace.IsRecord = true;
            this.txtColSpace.IsRemoveZero = true;
            this.txtColSpace.Location = new System.Drawing.Point(82, 46);
            this.txtColSpace.Name = "txtColSpace";
            this.txtColSpace.Prefix = "";
            this.txtColSpace.Size = new System.Drawing.Size(77, 21);
            this.txtColSpace.TabIndex = 1;
            // 
            // txtRowSpace
            // 
            this.txtRowSpace.Efficacious = -1;
            this.txtRowSpace.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRowSpace.IsEmpty = false;
            this.txtRowSpace.IsInputMinus = false;
            this.txtRowSpace.IsInputPlus = false;
            this.txtRowSpace.IsInt = WelviVio.Controls.NumberType.Int;
            this.txtRowSpace.IsNumber = WelviVio.Controls.InputSelection.Yes;
            this.txtRowSpace.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtRowSpace.IsRecord = true;
            this.txtRowSpace.IsRemoveZero = true;
            this.txtRowSpace.Location = new System.Drawing.Point(82, 20);
            this.txtRowSpace.Name = "txtRowSpace";
            this.txtRowSpace.Prefix = "";
            this.txtRowSpace.Size = new System.Drawing.Size(77, 21);
            this.txtRowSpace.TabIndex = 0;
            // 
            // FormRetangleLayout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(184, 320);
            this.Controls.Add(this.tblevel);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRetangleLayout";
            this.Text = "矩形布置";
            this.Deactivate += new System.EventHandler(this.FormRetangleLayout_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormRetangleLayout_FormClosing);
            this.Load += new System.EventHandler(this.FormRetangleLayout_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioCol;
        private System.Windows.Forms.RadioButton radioRow;
        private System.Windows.Forms.RadioButton radioNone;
        private System.Windows.Forms.GroupBox groupBox2;
        private WelviVio.Controls.HYTextBox txtAngle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.GroupBox groupBox1;
        private WelviVio.Controls.HYTextBox txtRowAngle;
        private System.Windows.Forms.Label label5;
        private WelviVio.Controls.HYTextBox txtColMargin;
        private System.Windows.Forms.Label label4;
        private WelviVio.Controls.HYTextBox txtRowMargin;
        private System.Windows.Forms.Label label3;
        private WelviVio.Controls.HYTextBox txtColSpace;
        private System.Windows.Forms.Label label2;
        private WelviVio.Controls.HYTextBox txtRowSpace;
        private System.Windows.Forms.Label label1;
        private WelviVio.Controls.HYTextBox tblevel;
        private System.Windows.Forms.Label label7;
    }
}

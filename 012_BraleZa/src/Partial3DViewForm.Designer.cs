namespace BraleZa
{
    partial class Partial3DViewForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Partial3DViewForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbSelFloor2 = new System.Windows.Forms.Label();
            this.lbSelFloor1 = new System.Windows.Forms.Label();
            this.cmbBoxSelFloor2 = new Assist.HYComboBox();
            this.cmbBoxSelFloor1 = new Assist.HYComboBox();
            this.rbSelectMultiFloors = new System.Windows.Forms.RadioButton();
            this.rbSelectOneFloor = new System.Windows.Forms.RadioButton();
            this.rbCurrentFloor = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbBottomOffset = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbTopOffset = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chbTemp3dViewNameSetting = new System.Windows.Forms.CheckBox();
            this.chbShowSectionBox = new System.Windows.Forms.CheckBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cmbDisplayStyle = new Assist.HYComboBox();
            this.cmbDetailLevel = new Assist.HYComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.chbShow3DGird = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(138, 393);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(55, 23);
            this.btnOk.TabIndex = 12;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(211, 393);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(55, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbSelFloor2);
            this.groupBox1.Controls.Add(this.lbSelFloor1);
            this.groupBox1.Controls.Add(this.cmbBoxSelFloor2);
            this.groupBox1.Controls.Add(this.cmbBoxSelFloor1);
            this.groupBox1.Controls.Add(this.rbSelectMultiFloors);
            this.groupBox1.Controls.Add(this.rbSelectOneFloor);
            this.groupBox1.Controls.Add(this.rbCurrentFloor);
            this.groupBox1.Location = new System.Drawing.Point(9, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(255, 108);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "楼层选择";
            // 
            // lbSelFloor2
            // 
            this.lbSelFloor2.AutoSize = true;
            this.lbSelFloor2.Location = new System.Drawing.Point(14, 82);
            this.lbSelFloor2.Name = "lbSelFloor2";
            this.lbSelFloor2.Size = new System.Drawing.Size(53, 12);
            this.lbSelFloor2.TabIndex = 9;
            this.lbSelFloor2.Text = "底部楼层";
            // 
            // lbSelFloor1
            // 
            this.lbSelFloor1.AutoSize = true;
            this.lbSelFloor1.Location = new System.Drawing.Point(14, 56);
            this.lbSelFloor1.Name = "lbSelFloor1";
            this.lbSelFloor1.Size = new System.Drawing.Size(53, 12);
            this.lbSelFloor1.TabIndex = 8;
            this.lbSelFloor1.Text = "顶部楼层";
            // 
            // cmbBoxSelFloor2
            // 
            this.cmbBoxSelFloor2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxSelFloor2.FormattingEnabled = true;
            this.cmbBoxSelFloor2.Location = new System.Drawing.Point(99, 80);
            this.cmbBoxSelFloor2.Name = "cmbBoxSelFloor2";
            this.cmbBoxSelFloor2.Size = new System.Drawing.Size(121, 20);
            this.cmbBoxSelFloor2.TabIndex = 7;
            // 
            // cmbBoxSelFloor1
            // 
            this.cmbBoxSelFloor1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxSelFloor1.FormattingEnabled = true;
            this.cmbBoxSelFloor1.Location = new System.Drawing.Point(99, 51);
            this.cmbBoxSelFloor1.Name = "cmbBoxSelFloor1";
            this.cmbBoxSelFloor1.Size = new System.Drawing.Size(121, 20);
            this.cmbBoxSelFloor1.TabIndex = 6;
            // 
            // rbSelectMultiFloors
            // 
            this.rbSelectMultiFloors.AutoSize = true;
            this.rbSelectMultiFloors.Location = new System.Drawing.Point(169, 20);
            this.rbSelectMultiFloors.Name = "rbSelectMultiFloors";
            this.rbSelectMultiFloors.Size = new System.Drawing.Size(71, 16);
            this.rbSelectMultiFloors.TabIndex = 5;
            this.rbSelectMultiFloors.Text = "选择多层";
            this.rbSelectMultiFloors.UseVisualStyleBackColor = true;
            this.rbSelectMultiFloors.CheckedChanged += new System.EventHandler(this.rbSelectMultiFloors_CheckedChanged);
            // 
            // rbSelectOneFloor
            // 
            this.rbSelectOneFloor.AutoSize = true;
            this.rbSelectOneFloor.Location = new System.Drawing.Point(92, 20);
            this.rbSelectOneFloor.Name = "rbSelectOneFloor";
            this.rbSelectOneFloor.Size = new System.Drawing.Size(71, 16);
            this.rbSelectOneFloor.TabIndex = 3;
            this.rbSelectOneFloor.Text = "选择单层";
            this.rbSelectOneFloor.UseVisualStyleBackColor = true;
            this.rbSelectOneFloor.CheckedChanged += new System.EventHandler(this.rbSelectOneFloor_CheckedChanged);
            // 
            // rbCurrentFloor
            // 
            this.rbCurrentFloor.AutoSize = true;
            this.rbCurrentFloor.Checked = true;
            this.rbCurrentFloor.Location = new System.Drawing.Point(15, 20);
            this.rbCurrentFloor.Name = "rbCurrentFloor";
            this.rbCurrentFloor.Size = new System.Drawing.Size(71, 16);
            this.rbCurrentFloor.TabIndex = 2;
            this.rbCurrentFloor.TabStop = true;
            this.rbCurrentFloor.Text = "当前楼层";
            this.rbCurrentFloor.UseVisualStyleBackColor = true;
            this.rbCurrentFloor.CheckedChanged += new System.EventHandler(this.rbCurrentFloor_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.tbBottomOffset);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.tbTopOffset);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(9, 120);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(255, 77);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "偏移量";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(203, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 21;
            this.label4.Text = "mm";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(203, 20);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 12);
            this.label3.TabIndex = 20;
            this.label3.Text = "mm";
            // 
            // tbBottomOffset
            // 
            this.tbBottomOffset.Location = new System.Drawing.Point(130, 46);
            this.tbBottomOffset.Name = "tbBottomOffset";
            this.tbBottomOffset.Size = new System.Drawing.Size(55, 21);
            this.tbBottomOffset.TabIndex = 19;
            this.tbBottomOffset.Validating += new System.ComponentModel.CancelEventHandler(this.tbBottomOffset_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 12);
            this.label2.TabIndex = 18;
            this.label2.Text = "下部剪裁相对偏移";
            // 
            // tbTopOffset
            // 
            this.tbTopOffset.Location = new System.Drawing.Point(130, 17);
            this.tbTopOffset.Name = "tbTopOffset";
            this.tbTopOffset.Size = new System.Drawing.Size(55, 21);
            this.tbTopOffset.TabIndex = 17;
            this.tbTopOffset.Validating += new System.ComponentModel.CancelEventHandler(this.tbTopOffset_Validating);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 16;
            this.label1.Text = "上部剪裁相对偏移";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chbShow3DGird);
            this.groupBox3.Controls.Add(this.chbTemp3dViewNameSetting);
            this.groupBox3.Controls.Add(this.chbShowSectionBox);
            this.groupBox3.Location = new System.Drawing.Point(9, 199);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(255, 101);
            this.groupBox3.TabIndex = 18;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "其它";
            // 
            // chbTemp3dViewNameSetting
            // 
            this.chbTemp3dViewNameSetting.AutoSize = true;
            this.chbTemp3dViewNameSetting.Location = new System.Drawing.Point(14, 45);
            this.chbTemp3dViewNameSetting.Name = "chbTemp3dViewNameSetting";
            this.chbTemp3dViewNameSetting.Size = new System.Drawing.Size(216, 16);
            this.chbTemp3dViewNameSetting.TabIndex = 9;
            this.chbTemp3dViewNameSetting.Text = "新生成临时3D视图覆盖上次生成视图";
            this.chbTemp3dViewNameSetting.UseVisualStyleBackColor = true;
            // 
            // chbShowSectionBox
            // 
            this.chbShowSectionBox.AutoSize = true;
            this.chbShowSectionBox.Location = new System.Drawing.Point(14, 20);
            this.chbShowSectionBox.Name = "chbShowSectionBox";
            this.chbShowSectionBox.Size = new System.Drawing.Size(84, 16);
            this.chbShowSectionBox.TabIndex = 8;
            this.chbShowSectionBox.Text = "显示剪裁框";
            this.chbShowSectionBox.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cmbDisplayStyle);
            this.groupBox4.Controls.Add(this.cmbDetailLevel);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Location = new System.Drawing.Point(9, 304);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(255, 82);
            this.groupBox4.TabIndex = 19;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "显示设置";
            // 
            // cmbDisplayStyle
            // 
            this.cmbDisplayStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisplayStyle.FormattingEnabled = true;
            this.cmbDisplayStyle.Items.AddRange(new object[] {
            "线框",
            "隐藏线",
            "着色",
            "一致的颜色",
            "真实"});
            this.cmbDisplayStyle.Location = new System.Drawing.Point(99, 49);
            this.cmbDisplayStyle.Name = "cmbDisplayStyle";
            this.cmbDisplayStyle.Size = new System.Drawing.Size(121, 20);
            this.cmbDisplayStyle.TabIndex = 9;
            // 
            // cmbDetailLevel
            // 
            this.cmbDetailLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDetailLevel.FormattingEnabled = true;
            this.cmbDetailLevel.Items.AddRange(new object[] {
            "粗略",
            "中等",
            "精细"});
            this.cmbDetailLevel.Location = new System.Drawing.Point(99, 20);
            this.cmbDetailLevel.Name = "cmbDetailLevel";
            this.cmbDetailLevel.Size = new System.Drawing.Size(121, 20);
            this.cmbDetailLevel.TabIndex = 8;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 52);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 1;
            this.label6.Text = "渲染方式";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(77, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "视图详细程度";
            // 
            // chbShow3DGird
            // 
            this.chbShow3DGird.AutoSize = true;
            this.chbShow3DGird.Location = new System.Drawing.Point(14, 71);
            this.chbShow3DGird.Name = "chbShow3DGird";
            this.chbShow3DGird.Size = new System.Drawing.Size(96, 16);
            this.chbShow3DGird.TabIndex = 10;
            this.chbShow3DGird.Text = "显示三维轴网";
            this.chbShow3DGird.UseVisualStyleBackColor = true;
            // 
            // Partial3DViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(274, 424);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Partial3DViewForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "局部三维";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Partial3DViewForm_FormClosing);
            this.Load += new System.EventHandler(this.Partial3DViewForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lbSelFloor2;
        private System.Windows.Forms.Label lbSelFloor1;
        private Assist.HYComboBox cmbBoxSelFloor2;
        private Assist.HYComboBox cmbBoxSelFloor1;
        private System.Windows.Forms.RadioButton rbSelectMultiFloors;
        private System.Windows.Forms.RadioButton rbSelectOneFloor;
        private System.Windows.Forms.RadioButton rbCurrentFloor;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbBottomOffset;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbTopOffset;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox chbTemp3dViewNameSetting;
        private System.Windows.Forms.CheckBox chbShowSectionBox;
        private System.Windows.Forms.GroupBox groupBox4;
        private Assist.HYComboBox cmbDisplayStyle;
        private Assist.HYComboBox cmbDetailLevel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chbShow3DGird;
    }
}

namespace WelviVio.SynoFen.Tools.UI
{
    using WelviVio.Controls;
    using WelviVio.EZu.Tools.Bll;
    using WelviVio.LIB;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// 直线布置
    /// </summary>
    public class FormDrawLineLayout : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private Label labelSpace;
        private HYTextBox txtSpace;
        private Label labelSpaceToStart;
        private HYTextBox txtSpaceToStart;
        private Label labelAlign;
        private ComboBox comboAlign;
        private GroupBox groupBox2;
        private HYTextBox txtAngle;
        private Label labelAngle;
        private CheckBox checkAngle;
        private HYTextBox tblevel;
        private Label label4;

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// 间距(mm)
        /// </summary>
        public int Space
        {
            get { return Convert.ToInt32(txtSpace.Text.Trim()); }
        }

        /// <summary>
        /// 起点距(mm)
        /// </summary>
        public int SpaceToStart
        {
            get { return Convert.ToInt32(txtSpaceToStart.Text.Trim()); }
        }

        /// <summary>
        /// 对齐方式 0：从起点依次布置  1：从中点成对布置
        /// </summary>
        public int AlignWay
        {
            get { return comboAlign.SelectedIndex; }
        }

        /// <summary>
        /// 是否自动调整角度
        /// </summary>
        public bool IsAutoAngle
        {
            get { return checkAngle.Checked; }
        }

        /// <summary>
        /// 角度
        /// </summary>
        public int Angle
        {
            get { return Convert.ToInt32(txtAngle.Text.Trim()); }
        }

        /// <summary>
        /// 相对标高(m)
        /// </summary>
        public double Offset
        {
            get { return Convert.ToDouble(tblevel.Text.Trim()); }
        }

        private UserSetting userSetting = new UserSetting();

        public FormDrawLineLayout()
        {
            InitializeComponent();
        }

        private void InitForm()
        {
            Icon = Resource.WelviVioIcon;
            txtSpace.MostValue = new MostValue(10, 100000);
            txtSpaceToStart.MostValue = new MostValue(0, 100000);
            txtAngle.MostValue = new MostValue(0, 360);
        }

        private void UpdateAngleTextbox()
        {
            labelAngle.Enabled = !checkAngle.Checked;
            txtAngle.Enabled = !checkAngle.Checked;
        }

        /// <summary>
        /// 读取直线布置 面板参数设置
        /// </summary>
        private void InitParameterSetting()
        {
            Dictionary<string, string> dic = userSetting.GetLayoutLineSetting();
            txtSpace.Text = userSetting.GetValueFromDic("Space", "2000", dic);
            txtSpaceToStart.Text = userSetting.GetValueFromDic("SpaceToStart", "1000", dic);
            comboAlign.SelectedIndex = Convert.ToInt32(userSetting.GetValueFromDic("Align", "0", dic)) == 1 ? 1 : 0;
            txtAngle.Text = userSetting.GetValueFromDic("Angle", "0", dic);
            tblevel.Text = userSetting.GetValueFromDic("Offset", "0", dic);
            checkAngle.Checked = Convert.ToBoolean(userSetting.GetValueFromDic("IsAutoAngle", "True", dic));
            int X = Convert.ToInt32(userSetting.GetValueFromDic("X", "100", dic));
            int Y = Convert.ToInt32(userSetting.GetValueFromDic("Y", "100", dic));
            Location = new Point(X, Y);
        }

        /// <summary>
        /// 写入直线布置 面板参数设置
        /// </summary>
        private void UserSettingWrite()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>()
            {
                { "Align", AlignWay.ToString() },
                { "Space", Space.ToString() },
                { "SpaceToStart", SpaceToStart.ToString() },
                { "IsAutoAngle", IsAutoAngle.ToString() },
                { "Angle", Angle.ToString() },
                { "Offset", Offset.ToString() },
                { "X", Location.X.ToString() },
                { "Y", Location.Y.ToString() }
            };
            userSetting.WriteLayoutLineSetting(dic);
        }

        private void FormDrawLineLayout_Load(object sender, EventArgs e)
        {
            InitForm();
            InitParameterSetting();
        }

        private void FormDrawLineLayout_Deactivate(object sender, EventArgs e)
        {
            string str = txtSpace.Text.Trim();
            if (string.IsNullOrEmpty(str) || str == "." || Space < 10 || Space > 100000)
            {
                txtSpace.Text = txtSpace.OldValue;
            }
            if (string.IsNullOrEmpty(txtSpace.Text.Trim()))
            {
                txtSpace.Text = "2000";
            }

            str = txtSpaceToStart.Text.Trim();
            if (string.IsNullOrEmpty(str) || str == "." || SpaceToStart > 100000)
            {
                txtSpaceToStart.Text = txtSpaceToStart.OldValue;
            }
            if (string.IsNullOrEmpty(txtSpaceToStart.Text.Trim()))
            {
                txtSpaceToStart.Text = "1000";
            }

            str = txtAngle.Text.Trim();
            if (string.IsNullOrEmpty(str) || str == "." || Angle > 360)
            {
                txtAngle.Text = txtAngle.OldValue;
            }
            if (string.IsNullOrEmpty(txtAngle.Text.Trim()))
            {
                txtAngle.Text = "0";
            }

            if (tblevel.Text.Trim() == "" || tblevel.Text.Trim() == "." || tblevel.Text.Trim() == "-")
            {
                tblevel.Text = "0";
            }
        }

        private void FormDrawLineLayout_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormDrawLineLayout_Deactivate(sender, e);
            UserSettingWrite();

            // 发送ESC按键，结束正在进行的拾取
            byte VK_ESCAPE = 0x1B;
            int KEYEVENTF_KEYUP = 0x0002;
            keybd_event(VK_ESCAPE, 0, 0, 0);
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }

        private void checkAngle_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAngleTextbox();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private static HYTextBox NumberBox(string name, NumberType type, bool isRecord, int top)
        {
            return new HYTextBox
            {
                Name = name,
                ImeMode = ImeMode.Disable,
                IsEmpty = !isRecord,
                IsInputMinus = !isRecord,
                IsInputPlus = false,
                IsInt = type,
                IsNumber = InputSelection.Number,
                IsPositive = isRecord ? SymbolSelect.Positive : SymbolSelect.All,
                IsRecord = isRecord,
                IsRemoveZero = isRecord,
                Prefix = "",
                Location = new Point(92, top),
                Size = new Size(70, 21)
            };
        }

        private static Label NewLabel(string text, int top)
        {
            return new Label { AutoSize = true, Location = new Point(8, top + 4), Text = text };
        }

        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            labelSpace = NewLabel("间距(mm)：", 18);
            txtSpace = NumberBox("txtSpace", NumberType.Int, true, 18);
            labelSpaceToStart = NewLabel("起点距(mm)：", 44);
            txtSpaceToStart = NumberBox("txtSpaceToStart", NumberType.Int, true, 44);
            labelAlign = NewLabel("对齐方式：", 70);
            comboAlign = new ComboBox();
            groupBox2 = new GroupBox();
            checkAngle = new CheckBox();
            labelAngle = NewLabel("角度(°)：", 44);
            txtAngle = NumberBox("txtAngle", NumberType.Int, true, 44);
            label4 = new Label();
            tblevel = NumberBox("tblevel", NumberType.Double, false, 211);
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(labelSpace);
            groupBox1.Controls.Add(txtSpace);
            groupBox1.Controls.Add(labelSpaceToStart);
            groupBox1.Controls.Add(txtSpaceToStart);
            groupBox1.Controls.Add(labelAlign);
            groupBox1.Controls.Add(comboAlign);
            groupBox1.Location = new Point(7, 6);
            groupBox1.Size = new Size(170, 100);
            groupBox1.TabStop = false;
            groupBox1.Text = "设置";
            // 
            // comboAlign
            // 
            comboAlign.DropDownStyle = ComboBoxStyle.DropDownList;
            comboAlign.Items.AddRange(new object[] { "起点开始", "中点两侧" });
            comboAlign.Location = new Point(92, 70);
            comboAlign.Name = "comboAlign";
            comboAlign.Size = new Size(70, 20);
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(checkAngle);
            groupBox2.Controls.Add(labelAngle);
            groupBox2.Controls.Add(txtAngle);
            groupBox2.Location = new Point(7, 112);
            groupBox2.Size = new Size(170, 75);
            groupBox2.TabStop = false;
            groupBox2.Text = "设备角度";
            // 
            // checkAngle
            // 
            checkAngle.AutoSize = true;
            checkAngle.Location = new Point(9, 22);
            checkAngle.Name = "checkAngle";
            checkAngle.Text = "相对于拉线角度自动调整";
            checkAngle.UseVisualStyleBackColor = true;
            checkAngle.CheckedChanged += new EventHandler(checkAngle_CheckedChanged);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(3, 214);
            label4.Text = "相对标高(m)：";
            // 
            // FormDrawLineLayout
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(183, 242);
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            Controls.Add(label4);
            Controls.Add(tblevel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormDrawLineLayout";
            Text = "直线布置";
            Deactivate += new EventHandler(FormDrawLineLayout_Deactivate);
            FormClosing += new FormClosingEventHandler(FormDrawLineLayout_FormClosing);
            Load += new EventHandler(FormDrawLineLayout_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

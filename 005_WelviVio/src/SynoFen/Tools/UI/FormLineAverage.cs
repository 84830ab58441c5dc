/*
 * A small settings window for spreading items evenly along a line: it holds a count, a margin
 * ratio, an angle (or automatic angle following the drawn line) and a relative elevation. Its
 * values are read from the text boxes on demand, so callers get whatever the boxes show at that
 * moment. On load it applies input limits and then restores the last saved values and window
 * position from UserSetting. Deactivate repairs empty or invalid entries, and closing repeats that
 * repair, saves the values and then synthesizes an Escape key press.
 */
namespace WelviVio.SynoFen.Tools.UI
{
    using WelviVio.Controls;
    using WelviVio.SynoFen.Tools.Bll;
    using WelviVio.EZu.Tools.Bll;
    using WelviVio.LIB;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// 直线均布
    /// </summary>
    public class FormLineAverage : Form
    {
        private IContainer components;
        private GroupBox groupBox1;
        private Label labelSpaceToStart;
        private HYTextBox txtMargin;
        private HYTextBox txtCount;
        private Label label1;
        private GroupBox groupBox2;
        private HYTextBox txtAngle;
        private Label labelAngle;
        private CheckBox checkAngle;
        private HYTextBox tblevel;
        private Label label4;

        /// <summary>
        /// Win32 keyboard-event import, used only when the form closes to inject the Escape key
        /// down and up.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// 数量
        /// </summary>
        public int Count
        {
            // Parses the box text on every read; Convert.ToInt32 throws FormatException on text
            // such as "." or "", so callers rely on the Deactivate repair having run.
            get { return Convert.ToInt32(txtCount.Text.Trim()); }
        }

        /// <summary>
        /// 边距比
        /// </summary>
        public double Margin
        {
            get { return Convert.ToDouble(txtMargin.Text.Trim()); }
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
        /// 相对标高
        /// </summary>
        public double Offset
        {
            get { return Convert.ToDouble(tblevel.Text.Trim()); }
        }

        /// <summary>
        /// Reads and writes the persisted panel settings under matching keys ("Count", "Margin",
        /// "X", and so on).
        /// </summary>
        private UserSetting userSetting = new UserSetting();

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormLineAverage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void InitForm()
        {
            Icon = Resource.WelviVioIcon;

            // 设置文本框 1-100 内 整数
            txtCount.MostValue = new MostValue(1, 100);
            // 设置文本框 0-1 内 小数
            txtMargin.MostValue = new MostValue(0, 1);
            // 设置文本框 0-360 内 整数
            txtAngle.MostValue = new MostValue(0, 360);
        }

        /// <summary>
        /// 更新角度控件状态
        /// </summary>
        private void UpdateAngleTextbox()
        {
            // The label and box are greyed out while automatic angle is checked, since the typed
            // angle is then not the one in effect.
            labelAngle.Enabled = !checkAngle.Checked;

            txtAngle.Enabled = !checkAngle.Checked;
        }


        /// <summary>
        /// 读取直线均布 面板参数设置
        /// </summary>
        private void InitParameterSetting()
        {
            Dictionary<string, string> layoutLampSetting = userSetting.GetLayoutLineAverageSetting();

            txtCount.Text = userSetting.GetValueFromDic("Count", "3", layoutLampSetting);
            txtMargin.Text = userSetting.GetValueFromDic("Margin", "0.5", layoutLampSetting);
            txtAngle.Text = userSetting.GetValueFromDic("Angle", "0", layoutLampSetting);
            tblevel.Text = userSetting.GetValueFromDic("Offset", "0", layoutLampSetting);
            // Setting Checked raises CheckedChanged only when the value differs from the designer
            // default (unchecked), so a stored "True" disables the angle box, and "False" leaves
            // it enabled as it already is.
            checkAngle.Checked = Convert.ToBoolean(userSetting.GetValueFromDic("IsAutoAngle", "True", layoutLampSetting));

            int X = Convert.ToInt32(userSetting.GetValueFromDic("X", "100", layoutLampSetting));
            int Y = Convert.ToInt32(userSetting.GetValueFromDic("Y", "100", layoutLampSetting));
            // Restores the window to where it was when last closed; the default is (100, 100).
            Location = new Point(X, Y);
        }

        /// <summary>
        /// 写入直线均布 面板参数设置
        /// </summary>
        private void UserSettingWrite()
        {
            // Keys and formats mirror InitParameterSetting so the next load reads back these
            // strings, including the window's current Location.
            Dictionary<string, string> layoutLampSetting = new Dictionary<string, string>()
            {
                { "Count", Count.ToString() },
                { "Margin", Margin.ToString() },
                { "IsAutoAngle", IsAutoAngle.ToString() },
                { "Angle", Angle.ToString() },
                { "Offset", Offset.ToString() },
                { "X", Location.X.ToString() },
                { "Y", Location.Y.ToString() }
            };

            userSetting.WriteLayoutLineAverageSetting(layoutLampSetting);
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLineAverage_Load(object sender, EventArgs e)
        {
            InitForm();

            // Limits are set before saved text is loaded into the boxes.
            InitParameterSetting();
        }

        /// <summary>
        /// 窗口取消激活时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLineAverage_Deactivate(object sender, EventArgs e)
        {
            //数量
            string sinterval = txtCount.Text.Trim();
            // The empty and "." tests come first so that short-circuit || keeps the Count getter
            // from parsing text it would throw on.
            if (string.IsNullOrEmpty(sinterval) || (sinterval.Length == 1 && sinterval == ".") || Count < 1 || Count > 100)
            {
                txtCount.Text = txtCount.OldValue;
            }
            // A second check catches the case where OldValue was itself empty or "."; for example
            // "." with an empty OldValue ends as "3".
            sinterval = txtCount.Text.Trim();
            if (string.IsNullOrEmpty(sinterval) || (sinterval.Length == 1 && sinterval == "."))
            {
                txtCount.Text = "3";
            }

            //边距
            sinterval = txtMargin.Text.Trim();
            // Only values above 1 are reverted here; the range set in InitForm is 0 to 1.
            if (string.IsNullOrEmpty(sinterval) || (sinterval.Length == 1 && sinterval == ".") || Margin > 1)
            {
                txtMargin.Text = txtMargin.OldValue;
            }
            sinterval = txtMargin.Text.Trim();
            if (string.IsNullOrEmpty(sinterval) || (sinterval.Length == 1 && sinterval == "."))
            {
                txtMargin.Text = "0.5";
            }


            //角度
            sinterval = txtAngle.Text.Trim();
            // Angles above 360 revert to the previous value, then an empty result falls back to
            // "0".
            if (string.IsNullOrEmpty(sinterval) || (sinterval.Length == 1 && sinterval == ".") || Angle > 360)
            {
                txtAngle.Text = txtAngle.OldValue;
            }
            sinterval = txtAngle.Text.Trim();
            if (string.IsNullOrEmpty(sinterval) || (sinterval.Length == 1 && sinterval == "."))
            {
                txtAngle.Text = "0";
            }


            //相对标高
            if (tblevel.Text.Trim() == "" || tblevel.Text.Trim() == "." || tblevel.Text.Trim() == "-")
            {
                tblevel.Text = "0";
            }

        }

        /// <summary>
        /// 点击右上角 X 关闭窗体 前的动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLineAverage_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This runs before the Escape press. The getters throw FormatException on non-numeric
            // text, so the Deactivate checks run first to put parseable values back in the boxes.
            FormLineAverage_Deactivate(sender, e);
            // Persisting happens on every close, including the title-bar X, so the next opening
            // starts from these values.
            UserSettingWrite();

            // 发送ESC按键
            byte VK_ESCAPE = 0x1B;
            // A flags value of 0 means key down; 0x0002 is key up, so the two calls form one
            // complete Escape keystroke.
            int KEYEVENTF_EXTENDEDKEY = 0;
            int KEYEVENTF_KEYUP = 0x0002;
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }

        /// <summary>
        /// 角度勾选 状态变更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkAngle_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the angle box's enabled state in step with the checkbox whenever the user
            // toggles it.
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

        /// <summary>
        /// Builds the controls and layout, then hooks CheckedChanged, Deactivate, FormClosing and
        /// Load, which drive everything above.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            labelSpaceToStart = new Label();
            txtMargin = new HYTextBox();
            txtCount = new HYTextBox();
            label1 = new Label();
            groupBox2 = new GroupBox();
            txtAngle = new HYTextBox();
            labelAngle = new Label();
            checkAngle = new CheckBox();
            tblevel = new HYTextBox();
            label4 = new Label();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(labelSpaceToStart);
            groupBox1.Controls.Add(txtMargin);
            groupBox1.Controls.Add(txtCount);
            groupBox1.Controls.Add(label1);
            groupBox1.Location = new Point(7, 6);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(170, 80);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "设置";
            // 
            // labelSpaceToStart
            // 
            labelSpaceToStart.AutoSize = true;
            labelSpaceToStart.Location = new Point(20, 51);
            labelSpaceToStart.Name = "labelSpaceToStart";
            labelSpaceToStart.Size = new Size(53, 12);
            labelSpaceToStart.TabIndex = 4;
            labelSpaceToStart.Text = "边距比：";
            labelSpaceToStart.TextAlign = ContentAlignment.TopRight;
            // 
            // txtMargin
            // 
            txtMargin.Efficacious = -1;
            txtMargin.ImeMode = ImeMode.Disable;
            txtMargin.IsEmpty = false;
            txtMargin.IsInputMinus = false;
            txtMargin.IsInputPlus = false;
            txtMargin.IsInt = NumberType.Double;
            txtMargin.IsNumber = InputSelection.Number;
            txtMargin.IsPositive = SymbolSelect.Positive;
            txtMargin.IsRecord = true;
            txtMargin.IsRemoveZero = true;
            txtMargin.Location = new Point(76, 47);
            txtMargin.Name = "txtMargin";
            txtMargin.Prefix = "";
            txtMargin.Size = new Size(83, 21);
            txtMargin.TabIndex = 1;
            // 
            // txtCount
            // 
            txtCount.Efficacious = -1;
            txtCount.ImeMode = ImeMode.Disable;
            txtCount.IsEmpty = false;
            txtCount.IsInputMinus = false;
            txtCount.IsInputPlus = false;
            txtCount.IsInt = NumberType.Int;
            txtCount.IsNumber = InputSelection.Number;
            txtCount.IsPositive = SymbolSelect.Positive;
            txtCount.IsRecord = true;
            txtCount.IsRemoveZero = true;
            txtCount.Location = new Point(76, 21);
            txtCount.Name = "txtCount";
            txtCount.Prefix = "";
            txtCount.Size = new Size(83, 21);
            txtCount.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(32, 25);
            label1.Name = "label1";
            label1.Size = new Size(41, 12);
            label1.TabIndex = 2;
            label1.Text = "数量：";
            label1.TextAlign = ContentAlignment.TopRight;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(txtAngle);
            groupBox2.Controls.Add(labelAngle);
            groupBox2.Controls.Add(checkAngle);
            groupBox2.Location = new Point(7, 93);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(170, 75);
            groupBox2.TabIndex = 3;
            groupBox2.TabStop = false;
            groupBox2.Text = "设备角度";
            // 
            // txtAngle
            // 
            txtAngle.Efficacious = -1;
            txtAngle.ImeMode = ImeMode.Disable;
            txtAngle.IsEmpty = false;
            txtAngle.IsInputMinus = false;
            txtAngle.IsInputPlus = false;
            txtAngle.IsInt = NumberType.Int;
            txtAngle.IsNumber = InputSelection.Number;
            txtAngle.IsPositive = SymbolSelect.Positive;
            txtAngle.IsRecord = true;
            txtAngle.IsRemoveZero = true;
            txtAngle.Location = new Point(76, 44);
            txtAngle.Name = "txtAngle";
            txtAngle.Prefix = "";
            txtAngle.Size = new Size(83, 21);
            txtAngle.TabIndex = 2;
            // 
            // labelAngle
            // 
            labelAngle.AutoSize = true;
            labelAngle.Location = new Point(8, 48);
            labelAngle.Name = "labelAngle";
            labelAngle.Size = new Size(65, 12);
            labelAngle.TabIndex = 3;
            labelAngle.Text = "角度(°)：";
            labelAngle.TextAlign = ContentAlignment.TopRight;
            // 
            // checkAngle
            // 
            checkAngle.AutoSize = true;
            checkAngle.Location = new Point(9, 22);
            checkAngle.Name = "checkAngle";
            checkAngle.Size = new Size(156, 16);
            checkAngle.TabIndex = 1;
            checkAngle.Text = "相对于拉线角度自动调整";
            checkAngle.UseVisualStyleBackColor = true;
            checkAngle.CheckedChanged += new EventHandler(checkAngle_CheckedChanged);
            // 
            // tblevel
            // 
            tblevel.Efficacious = -1;
            tblevel.ImeMode = ImeMode.Disable;
            tblevel.IsEmpty = true;
            tblevel.IsInputMinus = true;
            tblevel.IsInputPlus = false;
            tblevel.IsInt = NumberType.Double;
            tblevel.IsNumber = InputSelection.Number;
            tblevel.IsPositive = SymbolSelect.All;
            tblevel.IsRecord = false;
            tblevel.IsRemoveZero = false;
            tblevel.Location = new Point(83, 179);
            tblevel.Name = "tblevel";
            tblevel.Prefix = "";
            tblevel.Size = new Size(83, 21);
            tblevel.TabIndex = 14;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(3, 182);
            label4.Name = "label4";
            label4.Size = new Size(83, 12);
            label4.TabIndex = 13;
            label4.Text = "相对标高(m)：";
            // 
            // FormLineAverage
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(183, 210);
            Controls.Add(tblevel);
            Controls.Add(label4);
            Controls.Add(groupBox1);
            Controls.Add(groupBox2);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormLineAverage";
            Text = "直线均布";
            Deactivate += new EventHandler(FormLineAverage_Deactivate);
            FormClosing += new FormClosingEventHandler(FormLineAverage_FormClosing);
            Load += new EventHandler(FormLineAverage_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

/*
 * Collects the settings for laying out items evenly along an arc (count, margin ratio, angle or
 * automatic tangent angle, relative elevation) and keeps them between sessions. On load, InitForm
 * sets the allowed ranges and InitParameterSetting fills the inputs and window position from saved
 * values. Deactivate repairs empty or out-of-range inputs, and closing runs that repair before
 * saving, so the public properties can be parsed when UserSettingWrite reads them. Callers read
 * the properties, each of which parses the current text on every access.
 */
using System;
using System.Collections.Generic;
using WelviVio.SynoFen.Tools.Bll;
using WelviVio.EZu.Tools.Bll;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using WelviVio.Controls;
using WelviVio.LIB;
namespace WelviVio.SynoFen.Tools.UI
{
    public partial class FormArcLineLayout : Form
    {
        UserSetting userSetting = new UserSetting();

        #region 模拟按键事件
        [DllImport("user32.dll")]
        public static extern void keybd_event(Byte bVk, Byte bScan, Int32 dwFlags, Int32 dwExtraInfo);
        #endregion

        #region 对外属性
        /// <summary>
        /// Parses the text on every read, so Convert throws if the box holds text it cannot parse.
        /// </summary>
        public int Count
        {
            get { return Convert.ToInt32(txtCount.Text.Trim()); }
        }
        public double Margin
        {
            get { return Convert.ToDouble(txtMargin.Text.Trim()); }
        }
        public bool IsAutoAngle
        {
            get { return checkAngle.Checked; }
        }
        public int Angle
        {
            get { return Convert.ToInt32(txtAngle.Text.Trim()); }
        }
        public double Offset
        {
            get
            {
                return Convert.ToDouble(tblevel.Text.Trim());
            }
        }
        #endregion

        #region 构造函数
        public FormArcLineLayout()
        {
            InitializeComponent();
        }
        #endregion

        #region 方法
        /// <summary>
        /// 初始化窗体
        /// </summary>
        private void InitForm()
        {
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            // Count is limited to 1–100, margin ratio to 0–1 and angle to 0–360; the Deactivate
            // checks use the same upper bounds.
            txtCount.MostValue = new WelviVio.Controls.MostValue(1,100);
            txtMargin.MostValue = new WelviVio.Controls.MostValue(0,1);
            txtAngle.MostValue = new WelviVio.Controls.MostValue(0,360);
        }
        /// <summary>
        /// 更新角度输入框
        /// </summary>
        private void UpdateAngleTextbox()
        {
            // With automatic tangent angle on, the manual angle box and its label are disabled.
            labelAngle.Enabled = !checkAngle.Checked;
            txtAngle.Enabled = !checkAngle.Checked;
        }
        /// <summary>
        /// 初始化参数设置
        /// </summary>
        private void InitParameterSetting()
        {
            Dictionary<string, string> settingDic = userSetting.GetLayoutArcLineSetting();

            // Each entry falls back to the given default when the saved dictionary lacks the key,
            // e.g. Count becomes "3" on first use.
            txtCount.Text = userSetting.GetValueFromDic("Count", "3", settingDic);
            txtMargin.Text = userSetting.GetValueFromDic("Margin", "0.5", settingDic);
            txtAngle.Text = userSetting.GetValueFromDic("Angle", "0", settingDic);
            tblevel.Text = userSetting.GetValueFromDic("Offset", "0", settingDic);

            // Parses the "True"/"False" text that IsAutoAngle.ToString() writes in
            // UserSettingWrite.
            checkAngle.Checked = Convert.ToBoolean(userSetting.GetValueFromDic("IsAutoAngle", "True", settingDic));

            int x = Convert.ToInt32(userSetting.GetValueFromDic("X", "100", settingDic));
            int y = Convert.ToInt32(userSetting.GetValueFromDic("Y", "100", settingDic));
            this.Location = new System.Drawing.Point(x, y);
        }
        /// <summary>
        /// 保存设置
        /// </summary>
        private void UserSettingWrite()
        {
            // Keys here must match those read in InitParameterSetting, or the value falls back to
            // its default on the next load.
            Dictionary<string, string> settingDic = new Dictionary<string, string>()
            {
                { "Count", Count.ToString()},
                { "Margin", Margin.ToString()},
                {"IsAutoAngle", IsAutoAngle.ToString() },
                {"Angle", Angle.ToString()},
                {"Offset",Offset.ToString()},
                {"X", this.Location.X.ToString()},
                {"Y", this.Location.Y.ToString()}
            };
            userSetting.WriteLayoutArcLineSetting(settingDic);
        }
        #endregion

        #region 事件
        private void FormArcLineLayout_Load(object sender, EventArgs e)
        {
            InitForm();
            InitParameterSetting();
        }

        private void FormArcLineLayout_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Repairs the inputs first, because the properties read below would throw on empty or
            // "." text.
            FormArcLineLayout_Deactivate(sender, e);
            UserSettingWrite();
            //模拟ESC键取消光标状态
            const Byte VK_ESCAPE = 0x1B;
            const Int32 KEYEVENTF_KEYUP = 0X2;
            const Int32 KEYEVENTF_EXTENDEDKEY = 0x0;
            // Sends an Escape press (flag 0) and then its release (KEYEVENTF_KEYUP) to whatever
            // window gets input next.
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }

        private void FormArcLineLayout_Deactivate(object sender, EventArgs e)
        {
            #region 判断输入值范围并作出调整
            //判断Count输入值范围并调整
            string strText = txtCount.Text.Trim();
            // The empty and "." tests come first and short-circuit, so this.Count is parsed only
            // when the text can be a number. For example, "150" fails the upper bound and is
            // replaced by the box's previous value.
            if (string.IsNullOrEmpty(strText) || (strText.Length == 1 && strText == ".") || this.Count < 1 || this.Count > 100)
            {
                txtCount.Text = txtCount.OldValue;
            }
            strText = txtCount.Text.Trim();
            // The previous value may itself be empty, so a second pass falls back to the default
            // "3".
            if (string.IsNullOrEmpty(strText) || (strText.Length == 1 && strText == "."))
            {
                txtCount.Text = "3";
            }

            //判断边距比输入值范围并调整
            strText = txtMargin.Text.Trim();
            // Only the upper bound is checked here; text above 1 reverts to the previous value.
            if (string.IsNullOrEmpty(strText)||(strText.Length==1&&strText==".")||this.Margin>1)
            {
                txtMargin.Text = txtMargin.OldValue;
            }
            strText = txtMargin.Text.Trim();
            if (string.IsNullOrEmpty(strText) || (strText.Length == 1 && strText == "."))
            {
                txtMargin.Text = "0.5";
            }

            //判断角度输入值范围并调整
            strText = txtAngle.Text.Trim();
            if (string.IsNullOrEmpty(strText) || (strText.Length == 1 && strText == ".") || this.Angle > 360 )
            {
                txtAngle.Text = txtAngle.OldValue;
            }
            strText = txtAngle.Text.Trim();
            if (string.IsNullOrEmpty(strText) || (strText.Length == 1 && strText == "."))
            {
                txtAngle.Text = "0";
            }

            // The elevation box accepts negative input, so a lone "-" is also reset; unlike the
            // other boxes it goes straight to "0" without using a previous value.
            if (tblevel.Text.Trim() == "" || tblevel.Text.Trim() == "." || tblevel.Text.Trim() == "-")
            {
                this.tblevel.Text = "0";
            }
            #endregion
        }

        private void checkAngle_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the angle box's enabled state in step with the checkbox; it also runs when the
            // saved setting is loaded.
            UpdateAngleTextbox();
        }
        #endregion
    }
}

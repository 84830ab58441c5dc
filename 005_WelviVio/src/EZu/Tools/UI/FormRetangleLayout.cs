/*
 * A small settings window for a rectangular layout collects row and column spacing, margins, a row
 * angle, a device angle, a relative elevation offset and a stagger mode. On Load, InitForm sets
 * the icon and the allowed ranges, then InitParameterSetting fills the boxes from the settings
 * held by UserSetting and restores the window position. The public properties parse the text boxes
 * on every read, so callers always see the current text. Deactivate puts valid text back into the
 * boxes, and FormClosing runs those repairs, saves every value plus the window location, and then
 * sends an ESC keystroke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.EZu.Tools.Bll;

namespace WelviVio.EZu.Tools.UI
{
    /// <summary>
    /// 矩形布置窗体
    /// </summary>
    public partial class FormRetangleLayout : Form
    {
        /// <summary>
        /// Win32 call that synthesizes a keyboard event; it is used only in FormClosing to press
        /// and release ESC.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// 行间距
        /// </summary>
        public int RowSpace
        {
            // The value is parsed on each read with no caching. Convert.ToInt32 throws
            // FormatException on empty or non-integer text, so readers depend on Deactivate having
            // restored parseable text first.
            get { return Convert.ToInt32(txtRowSpace.Text.Trim()); }
        }

        /// <summary>
        /// 列间距
        /// </summary>
        public int ColSpace
        {
            get { return Convert.ToInt32(txtColSpace.Text.Trim()); }
        }

        /// <summary>
        /// 行边距
        /// </summary>
        public int RowMargin
        {
            get { return Convert.ToInt32(txtRowMargin.Text.Trim()); }
        }

        /// <summary>
        /// 列边距
        /// </summary>
        public int ColMargin
        {
            get { return Convert.ToInt32(txtColMargin.Text.Trim()); }
        }

        /// <summary>
        /// 行向角（行偏转设备的角度）
        /// </summary>
        public int RowAngle
        {
            get { return Convert.ToInt32(txtRowAngle.Text.Trim()); }
        }

        /// <summary>
        /// 角度
        /// </summary>
        public int Angle
        {
            get { return Convert.ToInt32(txtAngle.Text.Trim()); }
        }

        /// <summary>
        /// 标高偏移
        /// </summary>
        public double Offset
        {
            get
            {
                // Offset is the only double value, matching tblevel's Double, minus-allowed
                // configuration; the other values are integers.
                return Convert.ToDouble(tblevel.Text.Trim());
            }
        }

        /// <summary>
        /// 错位 0：无  1：行错位  2：列错位
        /// </summary>
        public int DislocationWay
        {
            get
            {
                // Column is tested first. The three radio buttons share one group box, so at most
                // one is checked. The codes 0, 1 and 2 match the switch in InitParameterSetting.
                if (radioCol.Checked)
                    return 2;
                else if (radioRow.Checked)
                    return 1;
                else
                    return 0;
            }
        }



        /// <summary>
        /// 接口层
        /// </summary>
        UserSetting userSetting = new UserSetting();

        public FormRetangleLayout()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体初始化
        /// </summary>
        private void InitForm()
        {
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            // Ranges: spacings 10–100000, margins 0–100000, angles 0–360. Deactivate repeats these
            // bounds by hand, so change both places together.
            txtRowSpace.MostValue = new Controls.MostValue(10, 100000);
            txtColSpace.MostValue = new Controls.MostValue(10, 100000);
            txtRowMargin.MostValue = new Controls.MostValue(0, 100000);
            txtColMargin.MostValue = new Controls.MostValue(0, 100000);
            txtRowAngle.MostValue = new Controls.MostValue(0, 360);
            txtAngle.MostValue = new Controls.MostValue(0, 360);
        }

        /// <summary>
        /// 初始化设置
        /// </summary>
        private void InitParameterSetting()
        {
            //读取参数
            var dic = userSetting.GetLayoutRetangleSetting();
            // These key names must match the ones UserSettingWrite stores, or saved values will
            // not come back on the next load.
            txtRowSpace.Text = userSetting.GetValueFromDic("RowSpace", "2000", dic);
            txtColSpace.Text = userSetting.GetValueFromDic("ColSpace", "2000", dic);
            txtRowMargin.Text = userSetting.GetValueFromDic("RowMargin", "1000", dic);
            txtColMargin.Text = userSetting.GetValueFromDic("ColMargin", "1000", dic);
            txtRowAngle.Text = userSetting.GetValueFromDic("RowAngle", "0", dic);
            txtAngle.Text = userSetting.GetValueFromDic("Angle", "0", dic);
            tblevel.Text = userSetting.GetValueFromDic("Offset", "0", dic);
            // Convert.ToInt32 throws if the stored text is not an integer.
            int way = Convert.ToInt32(userSetting.GetValueFromDic("DislocationWay", "0", dic));
            switch (way)
            {
                case 0:
                    radioNone.Checked = true;
                    break;
                case 1:
                    radioRow.Checked = true;
                    break;
                // Any stored value other than 0 or 1 selects column; for example, both 2 and 7
                // check radioCol.
                default:
                    radioCol.Checked = true;
                    break;
            }
            // The window position defaults to (100, 100) and is stored as whole pixels.
            int X = Convert.ToInt32(userSetting.GetValueFromDic("X", "100", dic));
            int Y = Convert.ToInt32(userSetting.GetValueFromDic("Y", "100", dic));
            this.Location = new Point(X, Y);
        }


        /// <summary>
        /// 写入参数设置
        /// </summary>
        private void UserSettingWrite()
        {
            // Each property re-parses its box here, so invalid text would throw at this point.
            // Dictionary.Add would also throw on a repeated key, and each key is added once.
            var dic = new Dictionary<string, string>();
            dic.Add("RowSpace", RowSpace.ToString());
            dic.Add("ColSpace", ColSpace.ToString());
            dic.Add("RowMargin", RowMargin.ToString());
            dic.Add("ColMargin", ColMargin.ToString());
            dic.Add("RowAngle", RowAngle.ToString());
            dic.Add("DislocationWay", DislocationWay.ToString());
            dic.Add("Angle", Angle.ToString());
            dic.Add("Offset", Offset.ToString());
            dic.Add("X", this.Location.X.ToString());
            dic.Add("Y", this.Location.Y.ToString());
            userSetting.WriteLayoutRetangleSetting(dic);
        }

        private void FormRetangleLayout_Load(object sender, EventArgs e)
        {
            // Icon and ranges are set first, then the saved values are loaded into the boxes.
            InitForm();
            InitParameterSetting();
        }

        private void FormRetangleLayout_Deactivate(object sender, EventArgs e)
        {
            string str;

            str = txtRowSpace.Text.Trim();
            // Because || short-circuits, RowSpace is parsed only when the text is neither empty
            // nor "." (a lone "." would fail to parse). Out-of-range input such as 5 or 200000 is
            // replaced by OldValue.
            if (string.IsNullOrEmpty(str) || str.Length == 1 && str == "." || RowSpace < 10 || RowSpace > 100000)
            {
                txtRowSpace.Text = txtRowSpace.OldValue;
            }
            // This second check catches an OldValue that is itself empty or ".", and falls back to
            // the default 2000.
            str = txtRowSpace.Text.Trim();
            if (string.IsNullOrEmpty(str) || (str.Length == 1 && str == "."))
            {
                txtRowSpace.Text = "2000";        // 行间距
            }
            
            str = txtColSpace.Text.Trim();
            if (string.IsNullOrEmpty(str) || str.Length == 1 && str == "." || ColSpace < 10 || ColSpace > 100000)
            {
                txtColSpace.Text = txtColSpace.OldValue;
            }
            str = txtColSpace.Text.Trim();
            if (string.IsNullOrEmpty(str) || (str.Length == 1 && str == "."))
            {
                txtColSpace.Text = "2000";        // 列间距
            }
            
            str = txtRowMargin.Text.Trim();
            // Margins and angles check only the upper bound. Their lower bound is 0, and their
            // boxes are set with IsInputMinus false.
            if (string.IsNullOrEmpty(str) || str.Length == 1 && str == "." || RowMargin > 100000)
            {
                txtRowMargin.Text = txtRowMargin.OldValue;
            }
            str = txtRowMargin.Text.Trim();
            if (string.IsNullOrEmpty(str) || (str.Length == 1 && str == "."))
            {
                txtRowMargin.Text = "1000";        // 行边距
            }

            str = txtColMargin.Text.Trim();
            if (string.IsNullOrEmpty(str) || str.Length == 1 && str == "." || ColMargin > 100000)
            {
                txtColMargin.Text = txtColMargin.OldValue;
            }
            str = txtColMargin.Text.Trim();
            if (string.IsNullOrEmpty(str) || (str.Length == 1 && str == "."))
            {
                txtColMargin.Text = "1000";        // 列边距
            }

            str = txtRowAngle.Text.Trim();
            if (string.IsNullOrEmpty(str) || str.Length == 1 && str == "." || RowAngle > 360)
            {
                txtRowAngle.Text = txtRowAngle.OldValue;
            }
            str = txtRowAngle.Text.Trim();
            if (string.IsNullOrEmpty(str) || (str.Length == 1 && str == "."))
            {
                txtRowAngle.Text = "0";        // 行向角
            }

            str = txtAngle.Text.Trim();
            if (string.IsNullOrEmpty(str) || str.Length == 1 && str == "." || Angle > 360)
            {
                txtAngle.Text = txtAngle.OldValue;
            }
            str = txtAngle.Text.Trim();
            if (string.IsNullOrEmpty(str) || (str.Length == 1 && str == "."))
            {
                txtAngle.Text = "0";        // 角度
            }

            // tblevel accepts minus signs and decimals, so a lone "-" is reset along with "" and
            // ".". Unlike the other boxes, there is no OldValue step or range check; it goes
            // straight to 0.
            if (tblevel.Text.Trim() == "" || tblevel.Text.Trim() == "." || tblevel.Text.Trim() == "-")
            {
                tblevel.Text = "0";
            }
                
        }

        private void FormRetangleLayout_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are written before the ESC keystroke is sent. Each value is parsed from its
            // text box, so the Deactivate checks run first to put parseable numbers back in the boxes.
            FormRetangleLayout_Deactivate(sender, EventArgs.Empty);
            UserSettingWrite();

            //按ESC，主要强制退出回车执行命令的情况
            const byte vkEsc = 0x1B;
            // 0x1B is the Win32 virtual-key code for Escape, and 0x2 is the KEYEVENTF_KEYUP flag.
            const int keyeventfKeyup = 0x2;
            int flag = 0;

            // A key-down (flags 0) followed by a key-up makes one complete ESC press, delivered to
            // whichever window has input focus.
            keybd_event(vkEsc, 0, flag, 0);
            keybd_event(vkEsc, 0, keyeventfKeyup, 0);
        }
    }
}

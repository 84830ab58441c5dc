/*
 * Dialog that collects and remembers the settings for laying items out evenly over a sector:
 * radial and circumferential counts, a margin ratio, a fixed or automatic angle, an offset mode
 * and a relative elevation. On Load, InitForm sets the value bounds of the text boxes, then
 * InitParameterSetting fills every box and the window position from the stored dictionary.
 * Deactivate repairs empty or out-of-range entries, and FormClosing runs that repair, saves every
 * value under the same keys it was read from, and then sends an Escape key press and release.
 */
using WelviVio.Controls;
using WelviVio.SynoFen.Tools.Bll;
using WelviVio.EZu.Tools.Bll;
using WelviVio.LIB;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.SynoFen.Tools.UI
{
    public partial class FormSectorLayout : Form
    {
        /// <summary>
        /// Read-only typed views of the text boxes; each call converts the current trimmed text, so
        /// a value is only as valid as the last repair pass made it.
        /// </summary>
        public int RCount
        {
            get
            {
                return Convert.ToInt32(txtRCount.Text.Trim());
            }
        }

        public int CCount
        {
            get
            {
                return Convert.ToInt32(txtCCount.Text.Trim());
            }
        }

        public double Margin
        {
            get
            {
                return Convert.ToDouble(txtMargin.Text.Trim());
            }
        }

        public bool IsAutoAngle
        {
            get
            {
                return checkAngle.Checked;
            }
        }

        public int Angle
        {
            get
            {
                return Convert.ToInt32(txtAngle.Text.Trim());
            }
        }

        public double Offset
        {
            get
            {
                return Convert.ToDouble(tblevel.Text.Trim());
            }
        }

        /// <summary>
        /// Encodes the offset radio group as 2 for radioC, 1 for radioR and 0 when neither is
        /// checked; InitParameterSetting decodes the same numbers, so the choice survives a save
        /// and reload.
        /// </summary>
        public int DislocationWay
        {
            get
            {
                if (radioC.Checked)
                {
                    return 2;
                }
                else if (radioR.Checked)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// keybd_event 函数支持对按键消息的调用。
        /// </summary>
        /// <param name="bVk">虚拟键代码</param>
        /// <param name="bScan">硬件扫描代码</param>
        /// <param name="dwFlags">指定按键动作的标志</param>
        /// <param name="dwExtraInfo">指定与击键关联的附加 32 位值</param>
        [DllImport("user32.dll")]
        public static extern void keybd_event(
            Byte bVk,
            Byte bScan,
            Int32 dwFlags,
            Int32 dwExtraInfo
            );

        /// <summary>
        /// Stores and loads this dialog's settings as a string-to-string dictionary shared by
        /// InitParameterSetting and UserSettingWrite.
        /// </summary>
        UserSetting userSetting = new UserSetting();

        public FormSectorLayout()
        {
            InitializeComponent();
        }

        private void InitForm()
        {
            this.Icon = Resource.WelviVioIcon;
            // These bounds replace the designer's (0, 0) and match the ranges Deactivate enforces:
            // counts 1 to 100, margin 0 to 1, angle 0 to 360.
            this.txtRCount.MostValue = new MostValue(1, 100);
            this.txtCCount.MostValue = new MostValue(1, 100);
            this.txtMargin.MostValue = new MostValue(0, 1);
            this.txtAngle.MostValue = new MostValue(0, 360);
        }

        private void InitParameterSetting()
        {
            // Each key falls back to its default when absent, e.g. RowCount and ColCount become
            // "3", and the window opens at (100, 100).
            Dictionary<string, string> dic = userSetting.GetLayoutSectorSetting();
            this.txtRCount.Text = userSetting.GetValueFromDic("RowCount", "3", dic);
            this.txtCCount.Text = userSetting.GetValueFromDic("ColCount", "3", dic);
            this.txtMargin.Text = userSetting.GetValueFromDic("Margin", "0", dic);
            this.txtAngle.Text = userSetting.GetValueFromDic("Angle", "0", dic);
            this.tblevel.Text = userSetting.GetValueFromDic("Offset", "0", dic);
            // Setting Checked raises checkAngle_CheckedChanged only when it differs from the
            // designer's unchecked state; with the default "True" the angle box is disabled here,
            // and with "False" it stays enabled, which already matches.
            this.checkAngle.Checked = Convert.ToBoolean(userSetting.GetValueFromDic("IsAutoAngle", "True", dic));
            int dislocationWayNum = Convert.ToInt32(userSetting.GetValueFromDic("DislocationWay", "0", dic));
            // Any stored number other than 0 or 1 selects radioC, mirroring DislocationWay
            // returning 2 for it.
            switch (dislocationWayNum)
            {
                case 0:
                    this.radioNone.Checked = true;
                    break;
                case 1:
                    this.radioR.Checked = true;
                    break;
                default:
                    this.radioC.Checked = true;
                    break;
            }
            int x = Convert.ToInt32(userSetting.GetValueFromDic("X", "100", dic));
            int y = Convert.ToInt32(userSetting.GetValueFromDic("Y", "100", dic));
            this.Location = new Point(x, y);
        }

        private void UserSettingWrite()
        {
            // Keys must match those read in InitParameterSetting; a new dictionary is built each
            // time, so Add cannot meet a duplicate key.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("RowCount", this.RCount.ToString());
            dic.Add("ColCount", this.CCount.ToString());
            dic.Add("Margin", this.Margin.ToString());
            dic.Add("IsAutoAngle", this.IsAutoAngle.ToString());
            dic.Add("DislocationWay", this.DislocationWay.ToString());
            dic.Add("Angle", this.Angle.ToString());
            dic.Add("Offset", this.Offset.ToString());
            dic.Add("X", this.Location.X.ToString());
            dic.Add("Y", this.Location.Y.ToString());

            userSetting.WriteLayoutSectorSetting(dic);
        }

        private void UpdateAngleTextbox()
        {
            // The manual angle box is editable only while automatic angle adjustment is off.
            this.labelAngle.Enabled = !checkAngle.Checked;
            this.txtAngle.Enabled = !checkAngle.Checked;
        }

        #region event
        private void checkAngle_CheckedChanged(object sender, EventArgs e)
        {
            UpdateAngleTextbox();
        }

        private void FormSectorLayout_Load(object sender, EventArgs e)
        {
            InitForm();
            InitParameterSetting();
        }

        private void FormSectorLayout_FormClosing(object sender, FormClosingEventArgs e)
        {
            // UserSettingWrite reads the numeric properties, which throw FormatException when a
            // box holds blank or non-numeric text, so the Deactivate checks run first.
            FormSectorLayout_Deactivate(this, EventArgs.Empty);
            UserSettingWrite();
            const Byte VK_ESCAPE = 0x1B;
            // 0x1B is the Escape virtual key; the first call presses it and the second, with the
            // key-up flag 0x0002, releases it, so the focused window receives a full keystroke.
            keybd_event(VK_ESCAPE, 0, 0, 0);
            keybd_event(VK_ESCAPE, 0, 0x0002, 0);
        }

        private void FormSectorLayout_Deactivate(object sender, EventArgs e)
        {
            // Each numeric box gets two passes: first an empty, "." or out-of-range value is
            // replaced by the box's OldValue; then, if that is also empty or ".", a fixed default
            // is written. For example, "150" in txtRCount falls back to OldValue, and to "3" if
            // OldValue is empty.
            string R = this.txtRCount.Text.Trim();
            if (string.IsNullOrEmpty(R) || ((R.Length == 1 && R == ".") || (this.RCount > 100 || this.RCount < 1)))
            {
                this.txtRCount.Text = this.txtRCount.OldValue;
            }
            R = this.txtRCount.Text.Trim();
            if (string.IsNullOrEmpty(R) || (R.Length == 1 && R == "."))
            {
                this.txtRCount.Text = "3";
            }
            string C = this.txtCCount.Text.Trim();
            if (string.IsNullOrEmpty(C) || ((C.Length == 1 && C == ".") || (CCount > 100 || CCount < 1)))
            {
                this.txtCCount.Text = this.txtCCount.OldValue;
            }
            C = this.txtCCount.Text.Trim();
            if (string.IsNullOrEmpty(C) || (C.Length == 1 && C == "."))
            {
                this.txtCCount.Text = "3";
            }
            string M = this.txtMargin.Text.Trim();
            // Only the upper bound is checked for the margin; if OldValue is unusable the fallback
            // is "0.5", unlike the "0" default used when loading.
            if (string.IsNullOrEmpty(M) || ((M.Length == 1 && M == ".") || Margin > 1))
            {
                this.txtMargin.Text = this.txtMargin.OldValue;
            }
            M = this.txtMargin.Text.Trim();
            if (string.IsNullOrEmpty(M) || (M.Length == 1 && M == "."))
            {
                this.txtMargin.Text = "0.5";
            }
            string A = this.txtAngle.Text.Trim();
            // Only the upper bound is checked for the angle; the fallback is "0".
            if (string.IsNullOrEmpty(A) || ((A.Length == 1 && A == ".") || Angle > 360))
            {
                this.txtAngle.Text = this.txtAngle.OldValue;
            }
            A = this.txtAngle.Text.Trim();
            if (string.IsNullOrEmpty(A) || (A.Length == 1 && A == "."))
            {
                this.txtAngle.Text = "0";
            }
            // The elevation box accepts minus signs, so a lone "-" is also treated as empty and
            // reset to "0" so that Offset can parse it.
            if (this.tblevel.Text.Trim() == "" || this.tblevel.Text.Trim() == "." || this.tblevel.Text.Trim() == "-")
            {
                this.tblevel.Text = "0";
            }
        }
        #endregion

        private void radioNone_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}

/*
 * Collects the settings for an even rectangular layout: row and column counts, margin ratio, row
 * angle, device angle, relative elevation and offset mode. On Load, InitForm sets the icon and the
 * range limits, then InitParameterSetting fills the boxes and the window position from the saved
 * user settings. Deactivate repairs empty or out-of-bound entries. FormClosing runs that repair
 * first, then writes every value and the form location back through the same UserSetting, and
 * finally sends an Escape key press. The public properties parse the box text again on every read,
 * so text that is not a number throws from the getter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WelviVio.SynoFen.Tools.Bll;
using WelviVio.EZu.Tools.Bll;
using WelviVio.LIB;
using WelviVio.Controls;
using System.Runtime.InteropServices;

namespace WelviVio.SynoFen.Tools.UI
{
    public partial class FormRetangleAverageLayout : Form
    {
        /// <summary>
        /// Declared from user32 so FormClosing can synthesize key events.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// Re-parses the trimmed text on each access; nothing is cached.
        /// </summary>
        public int RowCount
        {
            get { return Convert.ToInt32(txtRowCount.Text.Trim()); }
        }

        public int ColCount
        {
            get { return Convert.ToInt32(txtColCount.Text.Trim()); }
        }

        public double Margin
        {
            get { return Convert.ToDouble(txtMargin.Text.Trim()); }
        }

        public int RowAngle
        {
            get { return Convert.ToInt32(txtRowAngle.Text.Trim()); }
        }

        public int Angle
        {
            get { return Convert.ToInt32(txtAngle.Text.Trim()); }
        }

        public double Offset
        {
            get { return Convert.ToDouble(tblevel.Text.Trim()); }
        }

        /// <summary>
        /// Turns the radio choice into a code: 2 is column, 1 is row and 0 is none.
        /// InitParameterSetting reads the same codes back, where any stored value other than 0 or 1
        /// selects column.
        /// </summary>
        public int DislocationWay
        {
            get
            {
                if (radioCol.Checked)
                    return 2;
                else if (radioRow.Checked)
                    return 1;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Shared by loading and saving, which use the same key names, such as "RowCount" and "X".
        /// </summary>
        UserSetting userSetting = new UserSetting();

        public FormRetangleAverageLayout()
        {
            InitializeComponent();
        }

        private void InitForm()
        {
            this.Icon = Resource.WelviVioIcon;
            // Deactivate checks the same upper bounds itself: 100 for the counts, 1 for the margin
            // and 360 for the angles.
            this.txtRowCount.MostValue = new MostValue(1, 100);
            this.txtColCount.MostValue = new MostValue(1, 100);
            this.txtMargin.MostValue = new MostValue(0, 1);
            this.txtRowAngle.MostValue = new MostValue(0, 360);
            this.txtAngle.MostValue = new MostValue(0, 360);
        }

        private void InitParameterSetting()
        {
            // The second argument of each GetValueFromDic call is the default for that key, for
            // example "3" rows and "3" columns.
            Dictionary<string, string> viewdic = userSetting.GetLayoutRetangleAverageSetting();
            txtRowCount.Text = userSetting.GetValueFromDic("RowCount", "3", viewdic);
            txtColCount.Text = userSetting.GetValueFromDic("ColCount", "3", viewdic);
            txtMargin.Text = userSetting.GetValueFromDic("Margin", "0", viewdic);
            txtRowAngle.Text = userSetting.GetValueFromDic("RowAngle", "0", viewdic);
            txtAngle.Text = userSetting.GetValueFromDic("Angle", "0", viewdic);
            tblevel.Text = userSetting.GetValueFromDic("Offset", "0", viewdic);
            // This local variable hides the DislocationWay property and holds the stored code.
            int DislocationWay = Convert.ToInt32(userSetting.GetValueFromDic("DislocationWay", "0", viewdic));
            switch (DislocationWay)
            {
                case 0:
                    radioNone.Checked = true;
                    break;
                case 1:
                    radioRow.Checked = true;
                    break;
                default:
                    radioCol.Checked = true;
                    break;
            }
            // Restores the window position, with a default of (100, 100).
            int x = Convert.ToInt32(userSetting.GetValueFromDic("X", "100", viewdic));
            int y = Convert.ToInt32(userSetting.GetValueFromDic("Y", "100", viewdic));
            this.Location = new System.Drawing.Point(x, y);
        }

        private void UserSettingWrite()
        {
            // A new dictionary is built on each save, so the Add calls cannot hit duplicate keys.
            Dictionary<string, string> viewdic = new Dictionary<string, string>();
            viewdic.Add("RowCount", RowCount.ToString());
            viewdic.Add("ColCount", ColCount.ToString());
            viewdic.Add("Margin", Margin.ToString());
            viewdic.Add("RowAngle", RowAngle.ToString());
            viewdic.Add("DislocationWay", DislocationWay.ToString());
            viewdic.Add("Angle", Angle.ToString());
            viewdic.Add("Offset", Offset.ToString());
            viewdic.Add("X", this.Location.X.ToString());
            viewdic.Add("Y", this.Location.Y.ToString());
            userSetting.WriteLayoutRetangleAverageSetting(viewdic);

        }

        private void FormRetangleAverageLayout_Load(object sender, EventArgs e)
        {
            this.InitForm();
            this.InitParameterSetting();
           
        }

        private void FormRetangleAverageLayout_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saving runs every getter. Convert throws a FormatException on empty or "." text, so
            // the Deactivate checks run first to put parseable numbers back in the boxes.
            this.FormRetangleAverageLayout_Deactivate(sender, e);
            this.UserSettingWrite();
            ///焦点回到主窗体
            const byte vkKey = 0x1B;
            const int keydown = 0;
            const int keyeventf_keyup = 2;
            // 0x1B is the Windows virtual-key code for Escape. A keydown followed by a keyup with
            // flag 2 makes one full press.
            keybd_event(vkKey, 0, keydown, 0);
            keybd_event(vkKey, 0, keyeventf_keyup, 0);
        }

        /// <summary>
        /// Each numeric box gets two passes. The first pass restores OldValue when the text is
        /// empty, is ".", or fails the range check, for example a RowCount of "150". The second
        /// pass sets a fixed default if the text is still empty or ".". The || short-circuits, so a
        /// getter parses only after the empty and "." tests have passed.
        /// </summary>
        private void FormRetangleAverageLayout_Deactivate(object sender, EventArgs e)
        {
            string s = txtRowCount.Text.Trim();
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == "." || RowCount < 1 || RowCount > 100)
                txtRowCount.Text = txtRowCount.OldValue;
            s = txtRowCount.Text.Trim();
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == ".")
                txtRowCount.Text = "3";

            s = txtColCount.Text.Trim();
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == "." || ColCount < 1 || ColCount > 100)
                txtColCount.Text = txtColCount.OldValue;
            s = txtColCount.Text.Trim();
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == ".")
                txtColCount.Text = "3";

            s = txtMargin.Text.Trim();
            // Only the upper bound is checked here. The fixed fallback is "0.5", while the load
            // default is "0".
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == "." || Margin > 1)
                txtMargin.Text = txtMargin.OldValue;
            s = txtMargin.Text.Trim();
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == ".")
                txtMargin.Text = "0.5";

            s = txtRowAngle.Text.Trim();
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == "." || RowAngle > 360)
                txtRowAngle.Text = txtRowAngle.OldValue;
            s = txtRowAngle.Text.Trim();
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == ".")
                txtRowAngle.Text = "0";

            s = txtAngle.Text.Trim();
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == "." || Angle > 360)
                txtAngle.Text = txtAngle.OldValue;
            s = txtAngle.Text.Trim();
            if (string.IsNullOrEmpty(s) || s.Length == 1 && s == ".")
                txtAngle.Text = "0";

            // tblevel accepts a minus sign, so a lone "-" is also reset to "0". No range is
            // checked for this box.
            if (tblevel.Text.Trim() == "" || tblevel.Text.Trim() == "." || tblevel.Text.Trim() == "-")
                tblevel.Text = "0";
        }
    }
}

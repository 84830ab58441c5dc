/*
 * Wraps MessageBox.Show so every prompt carries the same fixed caption. Show uses the default OK
 * button with no icon, while Information, Warning and Error add an OK button and the matching
 * icon. Each returns the button the user pressed.
 */
using System.Windows.Forms;

namespace WelviVio.Controls
{
    /// <summary>
    /// 统一的提示框
    /// </summary>
    public static class HYMessageBox
    {
        private const string Caption = "蓝桥提示";

        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text, Caption);
        }

        public static DialogResult Information(string text)
        {
            return MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult Warning(string text)
        {
            return MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static DialogResult Error(string text)
        {
            return MessageBox.Show(text, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

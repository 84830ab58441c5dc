/*
 * Small progress window with no close box, centered on the screen. The caller sets the range with
 * SetPgbMax and then calls StepPgbValue once per finished item.
 */
using System.Windows.Forms;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 进度条窗口。
    /// </summary>
    internal class frmPgb : Form
    {
        private ProgressBar pgb = new ProgressBar { Name = "pgb", Left = 10, Top = 15, Width = 300 };

        public frmPgb(string title)
        {
            Text = title;
            ClientSize = new System.Drawing.Size(320, 50);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            Controls.Add(pgb);
        }

        public void SetPgbMax(int max)
        {
            // Value goes back to 0 first, so each new run starts from an empty bar.
            pgb.Value = 0;
            pgb.Maximum = max;
        }

        public void StepPgbValue()
        {
            // Value never passes Maximum, so extra steps are ignored. DoEvents lets the bar
            // repaint while the caller keeps the UI thread busy.
            if (pgb.Value < pgb.Maximum)
            {
                pgb.Value += 1;
            }
            Application.DoEvents();
        }
    }
}

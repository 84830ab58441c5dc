/*
 * A base form that lays out labelled controls in a single column with buttons in a bottom row.
 * Subclasses call Add, AddText or AddCombo first and AddButton or AddOkCancel last. Buttons are
 * placed at the current mTop, so a control added after them would sit on top of the button row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 协同管理对话框的共同布局：控件自上而下排成一列，标签在左，按钮在底部一行。
    /// </summary>
    public class DlgBase : Form
    {
        /// <summary>
        /// The Y coordinate of the next control. It starts at the 12-pixel top margin and advances
        /// by each control's height plus 8.
        /// </summary>
        private int mTop = 12;
        /// <summary>
        /// Counts the bottom buttons placed so far; each new button is stepped further left.
        /// </summary>
        private int mButtons;

        public DlgBase(string text)
        {
            Text = text;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            // The extra 35 pixels leave room for the button row below the last control.
            ClientSize = new Size(380, mTop + 35);
        }

        protected T Add<T>(string label, string name, T control, int height = 23) where T : Control
        {
            if (label != "")
            {
                Controls.Add(new Label { Text = label, Location = new Point(12, mTop + 4), AutoSize = true });
            }
            control.Name = name;
            // Example: the first text box goes at y 12 with height 23, after which mTop becomes 43
            // and the client height becomes 78.
            control.SetBounds(100, mTop, 268, height);
            Controls.Add(control);
            mTop += height + 8;
            ClientSize = new Size(380, mTop + 35);
            return control;
        }

        protected TextBox AddText(string label, string name, bool password = false)
        {
            return Add(label, name, new TextBox { UseSystemPasswordChar = password });
        }

        protected ComboBox AddCombo(string label, string name)
        {
            return Add(label, name, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
        }

        /// <summary>
        /// 底部按钮，从右向左排列
        /// </summary>
        protected Button AddButton(string text, string name, EventHandler click)
        {
            Button button = new Button { Text = text, Name = name, Size = new Size(75, 23) };
            // The pre-increment moves each button 87 pixels left: at a width of 380 the first
            // button is at x 293, the second at 206 and the third at 119.
            button.Location = new Point(ClientSize.Width - 87 * ++mButtons, mTop);
            button.Click += click;
            Controls.Add(button);
            return button;
        }

        /// <summary>
        /// 确定按钮执行onOk，取消按钮关闭对话框
        /// </summary>
        protected void AddOkCancel(EventHandler onOk, string okText = "确定")
        {
            // Cancel is added first so it sits rightmost, with OK to its left. Assigning
            // CancelButton and AcceptButton also binds Esc and Enter to them.
            CancelButton = AddButton("取消", "btnCancel", (s, e) => Close());
            AcceptButton = AddButton(okText, "btnOK", onOk);
        }
    }
}

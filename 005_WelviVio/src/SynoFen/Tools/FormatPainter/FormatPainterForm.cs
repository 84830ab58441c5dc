/*
 * Shows a parameter list as a grid with one check box per row, so the caller can choose which
 * parameters to apply, and reads the ticks back through CheckedStateList. Rows are built in Load
 * from the key/value list passed to the constructor, in list order, so row index i always refers
 * to list entry i. That index match is relied on when the key text is painted and when the check
 * states are returned. The window position is saved to a temp file on closing and restored on the
 * next load. Closing also sends an Esc key press and release, and the pointer leaving the form
 * sends WM_ACTIVATE to the handle held by FormatPainterManager.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.SynoFen.Tools.FormatPainter
{
    public partial class FormatPainterForm : Form
    {
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        private bool m_Initialized = false;
        List<KeyValuePair<string, string>> m_ParameterPairList = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// init
        /// </summary>
        /// <param name="parameterPairList"></param>
        public FormatPainterForm(List<KeyValuePair<string, string>> parameterPairList)
        {
            // Keeps the caller's list reference; Load and CellPainting both read it by index, so
            // its entries must not be reordered while the form is open.
            m_ParameterPairList = parameterPairList;

            InitializeComponent();

            // Hooked after InitializeComponent so the grid exists; without it a check box click
            // would stay uncommitted until the cell lost focus.
            dbgPropertiesList.CurrentCellDirtyStateChanged += new EventHandler(dbgPropertiesList_CurrentCellDirtyStateChanged);
        }

        /// <summary>
        /// 格式刷用：返回指定List中字段勾选状态的值
        /// </summary>
        /// <returns></returns>
        public List<bool> CheckedStateList()
        {
            // Returns one bool per row, in the same order as the constructor's list, for example
            // three rows ticked, unticked, ticked give [true, false, true].
            Refresh();
            List<bool> list = new List<bool>();
            foreach (DataGridViewRow row in dbgPropertiesList.Rows)
            {
                DataGridViewCheckBoxCell checkedCell = row.Cells[0] as DataGridViewCheckBoxCell; //第一位的checkBox
                // EditedFormattedValue includes an edit still pending in the current cell, which
                // Value alone may not show yet.
                Boolean flag = Convert.ToBoolean(checkedCell.EditedFormattedValue); //获取其编辑状态值
                list.Add(flag);
            }
            return list;
        }

        #region Event

        /// <summary>
        /// load.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormatPainterForm_Load(object sender, EventArgs e)
        {
            m_Initialized = false;
            dbgPropertiesList.Rows.Clear();

            // Every row starts ticked; column 0 holds only the check box, and its label is drawn
            // by CellPainting rather than stored in the cell.
            foreach (KeyValuePair<string, string> pair in m_ParameterPairList)
            {
                DataGridViewRow row = new DataGridViewRow();
                DataGridViewCheckBoxCell cell = new DataGridViewCheckBoxCell();
                cell.Value = true;
                row.Cells.Add(cell);
                DataGridViewTextBoxCell textBoxCell = new DataGridViewTextBoxCell();
                textBoxCell.Value = pair.Value;
                row.Cells.Add(textBoxCell);

                dbgPropertiesList.Rows.Add(row);
            }

            // Runs after the rows exist and picks the window position from the saved file, if
            // there is one.
            ReadData();

            m_Initialized = true;
        }

        /// <summary>
        /// Cell控制者在重新绘制某个单元格时引发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dbgPropertiesList_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Applies only to body cells of the check box column; RowIndex -1 is the header row,
            // which keeps its normal painting.
            if (dbgPropertiesList.Columns[e.ColumnIndex].CellTemplate.GetType() == typeof(DataGridViewCheckBoxCell) && e.RowIndex > -1)
            {
                e.Handled = true; //显示名称和checkBox。
                string name = m_ParameterPairList[e.RowIndex].Key;
                Rectangle newRect = e.CellBounds;
                // Shifts the text area 20 pixels right so the key is drawn beside the check box
                // instead of over it, for example a cell at X=0 and width 150 gives text from X=20
                // with width 130.
                newRect = new Rectangle(newRect.X + 20, newRect.Y, newRect.Width - 20, newRect.Height);
                // The default cell is painted first, and the name is drawn on top of it
                // afterwards.
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);//绘制原始单元格样式
                StringFormat sF = new StringFormat();
                sF.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(name, dbgPropertiesList.Font, new SolidBrush(this.dbgPropertiesList.ForeColor), newRect, sF); //显示名称
            }
        }

        /// <summary>
        /// 关闭时模拟按下并释放Esc键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormatPainterForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            byte th = (byte)0x1B;//VK_ESCAPE
            int i = 0x0000;
            int j = 0x0002;

            // Flag 0 is a key-down and flag 2 (KEYEVENTF_KEYUP) a key-up, so together they make
            // one full Esc press for whichever window receives input next.
            keybd_event(th, 0, i, 0);
            keybd_event(th, 0, j, 0);
        }

        private void FormatPainterForm_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the pointer moves onto a child control, so the cursor
            // position is checked against the client area to tell a real exit apart.
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                int WM_ACTIVATE = 0x0007;
                SendMessage(FormatPainterManager._hWndRevit.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                this.Focus();
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dbgPropertiesList.Rows)
            {
                row.Cells[0].Value = true;
            }
        }

        /// <summary>
        /// 全不选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelNone_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dbgPropertiesList.Rows)
            {
                row.Cells[0].Value = false;
            }
        }

        /// <summary>
        /// 全反选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelReverse_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dbgPropertiesList.Rows)
            {
                // Goes through the string form of the value, so a cell holding true becomes false
                // and the reverse.
                bool flag = Convert.ToBoolean(row.Cells[0].Value.ToString());
                row.Cells[0].Value = !flag;
            }
        }

        /// <summary>
        /// 退出格式刷
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// close.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormatPainterForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves on FormClosing rather than FormClosed, while Location still holds the form's
            // final position.
            SaveData();
        }

        #endregion

        #region save data

        /// <summary>
        /// read
        /// </summary>
        private void ReadData()
        {
            string path = Path.GetTempPath();
            var filePath = path + "FormatPainterForm.dat";

            if (!File.Exists(filePath))
            {
                // With no saved file the form is centred on the screen.
                StartPosition = FormStartPosition.CenterScreen;
                return;
            }

            // Manual start position is what lets the Location read below take effect instead of
            // being replaced by centring.
            StartPosition = FormStartPosition.Manual;

            var fileStream = new FileStream(filePath, FileMode.Open);
            var sr = new StreamReader(fileStream);
            sr.BaseStream.Seek(0, SeekOrigin.Begin);

            int top = Convert.ToInt32(sr.ReadLine());
            int left = Convert.ToInt32(sr.ReadLine());
            // The first line becomes X and the second Y, the same order that SaveData writes them
            // in.
            this.Location = new Point(top, left);
            sr.Close();
            fileStream.Close();
        }

        /// <summary>
        /// write
        /// </summary>
        private void SaveData()
        {
            //数据保存地址
            string path = Path.GetTempPath();
            var filePath = path + "FormatPainterForm.dat";

            // FileMode.Create overwrites any earlier file, so only the latest position is kept.
            var fileStream = new FileStream(filePath, FileMode.Create);
            var sw = new StreamWriter(fileStream);

            sw.WriteLine(this.Location.X);
            sw.WriteLine(this.Location.Y);
            sw.Flush();

            sw.Close();
            fileStream.Close();
        }

        #endregion

        #region 复选框事件

        /// <summary>
        /// 单元格状态更改时，确认修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dbgPropertiesList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits at once, so btnSelReverse and CheckedStateList see a clicked box's new value
            // without waiting for the cell to lose focus.
            if (dbgPropertiesList.IsCurrentCellDirty)
            {
                dbgPropertiesList.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        #endregion
    }
}

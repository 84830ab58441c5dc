/*
 * Widens a WinForms combo box's drop-down list each time it opens, so it fits the longest item
 * text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Assist
{
    public class HYComboBox : ComboBox
    {
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            // Runs on every opening, so items added since the last opening are measured too.
            AdjustComboBoxDropDownListWidth();
        }


        /// <summary>
        ///调整下拉列表宽度
        /// </summary>
        private void AdjustComboBoxDropDownListWidth()
        {
            Graphics g = null;
            Font font = null;

            try
            {
                // The control's own width is the minimum, so the list never becomes narrower than
                // the box.
                int maxWidth = Width;    //默认是ComboBox的宽度
                g = this.CreateGraphics();
                font = this.Font;
                //对项目进行遍历，获取项目中的最大宽度
                int vertScrollBarWidth = (Items.Count > MaxDropDownItems) ? SystemInformation.VerticalScrollBarWidth : 0;
                // More items than MaxDropDownItems brings up a vertical scroll bar, so its width
                // is added to each measured text; null items are skipped.
                int newWidth = 0;
                foreach (object s in Items)
                {
                    if (s != null)
                    {
                        newWidth = (int)g.MeasureString(s.ToString().Trim(), font).Width
                                                    + vertScrollBarWidth;
                        if (maxWidth < newWidth)
                            maxWidth = newWidth;
                    }
                }
                DropDownWidth = maxWidth;     //Set new width
            }
            catch 
            {

            }
            finally
            {
                // Any exception keeps the previous DropDownWidth. Only the Graphics created here
                // is disposed, because Font belongs to the control.
                if (g != null)
                    g.Dispose();
            }

        }
    }
}

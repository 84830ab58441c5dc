/*
 * Orders DataGridView rows numerically by the text of their header cells, as a non-generic
 * IComparer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LampUseFactorManager
{
    public class RowComparer : System.Collections.IComparer
    {
        private DataGridViewRow m_Column;
        public RowComparer(DataGridViewRow p_Column)
        {
            m_Column = p_Column;
        }
        /// <summary>
        /// Header text that fails to parse leaves its value at 0; headers "10" and "9" give
        /// 10.CompareTo(9) = 1, unlike text order.
        /// </summary>
        int System.Collections.IComparer.Compare(object x, object y)
        {
            // With no row given to the constructor, every pair reports x before y.
            if (m_Column == null)
            {
                return -1;
            }
            decimal value1, value2;

            decimal.TryParse((((DataGridViewRow)x).HeaderCell.Value.ToString()), out value1);
            decimal.TryParse((((DataGridViewRow)y).HeaderCell.Value.ToString()), out value2);

            int result = value1.CompareTo(value2);

            return result;
        }

    }
}

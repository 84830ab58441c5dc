/*
 * Static helpers that build TreeListView rows: root and child items are created with a name, image
 * index and check state, expanded, and appended to their parent. The column helpers add text
 * subitems to an existing item, either one at a time or as a run taken from a list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelviVio.SynoFen.Tools.ExtendedFilter
{
    public class TreeListViewEditor
    {
        public static TreeListViewItem AddRootItem(string name, int imageIndex, bool isChecked, TreeListView parent)
        {
            TreeListViewItem item = new TreeListViewItem(name, imageIndex);
            item.Checked = isChecked;
            item.Expand();
            parent.Items.Add(item);
            return item;
        }

        public static TreeListViewItem AddItem(string name, int imageIndex, bool isChecked, TreeListViewItem parent)
        {
            TreeListViewItem item = new TreeListViewItem(name, imageIndex);
            item.Checked = isChecked;
            item.Expand();
            parent.Items.Add(item);
            return item;
        }

        public static ListViewItem.ListViewSubItem AddColumnItem(string value, TreeListViewItem parent)
        {
            ListViewItem.ListViewSubItem item = parent.SubItems.Add(value);
            return item;
        }

        /// <summary>
        /// Adds values from startIndex to the end as columns; e.g. ["A","B","C"] with startIndex 1
        /// adds B then C, and a startIndex at or past the count adds nothing.
        /// </summary>
        public static void AddColumnItems(List<string> values, int startIndex, TreeListViewItem parent)
        {
            for (int index = startIndex; index < values.Count; index++)
            {
                string value = values[index];
                AddColumnItem(value, parent);
            }
        }
    }
}

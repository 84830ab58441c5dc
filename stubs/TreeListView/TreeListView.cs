// Stand-in for the third-party TreeListView control (a ListView whose items form a tree), which
// NuGet does not serve: only the members the suite calls. The list shows the items of expanded
// parents, indented by level; with CheckBoxesTypes.Recursive checking an item checks its subtree.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Forms
{
    public enum CheckBoxesTypes { None, Simple, Recursive }

    public class TreeListView : ListView
    {
        private CheckBoxesTypes m_checkBoxes;
        private bool m_rebuilding;
        private bool m_recursing;

        public TreeListView()
        {
            Items = new TreeListViewItemCollection(this, null);
            View = View.Details;
        }

        public new TreeListViewItemCollection Items { get; private set; }

        public new CheckBoxesTypes CheckBoxes
        {
            get { return m_checkBoxes; }
            set { m_checkBoxes = value; base.CheckBoxes = value != CheckBoxesTypes.None; }
        }

        public TreeListViewItemCollection.TreeListViewItemCollectionComparer Comparer { get; set; } = new TreeListViewItemCollection.TreeListViewItemCollectionComparer();

        public new List<TreeListViewItem> SelectedItems
        {
            get { return base.SelectedItems.Cast<TreeListViewItem>().ToList(); }
        }

        public void ExpandAll() { SetExpanded(Items, true); }

        public void CollapseAll() { SetExpanded(Items, false); }

        private void SetExpanded(TreeListViewItemCollection items, bool expanded)
        {
            foreach (TreeListViewItem item in items)
            {
                item.m_expanded = expanded;
                SetExpanded(item.Items, expanded);
            }
            Rebuild();
        }

        public TreeListViewItemCollection GetVisibleItems()
        {
            var visible = new TreeListViewItemCollection(null, null);
            visible.m_items.AddRange(Visible(Items));
            return visible;
        }

        private IEnumerable<TreeListViewItem> Visible(TreeListViewItemCollection items)
        {
            IEnumerable<TreeListViewItem> list = items.m_items;
            if (Comparer != null && Comparer.SortOrder != SortOrder.None)
                list = list.OrderBy(i => i, Comparer);
            foreach (var item in list)
            {
                yield return item;
                if (item.m_expanded)
                    foreach (var child in Visible(item.Items))
                        yield return child;
            }
        }

        internal void Rebuild()
        {
            m_rebuilding = true;
            BeginUpdate();
            base.Items.Clear();
            foreach (var item in Visible(Items))
            {
                item.IndentCount = item.Level;
                base.Items.Add(item);
            }
            EndUpdate();
            m_rebuilding = false;
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            if (m_rebuilding)
                return;
            base.OnItemChecked(e);
            if (m_checkBoxes != CheckBoxesTypes.Recursive || m_recursing)
                return;
            m_recursing = true;
            foreach (TreeListViewItem child in ((TreeListViewItem)e.Item).Items)
                CheckTree(child, e.Item.Checked);
            m_recursing = false;
        }

        private static void CheckTree(TreeListViewItem item, bool value)
        {
            item.Checked = value;
            foreach (TreeListViewItem child in item.Items)
                CheckTree(child, value);
        }
    }

    public class TreeListViewItem : ListViewItem
    {
        internal bool m_expanded;
        internal TreeListView m_owner;

        public TreeListViewItem(string text, int imageIndex) : base(text, imageIndex)
        {
            Items = new TreeListViewItemCollection(null, this);
        }

        public TreeListViewItemCollection Items { get; private set; }
        public TreeListViewItem Parent { get; internal set; }
        public int Level { get { return Parent == null ? 0 : Parent.Level + 1; } }
        public int ChildrenCount { get { return Items.Count; } }

        internal TreeListView Owner { get { return Parent == null ? m_owner : Parent.Owner; } }

        public void Expand()
        {
            m_expanded = true;
            if (Owner != null)
                Owner.Rebuild();
        }
    }

    public class TreeListViewItemCollection : IEnumerable
    {
        internal readonly List<TreeListViewItem> m_items = new List<TreeListViewItem>();
        private readonly TreeListView m_owner;
        private readonly TreeListViewItem m_parent;

        internal TreeListViewItemCollection(TreeListView owner, TreeListViewItem parent)
        {
            m_owner = owner;
            m_parent = parent;
        }

        public int Count { get { return m_items.Count; } }
        public TreeListViewItem this[int index] { get { return m_items[index]; } }

        public void Add(TreeListViewItem item)
        {
            item.Parent = m_parent;
            item.m_owner = m_owner;
            m_items.Add(item);
            Changed();
        }

        public void Clear()
        {
            m_items.Clear();
            Changed();
        }

        private void Changed()
        {
            var owner = m_parent == null ? m_owner : m_parent.Owner;
            if (owner != null)
                owner.Rebuild();
        }

        public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }

        /// <summary>Orders items by the text of one column.</summary>
        public class TreeListViewItemCollectionComparer : IComparer<TreeListViewItem>
        {
            public int Column { get; set; }
            public SortOrder SortOrder { get; set; }

            public int Compare(TreeListViewItem x, TreeListViewItem y)
            {
                int result = string.Compare(Text(x), Text(y), StringComparison.CurrentCulture);
                return SortOrder == SortOrder.Descending ? -result : result;
            }

            private string Text(TreeListViewItem item)
            {
                return Column < item.SubItems.Count ? item.SubItems[Column].Text : "";
            }
        }
    }
}

/*
 * Lets the user pick families of a second library, category by category. On Load the form passes
 * the new library and its tree view to the old library's Compare. Selecting a node whose Tag is a
 * CategoryForSelect lists that category's FamilyForSelect items, and ticking an item writes
 * straight back to its Selected flag. OK gathers the tagged categories from the whole tree, nested
 * ones included, into CategoryList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WeldeRex
{
    /// <summary>
    /// What a library (newDb) has that another (oldDb) lacks: its categories as a tree and, for the
    /// chosen category, the families to tick for import. OK keeps every category in CategoryList.
    /// </summary>
    public class DlgCompare : Form
    {
        private FamilyLibDatabase mOldDb;
        private FamilyLibDatabase mNewDb;
        private TreeView tvCategory;
        private CheckedListBox lstFamily;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Filled only by btnOK_Click, so it stays empty after Cancel.
        /// </summary>
        public List<CategoryForSelect> CategoryList { get; } = new List<CategoryForSelect>();

        public DlgCompare(FamilyLibDatabase oldDb, FamilyLibDatabase newDb)
        {
            mOldDb = oldDb;
            mNewDb = newDb;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.tvCategory = new TreeView();
            this.lstFamily = new CheckedListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.tvCategory.Location = new System.Drawing.Point(12, 12);
            this.tvCategory.Name = "tvCategory";
            this.tvCategory.Size = new System.Drawing.Size(220, 330);
            this.tvCategory.HideSelection = false;
            this.tvCategory.AfterSelect += new TreeViewEventHandler(this.tvCategory_AfterSelect);
            this.lstFamily.Location = new System.Drawing.Point(242, 12);
            this.lstFamily.Name = "lstFamily";
            this.lstFamily.Size = new System.Drawing.Size(220, 330);
            this.lstFamily.CheckOnClick = true;
            this.lstFamily.ItemCheck += new ItemCheckEventHandler(this.lstFamily_ItemCheck);
            this.btnOK.Location = new System.Drawing.Point(306, 352);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(387, 352);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(474, 387);
            this.Controls.Add(this.tvCategory);
            this.Controls.Add(this.lstFamily);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCompare";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "导入导出族库";
            this.Load += new EventHandler(this.DlgCompare_Load);
        }

        private void DlgCompare_Load(object sender, EventArgs e)
        {
            mOldDb.Compare(mNewDb, tvCategory);
        }

        private void tvCategory_AfterSelect(object sender, TreeViewEventArgs e)
        {
            lstFamily.Items.Clear();
            // A node without a CategoryForSelect tag leaves the family list empty.
            CategoryForSelect category = e.Node.Tag as CategoryForSelect;
            if (category == null)
            {
                return;
            }
            foreach (FamilyForSelect family in category.FamilyList)
            {
                // Passing family.Selected as the check state restores earlier ticks when the user
                // returns to a category.
                lstFamily.Items.Add(family, family.Selected);
            }
        }

        /// <summary>
        /// ItemCheck fires before the check changes, so the handler stores NewValue, not the item's
        /// current state.
        /// </summary>
        private void lstFamily_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            ((FamilyForSelect)lstFamily.Items[e.Index]).Selected = e.NewValue == CheckState.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Cleared first so that pressing OK again does not add the same categories twice.
            CategoryList.Clear();
            AddCategories(tvCategory.Nodes);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Walks the tree depth first, so a parent's category comes before the categories of its
        /// children.
        /// </summary>
        private void AddCategories(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Tag is CategoryForSelect)
                {
                    CategoryList.Add((CategoryForSelect)node.Tag);
                }
                AddCategories(node.Nodes);
            }
        }
    }
}

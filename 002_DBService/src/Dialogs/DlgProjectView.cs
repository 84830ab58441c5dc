/*
 * A read-only project browser: a tree on the left with one group node for members and one per
 * element category, and a property grid on the right. Each leaf keeps its underlying object in
 * Tag, and selecting a node shows that Tag in the grid. Group headers have no Tag, so selecting
 * one empties the grid.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 查看项目：成员和待处理的构件列成树，选中的一项在属性表中显示。
    /// </summary>
    public class DlgProjectView : Form
    {
        private TreeView tvItems;
        private PropertyGrid pgItem;

        public DlgProjectView(DbProject project)
        {
            Text = "项目：" + project.Name;
            ClientSize = new Size(640, 400);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            pgItem = new PropertyGrid { Name = "pgItem", Dock = DockStyle.Fill };
            tvItems = new TreeView { Name = "tvItems", Dock = DockStyle.Left, Width = 240 };
            tvItems.AfterSelect += (s, e) => pgItem.SelectedObject = e.Node.Tag;
            // WinForms docks later-added controls first, so the tree added after the grid takes
            // its 240-pixel strip and the grid fills the rest.
            Controls.Add(pgItem);
            Controls.Add(tvItems);

            TreeNode users = tvItems.Nodes.Add("项目成员");
            foreach (DbProjectUserRelation relation in DbProjectUserRelation.GetByProject(project))
            {
                users.Nodes.Add(new TreeNode(relation.User + "(" + relation.UserTypeString + (relation.Valid ? ")" : "，待审批)")) { Tag = relation });
            }
            AddItems("需剔除的构件", project.ElementForRemove());
            AddItems("楼板", project.SlabToModify());
            AddItems("梁", project.BeamToModify());
            AddItems("柱", project.ColumnToModify());
            AddItems("管沟", project.DitchToModify());
            AddItems("洞口", project.OpeningToModify());
            AddItems("墙", project.WallToModify());
            tvItems.ExpandAll();
        }

        private void AddItems(string text, IEnumerable items)
        {
            TreeNode node = tvItems.Nodes.Add(text);
            // A null collection is treated as empty, which leaves a header node with no children.
            foreach (object item in items ?? new object[0])
            {
                // The leaf text comes from the item's ToString, and the object itself goes to Tag
                // for the property grid.
                node.Nodes.Add(new TreeNode(item.ToString()) { Tag = item });
            }
        }
    }
}

using System.Linq;
using System.Windows.Forms;

namespace BraleZa
{
    /// <summary>
    /// 勾选联动的树：勾选一个节点时子节点随之勾选，父节点在子节点全部勾选时勾选
    /// </summary>
    public class HcTriStateTreeView : TreeView
    {
        private bool m_updating;

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            if (m_updating)
            {
                return;
            }
            if (e.Action != TreeViewAction.Unknown)
            {
                m_updating = true;
                SetChildren(e.Node, e.Node.Checked);
                for (TreeNode parent = e.Node.Parent; parent != null; parent = parent.Parent)
                {
                    parent.Checked = parent.Nodes.Cast<TreeNode>().All(n => n.Checked);
                }
                m_updating = false;
            }
            base.OnAfterCheck(e);
        }

        private void SetChildren(TreeNode node, bool state)
        {
            foreach (TreeNode child in node.Nodes)
            {
                child.Checked = state;
                SetChildren(child, state);
            }
        }
    }
}

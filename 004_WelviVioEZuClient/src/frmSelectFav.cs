/*
 * Modal picker over the local database's favorites tree. Load fills the tree through T_FavCatBLL,
 * and selecting a node sets FavId. 新建收藏夹 creates a folder relative to the current FavId and
 * reloads the tree with the returned Id. After OK the caller reads FavId, and reads FavChanged to
 * learn whether the local folders changed.
 */
using System.Windows.Forms;
using WelviVio.EZu.Client.BLL.SysInfo;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 选择本地库的收藏夹，可新建收藏夹。
    /// </summary>
    internal class frmSelectFav : Form
    {
        private readonly string m_Ticket;
        private TreeView tvFav = new TreeView { Name = "tvFav", Left = 10, Top = 10, Width = 260, Height = 220, HideSelection = false };
        private Button btnNew = new Button { Name = "btnNew", Text = "新建收藏夹", Left = 10, Top = 240, Width = 90 };
        private Button btnOK = new Button { Name = "btnOK", Text = "确定", Left = 115, Top = 240, DialogResult = DialogResult.OK };
        private Button btnCancel = new Button { Name = "btnCancel", Text = "取消", Left = 195, Top = 240, DialogResult = DialogResult.Cancel };

        /// <summary>
        /// 所选收藏夹的Id
        /// </summary>
        public int FavId { get; private set; }

        /// <summary>
        /// 是否新建了收藏夹
        /// </summary>
        public bool FavChanged { get; private set; }

        public frmSelectFav(string ticket)
        {
            m_Ticket = ticket;
            Text = "选择收藏夹";
            ClientSize = new System.Drawing.Size(280, 275);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.AddRange(new Control[] { tvFav, btnNew, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // Each node's Name must hold its integer Id, because int.Parse throws otherwise. Until
            // a node is selected FavId stays 0, the same value passed on the first load.
            tvFav.AfterSelect += (s, e) => FavId = int.Parse(e.Node.Name);
            Load += (s, e) => LoadFav(0);
            btnNew.Click += (s, e) =>
            {
                T_FavCatBLL bll = new T_FavCatBLL(EZuData.FamilyDbType.Local, m_Ticket);
                int nId = bll.NewFavDir(FavId);
                // When NewFavDir returns the Id it was given, no new folder counts as created, so
                // FavChanged and the tree are left as they were.
                if (nId == FavId) return;
                FavChanged = true;
                LoadFav(nId);
            };
        }

        private void LoadFav(int favId)
        {
            new T_FavCatBLL(EZuData.FamilyDbType.Local, m_Ticket).LoadFamilyCategory(tvFav, favId);
            // Reloading rebuilds the tree, so it is fully expanded again after every load.
            tvFav.ExpandAll();
        }
    }
}

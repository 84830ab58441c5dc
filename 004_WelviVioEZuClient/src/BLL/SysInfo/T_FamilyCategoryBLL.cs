/*
 * Loads the whole family category table once in the constructor from the local or cloud store and
 * serves it as a TreeView, an id-to-name Hashtable or the raw table. The tree is built by
 * filtering that table on LevelCode: top rows carry TOPL, and each child's code is its parent's
 * code plus the parent id padded to four digits. Because m_dt is read only at construction,
 * DeleteAll and Insert do not show up in it until a new instance is made.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;
using EZuData;
using WelviVio.EZu.Client.DAL.Cloud.SysInfo;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using WelviVio.EZu.Client.DAL.Local.SysInfo;

namespace WelviVio.EZu.Client.BLL.SysInfo
{
    /// <summary>
    /// 族类别数据逻辑层
    /// </summary>
    class T_FamilyCategoryBLL
    {
        readonly IT_FamilyCategoryDAL dal;

        private FamilyDbType m_fdbType;

        public FamilyDbType FDBType
        {
            get { return m_fdbType; }
        }

        private DataTable m_dt;

        private string m_Ticket = "";

        public T_FamilyCategoryBLL(FamilyDbType fdbType, string ticket)
        {
            m_fdbType = fdbType;
            m_Ticket = ticket;
            switch (m_fdbType)
            {
                case FamilyDbType.Local:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Local.SysInfo.T_FamilyCategoryDAL();
                    }
                    break;
                case FamilyDbType.EZu:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Cloud.SysInfo.T_FamilyCategoryDAL(m_Ticket);
                    }
                    break;
            }
            // A single query serves the whole lifetime of the instance; every read method uses
            // this table.
            m_dt = dal.Select();
        }

        /// <summary>
        /// 载入族库族类下的集合
        /// </summary>
        /// <param name="tvCat"></param>
        public void LoadFamilyCategory(TreeView tvCat)
        {
            LoadFamilyCategory(tvCat, 0);
        }

        /// <summary>
        /// 加载族类别
        /// </summary>
        /// <param name="tvCat"></param>
        /// <param name="categoryId"></param>
        public void LoadFamilyCategory(TreeView tvCat, int categoryId)
        {
            tvCat.Nodes.Clear();
            GetFamilyCategory(tvCat, null, "TOPL", categoryId);
            // With no category requested (an id below 1), the first root is selected and expanded;
            // otherwise GetFamilyCategory has already selected the matching node.
            if (tvCat.Nodes.Count > 0 && categoryId < 1)
            {
                tvCat.SelectedNode = tvCat.Nodes[0];
                tvCat.SelectedNode.Expand();
            }
        }

        /// <summary>
        /// 获取族类别集合
        /// </summary>
        /// <param name="tvCat"></param>
        /// <param name="tn"></param>
        /// <param name="levelCode"></param>
        /// <param name="categoryId"></param>
        private void GetFamilyCategory(TreeView tvCat, TreeNode tn, string levelCode, int categoryId)
        {
            DataView dv = new DataView(m_dt);
            // A node's children are the rows whose LevelCode equals the node's path code, ordered
            // by Serial and then by Id.
            dv.RowFilter = "LevelCode='" + levelCode + "'";
            dv.Sort = "Serial,Id";

            for (int i = 0; i < dv.Count; i++)
            {
                string id = dv[i]["Id"].ToString();
                string name = dv[i]["Name"].ToString();

                TreeNode tnResult = null;
                if (tn == null)
                {
                    tnResult = tvCat.Nodes.Add(id, name);
                }
                else
                {
                    tnResult = tn.Nodes.Add(id, name);
                }

                // Any match in the tree becomes the selected node and is expanded; a later match
                // with the same id would replace it.
                if (categoryId.ToString() == id)
                {
                    tvCat.SelectedNode = tnResult;
                    tvCat.SelectedNode.Expand();
                }

                // Example: a root with Id 12 under TOPL gives its children the code TOPL0012, and
                // a child with Id 5 below it gives its own children TOPL00120005.
                string levelCodeTmp = levelCode + id.PadLeft(4, '0');

                // Recursion goes as deep as the category tree and stops when no row carries the
                // derived code.
                GetFamilyCategory(tvCat, tnResult, levelCodeTmp, categoryId);
            }
        }


        /// <summary>
        /// 获取族类别集合
        /// </summary>
        /// <returns></returns>
        public Hashtable GetCol()
        {
            Hashtable htColCategory = new Hashtable();
            DataView dv = new DataView(m_dt);
            for (int i = 0; i < dv.Count; i++)
            {
                int id = int.Parse(dv[i]["Id"].ToString());
                string name = dv[i]["Name"].ToString();
                // Hashtable.Add throws on a duplicate Id. The keys are ints, which is the key type
                // LoadList in T_FamilyBLL uses for its lookups.
                htColCategory.Add(id, name);
            }
            return htColCategory;
        }


        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        public DataTable SelectAll()
        {
            // Returns the table cached at construction, not a fresh query.
            return m_dt;
        }

        /// <summary>
        /// 删除所有数据
        /// </summary>
        /// <returns></returns>
        public int DeleteAll()
        {
            return dal.DeleteAll();
        }


        /// <summary>
        /// 将数据插入数据库
        /// </summary>
        /// <param name="fieldValues"></param>
        /// <returns></returns>
        public int Insert(System.Collections.Hashtable fieldValues)
        {
            return dal.Insert(fieldValues);
        }
    }
}

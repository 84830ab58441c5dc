/*
 * Manages favorite folders, stored as rows with Id, Name, LevelCode and Serial, and shows them in
 * a WinForms TreeView. A folder's children have a LevelCode equal to the parent's LevelCode plus
 * the parent's Id padded to four digits, and top-level rows use TOPL; loading, deleting and
 * creating folders all derive child codes this way. The constructor caches the whole table in
 * m_dt, and the tree loader and IsSameName read that cache, so rows added later are not seen by
 * the same instance. NewFavDir and EditFavDir open a frmFavDir dialog and work through a new
 * Local-typed instance.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;

namespace WelviVio.EZu.Client.BLL.SysInfo
{
    class T_FavCatBLL
    {
        private readonly IT_FavCatDAL dal;
        private EZuData.FamilyDbType m_fdbType;
        /// <summary>
        /// A snapshot taken once in the constructor; it is not refreshed by Insert, Update or
        /// Delete.
        /// </summary>
        private DataTable m_dt;
        public EZuData.FamilyDbType FDBType
        {
            get { return m_fdbType; }
        }

        private string m_Ticket = "";
        public T_FavCatBLL(EZuData.FamilyDbType fdbType, string ticket)
        {
            m_fdbType = fdbType;
            m_Ticket = ticket;
            switch (m_fdbType) //数据库路径+扩展
            {
                case EZuData.FamilyDbType.Local:
                    dal = new DAL.Local.SysInfo.t_FavCatDAL();
                    break;
                case EZuData.FamilyDbType.EZu:
                    dal = new DAL.Cloud.SysInfo.t_FavCatDAL(m_Ticket);
                    break;
            }
            m_dt = dal.Select();
        }

        public int Insert(Hashtable fieldValues)
        {
            return dal.Insert(fieldValues);
        }

        public DataTable Select()
        {
            return dal.Select();
        }

        public DataRow SelectById(int id)
        {
            return dal.SelectById(id);
        }

        /// <summary>
        /// Returns 0 when the DAL returns null.
        /// </summary>
        public int SelectScalarByName(string name)
        {
            object o = dal.SelectScalarByName(name);
            if (o == null)
            {
                return 0;
            }
            return Convert.ToInt32(o);
        }

        public DataTable SelectByLevelCode(string levelCode)
        {
            return dal.SelectByLevelCode(levelCode);
        }

        public DataRow SelectByFieldKeyAndValue(string fieldKey, string fieldValue)
        {
            return dal.SelectByFieldKeyAndValue(fieldKey, fieldValue);
        }

        public int Update(int id, Hashtable fieldValues)
        {
            return dal.Update(id, fieldValues);
        }
        public int Delete(int id)
        {
            return dal.Delete(id);
        }

        /// <summary>
        /// Returns an empty string when the folder is deleted, or otherwise a message giving the
        /// reason it was refused; the checks run in order: root, then subfolders, then families.
        /// </summary>
        public string DeleteById(int id)
        {
            if (id == 1)//根目录
            {
                return "不能删除根收藏夹!";
            }

            // Example: folder 7 whose LevelCode is TOPL0001 has child code TOPL00010007; any row
            // with that code means it has subfolders.
            string levelCode = GetLevelCodeById(id) + id.ToString().PadLeft(4, '0');
            //判断有无子目录
            var dt = SelectByLevelCode(levelCode);
            if (dt != null && dt.Rows.Count > 0)
            {
                return "请先删除子收藏夹!";
            }
            //判断目录下有无族
            Publish.T_FamilyBLL familyBLL = new Publish.T_FamilyBLL(m_fdbType, "", m_Ticket);
            // The family instance gets an empty file path, and only its SelectByFavCatId result is
            // used here.
            dt = familyBLL.SelectByFavCatId(id);
            if (dt != null && dt.Rows.Count > 0)
            {
                return "请先删除此收藏夹中所有收藏的族!";
            }
            Delete(id);
            return "";
        }

        public int GetMaxId()
        {
            return dal.GetMaxId();
        }

        public Hashtable GetDataCol()
        {
            Hashtable htData = new Hashtable();
            // Reads a fresh DAL Select rather than the cached m_dt; keys are id strings, and an Id
            // that appears twice makes Add throw.
            IDataReader reader = dal.Select().CreateDataReader();
            while (reader.Read())
            {
                Entity.SysInfo.T_FamilyCategory cat = new Entity.SysInfo.T_FamilyCategory();
                cat.Id = int.Parse(reader["Id"].ToString());
                cat.Name = reader["Name"].ToString();
                cat.LevelCode = reader["LevelCode"].ToString();
                cat.Serial = int.Parse(reader["Serial"].ToString());
                htData.Add(cat.Id.ToString(), cat);
            }
            reader.Close();
            reader.Dispose();
            return htData;
        }
        /// <summary>
        /// 根据id获取分类名称
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetNameById(int id)
        {
            return dal.GetNameById(id);
        }

        /// <summary>
        /// 根据id获取LevelCode
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetLevelCodeById(int id)
        {
            // If the DAL returns null for an unknown id, this indexing throws.
            var row = dal.SelectById(id);
            return row["LevelCode"].ToString();
        }

        public void LoadFamilyCategory(TreeView tvCat)
        {
            // Category 0 matches no id, so the first top-level node is selected instead.
            LoadFamilyCategory(tvCat, 0);//根目录
        }

        public void LoadFamilyCategory(TreeView tvCat, int categoryId)
        {
            tvCat.Nodes.Clear();
            // Builds the tree recursively from the cached m_dt, starting with the rows whose
            // LevelCode is TOPL.
            GetFamilyCategory(tvCat, null, "TOPL", categoryId);
            if (tvCat.SelectedNode == null)
            {
                // When a positive categoryId matches no node, no node is selected.
                if (tvCat.Nodes.Count > 0 && categoryId < 1)//没有指定id时
                {
                    tvCat.SelectedNode = tvCat.Nodes[0];
                    tvCat.SelectedNode.Expand();
                }
            }
        }
        private void GetFamilyCategory(TreeView tvCat, TreeNode tn, string levelCode, int categoryId)
        {
            DataView dv = new DataView(m_dt);
            dv.RowFilter = "LevelCode='" + levelCode + "'";
            // Siblings are ordered by Serial, then by Id.
            dv.Sort = "Serial,Id";

            for (int i = 0; i < dv.Count; i++)
            {
                string id = dv[i]["Id"].ToString();
                string name = dv[i]["Name"].ToString();
                TreeNode node = null;
                if (tn == null)
                {
                    node = tvCat.Nodes.Add(id, name);
                }
                else
                {
                    node = tn.Nodes.Add(id, name);
                }
                if (categoryId.ToString() == id)
                {
                    tvCat.SelectedNode = node;
                    tvCat.SelectedNode.Expand();
                }
                // Example: node 12 under TOPL gives TOPL0012 as its children's code; an id longer
                // than four digits is not padded and adds its full length.
                string sLevelCode = levelCode + id.PadLeft(4, '0');

                GetFamilyCategory(tvCat, node, sLevelCode, categoryId);
            }
        }

        public int GetMaxSerialByLevelCode(string LevelCode)
        {
            return dal.GetMaxSerialByLevelCode(LevelCode);
        }

        public int GetSerialById(int id)
        {
            // Returns 0 when the row does not exist.
            int nSerial = 0;
            DataRow row = dal.SelectById(id);
            if (row != null)
            {
                nSerial = int.Parse(row["Serial"].ToString());
            }
            return nSerial;
        }

        /// <summary>
        /// Returns the new id after an insert; if the user cancels the first dialog, it returns
        /// nParentId.
        /// </summary>
        public int NewFavDir(int nParentId)
        {
            int nId = nParentId;
            //获得对应的LevelCode并找出树节点下最大的Serial

            T_FavCatBLL favCatBLL = new T_FavCatBLL(EZuData.FamilyDbType.Local, m_Ticket);
            string sLevelCode = favCatBLL.GetLevelCodeById(nParentId) + nParentId.ToString().PadLeft(4, '0');
            // The new folder goes after its siblings; for example, siblings with Serial 1 to 3
            // give 4 as the dialog's default.
            int nSerial = favCatBLL.GetMaxSerialByLevelCode(sLevelCode) + 1;

            //显示收藏夹属性窗口
            frmFavDir ffd = new frmFavDir("", nSerial);
            // The dialog opens again after each rejected name, until a name is inserted or the
            // user cancels.
            while (ffd.ShowDialog() == DialogResult.OK)
            {
                string sName = ffd.FavName;
                nSerial = ffd.Serial;
                // The next id is the current maximum id plus one, read again on each round.
                nId = favCatBLL.GetMaxId() + 1;
                // Names must be unique across every row in this instance's cached table, not only
                // among siblings.
                if (IsSameName(sName))
                {
                    Controls.HYMessageBox.Show("新增加的节点名称已经存在");
                }
                else
                {
                    Hashtable ht = new Hashtable();
                    ht.Add("Id", nId);
                    ht.Add("Name", sName);
                    ht.Add("LevelCode", sLevelCode);
                    ht.Add("Serial", nSerial);
                    favCatBLL.Insert(ht);
                    break;
                }
            }
            return nId;
        }
        /// <summary>
        /// Returns true when the name is unchanged or the update is made, and false when the user
        /// cancels.
        /// </summary>
        public bool EditFavDir(int nId)
        {
            //根据id获取收藏夹属性

            T_FavCatBLL favCatBLL = new T_FavCatBLL(EZuData.FamilyDbType.Local, m_Ticket);
            string sName = favCatBLL.GetNameById(nId);
            int nSerial = favCatBLL.GetSerialById(nId);

            //显示收藏夹属性窗口
            frmFavDir ffd = new frmFavDir(sName, nSerial);
            while (ffd.ShowDialog() == DialogResult.OK)
            {
                // An unchanged name returns at once, with no update call.
                if (sName == ffd.FavName)
                {
                    return true;
                }
                string sFavName = ffd.FavName;
                if (IsSameName(sFavName))
                {
                    Controls.HYMessageBox.Show("修改的节点名称已经存在");
                }
                else
                {
                    nSerial = ffd.Serial;

                    Hashtable ht = new Hashtable();
                    ht.Add("Name", sFavName);
                    ht.Add("Serial", nSerial);
                    favCatBLL.Update(nId, ht);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An exact, case-sensitive match against every cached row; the sort order does not change
        /// the result.
        /// </summary>
        public bool IsSameName(string name)
        {
            DataView dv = new DataView(m_dt);
            dv.Sort = "Serial,Id";

            for (int i = 0; i < dv.Count; i++)
            {
                string snameHas = dv[i]["Name"].ToString();
                if (name == snameHas)
                {
                    return true;
                }
            }
            return false;
        }
    }
}

/*
 * Lists the unpublished families of one category in a WinForms ListView, with thumbnails cached on
 * disk, from the local or the cloud store. The constructor picks the DAL and adds the store
 * subfolder to the cache path. LoadFamilyByCategoryId fills m_dt, which GetParamsDescriptions then
 * reads, so GetParamsDescriptions returns null until a category has been loaded. A thumbnail is
 * fetched from the DAL only when it is not already cached.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;

namespace WelviVio.EZu.Client.BLL.UnPublish
{
    class T_FamilyBLL
    {
        private readonly IT_FamilyDAL dal;
        private EZuData.FamilyDbType m_fdbType;
        private DataTable m_dt;
        public EZuData.FamilyDbType FDBType
        {
            get { return m_fdbType; }
        }

        private string m_FilePath = "";
        private string m_Ticket = "";
        public T_FamilyBLL(EZuData.FamilyDbType fdbType, string filePath, string ticket)
        {
            m_fdbType = fdbType;
            m_FilePath = filePath;
            m_Ticket = ticket;
            switch (m_fdbType) //数据库路径+扩展
            {
                case EZuData.FamilyDbType.Local:
                    dal = new DAL.Local.UnPublish.T_FamilyDAL();
                    m_FilePath += @"\Local\UnPublish";
                    break;
                case EZuData.FamilyDbType.EZu:
                    dal = new DAL.Cloud.UnPublish.T_FamilyDAL(m_Ticket);
                    m_FilePath += @"\EZu\UnPublish";
                    break;
            }
        }


        public System.Collections.Hashtable GetParamsDescriptions(int familyId)
        {
            if (m_dt != null)
            {
                System.Collections.Hashtable htFamParams = Entity.ParamsDescription.GetParamsDescriptions(familyId, m_dt);
                return htFamParams;
            }
            return null;
        }
        //载入族到族列表中
        public void LoadFamilyByCategoryId(ImageList ilFamily, ListView lvFamily, int categoryId)
        {
            // Both lists are cleared together so that image keys, which are family id strings,
            // match the item keys.
            lvFamily.Items.Clear();
            ilFamily.Images.Clear();
            m_dt = dal.SelectByCategoryId(categoryId);
            for (int i = 0; i < m_dt.Rows.Count; i++)
            {
                string id = m_dt.Rows[i]["Id"].ToString();
                int nId = int.Parse(id);
                LoadFamilyImg(ilFamily, categoryId, nId);

                string name = m_dt.Rows[i]["Name"].ToString();

                ListViewItem lvi = new ListViewItem();
                lvi.Name = id;
                lvi.Text = name;
                lvi.ImageKey = id;
                lvFamily.Items.Add(lvi);

            }
            if (lvFamily.Items.Count > 0)
            {
                // Selects the first family, so a selection exists after each non-empty load.
                lvFamily.Items[0].Selected = true;
            }
        }
        public void LoadFamilyImg(ImageList ilFamily, int categoryId, int familyId)
        {
            // Example: m_FilePath C:\Cache\EZu\UnPublish, category 3 and family 45 give
            // C:\Cache\EZu\UnPublish\3\st45.jpg.
            string folder = string.Format(@"{0}\{1}", m_FilePath, categoryId.ToString());//族的缓存路径
            string fileName = "st" + familyId.ToString() + ".jpg";
            string path = folder + "\\" + fileName;

            if (!System.IO.File.Exists(path))
            {
                byte[] imgData = dal.GetSmallImage(familyId);
                FileAccess.WriteFile(imgData, folder, fileName);
            }

            System.IO.FileInfo fi = new System.IO.FileInfo(path);
            // A zero-length cached file falls back to rfa.jpg in the parent of m_FilePath, for
            // example C:\Cache\EZu\rfa.jpg; FileInfo.Length throws if no file was written.
            if (fi.Length > 0)//图像文件存在
            {
                ilFamily.Images.Add(familyId.ToString(), System.Drawing.Image.FromFile(path));
            }
            else
            {
                //缓存里面没有图像文件则用默认的图片
                ilFamily.Images.Add(familyId.ToString(), System.Drawing.Image.FromFile(System.IO.Directory.GetParent(m_FilePath) + "\\rfa.jpg"));
            }
        }

        /// <summary>
        /// 上传数据至服务器
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public int AddUnPublishFamily(DataTable dt)
        {
            return dal.AddUnPublishFamily(dt);
        }

        public bool FamilyExists(string FamilyName, int CategoryId)
        {
            return dal.FamilyExists(FamilyName, CategoryId);
        }
    }
}

/*
 * Loads family records from either the local store or the cloud service and fills WinForms list,
 * image-list and progress controls from them; the constructor picks which store by FamilyDbType.
 * Each Select method stores its result in the shared m_dt. The Load methods, LoadList, the image
 * loaders, GetParamsDescriptions and GetSmallFamilyImgName all read that table, so a Select has to
 * run before them. Thumbnails are cached as st<id>.jpg in a per-category folder under m_FilePath
 * and fetched from the DAL only when that file is absent, with rfa.jpg two folders above
 * m_FilePath as the fallback. InsertToLocal copies a cloud record and its thumbnail into the local
 * store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EZuData;
using WelviVio.EZu.Client.DAL.Cloud.Publish;
using WelviVio.EZu.Client.DAL.Interface.Publish;
using WelviVio.EZu.Client.DAL.Local.Publish;
using WelviVio.EZu.Entity;

namespace WelviVio.EZu.Client.BLL.Publish
{
    /// <summary>
    /// 族数据逻辑层
    /// </summary>
    class T_FamilyBLL
    {
        /// <summary>
        /// Set once by the constructor's switch to the local or cloud implementation; a
        /// FamilyDbType other than Local or EZu leaves it null.
        /// </summary>
        readonly IT_FamilyDAL dal;

        private FamilyDbType m_fdbType;

        /// <summary>
        /// 族库类型
        /// </summary>
        public FamilyDbType FdbType
        {
            get { return m_fdbType; }
        }

        /// <summary>
        /// 从族库获取的数据表
        /// </summary>
        private DataTable m_dt;

        /// <summary>
        /// 从族库里返回的数据表
        /// </summary>
        public DataTable dt
        {
            get
            {
                return m_dt;
            }
        }

        /// <summary>
        /// Set by InsertToLocal(DataRow) to the category id of the family it copied; no method in
        /// this class reads it back.
        /// </summary>
        public int FcateId;

        #region 构造函数

        /// <summary>
        /// Kept exactly as passed in, so InsertToLocal can build a Local instance on the same root
        /// and UserBLL reads its INI from there.
        /// </summary>
        private string m_RootPath = "";

        /// <summary>
        /// Becomes the root plus a store-specific suffix; every thumbnail cache folder is created
        /// beneath it, one per category id.
        /// </summary>
        private string m_FilePath = "";

        private string m_Ticket = "";

        /// <summary>
        /// Row-count threshold above which LoadFamilyImgList shows its progress bar; the 5 holds
        /// only until the constructor replaces it with the INI value.
        /// </summary>
        private int m_ShowPGBCount = 5;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fdbType"></param>
        /// <param name="filePath"></param>
        /// <param name="ticket"></param>
        public T_FamilyBLL(FamilyDbType fdbType, string filePath, string ticket)
        {
            m_fdbType = fdbType;
            m_RootPath = filePath;
            // Starts as the root and gets its suffix in the switch, e.g. root C:\R gives
            // C:\R\Local\Publish for Local and C:\R\EZu\Publish for EZu.
            m_FilePath = filePath;
            m_Ticket = ticket;

            switch (m_fdbType)
            {
                case FamilyDbType.Local:
                    dal = new global::WelviVio.EZu.Client.DAL.Local.Publish.T_FamilyDAL();
                    m_FilePath += @"\Local\Publish";
                    break;
                case FamilyDbType.EZu:
                    dal = new global::WelviVio.EZu.Client.DAL.Cloud.Publish.T_FamilyDAL(m_Ticket);
                    m_FilePath += @"\EZu\Publish";
                    break;
            }

            // 在构造函数中读取配置项

            var user = new UserBLL(m_RootPath, "");
            // The threshold is read once per instance, so a changed INI value only affects
            // instances built afterwards.
            m_ShowPGBCount = user.GetShowPGBCountFromINI(); ;

        }
        #endregion

        /// <summary>
        /// 通过名字模糊查询族
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public DataTable SelectByLikeName(string name)
        {
            // Overwrites the shared table; later calls to LoadList, the image loaders and
            // GetParamsDescriptions use whatever the most recent Select left here.
            m_dt = dal.SelectByLikeName(name);

            return m_dt;
        }

        /// <summary>
        /// 通过收藏夹类别加载族
        /// </summary>
        /// <param name="favCatId"></param>
        /// <returns></returns>
        public DataTable SelectByFavCatId(int favCatId)
        {
            m_dt = dal.SelectByFavCatId(favCatId);

            return m_dt;
        }

        /// <summary>
        /// 通过族类别加载族
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public DataTable SelectByCategoryId(int categoryId)
        {
            m_dt = dal.SelectByCategoryId(categoryId);

            return m_dt;

        }


        /// <summary>
        /// 通过名字加载族到界面表格控件
        /// </summary>
        /// <param name="ilFamily"></param>
        /// <param name="ilFamilyLarge"></param>
        /// <param name="lvFamily"></param>
        /// <param name="name"></param>
        /// <param name="htCategory"></param>
        /// <param name="pgbFamily"></param>
        /// <param name="lblFamily"></param>
        public void LoadFamilyByName(ImageList ilFamily,ImageList ilFamilyLarge, ListView lvFamily, string name, Hashtable htCategory, ProgressBar pgbFamily, Label lblFamily)
        {
            // The view is cleared first because LoadList only appends. SelectByLikeName then has
            // to fill m_dt before either image list or LoadList reads it.
            lvFamily.Items.Clear();
            SelectByLikeName(name);

            // Only cloud loads report progress, through the overload that takes the bar and label;
            // local loads use the silent overload.
            if (m_fdbType == FamilyDbType.EZu)
            {
                LoadFamilyImgList(ilFamily, pgbFamily, lblFamily);
            }
            else
            {
                LoadFamilyImgList(ilFamily);
            }

            // The large image list is filled from the same cached thumbnail files as the small
            // one, keyed by the same family ids.
            LoadFamilyImgList(ilFamilyLarge);

            // Passing an empty category string makes LoadList look up each row's category name in
            // htCategory by its CategoryId.
            LoadList(lvFamily, htCategory, "");
            // The bar and label are hidden here whatever the progress loader showed, and DoEvents
            // lets the form repaint before control returns.
            pgbFamily.Visible = false;
            lblFamily.Visible = false;

            Application.DoEvents();


        }

        /// <summary>
        /// 通过收藏夹类别加载族到界面表格控件
        /// </summary>
        /// <param name="ilFamily"></param>
        /// <param name="ilFamilyLarge"></param>
        /// <param name="lvFamily"></param>
        /// <param name="favCatId"></param>
        /// <param name="htCategory"></param>
        public void LoadFamilyByFavCatId(ImageList ilFamily, ImageList ilFamilyLarge, ListView lvFamily, int favCatId, Hashtable htCategory)
        {
            lvFamily.Items.Clear();

            switch (m_fdbType)
            {

                case FamilyDbType.EZu:
                    new global::WelviVio.EZu.Client.DAL.Local.Publish.T_FamilyDAL();

                    break;
                case FamilyDbType.Local:
                    break;
            }
            SelectByFavCatId(favCatId);
            // This path shows no progress: both image lists go through the silent loader, whatever
            // the store type.
            LoadFamilyImgList(ilFamily);
            LoadFamilyImgList(ilFamilyLarge);
            LoadList(lvFamily, htCategory, "");
        }

        /// <summary>
        /// 通过族类别加载族到界面表格
        /// </summary>
        /// <param name="ilFamily"></param>
        /// <param name="ilFamilyLarge"></param>
        /// <param name="lvFamily"></param>
        /// <param name="categoryId"></param>
        /// <param name="category"></param>
        /// <param name="pgbFamily"></param>
        /// <param name="lblFamily"></param>
        public void LoadFamilyByCategoryId(ImageList ilFamily, ImageList ilFamilyLarge, ListView lvFamily, int categoryId, string category, ProgressBar pgbFamily, Label lblFamily)
        {
            lvFamily.Items.Clear();
            SelectByCategoryId(categoryId);

            if (m_fdbType == FamilyDbType.EZu)
            {
                LoadFamilyImgList(ilFamily, pgbFamily, lblFamily);
            }
            else
            {
                LoadFamilyImgList(ilFamily);
            }
            LoadFamilyImgList(ilFamilyLarge);
            // A null htCategory is allowed here only because a non-empty category name stops
            // LoadList from ever reading the Hashtable.
            LoadList(lvFamily, null, category);
            pgbFamily.Visible = false;
            lblFamily.Visible = false;
            Application.DoEvents();

        }


        /// <summary>
        /// 载入族列表
        /// </summary>
        /// <param name="lvFamily"></param>
        /// <param name="htCategory"></param>
        /// <param name="category"></param>
        public void LoadList(ListView lvFamily, Hashtable htCategory, string category)
        {
            // A null m_dt adds nothing. The view is never cleared here, so every caller clears it
            // first.
            if (m_dt != null)
            {
                for (int i = 0; i < m_dt.Rows.Count; i++)
                {
                    string id = m_dt.Rows[i]["Id"].ToString();
                    int intId = int.Parse(id);
                    // Id and CategoryId must hold integer text; any other value makes int.Parse
                    // throw FormatException and stops the load part way.
                    int categoryId = int.Parse(m_dt.Rows[i]["CategoryId"].ToString());
                    string name = m_dt.Rows[i]["Name"].ToString();
                    // Both Name and ImageKey are the family id, so the item shows the image that
                    // LoadFamilyImg added under that same key.
                    ListViewItem lvi = new ListViewItem
                    {
                        Name = id,
                        Text = name,
                        ImageKey = id
                    };
                    // Subitem order fixes the column layout: this fixed text, the modified date,
                    // the category, then download count and value for cloud rows only, then the
                    // description.
                    lvi.SubItems.Add("2015");
                    string lastModifyTime = m_dt.Rows[i]["LastModifyTime"].ToString();
                    // Keeps the text before the first space, e.g. "<date> <time>" becomes
                    // "<date>"; text with no space gives index -1, and Substring then throws.
                    int intIndex = lastModifyTime.IndexOf(" ", StringComparison.Ordinal);
                    lastModifyTime = lastModifyTime.Substring(0, intIndex);
                    lvi.SubItems.Add(lastModifyTime);
                    string cate = category;
                    // htCategory is keyed by int ids, as GetCol in T_FamilyCategoryBLL builds it.
                    // A missing id makes the indexer return null, and ToString then throws.
                    if (cate == "")
                    {
                        cate = htCategory[categoryId].ToString();
                    }
                    lvi.SubItems.Add(cate);//族库内容
                    if (m_fdbType == FamilyDbType.EZu)
                    {
                        string downloadNumber = m_dt.Rows[i]["DownloadNumber"].ToString();
                        lvi.SubItems.Add(downloadNumber); //云端云端的数据才有
                        string downloadValue = m_dt.Rows[i]["DownloadValue"].ToString();
                        // Only the exact text "0" is replaced by 免费; any other value, including
                        // "0.0", is shown as is.
                        if(downloadValue=="0")
                        {
                            downloadValue = "免费";
                        }
                        lvi.SubItems.Add(downloadValue);//云端云端的数据才有
                    }
                    string descreption = m_dt.Rows[i]["Descreption"].ToString();
                    lvi.SubItems.Add(descreption);
                    lvFamily.Items.Add(lvi);
                }
            }
            // Selects the first item whenever the view holds any item after the loop.
            if (lvFamily.Items.Count > 0)
            {
                lvFamily.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// 先取族缩略图
        /// </summary>
        /// <param name="ilFamily"></param>
        /// <param name="pgbFamily"></param>
        /// <param name="lblFamily"></param>
        public void LoadFamilyImgList(ImageList ilFamily, ProgressBar pgbFamily, Label lblFamily)
        {
            // Each call starts from an empty image list, so images from a previous result never
            // remain.
            ilFamily.Images.Clear();

            if (m_dt != null)
            {
                pgbFamily.Value = 0;
                // Maximum equals the row count so one step per row fills the bar, e.g. 12 rows
                // with a threshold of 5 show the bar and step it 12 times.
                pgbFamily.Maximum = m_dt.Rows.Count;
                // The bar and label appear only above m_ShowPGBCount rows; at or below it the loop
                // runs with no UI updates. Hiding them again is left to the caller.
                if (m_dt.Rows.Count > m_ShowPGBCount)
                {
                    pgbFamily.Visible = true;
                    lblFamily.Visible = true;
                    Application.DoEvents();
                }

                for (int i = 0; i < m_dt.Rows.Count; i++)
                {
                    string id = m_dt.Rows[i]["Id"].ToString();
                    int intId = int.Parse(id);
                    int categoryId = int.Parse(m_dt.Rows[i]["CategoryId"].ToString());

                    LoadFamilyImg(ilFamily, categoryId, intId);

                    // The same threshold test as above, so no Value change or DoEvents happens for
                    // small results.
                    if (m_dt.Rows.Count > m_ShowPGBCount)
                    {
                        // The guard keeps Value from exceeding Maximum. DoEvents after each row
                        // repaints the bar and keeps the form responsive while thumbnails
                        // download.
                        if (pgbFamily.Value < pgbFamily.Maximum)
                            pgbFamily.Value = pgbFamily.Value + 1;

                        Application.DoEvents();
                    }
                }
            }
        }

        /// <summary>
        /// 设置族缩略图像
        /// </summary>
        /// <param name="ilFamily"></param>
        public void LoadFamilyImgList(ImageList ilFamily)
        {
            // Same loop as the progress overload but with no UI updates; a null m_dt leaves the
            // list empty.
            ilFamily.Images.Clear();

            if (m_dt == null) return;
            for (int i = 0; i < m_dt.Rows.Count; i++)
            {
                string id = m_dt.Rows[i]["Id"].ToString();
                var intId = int.Parse(id);
                var categoryId = int.Parse(m_dt.Rows[i]["CategoryId"].ToString());

                LoadFamilyImg(ilFamily, categoryId, intId);
            }
        }

        /// <summary>
        /// 给某一个族保存缩略图后载入缩略图像
        /// </summary>
        /// <param name="ilFamily"></param>
        /// <param name="categoryId"></param>
        /// <param name="familyId"></param>
        public void LoadFamilyImg(ImageList ilFamily, int categoryId, int familyId)
        {
            // Returns the cached file, a freshly written one, or the rfa.jpg fallback path when
            // the DAL returned no bytes.
            string fileName = SaveSmallFamilyImg(categoryId, familyId);

            var fileinfo = new FileInfo(fileName);
            // A zero-length cached file is treated as missing and replaced by rfa.jpg. Length
            // throws FileNotFoundException if the returned path does not exist.
            if (fileinfo.Length > 0)
                ilFamily.Images.Add(familyId.ToString(), Image.FromFile(Path.GetFullPath(fileName)));
            else
            {
                // The fallback sits two folders above m_FilePath, in the root folder. If that
                // parent is null, no image is added for this id and the item shows none.
                var dip = Directory.GetParent(m_FilePath).Parent;

                if (dip != null) ilFamily.Images.Add(familyId.ToString(), Image.FromFile(Path.GetFullPath(dip.FullName + "\\" + "rfa.jpg")));
            }
        }

        /// <summary>
        /// 取族的参数说明
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns>参数集合</returns>
        public Hashtable GetParamsDescriptions(int familyId)
        {
            // Works on the last selected m_dt; before any Select it returns null instead of asking
            // ParamsDescription.
            if (m_dt != null)
            {
                var htParamsDescription = ParamsDescription.GetParamsDescriptions(familyId, m_dt);
                return htParamsDescription;
            }
            return null;
        }

        /// <summary>
        /// 从族库中保存族缩略图到EZu保存路径
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public string SaveSmallFamilyImg(int categoryId, int familyId)
        {

            // Building the path also creates the category folder when it is missing.
            string file = GetSmallFamilyImgPath(categoryId, familyId);
            var fileinfo = new FileInfo(file);
            string strPath = fileinfo.DirectoryName;
            string strFileName = fileinfo.Name;

            // An existing file is reused without asking the DAL, so a cached thumbnail is never
            // refreshed here; only missing files lead to a download.
            if (!File.Exists(file))
            {
                // The bytes come from the local store or the cloud service, depending on which dal
                // the constructor chose.
                byte[] image = dal.GetSmallImage(familyId);

                //判断是不是有数据返回
                if (!FileAccess.WriteFile(image, strPath, strFileName))
                {
                    //从返回文件转数据流失败之后，从总文件的根路径下去默认的族文件缩略图
                    var strFilePath = Directory.GetParent(m_FilePath).Parent;
                    // The caller then gets the shared placeholder path, and nothing is written at
                    // the cache path, so the next call for this family asks the DAL again.
                    if (strFilePath != null) file = strFilePath.FullName + "\\" + "rfa.jpg";
                }
            }
            return file;
        }

        /// <summary>
        /// 通过族类别和族编号获取族缩略图保存路径/没有就创建相应文件夹
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public string GetSmallFamilyImgPath(int categoryId, int familyId)
        {
            // Example: m_FilePath C:\R\EZu\Publish, category 7 and family 42 give
            // C:\R\EZu\Publish\7\st42.jpg. The category folder is created as a side effect.
            string path = string.Format("{0}\\{1}", m_FilePath, categoryId.ToString());

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);//如果没有就创建相应文件夹
            }

            string fileName = "st" + familyId.ToString() + ".jpg";

            string file = path + "\\" + fileName;

            return file;
        }

        /// <summary>
        /// 获取族缩略图名称
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public string GetSmallFamilyImgName(int familyId)
        {
            // Without a loaded table the result is rfa.jpg directly in m_FilePath.
            string file = m_FilePath + "\\rfa.jpg";

            if (m_dt != null)
            {
                var dv = new DataView(m_dt);
                // Builds the same path shape as GetSmallFamilyImgPath, but creates no folder. An
                // id absent from m_dt leaves the view empty, and dv[0] then throws.
                dv.RowFilter = "Id=" + familyId.ToString();
                string path = string.Format("{0}\\{1}", m_FilePath, dv[0]["CategoryId"].ToString());
                string name = "st" + familyId.ToString() + ".jpg";
                file = path + "\\" + name;

                dv.Dispose();
            }

            return file;
        }

        /// <summary>
        /// 将族加入到收藏夹
        /// </summary>
        /// <param name="id">族编号</param>
        /// <param name="FavId">收藏夹编号</param>
        /// <returns></returns>
        public int AddFav(int id, int FavId)
        {
            // Only the FavId field goes to dal.Update, so the family's other fields are left as
            // they are.
            var dic = new Hashtable { {"FavId",FavId} };

            return dal.Update(id, dic);
        }

        /// <summary>
        /// 删除收藏夹中的族
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int DelFav(int id)
        {
            // Setting FavId to null removes the family from its favourites folder through the same
            // single-field update that AddFav uses.
            var dic = new Hashtable { { "FavId", null } };

            return dal.Update(id, dic);
        }

        /// <summary>
        /// 更该族的一些信息（收藏等）
        /// </summary>
        /// <param name="id"></param>
        /// <param name="fieldValues"></param>
        /// <returns></returns>
        public int Update(int id, System.Collections.Hashtable fieldValues)
        {
            return dal.Update(id, fieldValues);
        }

        /// <summary>
        /// 获取当前用户已下载的族
        /// </summary>
        /// <returns></returns>
        public DataTable GetDownloadFamilyList()
        {
            return dal.GetDownloadFamilyList();
        }


        /// <summary>
        /// 获取当前人员已经下载的族编号列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetDownloadFamilyIds()
        {
            var dt = dal.GetDownloadFamilyIds();
            var list= new List<string>();
            // A null table gives an empty list, so callers can test membership without a null
            // check. The ids are the FamilyId column as strings.
            if (dt == null) return list;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list.Add(dt.Rows[i]["FamilyId"].ToString());
            }
            return list;
         }


        /// <summary>
        /// 将数据插入数据库
        /// </summary>
        /// <param name="fv"></param>
        /// <returns></returns>
        public int Insert(System.Collections.Hashtable fv)
        {
            return dal.Insert(fv);
        }
        /// <summary>
        /// 通过ID号查询记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataRow SelectById(int id)
        {
            return dal.SelectById(id);
        }

        /// <summary>
        /// 将某族库相应的族保存到本地族库
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool InsertToLocal(int id)
        {
            //组织数据，插入数据
            if (m_fdbType == FamilyDbType.EZu)
            {
                // Only cloud instances fetch and copy the row; a Local instance does nothing and
                // still returns true. SelectById returns null for an unknown id, and the DataRow
                // overload then throws on dr["Id"].
                var dr = SelectById(id);
                InsertToLocal(dr);
            }
            return true;
        }

        /// <summary>
        /// 将某族库相应的族保存到本地族库
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public bool InsertToLocal(DataRow dr)
        {
            var fv = new Hashtable();
            // Every listed column must exist in dr, and the numeric and date columns must parse.
            // Otherwise an exception stops the copy before the thumbnail copy or the insert.
            var id = int.Parse(dr["Id"].ToString());
            int categoryId = int.Parse(dr["CategoryId"].ToString());
            FcateId = categoryId;
            fv.Add("Id", id);//记号-
            fv.Add("CategoryId", categoryId);//参考02_族类
            fv.Add("Stage", int.Parse(dr["Stage"].ToString()));//设计所处的阶段-
            fv.Add("Name", dr["Name"].ToString());//名称-
            fv.Add("Version", int.Parse(dr["Version"].ToString()));//版本-
            fv.Add("ComponentName", dr["ComponentName"].ToString());//-
            fv.Add("GBClassNo", dr["GBClassNo"].ToString());//GB 50223-2008 编号- 
            fv.Add("GBClassTitle", dr["GBClassTitle"].ToString());//GB 50223-2008 名称
            fv.Add("Manufacturer", dr["Manufacturer"].ToString());//生产厂商
            fv.Add("Brand", dr["Brand"].ToString());//品牌
            fv.Add("Descreption", dr["Descreption"].ToString());//描述
            fv.Add("ImgFileName", dr["ImgFileName"].ToString());//图片
            fv.Add("ParamsDescription", dr["ParamsDescription"].ToString());//详细参数描述
            fv.Add("CreateTime", DateTime.Parse(dr["CreateTime"].ToString()));//创建时间
            fv.Add("LastModifyTime",DateTime.Parse(dr["LastModifyTime"].ToString()));//最后修改时间
            fv.Add("ExtendData", dr["ExtendData"].ToString());//扩展备用的族属性
            fv.Add("DownloadValue", int.Parse(dr["DownloadValue"].ToString()));//下载所需值
            fv.Add("DownloadNumber", int.Parse(dr["DownloadNumber"].ToString()));//下载次数
            fv.Add("ViewCount", int.Parse(dr["ViewCount"].ToString()));//被浏览次数
            fv.Add("UserId", int.Parse(dr["UserId"].ToString()));//发布者的ID
            fv.Add("UserName", dr["UserName"].ToString());//发布者名字
            fv.Add("ExamUserId", int.Parse(dr["ExamUserId"].ToString()));//审核人ID
            fv.Add("ExamUserName", dr["ExamUserName"].ToString());//审核人名字

            //获取缩略图路径
            var  bll = new T_FamilyBLL(FamilyDbType.Local, m_RootPath, m_Ticket);

            // Makes sure the source thumbnail exists, downloading it if needed. When the download
            // gives nothing, this is the rfa.jpg placeholder, and that file is what gets copied.
            string file = SaveSmallFamilyImg(categoryId, id);
            // The target path creates the local category folder, and File.Copy with overwrite true
            // then replaces any thumbnail already there.
            string newfile = bll.GetSmallFamilyImgPath(categoryId, id);
            //复制图片到相关文件夹
            File.Copy(file, newfile, true);

            // Cloud rows are inserted through a new local DAL; otherwise the insert goes to this
            // instance's own dal.
            if (m_fdbType == FamilyDbType.EZu)
            {
                var cldal = new global::WelviVio.EZu.Client.DAL.Local.Publish.T_FamilyDAL();
                cldal.Insert(fv);
            }
            else
            {
                dal.Insert(fv);
            }
            return true;
        }

        /// <summary>
        /// 购买族
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public bool BuyFamilyByFamilyId(int familyId)
        {
            // Returns the DAL's flag unchanged; nothing is refreshed in m_dt afterwards.
            return dal.BuyFamilyByFamilyId(familyId);
        }

    }
}

using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using WelviVio.EZu.ImportExportFile;
using WelviVio.EZu.Client.BLL.SysInfo;
using WelviVio.EZu.Client.BLL.Publish;
using WelviVio.EZu.Client.FamilyLib;
using WelviVio.EZu.Entity.UnPublish;
using WelviVio.Controls;

namespace WelviVio.EZu.Client
{
    internal partial class FrmMain : System.Windows.Forms.Form
    {
        #region 声明变量

        private EZuData.FamilyDbType _mFdbType;

        private List<string> _mLsDownFamilyIds = new List<string>();

        private T_FamilyBLL _mFamilyBll;

        private T_FamilyTypeBLL _mFamilyTypeBll;
        private Hashtable _mHtFamilyParamGroup;
        private Hashtable _mHtFamilyUnitTranslation;
        private Hashtable _mHtCategory;


        private string _mFilePath = "";
        private string m_TmpFilePath = "";
        private string _mWorkLocationPath = "";
        private string m_Ticket = "";

        private const string MSharedParamFileName = "EZu360 Shared Parameters_CN.txt";
        private const string StrEzuIdGuid = "1ACC4178-B700-4CA1-AAB5-F4A25D763D39";

        private ExternalCommandData _mCommandData;
        private string _mRfaFileName = "";
        private string _mComponentName = "";
        private string _mFamilyName = "";
        private string _mSharedParamFile = "";
        private string m_SharedParamFileContent = "";

        private bool _mBPlace;
        private bool _mBInited;
        private string _mUserName = "";
        private int _mUserId = -1;
        private bool _mBLogin = false;
        private bool _mBFrmHide = false;
        private bool _mBDisplayFav = false;
        private int _mCategoryId = 0;
        private int _mFavId = 0;
        private int _mFamilyId = 0;
        private int _mFamilyTypeId = 0;
        private int _mFamilyIndex = 0;

        private Document _mPreDoc;
        #endregion

        public WelviVio.EZu.Tools.Bll.FamilyLayWays LayWay { get; set; }
        public bool BPlace
        {
            get { return _mBPlace; }
            set { _mBPlace = value; }
        }
        public string RfaFileName
        {
            get { return _mRfaFileName; }
        }
        public string FamilyName
        {
            get { return _mFamilyName; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <param name="workPath"></param>
        /// <param name="filePath"></param>
        /// <param name="ticket"></param>
        public FrmMain(ExternalCommandData commandData, ref string message, ElementSet elements, string workPath, string filePath,  string ticket)
        {
            InitializeComponent();

            _mCommandData = commandData;
            _mFilePath = filePath;
            _mWorkLocationPath = workPath;
            m_TmpFilePath = workPath + "\\TmpFile";
            m_Ticket = ticket;

            if (!Directory.Exists(m_TmpFilePath))
            {
                Directory.CreateDirectory(m_TmpFilePath);
            }

            _mSharedParamFile = Path.Combine(_mFilePath, MSharedParamFileName);
            if (File.Exists(_mSharedParamFile)) return;

            m_SharedParamFileContent = "# This is a Revit shared parameter file.\r\n";
            m_SharedParamFileContent += "# Do not edit manually.\r\n";
            m_SharedParamFileContent += "*META\tVERSION\tMINVERSION\r\n";
            m_SharedParamFileContent += "META\t2\t1\r\n";
            m_SharedParamFileContent += "*GROUP\tID\tNAME\r\n";
            m_SharedParamFileContent += "GROUP\t1\t唯一标识\r\n";
            m_SharedParamFileContent += "*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\r\n";
            m_SharedParamFileContent += "PARAM\t1ACC4178-B700-4CA1-AAB5-F4A25D763D39\tEZuId\tTEXT\t1\t1";

            FileAccess.WriteFile(m_SharedParamFileContent, _mFilePath, MSharedParamFileName);
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            if (_mBInited) return;
            InitDbType();
            InitData();
            LoadFavCat();
            _mBInited = true;

            if (AutoLogin())
            {
                _mBLogin = true;
            }
        }

        private void InitData()
        {
            _mRfaFileName = "";
            _mFamilyName = "";
            _mCategoryId = 0;
            _mFamilyId = 0;
            _mFamilyTypeId = 0;
            _mFamilyIndex = 0;
            lvType.Items.Clear();
            lvTypeId.Items.Clear();
            pg.SelectedObject = null;
            Displaybtn(_mBLogin);
            DisplayColumn(_mFdbType);
            try
            {
                _mFamilyTypeBll = new T_FamilyTypeBLL(_mFdbType, m_Ticket);

                T_FamilyParamGroupBLL bll = new T_FamilyParamGroupBLL(_mFdbType, m_Ticket);
                _mHtFamilyParamGroup = bll.GetHashTable();

                T_FamilyUnitTranslationBLL bll2 = new T_FamilyUnitTranslationBLL(_mFdbType, m_Ticket);
                _mHtFamilyUnitTranslation = bll2.GetHashTable();

                T_FamilyCategoryBLL bll3 = new T_FamilyCategoryBLL(_mFdbType, m_Ticket);
                _mHtCategory = bll3.GetCol();
                bll3.LoadFamilyCategory(tvCat, _mCategoryId);

                _mLsDownFamilyIds = _mFamilyBll.GetDownloadFamilyIds();
                ShowPopFav();
                ShowPopRevit();
            }
            catch (Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }
        }

        private void DisplayColumn(EZuData.FamilyDbType fdbType)
        {
            lvFamily.Columns.Clear();
            lvFamily.Columns.Add("名称", 160);
            lvFamily.Columns.Add("版本", 40);
            lvFamily.Columns.Add("日期", 70);
            lvFamily.Columns.Add("所属分类", 80);
            if (fdbType == EZuData.FamilyDbType.EZu)
            {
                lvFamily.Columns.Add("下载次数", 60);
                lvFamily.Columns.Add("价格", 40);
            }
            lvFamily.Columns.Add("备注", 130);
        }


        private bool IsDownloadFamily(int nFamilyId)
        {
            if (_mLsDownFamilyIds.Contains(nFamilyId.ToString()))
            {
                return true;
            }
            T_FamilyBLL bll = new T_FamilyBLL(EZuData.FamilyDbType.EZu, _mWorkLocationPath, m_Ticket);
            List<string> lsIds = bll.GetDownloadFamilyIds();
            if (lsIds == null)
            {
                return false;
            }
            _mLsDownFamilyIds = lsIds;
            if (_mLsDownFamilyIds.Contains(nFamilyId.ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 加载族收藏目录
        /// </summary>
        private void LoadFavCat()
        {
            T_FavCatBLL bll = new T_FavCatBLL(EZuData.FamilyDbType.Local,m_Ticket);
            bll.LoadFamilyCategory(tvFavCat, _mFavId);
            tvFavCat.ExpandAll();
            if (tvFavCat.SelectedNode != null)
            {
                tvFavCat.SelectedNode.Expand();
            }
        }

        private void Displaybtn(bool display)
        {
            miSynchronous.Enabled = display;
            tsbSynchronous.Enabled = display;
            miUploadRfa.Enabled = display;
            tsbUploadRfa.Enabled = display;
            if (display)
            {
                miLogout.Text = "注销";
                tsbLogout.Text = "注销";
                miLogout.Image = Properties.Resources.logout;
                tsbLogout.Image = Properties.Resources.logout;
            }
            else
            {
                miLogout.Text = "登录";
                tsbLogout.Text = "登录";
                miLogout.Image = Properties.Resources.login;
                tsbLogout.Image = Properties.Resources.login;
            }
        }


        private void ClearList()
        {
            _mFamilyId = 0;
            _mFamilyIndex = 0;
            _mFamilyTypeId = 0;
            lvType.Items.Clear();
            lvTypeId.Items.Clear();
            pg.SelectedObject = null;
            picImg.Image = null;
        }

        #region 族列表处理

        private void ShowCat()
        {
            try
            {
                ClearList();
                DisplayColumn(_mFdbType);
                if (tvCat.SelectedNode == null) return;
                int nNodeId = int.Parse(tvCat.SelectedNode.Name);
                _mCategoryId = nNodeId;
                string strCatName = _mHtCategory[_mCategoryId].ToString();

                _mFamilyBll = new T_FamilyBLL(_mFdbType, _mWorkLocationPath, m_Ticket);

                tabCon.Enabled = false;
                _mFamilyBll.LoadFamilyByCategoryId(ilFamily, ilFamilyLarge, lvFamily, _mCategoryId, strCatName, pgbFamily, lblFamily);
                tabCon.Enabled = true;
                ShowPopFav();
            }
            catch (Exception ex)
            {
                tabCon.Enabled = true;
                StringObject.ShowMessageBox(ex);
            }
        }

        private void ShowFav()
        {
            try
            {
                ClearList();
                DisplayColumn(EZuData.FamilyDbType.Local);
                if (tvFavCat.SelectedNode == null) return;
                int nNodeId = int.Parse(tvFavCat.SelectedNode.Name);
                _mFavId = nNodeId;
                _mFamilyBll = new T_FamilyBLL(EZuData.FamilyDbType.Local, _mWorkLocationPath, m_Ticket);
                _mFamilyBll.LoadFamilyByFavCatId(ilFamily, ilFamilyLarge, lvFamily, _mFavId, _mHtCategory);
                ShowPopFav();
                bool bVisible = lvFamily.Items.Count > 0;
                popBatLoad.Visible = bVisible;
                toolStripSeparator11.Visible = bVisible;
                tsbBatLoad.Visible = bVisible;
                toolStripSeparator7.Visible = bVisible;
                tvFavCat.ExpandAll();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 登录、注销
        private bool ShowLogin()
        {
            frmLogin frm = new frmLogin(m_Ticket, _mWorkLocationPath);
            if (frm.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            if (frm.BLogin)
            {
                _mUserName = frm.UserName;
                _mUserId = frm.UserId;
                _mBLogin = true;
            }
            else
            {
                _mUserName = "";
                _mUserId = -1;

                string strErrText = frm.ErrorText;
                if (strErrText == "")
                {
                    strErrText = "登录失败，请检查用户名和密码是否正确！";
                    HYMessageBox.Show(strErrText);
                }
                else
                {
                    strErrText = "连接服务器失败,请检查是否正常接入互联网！";
                    HYMessageBox.Show(strErrText);
                }
            }
            Displaybtn(_mBLogin);
            DisplayUser(_mUserName);
            return _mBLogin;
        }

        /// <summary>
        /// 检查是否自动登录
        /// </summary>
        private bool AutoLogin()
        {
            string strExponent = "";
            BLL.UserBLL bll = new BLL.UserBLL(_mWorkLocationPath, m_Ticket);
            if (!bll.IsAtuoLogin()) return false;
            string strUserName = bll.GetUserNameFromINI();
            string strPassWord = bll.GetUserPWDFromINI();
            if ((strUserName == "") || (strPassWord == ""))
            {
                return false;
            }
            bool blLogin = false;
            try
            {
                T_UserBLL ubll = new T_UserBLL(EZuData.FamilyDbType.EZu, m_Ticket);
                strExponent = ubll.GetRSAPublicKey();
                blLogin = ubll.Login(strUserName, strPassWord, strExponent, out _mUserId);
            }
            catch (Exception)
            {
                HYMessageBox.Show("连接服务器失败,请检查是否正常接入互联网！");
            }
            if (blLogin)
            {
                _mUserName = strUserName;
                bll.WriteUserInfoToINI(strUserName, strPassWord, strExponent, true);
            }
            else
            {
                _mUserName = "";
                _mUserId = -1;
            }
            Displaybtn(blLogin);
            DisplayUser(_mUserName);

            return blLogin;
        }

        private void Logout()
        {
            BLL.UserBLL ubll = new BLL.UserBLL(_mWorkLocationPath, m_Ticket);
            ubll.ClearUserInfoToINI();
            _mBLogin = false;
            _mUserName = "";
            _mUserId = -1;
            DisplayUser(_mUserName);
            Displaybtn(false);
            HYMessageBox.Show("注销成功！");
        }

        /// <summary>
        /// 在窗体的标题栏显示登录用户名
        /// </summary>
        /// <param name="strUserName"></param>
        private void DisplayUser(string strUserName)
        {
            if (strUserName == "")
            {
                Text = "鸿业云族360客户端(未登录)";
            }
            else
            {
                Text = string.Format("鸿业云族360客户端(登录用户：{0})", strUserName);
            }
        }
        #endregion

        #region 数据库类型处理
        /// <summary>
        /// 初始化构件库类型
        /// </summary>
        private void InitDbType()
        {
            cobDB.Items.Clear();
            cobDB.Items.Add("本地库");
            cobDB.Items.Add("云族360");
            cobDB.SelectedIndex = 0;
            _mFdbType = (EZuData.FamilyDbType)cobDB.SelectedIndex;
        }
        #endregion

        #region 族处理
        private void LoadFamily()
        {
            if (lvFamily.SelectedItems.Count == 0) return;
            int nFamilyId = int.Parse(lvFamily.SelectedItems[0].Name);
            LoadFamily(nFamilyId, true);
        }

        private void LoadFamily(int nFamilyId, bool showDialog)
        {
            bool bSuccess = GetFamily(nFamilyId);
            if (!bSuccess) return;
            string rfaFile = _mRfaFileName;
            DbFamily dbFamily = new DbFamily(rfaFile);
            try
            {
                Family family = dbFamily.Load(_mCommandData.Application.ActiveUIDocument.Document);
                if (family == null) return;
                if (showDialog)
                {
                    HYMessageBox.Show("加载成功！");
                }
            }
            catch (Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }
        }

        private void BatLoadFamily()
        {
            try
            {
                DataTable dt = _mFamilyBll.dt;
                pgbFamily.Value = 0;
                pgbFamily.Maximum = dt.Rows.Count;
                if (dt.Rows.Count > 4)
                {
                    DisplayPgb(true);
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int nFamilyId = int.Parse(dt.Rows[i]["Id"].ToString());
                    LoadFamily(nFamilyId, false);
                    if (dt.Rows.Count > 4)
                    {
                        PgbStep();
                    }
                }
                
                DisplayPgb(false);
                HYMessageBox.Show("加载成功！");
            }
            catch (Exception ex)
            {
                DisplayPgb(false);
                HYMessageBox.Show("加载失败：" + ex.Message);
            }
        }

        private void PgbStep()
        {
            if (pgbFamily.Value < pgbFamily.Maximum)
            {
                pgbFamily.Value += 1;
            }
            System.Windows.Forms.Application.DoEvents();
        }

        private void DisplayPgb(bool bVisible)
        {
            pgbFamily.Visible = bVisible;
            lblFamily.Visible = bVisible;
            System.Windows.Forms.Application.DoEvents();
        }
        /// <summary>
        /// 购买族
        /// </summary>
        /// <param name="nFamilyId"></param>
        /// <returns></returns>
        private bool BuyFamily(int nFamilyId)
        {
            DataView dv = null;
            T_FamilyBLL bll = new T_FamilyBLL(EZuData.FamilyDbType.EZu, _mWorkLocationPath, m_Ticket);
            if ((_mFdbType == EZuData.FamilyDbType.Local) || (tabCon.SelectedIndex == 1))
            {
                DataRow dr = bll.SelectById(nFamilyId);
                dv = new DataView(dr.Table);
            }
            else
            {
                dv = new DataView(_mFamilyBll.dt);
                dv.RowFilter = "Id=" + nFamilyId;
            }
            int nDownloadValue = int.Parse(dv[0]["DownloadValue"].ToString());
            if (nDownloadValue <= 0) return true;
            int nUserId = int.Parse(dv[0]["UserId"].ToString());
            if (_mUserId == nUserId)
            {
                return true;
            }
            if (IsDownloadFamily(nFamilyId))
            {
                return true;
            }
            T_UserBLL ubll = new T_UserBLL(EZuData.FamilyDbType.EZu, m_Ticket);
            if (!ubll.IsVipUser())
            {
                DialogResult result = MessageBox.Show("您是否要花费" + nDownloadValue + "财富值购买此族？", "鸿业提示", MessageBoxButtons.OKCancel);
                if (result != DialogResult.OK)
                {
                    return false;
                }
            }
            return true;

        }

        /// <summary>
        /// 获取族
        /// </summary>
        /// <param name="nFamilyId"></param>
        private bool GetFamily(int nFamilyId)
        {
            //判断族文件是否存在
            EZuData.FamilyDbType fdbType = _mFdbType;
            if (tabCon.SelectedIndex == 1)
            {
                fdbType = EZuData.FamilyDbType.Local;
            }
            T_FileBLL fbll = new T_FileBLL(fdbType, _mWorkLocationPath, m_Ticket);
            string fileName = fbll.GetFamilyFileName(nFamilyId);
            if (!File.Exists(fileName))
            {
                //下载加载
                if (fdbType == EZuData.FamilyDbType.EZu)
                {
                    if (!CloudDbDownloadFamily(nFamilyId))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!LocalDbDownloadFamily(nFamilyId))
                    {
                        return false;
                    }
                    fileName = fbll.GetFamilyFileName(nFamilyId);
                }

            }
            //拷贝文件到工作区
            T_File fModel = fbll.GetRFAFileByFamilyId(nFamilyId);
            string strRfaFileName = fModel.OriName;
            if ((strRfaFileName == "") || (strRfaFileName == fModel.FileName))
            {
                strRfaFileName = _mComponentName + ".rfa";
            }
            if (strRfaFileName == "")
            {
                strRfaFileName = "族文件.rfa";
            }
            _mRfaFileName = Path.Combine(m_TmpFilePath, strRfaFileName);
            if (File.Exists(_mRfaFileName))
            {
                File.Delete(_mRfaFileName);
            }
            File.Copy(fileName, _mRfaFileName, true);
            return true;
        }

        private bool LocalDbDownloadFamily(int nFamilyId)
        {
            if (!_mBLogin)
            {
                if (!ShowLogin()) return false;
            }

            if (!BuyFamily(nFamilyId))
            {
                return false;
            }
            T_FileBLL bllEZu = new T_FileBLL(EZuData.FamilyDbType.EZu, _mWorkLocationPath, m_Ticket);
            T_FileBLL bllLocal = new T_FileBLL(EZuData.FamilyDbType.Local, _mWorkLocationPath, m_Ticket);
            string strFileName = bllLocal.GetFamilyFileName(nFamilyId);
            if (strFileName == "")
            {
                EZuData.DownResult result = bllEZu.InsertToLocal(nFamilyId);
                if (result != EZuData.DownResult.Success)
                {
                    return false;
                }
            }
            else
            {
                string strFileEZuName = bllEZu.DownloadFamilyFile(nFamilyId);
                if ((strFileEZuName == "财富值不足") || (strFileEZuName == ""))
                {
                    return false;
                }
                File.Copy(strFileEZuName, strFileName, true);
            }

            return true;
        }

        private bool CloudDbDownloadFamily(int nFamilyId)
        {
            if (!BuyFamily(nFamilyId))
            {
                return false;
            }
            T_FamilyTypeBLL ftbllEZu = new T_FamilyTypeBLL(EZuData.FamilyDbType.EZu, m_Ticket);
            T_FileBLL bllEZu = new T_FileBLL(EZuData.FamilyDbType.EZu, _mWorkLocationPath, m_Ticket);
            T_FamilyBLL bllLocal = new T_FamilyBLL(EZuData.FamilyDbType.Local, _mWorkLocationPath, m_Ticket);
            DataRow dr = bllLocal.SelectById(nFamilyId);
            if (dr == null)
            {
                _mFamilyBll.InsertToLocal(nFamilyId);
                ftbllEZu.InsertToLocal(nFamilyId);
            }
            EZuData.DownResult result = bllEZu.InsertToLocal(nFamilyId);
            if (result != EZuData.DownResult.Success)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 布置族
        /// </summary>
        private void PlaceFamily()
        {
            try
            {
                if (lvFamily.SelectedItems.Count == 0) return;
                if (lvType.SelectedItems.Count == 0)
                {
                    HYMessageBox.Information("该族没有规格，请选择符合有规格的族");
                    return;
                }
                int nFamilyId = int.Parse(lvFamily.SelectedItems[0].Name);
                bool bSuccess = GetFamily(nFamilyId);
                if (!bSuccess) return;
                _mBPlace = true;
                _mBFrmHide = true;
                Hide();
            }
            catch (Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }
        }
        #endregion

        #region 上传
        private int InsertFamilyData(frmUploadFamily frm, string strParamsDescription, string strExtendData)
        {
            DataTable dtFamily = InitdtFamily();
            DataRow drNew = dtFamily.NewRow();
            drNew["Stage"] = frm.Stage;
            drNew["CategoryId"] = int.Parse(tvCat.SelectedNode.Name);
            drNew["Name"] = frm.FamilyName;
            drNew["Version"] = frm.Version;
            drNew["DownloadValue"] = frm.DownloadValue;
            drNew["ComponentName"] = frm.ComponentName;
            drNew["GBClassNo"] = frm.GBClassNo;
            drNew["GBClassTitle"] = frm.GBClassTitle;
            drNew["Manufacturer"] = frm.Manufacturer;
            drNew["Brand"] = frm.Brand;
            drNew["Description"] = frm.Description;
            drNew["ParamsDescription"] = strParamsDescription;
            drNew["ExtendData"] = strExtendData;
            dtFamily.Rows.Add(drNew);
            BLL.UnPublish.T_FamilyBLL bll = new BLL.UnPublish.T_FamilyBLL(EZuData.FamilyDbType.EZu, _mWorkLocationPath, m_Ticket);
            int nFamilyId = 0;
            try
            {
                nFamilyId = bll.AddUnPublishFamily(dtFamily);
            }
            catch (Exception ex)
            {
                throw new Exception("生成族数据失败!\r\n", ex);
            }
            return nFamilyId;
        }

        private DataTable InitdtFamily()
        {
            DataTable dt = new DataTable();
            dt.TableName = "t_Family";
            dt.Columns.Add("Stage");
            dt.Columns.Add("CategoryId");
            dt.Columns.Add("Name");
            dt.Columns.Add("Version");
            dt.Columns.Add("DownloadValue");
            dt.Columns.Add("ComponentName");
            dt.Columns.Add("GBClassNo");
            dt.Columns.Add("GBClassTitle");
            dt.Columns.Add("Manufacturer");
            dt.Columns.Add("Brand");
            dt.Columns.Add("Description");
            dt.Columns.Add("ParamsDescription");
            dt.Columns.Add("ExtendData");
            return dt;
        }

        private void InsertFamilyTypeData(int nFamilyId, Hashtable htTypeParams)
        {
            if (nFamilyId <= 0) return;
            DataTable dtFamilyType = InitdtFamilyType();
            foreach (DictionaryEntry de in htTypeParams)
            {
                WelviVio.EZu.Entity.UnPublish.T_FamilyType model = (WelviVio.EZu.Entity.UnPublish.T_FamilyType)de.Value;
                DataRow dr = dtFamilyType.NewRow();
                dr["Name"] = model.Name;
                dr["FamilyParams"] = model.FamilyParams;
                dr["Manufacturer"] = model.Manufacturer;
                dr["FamilyCode"] = model.FamilyCode;
                dtFamilyType.Rows.Add(dr);
            }
            BLL.UnPublish.T_FamilyTypeBLL bll = new BLL.UnPublish.T_FamilyTypeBLL(EZuData.FamilyDbType.EZu, m_Ticket);
            try
            {
                bll.AddUnPublishFamilyType(nFamilyId, dtFamilyType);
            }
            catch (Exception ex)
            {

                throw new Exception("生成族规格数据失败!", ex);
            }

        }

        private DataTable InitdtFamilyType()
        {
            DataTable dt = new DataTable();
            dt.TableName = "t_FamilyType";
            dt.Columns.Add("Name");
            dt.Columns.Add("FamilyParams");
            dt.Columns.Add("Manufacturer");
            dt.Columns.Add("FamilyCode");
            return dt;

        }

        /// <summary>
        /// 上传族
        /// </summary>
        private void UploadFamily()
        {
            frmUploadFamily frm = new frmUploadFamily(EZuData.FamilyDbType.EZu, m_Ticket, tvCat.SelectedNode.Text);
            if (frm.ShowDialog() != DialogResult.OK) return;

            BLL.UnPublish.T_FamilyBLL bll = new BLL.UnPublish.T_FamilyBLL(EZuData.FamilyDbType.EZu, _mWorkLocationPath, m_Ticket);
            int nCatId = int.Parse(tvCat.SelectedNode.Name);
            if (bll.FamilyExists(frm.FamilyName, nCatId))
            {
                HYMessageBox.Show("该族已经存在，不能重复上传！");
                return;
            }
            string strParamsDescription = "";
            string strExtendData = Guid.NewGuid().ToString();
            string strrfa = frm.RFA;

            string strThumbnail = frm.Thumbnail;
            string strOther = frm.Other;
            try
            {
                Hashtable htTypeParams = DealFile(frm.FamilyName, ref strParamsDescription, strExtendData, ref strrfa, ref strThumbnail, ref strOther);
                if (htTypeParams == null) return;

                BLL.UnPublish.T_FileBLL tfbll = new BLL.UnPublish.T_FileBLL(EZuData.FamilyDbType.EZu, _mWorkLocationPath, m_Ticket);

                int nVersionId;
                switch (WelviVio.Revit.RevitVersion.Version)
                {
                    case "2014":
                        nVersionId = 1;
                        break;
                    case "2015":
                        nVersionId = 2;
                        break;
                    case "2016":
                        nVersionId = 3;
                        break;
                    case "2017":
                        nVersionId = 4;
                        break;
                    default:
                        nVersionId = 4;
                        break;
                }


                tfbll.UploadRFA(strrfa, nVersionId);
                tfbll.UploadThumbnail(strThumbnail);
                UploadPic(frm.Pic, tfbll);
                UploadOtherFile(strOther, tfbll);
                int nFamilyId = InsertFamilyData(frm, strParamsDescription, strExtendData);
                InsertFamilyTypeData(nFamilyId, htTypeParams);
            }
            catch (Exception)
            {
                HYMessageBox.Show("上传族失败，可能是该族不符合制族规范!");
                return;
            }
            finally
            {
                FileAccess.DeleteDir(m_TmpFilePath);
            }
            HYMessageBox.Show("上传族成功!");
        }


        private Hashtable DealFile(string strFamilyName, ref string strParamsDescription, string strExtendData, ref string strRFA, ref string strThumbnail, ref string strOther)
        {
            FileInfo fi = new FileInfo(strRFA);
            string file = Path.Combine(m_TmpFilePath, fi.Name);
            File.Copy(strRFA, file, true);
            strRFA = file;
            fi = new FileInfo(strRFA);
            Hashtable htTypeParams = GetParams(strFamilyName, ref strParamsDescription, strRFA);
            UIApplication uiApp = _mCommandData.Application;
            _mPreDoc = uiApp.ActiveUIDocument.Document;
            string strFirstFile = _mPreDoc.PathName;
            UIDocument uiDoc = uiApp.OpenAndActivateDocument(strRFA);
            Document doc = uiDoc.Document;
            System.Windows.Forms.Application.DoEvents();

            bool bSuccess = AddSharedParameter(strExtendData, uiApp, strFirstFile, doc);
            if (!bSuccess)
            {
                return null;
            }
            string strFileName = fi.Name.Replace(fi.Extension, "");
            bSuccess = CreateDwf(ref strOther, strFileName);
            bSuccess = CreatThumbnail(ref strThumbnail, strFileName);
            if (!bSuccess)
            {
                return null;
            }

            //打开修改前的族
            if (!File.Exists(strFirstFile))
            {
                strFirstFile = Path.Combine(WelviVio.EZu.Tools.InitFunction.GetDataPath(), "tmp.rfa");
            }
            uiApp.OpenAndActivateDocument(strFirstFile);
            //关闭编辑的族
            doc.Close(false);
            return htTypeParams;
        }

        private bool AddSharedParameter(string strExtendData, UIApplication uiApp, string strFirstFile, Document doc)
        {
            FamilyManager familyMgr = doc.FamilyManager;
            FamilyParameter fp = familyMgr.get_Parameter("EZuId");
            if (fp != null)
            {
                HYMessageBox.Error("所选文件是从EZu360下载，请不要重复上传!");
                uiApp.OpenAndActivateDocument(strFirstFile);
                doc.Close(false);
                return false;
            }

            if (!File.Exists(_mSharedParamFile))
            {
                FileAccess.WriteFile(m_SharedParamFileContent, _mFilePath, MSharedParamFileName);
            }
            fp = SpaceSharedParameters.AddSharedParam(_mSharedParamFile, uiApp, doc);
            if (fp == null) return false;
            SpaceSharedParameters.RawSetFamilyParameterValue(doc, familyMgr, fp, strExtendData);
            doc.Save();
            return true;
        }

        private Hashtable GetParams(string strFamilyName, ref string strParamsDescription, string strRFA)
        {
            if (!File.Exists(strRFA))
            {
                throw new Exception("族文件:" + strRFA + "加载失败!");
            }
            DbFamily dbFamily = new DbFamily(strRFA);
            DbFamilySymbol dbfs = new DbFamilySymbol(dbFamily, strFamilyName);
            try
            {
                Hashtable htTypeParams = dbfs.GetTypeParameterInfo(_mCommandData.Application.ActiveUIDocument.Document, out strParamsDescription);
                return htTypeParams;

            }
            catch (Exception ex)
            {
                throw new Exception("获得规格参数信息失败!\r\n", ex);
            }
        }

        private bool CreateDwf(ref string strOther, string strFileName)
        {
            ExportDWFData ie = new ExportDWFData(_mCommandData, ExportFormat.EZuDwf);
            ie.ExportFolder = m_TmpFilePath;
            ie.ExportFileName = strFileName + ".dwf";
            bool bSuccess = false;
            try
            {
                bSuccess = ie.Export();
            }
            catch (Exception ex)
            {
                throw new Exception("生成Dwf文件失败!\r\n", ex);
            }
            if (!bSuccess)
            {
                return false;
            }
            if (strOther == "")
            {
                strOther = m_TmpFilePath + "\\" + strFileName + ".dwf";
            }
            else
            {
                strOther += ";" + m_TmpFilePath + "\\" + strFileName + ".dwf";
            }
            return true;
        }

        private bool CreatThumbnail(ref string strThumbnail, string strFileName)
        {
            if (strThumbnail != "")
            {
                return true; ;
            }
            ExportIMGData ie = new ExportIMGData(_mCommandData, ExportFormat.EZuThumbnail);
            ie.ExportFolder = m_TmpFilePath;
            ie.ExportFileName = strFileName + ".jpg";
            bool bSuccess = false;
            try
            {
                bSuccess = ie.Export();
            }
            catch (Exception ex)
            {
                throw new Exception("生成Dwf文件失败!\r\n", ex);
            }
            if (!bSuccess)
            {
                return false;
            }
            strThumbnail = m_TmpFilePath + "\\" + strFileName + ".jpg";
            return true;
        }

        private void UploadPic(string strPic, BLL.UnPublish.T_FileBLL t_FileBLL)
        {
            if (strPic == "")
            {
                return;
            }
            string[] arr = strPic.Split(new char[] { ';' });
            for (int i = 0; i < arr.Length; i++)
            {
                string pic = arr[i];
                t_FileBLL.UploadPic(pic);
            }
        }

        private void UploadOtherFile(string strOther, BLL.UnPublish.T_FileBLL t_FileBLL)
        {
            if (strOther == "")
            {
                return;
            }
            string[] arr = strOther.Split(new char[] { ';' });
            for (int i = 0; i < arr.Length; i++)
            {
                string other = arr[i];
                t_FileBLL.UploadOther(other);
            }
        }
        #endregion

        /// <summary>
        /// 同步一下服务器上的数据族
        /// </summary>
        private void Synchronous()
        {
            frmSynchronous frm = new frmSynchronous(_mWorkLocationPath, m_Ticket);
            frm.ShowDialog();
            HYMessageBox.Show(frm.information);
        }

        /// <summary>
        /// 加入收藏
        /// </summary>
        private void AddFav()
        {
            if ((lvFamily.SelectedItems == null) || (lvFamily.SelectedItems.Count == 0)) return;
            frmSelectFav frm = new frmSelectFav(m_Ticket);
            try
            {
                if (frm.ShowDialog() != DialogResult.OK) return;
                int nFavId = frm.FavId;
                int nFamilyId = int.Parse(lvFamily.SelectedItems[0].Name);
                if (_mFdbType == EZuData.FamilyDbType.EZu)
                {
                    T_FamilyBLL bllLocal = new T_FamilyBLL(EZuData.FamilyDbType.Local, _mWorkLocationPath, m_Ticket);
                    DataRow dr = bllLocal.SelectById(nFamilyId);
                    if (dr == null)
                    {
                        _mFamilyBll.InsertToLocal(nFamilyId);
                        T_FamilyTypeBLL tftBLL = new T_FamilyTypeBLL(EZuData.FamilyDbType.EZu, m_Ticket);
                        tftBLL.InsertToLocal(nFamilyId);
                        int nCateId = _mFamilyBll.FcateId;
                        T_FamilyCategoryBLL catBLL = new T_FamilyCategoryBLL(EZuData.FamilyDbType.Local, m_Ticket);
                        DataView dvCat = new DataView(catBLL.SelectAll());
                        dvCat.RowFilter = "Id=" + nCateId;
                        if (dvCat.Count == 0)
                        {
                            T_FamilyCategoryBLL catbll = new T_FamilyCategoryBLL(EZuData.FamilyDbType.EZu, m_Ticket);
                            DataView dvCatEZu = new DataView(catbll.SelectAll());
                            dvCatEZu.RowFilter = "Id=" + nCateId;
                            if (dvCatEZu.Count > 0)
                            {
                                Hashtable htItem = new Hashtable();
                                htItem.Add("Id", int.Parse(dvCatEZu[0]["Id"].ToString()));
                                htItem.Add("Name", dvCatEZu[0]["Name"].ToString());
                                htItem.Add("LevelCode", dvCatEZu[0]["LevelCode"].ToString());
                                htItem.Add("Serial", int.Parse(dvCatEZu[0]["Serial"].ToString()));
                                htItem.Add("QueryTable", dvCatEZu[0]["QueryTable"].ToString());
                                htItem.Add("FieldsDefinition", dvCatEZu[0]["FieldsDefinition"].ToString());
                                htItem.Add("ExtendData", dvCatEZu[0]["ExtendData"].ToString());
                                catBLL.Insert(htItem);
                            }
                        }
                    }
                }
                T_FamilyBLL bll = new T_FamilyBLL(EZuData.FamilyDbType.Local, _mWorkLocationPath, m_Ticket);
                bll.AddFav(nFamilyId, nFavId);
                if (tabCon.SelectedIndex == 1)
                {
                    ShowFav();
                }
                DisplayUnFavMenu(true);
                HYMessageBox.Show("收藏成功！");
            }
            catch (Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }
            finally
            {
                if (frm.FavChanged)
                {
                    LoadFavCat();
                }
            }
        }

        private void DelFav()
        {
            try
            {
                if ((lvFamily.SelectedItems == null) || (lvFamily.SelectedItems.Count == 0)) return;
                int nFamilyId = int.Parse(lvFamily.SelectedItems[0].Name);
                T_FamilyBLL bll = new T_FamilyBLL(EZuData.FamilyDbType.Local, _mWorkLocationPath, m_Ticket);
                bll.DelFav(nFamilyId);
                if (tabCon.SelectedIndex == 1)
                {
                    ShowFav();
                }
                DisplayUnFavMenu(false);
            }
            catch (Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }
        }
        /// <summary>
        /// 搜索族
        /// </summary>
        private void Search()
        {
            try
            {
                frmSearch frm = new frmSearch();
                if (frm.ShowDialog() != DialogResult.OK) return;
                string strFamilyName = frm.FamilyName;
                _mFamilyBll.LoadFamilyByName(ilFamily, ilFamilyLarge, lvFamily, strFamilyName, _mHtCategory, pgbFamily, lblFamily);
                if (lvFamily.Items.Count == 0)
                {
                    HYMessageBox.Show("没有找到符合条件的族！");
                }
            }
            catch(Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }
        }

        /// <summary>
        /// 新建目录
        /// </summary>
        private void NewFavDir()
        {
            try
            {
                if (tvFavCat.SelectedNode == null) return;
                int nParentId = int.Parse(tvFavCat.SelectedNode.Name);
                T_FavCatBLL catBLL = new T_FavCatBLL(EZuData.FamilyDbType.Local, m_Ticket);
                _mFavId = catBLL.NewFavDir(nParentId);
                if (_mFavId == nParentId) return;
                LoadFavCat();
                if (tabCon.SelectedIndex == 1)
                {
                    ShowFav();
                }
            }
            catch (Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }

        }

        /// <summary>
        /// 删除目录
        /// </summary>
        private void DelFavDir()
        {
            try
            {
                if (tvFavCat.SelectedNode == null) return;
                int nFamilyId = int.Parse(tvFavCat.SelectedNode.Name);
                T_FavCatBLL catBLL = new T_FavCatBLL(EZuData.FamilyDbType.Local, m_Ticket);
                string strReturn = catBLL.DeleteById(nFamilyId);
                if(strReturn!="")
                {
                    HYMessageBox.Show(strReturn);
                    return;
                }
                LoadFavCat();
                if (tabCon.SelectedIndex == 1)
                {
                    ShowFav();
                }
            }
            catch (Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }
        }

        /// <summary>
        /// 修改目录名称
        /// </summary>
        private void EditFavDir()
        {
            try
            {
                if (tvFavCat.SelectedNode == null) return;
                int nNodeId = int.Parse(tvFavCat.SelectedNode.Name);
                T_FavCatBLL catBLL = new T_FavCatBLL(EZuData.FamilyDbType.Local, m_Ticket);
                catBLL.EditFavDir(nNodeId);
                LoadFavCat();
                if (tabCon.SelectedIndex == 1)
                {
                    ShowFav();
                }
            }
            catch (Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }
        }

        /// <summary>
        /// 设置右键收藏夹菜单状态
        /// </summary>
        private void ShowPopFav()
        {
            bool bVisible = false;
            if ((lvFamily.SelectedItems != null)&&(lvFamily.SelectedItems.Count>0))
            {
                bVisible = true;
            }
            popFav.Visible = bVisible;
            tsbFav.Enabled = bVisible;
            miFav.Enabled = bVisible;
            popUnFav.Visible = bVisible;
            tsbUnFav.Enabled =  bVisible;
            miUnFav.Enabled = bVisible;
            popLoad.Visible = bVisible;
            tsbLoad.Enabled = bVisible;
            miLoad.Enabled = bVisible;
            sonePointLay.Visible = bVisible;
            bonePointLay.Visible = bVisible;
            tsbPlace.Enabled = bVisible;
            mpointLay.Enabled = bVisible;
            toolStripSeparator6.Visible = bVisible;
            if (bVisible)
            {
                CheckFavMenu();
            }
            miLay.Enabled = bVisible;
            tsbPlace.Enabled = bVisible;
            foreach (ToolStripItem item in cmsFav.Items)
            {
                item.Visible = bVisible;
            }
            foreach (ToolStripItem item in cmsRevit.Items)
            {
                item.Visible = bVisible;
            }
            if(tabCon.SelectedIndex == 0)
            {
                popUnFav.Visible = false;
            }
        }

        private void ShowPopRevit()
        {
            bool bVisible = false;
            if ((lvType.SelectedItems != null)&&(lvType.SelectedItems.Count == 0))
            {
                bVisible = true;
            }
            bonePointLay.Visible = bVisible;
        }

        /// <summary>
        /// 选择族目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvCat_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!_mBFrmHide)
            {
                ShowCat();
            }
            else
            {
                _mBFrmHide = false;
            }
        }

        /// <summary>
        /// 显示规格列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if ((lvFamily.SelectedItems != null) && (lvFamily.SelectedItems.Count > 0))
                {
                    int nFamilyId = int.Parse(lvFamily.SelectedItems[0].Name);
                    if (_mFamilyId == nFamilyId) return;
                    _mFamilyId = nFamilyId;
                    _mComponentName = lvFamily.SelectedItems[0].Text;
                    CheckFavMenu();
                    _mFamilyIndex = lvFamily.SelectedIndices[0];
                    _mFamilyTypeBll.LoadTypeByFamilyId(lvType, lvTypeId, nFamilyId);
                    string strImgPath = _mFamilyBll.GetSmallFamilyImgName(_mFamilyId);
                    if (!File.Exists(strImgPath))
                    {
                        return;
                    }

                    FileInfo fi = new FileInfo(strImgPath);
                    if (fi.Length <= 0) return;
                    picImg.Image = System.Drawing.Image.FromFile(Path.GetFullPath(strImgPath));
                }
                else
                {
                    ClearList();
                }
            }
            catch (Exception)
            {
            }
        }

        private void CheckFavMenu()
        {
            bool bFav = false;
            T_FamilyBLL bll = new T_FamilyBLL(EZuData.FamilyDbType.Local, _mWorkLocationPath, m_Ticket);
            DataRow dr = bll.SelectById(_mFamilyId);
            if (dr != null)
            {
                if ((dr["FavId"] != null) || (dr["FavId"] != DBNull.Value))
                {
                    if (dr["FavId"].ToString() != "")
                    {
                        bFav = true;
                    }
                }
            }
            DisplayUnFavMenu(bFav);
        }
        /// <summary>
        /// 根据收藏状态，显示不同的菜单项
        /// </summary>
        /// <param name="display"></param>
        private void DisplayUnFavMenu(bool display)
        {
            popUnFav.Visible = display;
            tsbUnFav.Enabled = display;
            miUnFav.Enabled = display;
            popUnFav.Enabled = display;
            if(display)
            {
                miFav.Text = "更换位置";
                miFav.ToolTipText = "更换收藏位置";
                tsbFav.Text = "更换位置";
                tsbFav.ToolTipText = "更换收藏位置";
                popFav.Text = "更换位置";
                popFav.ToolTipText = "更换收藏位置";
            }
            else
            {
                miFav.Text = "收藏";
                miFav.ToolTipText = "收藏";
                tsbFav.Text = "收藏";
                tsbFav.ToolTipText = "收藏";
                popFav.Text = "收藏";
                popFav.ToolTipText = "收藏";
            }
        }

        /// <summary>
        /// 显示规格参数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if ((lvType.SelectedItems != null) && (lvType.SelectedItems.Count > 0))
                {
                    int nFamilyId = int.Parse(lvFamily.SelectedItems[0].Name);
                    int nTypeId = int.Parse(lvTypeId.Items[lvType.SelectedIndex].ToString());
                    if (_mFamilyTypeId == nTypeId) return;
                    _mFamilyTypeId = nTypeId;
                    _mFamilyName = lvType.SelectedItems[0].ToString();
                    
                    Hashtable htFamilyParams = _mFamilyBll.GetParamsDescriptions(nFamilyId);
                    if (htFamilyParams == null) return;
                    PropertyManageCls family2 = _mFamilyTypeBll.GetFamilyParams(nTypeId, _mHtFamilyParamGroup, _mHtFamilyUnitTranslation, htFamilyParams);
                    pg.SelectedObject = family2;
                }
                else
                {
                    _mFamilyTypeId = 0;
                    pg.SelectedObject = null;
                }
            }
            catch (Exception ex)
            {
                StringObject.ShowMessageBox(ex);
            }
        }

        /// <summary>
        /// 切换选择数据库
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cobDB_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((int)_mFdbType == cobDB.SelectedIndex) return;
            tabCon.SelectedIndex = 0;
            _mFdbType = (EZuData.FamilyDbType)cobDB.SelectedIndex;
            if (_mFdbType == EZuData.FamilyDbType.EZu)
            {
                if (!_mBLogin)
                {
                    bool bLogin = ShowLogin();
                    if (!bLogin)
                    {
                        cobDB.SelectedIndex = 0;
                        _mFdbType = (EZuData.FamilyDbType)cobDB.SelectedIndex;
                        return;
                    }
                }
            }
            InitData();
        }

        private void miUploadRfa_Click(object sender, EventArgs e)
        {
            UploadFamily();
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            _mBPlace = false;
            Close();
        }

        private void miMyDownload_Click(object sender, EventArgs e)
        {

        }

        private void miMyUpload_Click(object sender, EventArgs e)
        {

        }

        private void miMyFavourite_Click(object sender, EventArgs e)
        {

        }

        private void miViewHelp_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(WelviVio.EZu.Tools.InitFunction.GetDataPath() + "\\help.chm");
        }

        private void miAbout_Click(object sender, EventArgs e)
        {
            frmAbout frm = new frmAbout();
            frm.ShowDialog();
        }

        private void tsbUploadRfa_Click(object sender, EventArgs e)
        {
            UploadFamily();
        }

        private void tsbExit_Click(object sender, EventArgs e)
        {
            _mBPlace = false;
            Close();
        }

        private void tsbLogin_Click(object sender, EventArgs e)
        {
            ShowLogin();
        }

        private void tsbLoad_Click(object sender, EventArgs e)
        {
            LoadFamily();
        }

        private void miLoad_Click(object sender, EventArgs e)
        {
            LoadFamily();
        }

        private void tsbSynchronous_Click(object sender, EventArgs e)
        {
            Synchronous();
        }

        private void miSynchronous_Click(object sender, EventArgs e)
        {
            Synchronous();
        }

        private void miLogin_Click(object sender, EventArgs e)
        {
            ShowLogin();
        }

        private void tabCon_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabCon.SelectedIndex)
            {
                case 0:
                    tsbBatLoad.Visible = false;
                    toolStripSeparator7.Visible = false;
                    _mBDisplayFav = false;
                    DisplayUnFavMenu(false);
                    ShowCat();
                    break;
                case 1:
                    _mBDisplayFav = true;
                    DisplayUnFavMenu(true);
                    ShowFav();
                    break;
                default:
                    break;
            }
        }

        private void tvFavCat_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if(_mBDisplayFav)
            {
                ShowFav();
            }
        }

        private void tsbFav_Click(object sender, EventArgs e)
        {
            AddFav();
        }

        private void miFav_Click(object sender, EventArgs e)
        {
            AddFav();
        }

        private void tsbUnFav_Click(object sender, EventArgs e)
        {
            DelFav();
        }

        private void miUnFav_Click(object sender, EventArgs e)
        {
            DelFav();
        }

        private void tsbSearch_Click(object sender, EventArgs e)
        {
            Search();
        }

        private void miSearch_Click(object sender, EventArgs e)
        {
            Search();
        }

        private void tsbLogout_Click(object sender, EventArgs e)
        {
            if (_mBLogin)
            {
                Logout();
            }
            else
            {
                ShowLogin();
            }
        }

        private void miLogout_Click(object sender, EventArgs e)
        {
            if (_mBLogin)
            {
                Logout();
            }
            else
            {
                ShowLogin();
            }
        }

        private void miLargeIcon_Click(object sender, EventArgs e)
        {
            lvFamily.View = System.Windows.Forms.View.LargeIcon;
        }

        private void miGrid_Click(object sender, EventArgs e)
        {
            lvFamily.View = System.Windows.Forms.View.Details;
        }

        private void btnNewFavDir_Click(object sender, EventArgs e)
        {
            NewFavDir();
        }

        private void btnDelFavDir_Click(object sender, EventArgs e)
        {
            DelFavDir();
        }

        private void btnEditFavDir_Click(object sender, EventArgs e)
        {
            EditFavDir();
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            TreeNode tn = tvFavCat.Nodes[0];
            tn.Expand();
            if (_mFamilyIndex > 0)
            {
                lvFamily.EnsureVisible(_mFamilyIndex);
            }
        }

        private void popFav_Click(object sender, EventArgs e)
        {
            AddFav();

        }

        private void popUnFav_Click(object sender, EventArgs e)
        {
            DelFav();
        }

        private void popLoad_Click(object sender, EventArgs e)
        {
            LoadFamily();
        }

        private void popNewFavDir_Click(object sender, EventArgs e)
        {
            NewFavDir();
        }

        private void popDelFavDir_Click(object sender, EventArgs e)
        {
            DelFavDir();
        }

        private void popEditFavDir_Click(object sender, EventArgs e)
        {
            EditFavDir();
        }

        private void lvFamily_MouseUp(object sender, MouseEventArgs e)
        {
            ShowPopFav();
        }
        private void lvType_MouseUp(object sender, MouseEventArgs e)
        {
            ShowPopRevit();
        }

        private void tsbBatLoad_Click(object sender, EventArgs e)
        {
            BatLoadFamily();
        }
        private void popBatLoad_Click(object sender, EventArgs e)
        {
            BatLoadFamily();
        }

        private void onePointLay_Click(object sender, EventArgs e)
        {
            LayWay = WelviVio.EZu.Tools.Bll.FamilyLayWays.OnePoint;
            PlaceFamily();
        }

        private void lineLay_Click(object sender, EventArgs e)
        {
            LayWay = WelviVio.EZu.Tools.Bll.FamilyLayWays.Line;
            PlaceFamily();
        }

        private void lineAverageLay_Click(object sender, EventArgs e)
        {
            LayWay = WelviVio.EZu.Tools.Bll.FamilyLayWays.LineAverage;
            PlaceFamily();
        }

        private void retangleLay_Click(object sender, EventArgs e)
        {
            LayWay = WelviVio.EZu.Tools.Bll.FamilyLayWays.Retangle;
            PlaceFamily();
        }

        private void retangleAverage_Click(object sender, EventArgs e)
        {
            LayWay = WelviVio.EZu.Tools.Bll.FamilyLayWays.RetangleAverage;
            PlaceFamily();
        }

        private void arcLay_Click(object sender, EventArgs e)
        {
            LayWay = WelviVio.EZu.Tools.Bll.FamilyLayWays.ArcLine;
            PlaceFamily();
        }

        private void sectorLay_Click(object sender, EventArgs e)
        {
            LayWay = WelviVio.EZu.Tools.Bll.FamilyLayWays.Sector;
            PlaceFamily();
        }

        private void FrmMain_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                _mBPlace = false;
                Close();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            _mBPlace = false;
            Close();
        }

        private void tsbLargeIcon_Click(object sender, EventArgs e)
        {
            lvFamily.View = System.Windows.Forms.View.LargeIcon;
        }

        private void tsbGrid_Click(object sender, EventArgs e)
        {
            lvFamily.View = System.Windows.Forms.View.Details;
        }
    }
}

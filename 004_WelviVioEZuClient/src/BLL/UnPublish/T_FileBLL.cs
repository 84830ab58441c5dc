/*
 * Resolves family file records to disk paths and uploads files, with the data source chosen once
 * in the constructor from the FamilyDbType value. The constructor picks the IT_FileDAL
 * implementation and appends a matching subfolder to the base path, and every later call reads
 * both. GetFamilyFileName relies on GetRFAFileByFamilyId, which turns rows into T_File objects
 * through GetFileByDataRow. For EZu it downloads the file into that folder only when the file is
 * absent. The four upload methods share one pattern: for EZu they read the file's bytes and send
 * them with its bare name, while for Local they do nothing and report success.
 */
using WelviVio.EZu.Client.DAL.Cloud.UnPublish;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;
using WelviVio.EZu.Client.DAL.Local.UnPublish;
using WelviVio.EZu.Entity.UnPublish;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace WelviVio.EZu.Client.BLL.UnPublish
{
    /// <summary>
    /// 业务类:T_FileBLL
    /// </summary>
    internal class T_FileBLL
    {
        /// <summary>
        /// Set only in the constructor; for any FamilyDbType other than Local or EZu it stays null.
        /// </summary>
        private readonly IT_FileDAL dal = null;
        private EZuData.FamilyDbType m_fdbType;
        public EZuData.FamilyDbType FDBType { get { return m_fdbType; } }

        /// <summary>
        /// After the constructor this holds the base folder plus the source subfolder, e.g. base
        /// "C:\Data" with EZu becomes "C:\Data\EZu\UnPublish".
        /// </summary>
        private string m_FilePath = "";
        private string m_Ticket = "";
        public T_FileBLL(EZuData.FamilyDbType fdbType, string filePath, string ticket)
        {
            m_fdbType = fdbType;
            m_FilePath = filePath;
            m_Ticket = ticket;

            // The cloud DAL receives the constructor's third argument; the local DAL takes no
            // arguments.
            switch (m_fdbType)
            {
                case EZuData.FamilyDbType.Local:
                    dal = new DAL.Local.UnPublish.T_FileDAL();
                    m_FilePath += "\\Local\\UnPublish";
                    break;
                case EZuData.FamilyDbType.EZu:
                    dal = new DAL.Cloud.UnPublish.T_FileDAL(m_Ticket);
                    m_FilePath += "\\EZu\\UnPublish";
                    break;
                default:
                    break;
            }
        }


        #region MyWebservice 改写

        /// <summary>
        /// 实体类方式
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private T_File GetFileByDataRow(DataRow dr)
        {
            // Each column is read by name and converted; a DBNull in a numeric column makes
            // Convert.ToInt32 throw, and a missing column makes the indexer throw.
            T_File modelFile = new T_File();

            modelFile.Id = Convert.ToInt32(dr["Id"]);
            modelFile.FileName = dr["FileName"].ToString();
            modelFile.FileType = Convert.ToInt32(dr["FileType"]);
            modelFile.Version = dr["Version"].ToString();
            modelFile.FamilyId = Convert.ToInt32(dr["FamilyId"]);
            modelFile.CategoryId = Convert.ToInt32(dr["CategoryId"]);
            modelFile.FileSize = Convert.ToInt32(dr["FileSize"]);
            modelFile.OriName = dr["OriName"].ToString();

            return modelFile;
        }

        /// <summary>
        /// 根据FamilyId获取t_File
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public T_File GetRFAFileByFamilyId(int familyId)
        {
            // Rows are scanned in table order and the first with FileType 1 is returned; an empty
            // table or no such row yields null, so callers must check.
            DataTable modelData = dal.SelectByFamilyId(familyId);
            for (int i = 0; i < modelData.Rows.Count; i++)
            {
                var modelFile = GetFileByDataRow(modelData.Rows[i]);
                if (modelFile.FileType == 1)
                {
                    return modelFile;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the full path where the family's file is expected, or an empty string when no
        /// FileType 1 record exists. The path is base\CategoryId\familyId\FileName, e.g. category
        /// 3, family 42 and "a.rfa" give base\3\42\a.rfa.
        /// </summary>
        public string GetFamilyFileName(int familyId)
        {
            T_File model = GetRFAFileByFamilyId(familyId);
            if (model == null)
            {
                return "";
            }

            string fileFullpath = string.Format("{0}\\{1}\\{2}", m_FilePath
                        , model.CategoryId.ToString(), familyId.ToString()); ;
            string fileFullName = string.Format("{0}\\{1}", fileFullpath, model.FileName);

            byte[] file;
            switch (m_fdbType)
            {
                case EZuData.FamilyDbType.EZu:
                    // An existing file is taken as current: only a missing file triggers a
                    // download, so this method does not refresh a copy already on disk.
                    if (File.Exists(fileFullName) == false)
                    {
                        // The bytes are fetched by family id rather than by the record's file
                        // name, then written to the folder and name taken from the record.
                        file = dal.GetRFAFileByFamilyId(familyId);
                        FileAccess.WriteFile(file, fileFullpath, model.FileName);
                    }
                    break;
                // For Local the built path is returned without checking that the file exists.
                case EZuData.FamilyDbType.Local:
                    break;
            }

            return fileFullName;
        }
        #endregion MyWebservice 改写
        /// <summary>
        /// For EZu this throws when the file is missing, returns false when the DAL reports
        /// failure, and wraps any DAL exception with the path. For Local nothing is uploaded and
        /// true is returned.
        /// </summary>
        public bool UploadRFA(string filePath, int revitVersion)
        {
            switch (m_fdbType)
            {
                case EZuData.FamilyDbType.EZu:
                    if (!File.Exists(filePath))
                        throw new System.Exception("文件：" + filePath + "不存在！");

                    byte[] file = FileAccess.GetByteFromFile(filePath);
                    FileInfo TheFileInfo2 = new FileInfo(filePath);
                    // Only the bare file name, without its folder, is sent along with the bytes.
                    string filename = TheFileInfo2.Name;

                    try
                    {
                        var isOk = dal.UploadRFA(file, filename, revitVersion);
                        if (!isOk)
                            return false;
                    }
                    catch (Exception ex)
                    {
                        // The DAL's exception is kept as InnerException so its cause is not lost.
                        throw new System.Exception("上传RFA文件:" + filePath + "失败!\r\n", ex);
                    }

                    break;
                case EZuData.FamilyDbType.Local:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Same flow as UploadRFA but without a version argument.
        /// </summary>
        public bool UploadThumbnail(string filePath)
        {
            switch (m_fdbType)
            {
                case EZuData.FamilyDbType.EZu:
                    if (!File.Exists(filePath))
                        throw new System.Exception("文件：" + filePath + "不存在！");

                    byte[] file = FileAccess.GetByteFromFile(filePath);
                    FileInfo TheFileInfo2 = new FileInfo(filePath);
                    string filename = TheFileInfo2.Name;

                    try
                    {
                        var isOk = dal.UploadThumbnail(file, filename);
                        if (!isOk)
                            return false;
                    }
                    catch (Exception ex)
                    {
                        throw new System.Exception("上传缩略图:" + filePath + "失败!\r\n", ex);
                    }

                    break;
                case EZuData.FamilyDbType.Local:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Same flow as UploadThumbnail, sent through the DAL's UploadPic.
        /// </summary>
        public bool UploadPic(string filePath)
        {
            switch (m_fdbType)
            {
                case EZuData.FamilyDbType.EZu:
                    if (!File.Exists(filePath))
                        throw new System.Exception("文件：" + filePath + "不存在！");

                    byte[] file = FileAccess.GetByteFromFile(filePath);
                    FileInfo TheFileInfo2 = new FileInfo(filePath);
                    string filename = TheFileInfo2.Name;

                    try
                    {
                        var isOk = dal.UploadPic(file, filename);
                        if (!isOk)
                            return false;
                    }
                    catch (Exception ex)
                    {
                        throw new System.Exception("上传效果图:" + filePath + "失败!\r\n", ex);
                    }

                    break;
                case EZuData.FamilyDbType.Local:
                    break;
            }

            return true;
        }

        /// <summary>
        /// Same flow again through UploadOther; any FamilyDbType other than EZu returns true
        /// without reading the file.
        /// </summary>
        public bool UploadOther(string filePath)
        {
            switch (m_fdbType)
            {
                case EZuData.FamilyDbType.EZu:
                    if (!File.Exists(filePath))
                        throw new System.Exception("文件：" + filePath + "不存在！");

                    byte[] file = FileAccess.GetByteFromFile(filePath);
                    FileInfo TheFileInfo2 = new FileInfo(filePath);
                    string filename = TheFileInfo2.Name;

                    try
                    {
                        var isOk = dal.UploadOther(file, filename);
                        if (!isOk)
                            return false;
                    }
                    catch (Exception ex)
                    {
                        throw new System.Exception("上传其他文件:" + filePath + "失败!\r\n", ex);
                    }

                    break;
                case EZuData.FamilyDbType.Local:
                    break;
            }

            return true;
        }
    }
}

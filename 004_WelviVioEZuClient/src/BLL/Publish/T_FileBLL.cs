/*
 * Finds a family's main file (FileType 1) in either the local or the cloud store, and keeps a copy
 * of it in a folder for that category and family. The constructor picks the DAL from FamilyDbType
 * and adds a store-specific subfolder to the root path, so every path method depends on that
 * choice. GetRFAFileByFamilyId reads the file rows, GetFamilyFilePath builds the folder and
 * creates it, and DownloadFamilyFile gets the bytes from the cloud DAL and writes them there.
 * InsertToLocal chains these steps: it downloads from the cloud, then uses a second, Local-typed
 * instance to add the file row if it is missing and to copy the file into the local folder tree.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using WelviVio.EZu.Client.DAL.Interface.Publish;
using WelviVio.EZu.Entity.UnPublish;

namespace WelviVio.EZu.Client.BLL.Publish
{
    class T_FileBLL
    {
        /// <summary>
        /// Set once in the constructor: the local DAL for Local, or the cloud DAL built with
        /// m_Ticket for EZu.
        /// </summary>
        private readonly IT_FileDAL dal;
        private EZuData.FamilyDbType m_fdbType;
        public EZuData.FamilyDbType FDBType
        {
            get { return m_fdbType; }
        }

        /// <summary>
        /// Keeps the root without a suffix, so InsertToLocal can build a Local instance from the
        /// same root; only m_FilePath gets the store subfolder.
        /// </summary>
        private string m_RootPath = "";//最外层根目录
        private string m_FilePath = "";
        private string m_Ticket = "";
        public T_FileBLL(EZuData.FamilyDbType fdbType, string filePath, string ticket)
        {
            m_fdbType = fdbType;

            m_RootPath = filePath; //最外层根目录
            m_FilePath = filePath;
            m_Ticket = ticket;
            // Example: root C:\Cache with EZu gives m_FilePath C:\Cache\EZu\Publish, while
            // m_RootPath stays C:\Cache.
            switch (m_fdbType) //数据库路径+扩展
            {
                case EZuData.FamilyDbType.Local:
                    dal = new DAL.Local.Publish.T_FileDAL();
                    m_FilePath += @"\Local\Publish";
                    break;
                case EZuData.FamilyDbType.EZu:
                    dal = new DAL.Cloud.Publish.T_FileDAL(m_Ticket);
                    m_FilePath += @"\EZu\Publish";
                    break;
            }
        }

        /// <summary>
        /// Every listed column must be present; Convert.ToInt32 throws on DBNull or on values that
        /// are not numeric.
        /// </summary>
        private T_File GetFileByDataRow(DataRow dr)
        {
            return new T_File
            {
                Id = Convert.ToInt32(dr["Id"]),
                FileName = dr["FileName"].ToString(),
                FileType = Convert.ToInt32(dr["FileType"]),
                Version = dr["Version"].ToString(),
                FamilyId = Convert.ToInt32(dr["FamilyId"]),
                CategoryId = Convert.ToInt32(dr["CategoryId"]),
                FileSize = Convert.ToInt32(dr["FileSize"]),
                OriName = dr["OriName"].ToString()
            };
        }
        /// <summary>
        /// Returns the first row, in the DAL's order, whose FileType is 1, or null when the family
        /// has no such row.
        /// </summary>
        public T_File GetRFAFileByFamilyId(int familyId)
        {
            System.Collections.Hashtable htHasAdded = new System.Collections.Hashtable();
            System.Data.DataTable dt = dal.SelectByFamilyId(familyId);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                T_File file = GetFileByDataRow(dt.Rows[i]);
                if (file.FileType == 1)//rfa文件
                {
                    return file;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the expected path without checking that the file exists, and returns an empty
        /// string when no type-1 row is found; calling GetFamilyFilePath creates the folder as a
        /// side effect.
        /// </summary>
        public string GetFamilyFileName(int familyId)
        {
            string path = "";
            T_File file = GetRFAFileByFamilyId(familyId);

            if (file != null)
            {
                string folder = GetFamilyFilePath(file.CategoryId, familyId);
                path = Path.Combine(new string[] { folder, file.FileName });
            }
            return path;
        }

        /// <summary>
        /// Only the EZu store downloads; Local falls through and returns an empty string. Results:
        /// the full path on success, the sentinel string from the null-data branch, or an empty
        /// string when there is no row or the data is empty.
        /// </summary>
        public string DownloadFamilyFile(int familyId)
        {
            string path = "";

            switch (m_fdbType) //数据库路径+扩展
            {
                case EZuData.FamilyDbType.EZu:
                    T_File file = GetRFAFileByFamilyId(familyId);
                    if (file != null)
                    {
                        var data = dal.GetRFAFileByFamilyId(familyId);
                        // A null array and an empty array are told apart here; each case shows its
                        // own message box before the method returns.
                        if (data == null)//财富值不足
                        {
                            path = "财富值不足";
                            Controls.HYMessageBox.Show(@"您的财富值不足，无法下载此族！");
                        }
                        else if (data.Length == 0)
                        {
                            Controls.HYMessageBox.Show(@"族文件下载失败，可能是族数据存储有问题或者服务器故障导致！");
                        }
                        else
                        {
                            string folder = GetFamilyFilePath(file.CategoryId, familyId);
                            FileAccess.WriteFile(data, folder, file.FileName);
                            // The path is rebuilt with the same Path.Combine, so it matches the
                            // place the bytes were written.
                            path = Path.Combine(new string[] { folder, file.FileName });
                        }
                    }
                    break;
                case EZuData.FamilyDbType.Local:
                    break;
            }
            return path;
        }

        /// <summary>
        /// Example: m_FilePath C:\Cache\EZu\Publish, CategoryId 12 and familyId 345 give
        /// C:\Cache\EZu\Publish\12\345, which is created if it is missing.
        /// </summary>
        public string GetFamilyFilePath(int CategoryId, int familyId)
        {
            string folder = Path.Combine(new string[] { m_FilePath, CategoryId.ToString(), familyId.ToString() });
            if (!Directory.Exists(folder)) //不存在路径
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        public int Insert(Hashtable fieldValues)
        {
            return dal.Insert(fieldValues);
        }

        /// <summary>
        /// 收藏族文件至本地库
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public EZuData.DownResult InsertToLocal(int familyId)
        {
            // Copying into the local store only happens from the cloud store, so a Local instance
            // reports FileError.
            if (m_fdbType == EZuData.FamilyDbType.Local)
            {
                return EZuData.DownResult.FileError;
            }
            ////////////下载族文件
            string filePath = DownloadFamilyFile(familyId);
            // This exact string comparison depends on the sentinel that DownloadFamilyFile sets;
            // that sentinel maps to WealthError.
            if (filePath == "财富值不足")
            {
                return EZuData.DownResult.WealthError;
            }
            if (filePath == "")
            {
                return EZuData.DownResult.FileError;
            }
            // A non-empty path means this lookup found a row a moment earlier; it is read again
            // here for CategoryId, Id and OriName.
            T_File file = GetRFAFileByFamilyId(familyId);
            int categoryId = file.CategoryId;

            FileInfo fi = new FileInfo(filePath);
            string fileName = fi.Name;

            // A second instance on the same root uses the local DAL and the Local\Publish
            // subfolder.
            T_FileBLL fileBLL = new T_FileBLL(EZuData.FamilyDbType.Local, m_RootPath, m_Ticket);//从本地数据库中获取文件

            T_File Lfile = fileBLL.GetRFAFileByFamilyId(familyId);
            // The local row is added only once; on later calls only the file copy below runs.
            if (Lfile == null)
            {
                Hashtable ht = new Hashtable();
                // The local row reuses the cloud file's Id, so both stores share that id.
                var id = file.Id;
                ht.Add("Id", id);
                ht.Add("FileName", fileName);
                SysInfo.T_DataDictBLL dictBLL = new SysInfo.T_DataDictBLL(EZuData.FamilyDbType.Local, m_Ticket);
                // Comes from the local data dictionary entry whose name matches rfa, or -1 when
                // none matches.
                ht.Add("FileType", dictBLL.GetFileTypeByExtName("rfa"));
                ht.Add("Version", 2);
                ht.Add("FamilyId", familyId);
                ht.Add("CategoryId", categoryId);
                // Size in whole kilobytes by integer division; for example, 10,500 bytes is stored
                // as 10.
                ht.Add("FileSize", fi.Length / 1024);
                ht.Add("OriName", file.OriName);
                fileBLL.Insert(ht);
            }
            Lfile = fileBLL.GetRFAFileByFamilyId(familyId);
            string lfolder = fileBLL.GetFamilyFilePath(categoryId, familyId);
            string lfile = Path.Combine(new string[] { lfolder, fileName });
            // Overwrites any earlier copy, so repeating the call refreshes the local file.
            File.Copy(filePath, lfile, true);
            return EZuData.DownResult.Success;
        }
    }
}

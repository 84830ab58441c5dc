/*
 * Implements the unpublished-file contract over the local SQLite family library. Only the lookup
 * by family id reads the database; fetching RFA content yields an empty array, and every upload
 * method reports false without doing anything.
 */
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;

namespace WelviVio.EZu.Client.DAL.Local.UnPublish
{
    /// <summary>
    /// T_File数据访问类:基于SQLite数据库。本地库不上传文件。
    /// </summary>
    internal class T_FileDAL : IT_FileDAL
    {
        /// <summary>
        /// Prefix placed directly before the table name in the query.
        /// </summary>
        private string mstrSysDBName = "";

        public DataTable SelectByFamilyId(int FamilyId)
        {
            // FamilyId is bound to @p0 by ExecuteSQLToDataSet, which names its parameters by
            // position.
            return SQLiteLocalPub.ExecuteSQLToDataSet(
                "select * from " + mstrSysDBName + "t_File where FamilyId=@p0", FamilyId).Tables[0];
        }

        public byte[] GetRFAFileByFamilyId(int FamilyId)
        {
            return new byte[0];
        }

        public bool UploadRFA(byte[] file, string fileName, int revitVersion)
        {
            return false;
        }

        public bool UploadThumbnail(byte[] file, string fileName)
        {
            return false;
        }

        public bool UploadPic(byte[] file, string fileName)
        {
            return false;
        }

        public bool UploadOther(byte[] file, string fileName)
        {
            return false;
        }
    }
}

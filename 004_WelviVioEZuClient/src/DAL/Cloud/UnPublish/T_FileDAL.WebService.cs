/*
 * Handles the files of unpublished families through the web service. Each method gets a new client
 * from GetDAO and forwards m_Ticket with its arguments, returning the service's table, bytes or
 * success flag. The four upload methods send the whole file as a byte array with its name; only
 * UploadRFA also passes revitVersion, while thumbnails, pictures and other files go to separate
 * service operations.
 */
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;

namespace WelviVio.EZu.Client.DAL.Cloud.UnPublish
{
    internal class T_FileDAL : DataAccess, IT_FileDAL
    {
        private string m_Ticket = "";

        public T_FileDAL(string ticket)
        {
            m_Ticket = ticket;
        }

        public DataTable SelectByFamilyId(int FamilyId)
        {
            var dao = GetDAO();

            return dao.GetFamilyFileListByFamilyId(m_Ticket, FamilyId);
        }

        public byte[] GetRFAFileByFamilyId(int FamilyId)
        {
            var dao = GetDAO();

            return dao.GetFamilyFileByFamilyId(m_Ticket, FamilyId);
        }

        public bool UploadRFA(byte[] fs, string fileName, int revitVersion)
        {
            var dao = GetDAO();

            return dao.UploadRFA(m_Ticket, fs, fileName, revitVersion);
        }

        public bool UploadThumbnail(byte[] fs, string fileName)
        {
            var dao = GetDAO();

            return dao.UploadThumbnail(m_Ticket, fs, fileName);
        }

        public bool UploadPic(byte[] fs, string fileName)
        {
            var dao = GetDAO();

            return dao.UploadPic(m_Ticket, fs, fileName);
        }

        public bool UploadOther(byte[] fs, string fileName)
        {
            var dao = GetDAO();

            return dao.UploadOther(m_Ticket, fs, fileName);
        }
    }
}

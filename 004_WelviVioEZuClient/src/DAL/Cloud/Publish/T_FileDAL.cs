/*
 * Reads published family files through the web service. Each lookup fetches a fresh client from
 * GetDAO and passes m_Ticket with the family id, returning the service's table or bytes unchanged.
 * Insert returns 0 without calling the service.
 */
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.Publish;

namespace WelviVio.EZu.Client.DAL.Cloud.Publish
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

        public int Insert(System.Collections.Hashtable fieldValues)
        {
            return 0;
        }
    }
}

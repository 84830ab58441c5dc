/*
 * Fetches a dictionary group from the web service with m_Ticket and returns a reader over the
 * downloaded table through CreateDataReader, so no connection stays open.
 */
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;

namespace WelviVio.EZu.Client.DAL.Cloud.SysInfo
{
    internal class T_DataDictDAL : DataAccess, IT_DataDictDAL
    {
        private string m_Ticket = "";

        public T_DataDictDAL(string ticket)
        {
            m_Ticket = ticket;
        }

        public IDataReader SelectDictByGroupId(int groupId)
        {
            var dao = GetDAO();
            var tab = dao.SelectDictByGroupId(m_Ticket, groupId);

            return tab.CreateDataReader();
        }
    }
}

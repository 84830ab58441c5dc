/*
 * Lists unpublished family types by family id and uploads a DataTable of types for a family
 * through the web service, using a new GetDAO client and m_Ticket on each call and returning the
 * service's result.
 */
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;

namespace WelviVio.EZu.Client.DAL.Cloud.UnPublish
{
    internal class T_FamilyTypeDAL : DataAccess, IT_FamilyTypeDAL
    {
        private string m_Ticket = "";

        public T_FamilyTypeDAL(string ticket)
        {
            m_Ticket = ticket;
        }

        public DataTable SelectByFamilyId(int familyId)
        {
            var dao = GetDAO();
            return dao.GetFamilyTypeListByFamilyId(m_Ticket, familyId);
        }

        public bool AddUnPublishFamilyType(int FamilyId, System.Data.DataTable dt)
        {
            var dao = GetDAO();

            return dao.AddUnPublishFamilyType(m_Ticket, FamilyId, dt);
        }
    }
}

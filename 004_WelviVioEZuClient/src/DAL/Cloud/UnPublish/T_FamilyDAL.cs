/*
 * Reads and writes unpublished families through the web service, passing m_Ticket on every call.
 * Each method fetches a new client from GetDAO and returns the service's result unchanged: family
 * lists by category, small and large images as bytes, the service's integer result from
 * AddUnPublishFamily for the rows in dt, and whether a family name already exists in a category.
 */
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;

namespace WelviVio.EZu.Client.DAL.Cloud.UnPublish
{
    internal class T_FamilyDAL : DataAccess, IT_FamilyDAL
    {
        private string m_Ticket = "";

        public T_FamilyDAL(string ticket)
        {
            m_Ticket = ticket;
        }

        public DataTable SelectByCategoryId(int categoryId)
        {
            var dao = GetDAO();
            return dao.GetFamilyListByCategoryId(m_Ticket, categoryId);
        }

        public byte[] GetSmallImage(int familyId)
        {
            var dao = GetDAO();

            return dao.GetSmallImageByFamilyId(m_Ticket, familyId);
        }

        public byte[] GetLargeImage(int familyId)
        {
            var dao = GetDAO();

            return dao.GetLargeImageByFamilyId(m_Ticket, familyId);
        }

        public int AddUnPublishFamily(DataTable dt)
        {
            var dao = GetDAO();
            int iResult = dao.AddUnPublishFamily(m_Ticket, dt);
            return iResult;
        }

        public bool FamilyExists(string FamilyName, int CategoryId)
        {
            var dao = GetDAO();
            return dao.UnPublishFamilyExists(m_Ticket, FamilyName, CategoryId);
        }
    }
}

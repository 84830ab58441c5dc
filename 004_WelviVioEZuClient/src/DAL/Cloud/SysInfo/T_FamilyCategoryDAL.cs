/*
 * Fetches family category data from the web service as DataTables, either the full list or the
 * rows for one level code, through a client from the inherited GetDAO and the ticket given at
 * construction.
 */
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using HYEZuWebServiceSoapClient = WelviVio.EZu.Client.EZuService.ElvaNixWebServiceSoapClient;
using System.Collections;
using System.Data;

namespace WelviVio.EZu.Client.DAL.Cloud.SysInfo
{
    class T_FamilyCategoryDAL : DataAccess, IT_FamilyCategoryDAL
    {
        /// <summary>
        /// Set only by the constructor and sent unchanged with each service call.
        /// </summary>
        string m_Ticket = "";
        public T_FamilyCategoryDAL(string ticket)
        {
            m_Ticket = ticket;
        }
        public DataTable Select()
        {
            HYEZuWebServiceSoapClient client = GetDAO();
            return client.GetFamilyCategoryList(m_Ticket);
        }

        public DataTable SelectByLevelCode(string levelCode)
        {
            HYEZuWebServiceSoapClient client = GetDAO();
            // The level code goes to the service as given, with no null or format check here.
            return client.GetFamilyCategoryListByLevelCode(m_Ticket,levelCode);
        }

        public int DeleteAll()
        {
            return 0;
        }
        public int Insert(Hashtable fieldValues)
        {
            return 0;
        }
    }
}

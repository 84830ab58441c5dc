/*
 * Reads unit definitions from the web service as a DataTable, or as a Hashtable that maps each
 * row's Name to its Display value.
 */
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using HYEZuWebServiceSoapClient = WelviVio.EZu.Client.EZuService.ElvaNixWebServiceSoapClient;
using System.Collections;
using System.Data;

namespace WelviVio.EZu.Client.DAL.Cloud.SysInfo
{
    class T_FamilyUnitTranslationDAL : DataAccess, IT_FamilyUnitTranslationDAL
    {
        string m_Ticket = "";
        public T_FamilyUnitTranslationDAL(string ticket)
        {
            m_Ticket = ticket;
        }
        public DataTable Select()
        {
            HYEZuWebServiceSoapClient client = GetDAO();
            return client.GetFamilyUnitDef(m_Ticket);
        }
        public Hashtable GetHashTable()
        {
            HYEZuWebServiceSoapClient client = GetDAO();
            // Fetched anew on each call; no result is kept between calls.
            DataTable dt = client.GetFamilyUnitDef(m_Ticket);

            Hashtable ht = new Hashtable();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A repeated Name makes Hashtable.Add throw, so no table is returned in that case.
                ht.Add(dt.Rows[i]["Name"], dt.Rows[i]["Display"]);
            }
            return ht;
        }
    }
}

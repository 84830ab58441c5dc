/*
 * Reads parameter group definitions from the web service, either as the raw DataTable or as a
 * Hashtable that maps each row's Name to its Display value.
 */
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using HYEZuWebServiceSoapClient = WelviVio.EZu.Client.EZuService.ElvaNixWebServiceSoapClient;
using System.Collections;
using System.Data;

namespace WelviVio.EZu.Client.DAL.Cloud.SysInfo
{
    class T_FamilyParamGroupDAL : DataAccess, IT_FamilyParamGroupDAL
    {
        string m_Ticket = "";
        public T_FamilyParamGroupDAL(string ticket)
        {
            m_Ticket = ticket;
        }
        public DataTable Select()
        {
            HYEZuWebServiceSoapClient client = GetDAO();
            return client.GetParamGroupDef(m_Ticket);
        }
        public Hashtable GetHashTable()
        {
            HYEZuWebServiceSoapClient client = GetDAO();
            // Makes its own service call rather than reusing Select, so each call fetches the rows
            // anew.
            DataTable dt = client.GetParamGroupDef(m_Ticket);

            Hashtable ht = new Hashtable();
            for (int i=0;i<dt.Rows.Count;i++)
            {
                // Hashtable.Add throws on a repeated key, so two rows sharing a Name make the
                // whole call fail.
                ht.Add(dt.Rows[i]["Name"], dt.Rows[i]["Display"]);
            }
            return ht;
        }
    }
}

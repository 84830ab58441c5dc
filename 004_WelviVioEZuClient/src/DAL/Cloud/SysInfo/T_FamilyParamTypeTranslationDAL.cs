/*
 * Reads family parameter type definitions from the web service as a DataTable, or as a Hashtable
 * from each row's RevitType to its FieldType so a field type can be looked up by Revit type.
 */
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using HYEZuWebServiceSoapClient = WelviVio.EZu.Client.EZuService.ElvaNixWebServiceSoapClient;
using System.Collections;
using System.Data;

namespace WelviVio.EZu.Client.DAL.Cloud.SysInfo
{
    class T_FamilyParamTypeTranslationDAL : DataAccess, IT_FamilyParamTypeTranslationDAL
    {
        string m_Ticket = "";
        public T_FamilyParamTypeTranslationDAL(string ticket)
        {
            m_Ticket = ticket;
        }
        public DataTable Select()
        {
            HYEZuWebServiceSoapClient client = GetDAO();
            return client.GetFamilyParamTypeDef(m_Ticket);
        }
        public Hashtable GetHashTable()
        {
            HYEZuWebServiceSoapClient client = GetDAO();
            // Fetched anew on each call; no result is cached between calls.
            DataTable dt = client.GetFamilyParamTypeDef(m_Ticket);

            Hashtable ht = new Hashtable();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Hashtable.Add throws ArgumentException on a duplicate key, so if two rows share
                // a RevitType no table is returned.
                ht.Add(dt.Rows[i]["RevitType"], dt.Rows[i]["FieldType"]);
            }
            return ht;
        }
    }
}

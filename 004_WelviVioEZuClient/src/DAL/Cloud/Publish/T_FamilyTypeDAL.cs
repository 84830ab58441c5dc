/*
 * Cloud implementation of the family type access interface: SelectByFamilyId asks the service,
 * through a proxy from GetDAO, for one family's types and sends the ticket stored at construction.
 */
using System.Collections;
using System.Data;
using EZuData;
using WelviVio.EZu.Client.DAL.Interface.Publish;
using WelviVio.EZu.Client.EZuService;

namespace WelviVio.EZu.Client.DAL.Cloud.Publish
{
    /// <summary>
    /// 族型号数据访问层
    /// </summary>
    class T_FamilyTypeDAL : DataAccess, WelviVio.EZu.Client.DAL.Interface.Publish.IT_FamilyTypeDAL
    {
        private string m_Ticket = "";

        public T_FamilyTypeDAL(string ticket)
        {
            m_Ticket = ticket;
        }

        /// <summary>
        /// 通过编号获取族型号
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public DataTable SelectByFamilyId(int familyId)
        {
            var wsMK = GetDAO();
            return wsMK.GetFamilyTypeListByFamilyId(m_Ticket, familyId);
        }

        public int Insert(Hashtable fieldValues)
        {
            const int i = 0;
            return i;
        }
    }
}

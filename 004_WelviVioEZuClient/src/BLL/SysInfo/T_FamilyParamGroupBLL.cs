/*
 * Picks the local or cloud family parameter group DAL from FamilyDbType and the ticket, then hands
 * back that DAL's Hashtable unchanged; nothing is cached, so each GetHashTable call goes to the
 * DAL.
 */
using System.Collections;
using EZuData;
using WelviVio.EZu.Client.DAL.Cloud.SysInfo;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using WelviVio.EZu.Client.DAL.Local.SysInfo;

namespace WelviVio.EZu.Client.BLL.SysInfo
{
    /// <summary>
    /// 族参数分组数据逻辑层
    /// </summary>
    class T_FamilyParamGroupBLL
    {
        private FamilyDbType m_fdbType;
        /// <summary>
        /// Only Local and EZu are handled in the constructor; any other value leaves it null, and
        /// GetHashTable would then throw.
        /// </summary>
        readonly IT_FamilyParamGroupDAL dal;

        private string m_Ticket = "";

        public T_FamilyParamGroupBLL(FamilyDbType fdbType, string ticket)
        {
            m_fdbType = fdbType;
            m_Ticket = ticket;
            switch (m_fdbType)
            {
                case FamilyDbType.Local:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Local.SysInfo.T_FamilyParamGroupDAL();
                    }
                    break;
                case FamilyDbType.EZu:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Cloud.SysInfo.T_FamilyParamGroupDAL(m_Ticket);
                    }
                    break;
            }
        }


        public Hashtable GetHashTable()
        {
            return dal.GetHashTable();
        }

    }
}

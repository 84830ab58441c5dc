/*
 * Picks the local or cloud DAL for the metric-to-imperial unit table from FamilyDbType and the
 * ticket, and returns that DAL's Hashtable unchanged. No result is cached, so every GetHashTable
 * call reaches the store.
 */
using System.Collections;
using EZuData;
using WelviVio.EZu.Client.DAL.Cloud.SysInfo;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;

namespace WelviVio.EZu.Client.BLL.SysInfo
{
    /// <summary>
    /// 族公制属性单位转换为英制的对应表数据逻辑层
    /// </summary>
    class T_FamilyUnitTranslationBLL
    {
        /// <summary>
        /// Assigned only in the constructor's Local and EZu cases; any other value leaves it null.
        /// </summary>
        readonly IT_FamilyUnitTranslationDAL dal;

        private FamilyDbType m_fdbType;

        public FamilyDbType FDBType
        {
            get { return m_fdbType; }
        }

        private string m_Ticket = "";

        public T_FamilyUnitTranslationBLL(FamilyDbType fdbType, string ticket)
        {
            m_fdbType = fdbType;
            m_Ticket = ticket;
            switch (m_fdbType)
            {
                case FamilyDbType.Local:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Local.SysInfo.T_FamilyUnitTranslationDAL();
                    }
                    break;
                case FamilyDbType.EZu:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Cloud.SysInfo.T_FamilyUnitTranslationDAL(m_Ticket);
                    }
                    break;
            }
        }


        /// <summary>
        /// 获取hashTable
        /// </summary>
        /// <returns></returns>
        public Hashtable GetHashTable()
        {
            return dal.GetHashTable();
        }
    }
}

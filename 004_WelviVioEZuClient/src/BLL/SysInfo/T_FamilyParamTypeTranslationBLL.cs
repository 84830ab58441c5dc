/*
 * Picks the local or cloud DAL for family parameter type translations from FamilyDbType and the
 * ticket, and passes that DAL's Hashtable through unchanged. Nothing is cached, so every
 * GetHashTable call queries the chosen store again.
 */
using System.Collections;
using EZuData;
using WelviVio.EZu.Client.DAL.Cloud.SysInfo;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using WelviVio.EZu.Client.DAL.Local.SysInfo;

namespace WelviVio.EZu.Client.BLL.SysInfo
{
    /// <summary>
    /// 族参数类型转换数据逻辑层
    /// </summary>
    class T_FamilyParamTypeTranslationBLL
    {
        /// <summary>
        /// Assigned only in the constructor's two cases; any other FamilyDbType leaves it null.
        /// </summary>
        readonly IT_FamilyParamTypeTranslationDAL dal;

        private FamilyDbType m_fdbType;

        public FamilyDbType FDBType
        {
            get { return m_fdbType; }
        }

        private string m_Ticket = "";

        public T_FamilyParamTypeTranslationBLL(FamilyDbType fdbType, string ticket)
        {
            m_fdbType = fdbType;
            m_Ticket = ticket;
            switch (m_fdbType)
            {
                case FamilyDbType.Local:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Local.SysInfo.T_FamilyParamTypeTranslationDAL();
                    }
                    break;
                case FamilyDbType.EZu:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Cloud.SysInfo.T_FamilyParamTypeTranslationDAL(m_Ticket);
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

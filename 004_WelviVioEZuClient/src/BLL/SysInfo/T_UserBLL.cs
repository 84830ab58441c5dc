/*
 * Wraps the cloud user DAL for login, fetching the RSA public key and the VIP check. Only an EZu
 * instance creates a DAL. Login RSA-encrypts both the user name and the password with the given
 * public key before passing them to the DAL, which sets UserId.
 */
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using WelviVio.LIB;

namespace WelviVio.EZu.Client.BLL.SysInfo
{
    class T_UserBLL
    {
        private readonly IT_UserDAL dal;
        private EZuData.FamilyDbType m_fdbType;
        public EZuData.FamilyDbType FDBType
        {
            get { return m_fdbType; }
        }

        private string m_Ticket = "";
        public T_UserBLL(EZuData.FamilyDbType fdbType, string ticket)
        {
            m_fdbType = fdbType;
            m_Ticket = ticket;
            // A Local instance leaves dal unset, so the methods below need an EZu instance.
            switch (m_fdbType) //数据库路径+扩展
            {
                case EZuData.FamilyDbType.Local:
                    break;
                case EZuData.FamilyDbType.EZu:
                    dal = new DAL.Cloud.SysInfo.T_UserDAL(m_Ticket);
                    break;
            }
        }

        public bool Login(string UserName, string UserPWD, string PublicKey, out int UserId)
        {
            string userName = LocalHost.RSAEncrypt(UserName, PublicKey);
            string userPWD = LocalHost.RSAEncrypt(UserPWD, PublicKey);
            return dal.Login(userName, userPWD, out UserId);
        }
        public string GetRSAPublicKey()
        {
            return dal.GetRSAPublicKey();
        }
        public bool IsVipUser()
        {
            return dal.IsVipUser();
        }
    }
}

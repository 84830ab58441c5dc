/*
 * Calls the web service's user operations with m_Ticket. Login returns the service's result and
 * sets UserId through the out parameter. GetRSAPublicKey and IsVipUser construct the client
 * directly instead of through GetDAO, so a failure while creating it surfaces unchanged rather
 * than as the fixed connection message.
 */
using WelviVio.EZu.Client.DAL.Interface.SysInfo;

namespace WelviVio.EZu.Client.DAL.Cloud.SysInfo
{
    internal class T_UserDAL : DataAccess, IT_UserDAL
    {
        private string m_Ticket = "";

        public T_UserDAL(string ticket)
        {
            m_Ticket = ticket;
        }

        public bool Login(string UserName, string UserPWD, out int UserId)
        {
            var dao = GetDAO();
            return dao.UserLogin(m_Ticket, UserName, UserPWD, out UserId);
        }

        public string GetRSAPublicKey()
        {
            var dao = new WelviVio.EZu.Client.EZuService.ElvaNixWebServiceSoapClient();
            string RSAPublicKey = "";
            RSAPublicKey = dao.GetRSAPublicKey(m_Ticket);
            return RSAPublicKey;
        }

        public bool IsVipUser()
        {
            var dao = new WelviVio.EZu.Client.EZuService.ElvaNixWebServiceSoapClient();
            return dao.IsVipUser(m_Ticket);
        }
    }
}

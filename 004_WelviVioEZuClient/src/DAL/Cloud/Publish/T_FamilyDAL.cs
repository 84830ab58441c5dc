/*
 * Implements the family data access interface against the remote service. Each query gets a
 * service proxy from GetDAO and passes the ticket given to the constructor along with the call's
 * own arguments. The results come back as the service's DataTable, byte array or flag, and only
 * SelectById reshapes its result.
 */
using System.Collections;
using System.Data;
using WelviVio.EZu.Client.EZuService;

namespace WelviVio.EZu.Client.DAL.Cloud.Publish
{
    /// <summary>
    /// 族数据访问层
    /// </summary>
    class T_FamilyDAL : DataAccess, WelviVio.EZu.Client.DAL.Interface.Publish.IT_FamilyDAL
    {
        /// <summary>
        /// Set once in the constructor and sent with every service call.
        /// </summary>
        private string m_Ticket = "";

        public T_FamilyDAL(string ticket)
        {
            m_Ticket = ticket;
        }

        /// <summary>
        /// 通过族类别集合获取数据
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public DataTable SelectByCategoryId(int categoryId)
        {
            // A proxy is fetched on each call rather than kept in a field.
            var wsMK = GetDAO();
            return wsMK.GetFamilyListByCategoryId(m_Ticket, categoryId);
        }

        public DataTable SelectByFavCatId(int FavCatId)
        {

            return null;

        }


        /// <summary>
        /// 获取族缩略图
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public byte[] GetSmallImage(int familyId)
        {
            var wdao = GetDAO();
            return wdao.GetSmallImageByFamilyId(m_Ticket, familyId);
        }

        /// <summary>
        /// 获取族大图
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public byte[] GetLargeImage(int familyId)
        {
            var wdao = GetDAO();
            return wdao.GetLargeImageByFamilyId(m_Ticket, familyId);
        }

        /// <summary>
        /// 更新族资料
        /// </summary>
        /// <param name="id"></param>
        /// <param name="fieldValues">族字段</param>
        /// <returns></returns>
        public int Update(int id, Hashtable fieldValues)
        {
            const int i = 0;
            return i;
        }

        public DataTable SelectByLikeName(string name)
        {
            var wdao = GetDAO();
            return wdao.GetFamilyListByFamilyName(m_Ticket, name);
        }

        public DataTable GetDownloadFamilyList()
        {
            var wdao = GetDAO();
            return wdao.GetDownloadFamilyList(m_Ticket);
        }

        public DataTable GetDownloadFamilyIds()
        {
            var wdao = GetDAO();
            return wdao.GetDownloadFamilyIds(m_Ticket);
        }


        public int Insert(Hashtable fieldValues)
        {
            const int i = 0;
            return i;
        }


        /// <summary>
        /// 通过ID号查询记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DataRow SelectById(int id)
        {
            // Only the first row of the service result is returned; a null or empty result gives
            // null, which callers have to check.
            var wdao = GetDAO();
            var dt = wdao.GetFamilyById(m_Ticket, id);
            if (dt != null && dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// 购买族
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public bool BuyFamilyByFamilyId(int familyId)
        {
            var wdao = GetDAO();
            return wdao.BuyFamilyByFamilyId(m_Ticket, familyId);
        }


    }
}

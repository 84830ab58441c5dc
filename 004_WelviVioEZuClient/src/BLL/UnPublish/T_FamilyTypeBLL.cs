/*
 * Loads the family types of one family into two parallel list boxes, builds parameter data for a
 * chosen type from the same rows, and passes new unpublished types to the data layer. The
 * constructor picks a local data access object or a cloud one built with the ticket, depending on
 * the database kind, and every later call goes through that object. LoadFamilyByCategoryId must
 * run before GetFamilyParams, because GetFamilyParams reads the table that LoadFamilyByCategoryId
 * caches in m_dt.
 */
using System.Collections;
using System.Data;
using System.Windows.Forms;
using WelviVio.EZu.Client.DAL.Cloud.UnPublish;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;
using WelviVio.EZu.Client.DAL.Local.UnPublish;

namespace WelviVio.EZu.Client.BLL.UnPublish
{
    /// <summary>
    /// 业务类:T_FamilyTypeBLL
    /// </summary>
    internal class T_FamilyTypeBLL
    {
        /// <summary>
        /// Stays null for any database kind other than Local and EZu, since the default branch
        /// assigns nothing.
        /// </summary>
        private readonly IT_FamilyTypeDAL dal = null;
        private EZuData.FamilyDbType m_fdbType;
        public EZuData.FamilyDbType FDBType { get { return m_fdbType; } }
        /// <summary>
        /// Rows from the last SelectByFamilyId call, which GetFamilyParams reuses instead of
        /// querying again.
        /// </summary>
        private DataTable m_dt;
        private string m_Ticket = "";
        public T_FamilyTypeBLL(EZuData.FamilyDbType fdbType, string ticket)
        {
            m_fdbType = fdbType;
            m_Ticket = ticket;

            switch (m_fdbType)
            {
                case EZuData.FamilyDbType.Local:
                    dal = new DAL.Local.UnPublish.T_FamilyTypeDAL();
                    break;
                case EZuData.FamilyDbType.EZu:
                    dal = new DAL.Cloud.UnPublish.T_FamilyTypeDAL(m_Ticket);
                    break;
                default:
                    break;
            }
        }

        #region  Method
        /// <summary>
        /// 根据familyId获取TypeList
        /// </summary>
        /// <param name="lvType"></param>
        /// <param name="lvTypeId"></param>
        /// <param name="familyId"></param>
        public void LoadFamilyByCategoryId(ListBox lvType, ListBox lvTypeId, int familyId)
        {
            // Both boxes are cleared and filled in the same order, so index i in lvTypeId holds
            // the Id for the name at index i in lvType.
            lvType.Items.Clear();
            lvTypeId.Items.Clear();

            m_dt = dal.SelectByFamilyId(familyId);

            for (int i = 0; i < m_dt.Rows.Count; i++)
            {
                string typeId = m_dt.Rows[i]["Id"].ToString();
                string typeName = m_dt.Rows[i]["Name"].ToString();

                lvTypeId.Items.Add(typeId);
                lvType.Items.Add(typeName);
            }

            //选择第一个
            if (lvType.Items.Count > 0)
            {
                // Selecting index 0 in both boxes keeps the pair aligned; with no rows, neither
                // box gets a selection.
                lvType.SelectedIndex = 0;
                lvTypeId.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 根据familyTypeId获取族参数
        /// </summary>
        /// <param name="familyTypeId"></param>
        public PropertyManageCls GetFamilyParams(int familyTypeId, Hashtable htFamilyParamGroup, Hashtable htFamilyUnitTranslation, Hashtable htParamsDescriptions)
        {
            // Returns null until LoadFamilyByCategoryId has loaded a table.
            if (m_dt != null)
            {
                PropertyManageCls manage = PropertyManageCls.GetFamilyParams(familyTypeId, htFamilyParamGroup, htFamilyUnitTranslation, htParamsDescriptions, m_dt);
                return manage;
            }
            return null;
        }
        #endregion  Method

        #region webservice 改写

        /// <summary>
        /// The result comes unchanged from the data access object chosen in the constructor.
        /// </summary>
        public bool AddUnPublishFamilyType(int FamilyId, DataTable dt)
        {
            return dal.AddUnPublishFamilyType(FamilyId, dt);
        }

        #endregion webservice 改写
    }
}

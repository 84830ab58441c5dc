/*
 * A cloud version of the family-type data access interface that passes every call to an agent
 * web-service client built from the client ticket. Type lists come back as the first table of the
 * returned DataSet. When unpublished types are added, any log text from the service is shown in a
 * message box.
 */
using System;
using System.Data;
using System.Windows.Forms;
using WelviVio.EZu.Client.DAL.Cloud.AgentService;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;
using WelviVio.EZu.Client.DAL.Local;

namespace WelviVio.EZu.Client.DAL.Cloud.UnPublish
{
    /// <summary>
    /// 数据访问类:T_FamilyTypeDAL
    /// </summary>
    public partial class T_FamilyTypeDAL : IT_FamilyTypeDAL
    {

        AgentService.EZuAgentService webService;

        //构造函数
        public T_FamilyTypeDAL(string clienticket)
        {
            webService = new AgentService.EZuAgentService(clienticket);
        }

        #region  Method
        /// <summary>
        /// 根据fId获取TypeList
        /// </summary>
        /// <param name="fId"></param>
        public DataTable SelectByFamilyId(int fId)
        {
            try
            {

                // Only Tables[0] of the service result is used, and exceptions pass on to the
                // caller.
                DataTable dt = webService.SelectTypeByFamilyId(fId).Tables[0];

                return dt;
            }
            catch (System.Exception ex)
            {
                throw (ex);
            }
        }
        #endregion  Method



        public bool AddUnPublishFamilyType(int FamilyId, DataTable dt)
        {
            var log = string.Empty;

            // The service fills log; a non-empty log is shown to the user, and the service's
            // boolean result is returned whether or not a box appeared.
            var ret = webService.AddUnPublishFamilyType(FamilyId, dt, out log);

            var r = !string.IsNullOrEmpty(log) ? MessageBox.Show(log, "Revit EZu", MessageBoxButtons.OK,
                MessageBoxIcon.Information) : DialogResult.None;

            return ret;
        }
    }
}

/*
 * A cloud version of the file data access interface that forwards each call to an agent
 * web-service client created with the client ticket. It downloads a family's RFA bytes and lists a
 * family's files as the first table of a DataSet. It uploads RFA, thumbnail, picture and other
 * files through the service's matching upload methods. Service exceptions reach the caller.
 */
using System;
using System.Data;
using WelviVio.EZu.Client.DAL.Cloud.AgentService;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;

namespace WelviVio.EZu.Client.DAL.Cloud.UnPublish
{
    /// <summary>
    /// 数据访问类:T_FileDAL
    /// </summary>
    public partial class T_FileDAL : IT_FileDAL
    {
        AgentService.EZuAgentService webService;

        //构造函数
        public T_FileDAL(string clienticket)
        {
            webService = new AgentService.EZuAgentService(clienticket);
        }


        #region 未发布库
        /// <summary>
        /// 根据FamilyId获取RFA文件
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public byte[] GetRFAFileByFamilyId(int familyId)
        {
            try
            {
                // The file bytes are returned exactly as the service gives them.
                byte[] file = webService.GetRFAFileByFamilyId(familyId);
                return file;
            }
            catch (System.Exception ex)
            {
                throw (ex);
            }
        }

        public bool UploadRFA(byte[] file, string fileName, int revitVersion)
        {
            // revitVersion is passed to the service along with the bytes and name, and the boolean
            // result is returned unchanged.
            return webService.UploadRFAAliyun(file, fileName, revitVersion);
        }

        public bool UploadThumbnail(byte[] file, string fileName)
        {
            return webService.UploadThumbnailAliyun(file, fileName);
        }

        public bool UploadPic(byte[] file, string fileName)
        {
            return webService.UploadPicAliyun(file, fileName);
        }

        public bool UploadOther(byte[] file, string fileName)
        {
            return webService.UploadOtherAliyun(file, fileName);
        }
        #endregion 未发布库


        #region  Method
        /// <summary>
        /// 根据familyId得到文件集合
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public DataTable SelectByFamilyId(int familyId)
        {
            try
            {
                DataSet ds = webService.SelectT_FileByFamilyId(familyId);
                // Only the first table of the DataSet is returned.
                return ds.Tables[0];
            }
            catch (System.Exception ex)
            {
                throw (ex);
            }
        }
        #endregion  Method
    }
}

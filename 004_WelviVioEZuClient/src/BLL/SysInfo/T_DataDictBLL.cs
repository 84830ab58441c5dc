/*
 * Reads data dictionary entries from the local or the cloud store and maps a file extension to its
 * dictionary id. The constructor picks the DAL. GetDataColBygroupId loads one group into a
 * Hashtable keyed by the id string, and GetFileTypeByExtName scans group 2 of that table.
 */
using System;
using System.Collections;
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using WelviVio.EZu.Entity.SysInfo;
using WelviVio.LIB;

namespace WelviVio.EZu.Client.BLL.SysInfo
{
    class T_DataDictBLL
    {
        private readonly IT_DataDictDAL dal;
        private EZuData.FamilyDbType m_fdbType;
        public EZuData.FamilyDbType FDBType
        {
            get { return m_fdbType; }
        }

        private string m_Ticket = "";
        public T_DataDictBLL(EZuData.FamilyDbType fdbType, string ticket)
        {
            m_fdbType = fdbType;
            m_Ticket = ticket;
            switch (m_fdbType) //数据库路径+扩展
            {
                case EZuData.FamilyDbType.Local:
                    dal = new DAL.Local.SysInfo.T_DataDictDAL();
                    break;
                case EZuData.FamilyDbType.EZu:
                    dal = new DAL.Cloud.SysInfo.T_DataDictDAL(m_Ticket);
                    break;
            }
        }

        public Hashtable GetDataColBygroupId(int groupId)
        {
            Hashtable htData = new Hashtable();

            // int.Parse throws on an Id or Serial that is not numeric, and Hashtable.Add throws if
            // an Id appears twice.
            IDataReader reader = dal.SelectDictByGroupId(groupId);
            while (reader.Read())
            {
                T_DataDict dataDict = new T_DataDict();
                dataDict.Id = int.Parse(reader["Id"].ToString());
                dataDict.Name = reader["Name"].ToString();
                dataDict.Serial = int.Parse(reader["Serial"].ToString());
                dataDict.GroupId = groupId;
                htData.Add(dataDict.Id.ToString(), dataDict);
            }
            reader.Close();
            reader.Dispose();
            return htData;
        }

        /// <summary>
        /// 根据扩展名（如rfa）获取文件类型
        /// </summary>
        /// <param name="extName"></param>
        /// <returns></returns>
        public int GetFileTypeByExtName(string extName)
        {
            // Names are compared without regard to case, and the result is -1 when nothing
            // matches; if several names match, the one the Hashtable enumerates last wins.
            int fileType = -1;
            var data = GetDataColBygroupId(2);
            foreach (DictionaryEntry item in data)
            {
                T_DataDict dataDict = (T_DataDict)item.Value;
                if (dataDict.Name.ToLower() == extName.ToLower())
                {
                    fileType = dataDict.Id;
                }
            }
            return fileType;
        }
    }
}

/*
 * Reads the family types of one family from the local store or the cloud service chosen in the
 * constructor, and shows their names and ids in two parallel ListBoxes. It also turns a type into
 * PropertyManageCls parameters. LoadTypeByFamilyId keeps its result in m_dt, which GetFamilyParams
 * then reads, so it has to run first. InsertToLocal copies a cloud family's types into the local
 * store and skips ids the local store already holds.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using EZuData;
using WelviVio.EZu.Client.DAL.Cloud.Publish;
using WelviVio.EZu.Client.DAL.Interface.Publish;
using WelviVio.EZu.Client.DAL.Local.Publish;
using WelviVio.EZu.Entity;


namespace WelviVio.EZu.Client.BLL.Publish
{
    /// <summary>
    /// 族类型数据逻辑层
    /// </summary>
    class T_FamilyTypeBLL
    {
        /// <summary>
        /// Set by the constructor; Local and EZu are the only cases handled, and any other value
        /// leaves it null.
        /// </summary>
        readonly IT_FamilyTypeDAL dal;
        private FamilyDbType m_fdbType;

        public FamilyDbType FDBType
        {
            get { return m_fdbType; }
        }
        private DataTable m_dt;

        private string m_Ticket = "";

        public T_FamilyTypeBLL(FamilyDbType fdbType, string ticket)
        {
            m_fdbType = fdbType;
            m_Ticket = ticket;
            //参数选择
            switch (m_fdbType)
            {
                case FamilyDbType.Local:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Local.Publish.T_FamilyTypeDAL();
                    }
                    break;
                case FamilyDbType.EZu:
                    {
                        dal = new global::WelviVio.EZu.Client.DAL.Cloud.Publish.T_FamilyTypeDAL(m_Ticket);
                    }
                    break;
            }

        }


        /// <summary>
        /// 通过族编号加载族型号
        /// </summary>
        /// <param name="lvType"></param>
        /// <param name="lvTypeId"></param>
        /// <param name="familyId"></param>
        public void LoadTypeByFamilyId(ListBox lvType, ListBox lvTypeId, int familyId)
        {
            // Both boxes are cleared and then filled in the same order, so index i in lvType names
            // the id at index i in lvTypeId.
            lvType.Items.Clear();
            lvTypeId.Items.Clear();

            m_dt = dal.SelectByFamilyId(familyId);

            // m_dt takes the result even when it is null or empty, so a later GetFamilyParams sees
            // this family's result rather than an older one.
            if (m_dt == null || m_dt.Rows.Count < 1) return;

            for (int i = 0; i < m_dt.Rows.Count; i++)
            {
                string id = m_dt.Rows[i]["Id"].ToString();
                string name = m_dt.Rows[i]["Name"].ToString();
                lvTypeId.Items.Add(id);
                lvType.Items.Add(name);
            }

            if (lvType.Items.Count > 0)
            {
                // Both boxes select index 0 together so they stay aligned.
                lvType.SelectedIndex = 0;
                lvTypeId.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Uses the table from the last LoadTypeByFamilyId and returns null if none was loaded.
        /// </summary>
        public PropertyManageCls GetFamilyParams(int familyTypeId, Hashtable htFamilyParamGroup, Hashtable htFamilyUnitTranslation, Hashtable htParamsDescriptions)
        {
            if (m_dt != null)
            {
                // 将族参数实体转换为属性管理参数实体
                PropertyManageCls pManageParams = PropertyManageCls.GetFamilyParams(familyTypeId, htFamilyParamGroup, htFamilyUnitTranslation, htParamsDescriptions, m_dt);
                return pManageParams;
            }
            return null;
        }

        /// <summary>
        /// 将数据插入数据库
        /// </summary>
        /// <param name="fieldValues"></param>
        /// <returns></returns>
        public int Insert(System.Collections.Hashtable fieldValues)
        {
            return dal.Insert(fieldValues);
        }

        /// <summary>
        /// 通过族编号获取数据
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public DataTable SelectByFamilyId(int familyId)
        {
            return dal.SelectByFamilyId(familyId);
        }

        /// <summary>
        /// 将某族库相应的族保存到本地族库
        /// </summary>
        /// <param name="familyId"></param>
        /// <returns></returns>
        public bool InsertToLocal(int familyId)
        {
            // Local instances skip everything and report true.
            if (m_fdbType == FamilyDbType.EZu)
            {
                var bll = new T_FamilyTypeBLL(FamilyDbType.Local, m_Ticket);

                // The rows come from this cloud instance and are compared with the local store's
                // rows for the same family.
                var dt = SelectByFamilyId(familyId);

                // A null cloud result counts as success with nothing copied.
                if (dt == null) return true;

                if (dt.Rows.Count > 0)
                {
                    var localDt = bll.SelectByFamilyId(familyId);
                    for (var i = 0; i < dt.Rows.Count; i++)
                    {
                        // Ids are compared as text, so types already stored locally are skipped
                        // and running the copy again adds no duplicates.
                        if (ContainsId(localDt, dt.Rows[i]["Id"].ToString())) continue;
                        var fv = new Hashtable {
                        {"Id", int.Parse(dt.Rows[i]["Id"].ToString())},
                        {"Name", dt.Rows[i]["Name"].ToString()},
                        {"Descreption", dt.Rows[i]["Descreption"].ToString()},
                        {"Version", int.Parse(dt.Rows[i]["Version"].ToString())},
                        {"FamilyId", int.Parse(dt.Rows[i]["FamilyId"].ToString())},
                        {"FamilyParams", dt.Rows[i]["FamilyParams"].ToString()},
                        {"Manufacturer", dt.Rows[i]["Manufacturer"].ToString()},
                        {"FamilyCode", dt.Rows[i]["FamilyCode"].ToString()}
                    };
                        bll.Insert(fv);
                    }
                }
                dt.Dispose();
            }

            return true;
        }

        /// <summary>
        /// Linear scan by Id text; a null table counts as holding no ids, so every cloud row gets
        /// inserted.
        /// </summary>
        private static bool ContainsId(DataTable dt, string id)
        {
            if (dt == null) return false;
            foreach (DataRow row in dt.Rows)
            {
                if (row["Id"].ToString() == id) return true;
            }
            return false;
        }
    }
}

/*
 * Copies the cloud's lookup tables into the local SQLite file as soon as the dialog is shown, then
 * closes itself with OK. Synchronous reads every cloud table first and only then clears and
 * refills the local tables one at a time. A failed cloud read therefore leaves the local file
 * untouched. Any exception becomes a 同步失败 message instead of propagating.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using WelviVio.EZu.Client.BLL.SysInfo;
using WelviVio.EZu.Client.DAL;
using WelviVio.EZu.Entity.SysInfo;

namespace WelviVio.EZu.Client
{
    /// <summary>
    /// 同步：用云族360的族类别、数据字典、参数分组、参数类型和单位替换本地库（工作目录的 HYEZu.db）中的。
    /// 打开后即同步，完成后关闭，结果在 information 中。
    /// </summary>
    internal class frmSynchronous : Form
    {
        private readonly string m_WorkingLocation;
        private readonly string m_Ticket;

        public string information = "";

        public frmSynchronous(string workingLocation, string ticket)
        {
            m_WorkingLocation = workingLocation;
            m_Ticket = ticket;
            Text = "同步";
            ClientSize = new System.Drawing.Size(300, 60);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            Controls.Add(new Label { Name = "lblInfo", Text = "正在从云族360同步族类别和字典……", Left = 15, Top = 22, Width = 270 });
            Shown += (s, e) =>
            {
                // Shown runs on the UI thread and the sync blocks it, so Refresh paints the label
                // first. Setting DialogResult afterwards closes the modal form.
                Refresh();
                information = Synchronous();
                DialogResult = DialogResult.OK;
            };
        }

        private string Synchronous()
        {
            try
            {
                // Sets the static path used by SQLiteLocalPub, so the local calls below target the
                // working directory's HYEZu.db.
                SQLiteLocalPub.DBFile = m_WorkingLocation + "\\HYEZu.db";
                DataTable dtCat = new T_FamilyCategoryBLL(EZuData.FamilyDbType.EZu, m_Ticket).SelectAll();
                T_DataDictBLL dictBLL = new T_DataDictBLL(EZuData.FamilyDbType.EZu, m_Ticket);
                // Dictionary groups 1 and 2 are merged into one list and written to t_DataDict
                // together.
                ArrayList dicts = new ArrayList(dictBLL.GetDataColBygroupId(1).Values);
                dicts.AddRange(dictBLL.GetDataColBygroupId(2).Values);
                DataTable dtGroup = new DAL.Cloud.SysInfo.T_FamilyParamGroupDAL(m_Ticket).Select();
                DataTable dtType = new DAL.Cloud.SysInfo.T_FamilyParamTypeTranslationDAL(m_Ticket).Select();
                DataTable dtUnit = new DAL.Cloud.SysInfo.T_FamilyUnitTranslationDAL(m_Ticket).Select();

                T_FamilyCategoryBLL local = new T_FamilyCategoryBLL(EZuData.FamilyDbType.Local, m_Ticket);
                // Local writes start only here, after all five cloud reads have succeeded. An
                // exception from this point on stops part-way, with the earlier tables already
                // replaced.
                local.DeleteAll();
                foreach (DataRow dr in dtCat.Rows)
                {
                    local.Insert(ToHashtable(dr));
                }
                SQLiteLocalPub.ExecuteNonQuery("delete from t_DataDict");
                foreach (T_DataDict dict in dicts)
                {
                    SQLiteLocalPub.ExecuteInsertSQL("insert into t_DataDict", new Hashtable { { "Id", dict.Id }, { "Name", dict.Name }, { "Serial", dict.Serial }, { "GroupId", dict.GroupId } });
                }
                // The reported 字典 count adds the dictionary entries to the rows of the three
                // parameter tables, while categories are counted separately. For example, 8
                // entries, 3 groups, 20 types and 12 units give 43.
                int nCount = dicts.Count + Replace("t_FamilyParamGroup", dtGroup) + Replace("t_FamilyParamTypeTranslation", dtType) + Replace("t_FamilyUnitTranslation", dtUnit);
                return string.Format("同步成功！族类别{0}个，字典{1}项。", dtCat.Rows.Count, nCount);
            }
            catch (Exception ex)
            {
                return "同步失败：" + ex.Message;
            }
        }

        private static int Replace(string table, DataTable dt)
        {
            // Clears the whole table before inserting, so the local copy ends up with exactly the
            // cloud rows and nothing is merged.
            SQLiteLocalPub.ExecuteNonQuery("delete from " + table);
            foreach (DataRow dr in dt.Rows)
            {
                SQLiteLocalPub.ExecuteInsertSQL("insert into " + table, ToHashtable(dr));
            }
            return dt.Rows.Count;
        }

        private static Hashtable ToHashtable(DataRow dr)
        {
            Hashtable ht = new Hashtable();
            foreach (DataColumn dc in dr.Table.Columns)
            {
                // DBNull is turned into null for the insert helper. The keys are the column names,
                // which are unique within a DataTable.
                ht.Add(dc.ColumnName, dr[dc] == DBNull.Value ? null : dr[dc]);
            }
            return ht;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace LampUseFactorManager
{
    /// <summary>
    /// 利用系数表：灯具列表、所选灯具的利用系数表，增加、改名、删除灯具，保存；确定时设置 UtilizationFactor.LampName。
    /// </summary>
    public class LYXSTableForm : Form
    {
        private ListBox lbLamp = new ListBox { Name = "lbLamp", DisplayMember = "LampName", Dock = DockStyle.Left, Width = 180 };
        private DataGridView dgvFactor = new DataGridView { Name = "dgvFactor", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, ColumnHeadersHeight = 60, RowHeadersWidth = 70 };
        private TextBox txtName = new TextBox { Name = "txtName", Width = 160 };
        private ComboBox cmbType = new ComboBox { Name = "cmbType", Width = 60, Items = { "RCR", "RI" } };
        private List<DataListLamp> removed = new List<DataListLamp>();
        private DataListLamp shown;

        public LYXSTableForm()
        {
            Text = "利用系数表";
            Width = 800;
            Height = 500;
            FlowLayoutPanel bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            bar.Controls.AddRange(new Control[] { txtName, cmbType, Button("btnAdd", "增加", Add), Button("btnRename", "改名", Rename), Button("btnRemove", "删除", Remove),
                Button("btnSave", "保存", Save), Button("btnOK", "确定", Ok), Button("btnCancel", "取消", (s, e) => DialogResult = DialogResult.Cancel) });
            Controls.AddRange(new Control[] { dgvFactor, lbLamp, bar });
            dgvFactor.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dgvFactor.CellValueChanged += CellValueChanged;
            lbLamp.SelectedIndexChanged += (s, e) => ShowLamp(lbLamp.SelectedItem as DataListLamp);

            DataTable dt = DataPublicMethod.SelectLampNameData();
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                    lbLamp.Items.Add(new DataListLamp(Convert.ToInt32(dr["ID"]), dr["LampName"].ToString(), dr["UseFactorType"].ToString(), null, EditType.None, null));
            }
            if (lbLamp.Items.Count > 0)
                lbLamp.SelectedIndex = DataPublicMethod.GetListBoxIndex(lbLamp, DataPublicMethod.GetLampNameByLampId(UtilizationFactor.LampId.ToString()));
        }

        private static Button Button(string name, string text, EventHandler click)
        {
            Button b = new Button { Name = name, Text = text, Width = 60 };
            b.Click += click;
            return b;
        }

        private void ShowLamp(DataListLamp lamp)
        {
            shown = lamp;
            dgvFactor.Rows.Clear();
            dgvFactor.Columns.Clear();
            if (lamp == null)
                return;
            txtName.Text = lamp.LampName;
            cmbType.Text = lamp.RCR_RI;
            if (lamp.UtilizationList == null)
            {
                List<DataGroup> groups = new List<DataGroup>();
                List<string> rcrs = new List<string>();
                lamp.DataView = DataPublicMethod.SelectUtilizationData(ref groups, ref rcrs, lamp.EditId);
                lamp.UtilizationList = new List<DataUtilizationStruct>();
                if (lamp.DataView != null)
                {
                    foreach (DataRow dr in lamp.DataView.Rows)
                        lamp.UtilizationList.Add(new DataUtilizationStruct(new DataGroup(dr["CeilingRef"].ToString(), dr["WallRef"].ToString(), dr["FloorRef"].ToString()), dr["RCR_RI"].ToString(), dr["UseFactor"].ToString()));
                }
            }
            // 列：顶棚/墙面/地面反射比；行：RCR/RI。
            Dictionary<string, int> cols = new Dictionary<string, int>();
            Dictionary<string, DataGridViewRow> rows = new Dictionary<string, DataGridViewRow>();
            foreach (DataUtilizationStruct dus in lamp.UtilizationList)
            {
                string head = dus.DataGroupValue.ToString();
                if (!cols.ContainsKey(head))
                {
                    cols[head] = dgvFactor.Columns.Add("c" + cols.Count, head);
                    dgvFactor.Columns[cols[head]].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
                if (!rows.ContainsKey(dus.RCR_RI))
                {
                    rows[dus.RCR_RI] = dgvFactor.Rows[dgvFactor.Rows.Add()];
                    rows[dus.RCR_RI].HeaderCell.Value = dus.RCR_RI;
                }
                DataGridViewCell cell = rows[dus.RCR_RI].Cells[cols[head]];
                cell.Value = dus.Value;
                cell.Tag = dus;
            }
            if (dgvFactor.Rows.Count > 0)
                dgvFactor.Sort(new RowComparer(dgvFactor.Rows[0]));
        }

        private void CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataUtilizationStruct dus = e.RowIndex < 0 ? null : dgvFactor[e.ColumnIndex, e.RowIndex].Tag as DataUtilizationStruct;
            if (dus == null)
                return;
            dus.Value = Convert.ToString(dgvFactor[e.ColumnIndex, e.RowIndex].Value);
            if (shown.IsEdit == EditType.None)
                shown.IsEdit = EditType.Edit;
        }

        private void Add(object sender, EventArgs e)
        {
            if (txtName.Text == "")
                return;
            // 新灯具沿用当前灯具的表格，系数留空。
            int id = 0;
            foreach (DataListLamp l in lbLamp.Items)
                id = Math.Max(id, l.EditId);
            foreach (DataListLamp l in removed)
                id = Math.Max(id, l.EditId);
            List<DataUtilizationStruct> list = new List<DataUtilizationStruct>();
            if (shown != null)
            {
                foreach (DataUtilizationStruct dus in shown.UtilizationList)
                    list.Add(new DataUtilizationStruct(dus.DataGroupValue, dus.RCR_RI, ""));
            }
            lbLamp.SelectedIndex = lbLamp.Items.Add(new DataListLamp(id + 1, txtName.Text, cmbType.Text, list, EditType.Add, null));
        }

        private void Rename(object sender, EventArgs e)
        {
            if (shown == null || txtName.Text == "")
                return;
            shown.LampName = txtName.Text;
            shown.RCR_RI = cmbType.Text;
            lbLamp.Items[lbLamp.SelectedIndex] = shown;
        }

        private void Remove(object sender, EventArgs e)
        {
            if (shown == null)
                return;
            shown.IsEdit = EditType.Remove;
            removed.Add(shown);
            lbLamp.Items.Remove(shown);
            if (lbLamp.Items.Count > 0)
                lbLamp.SelectedIndex = 0;
        }

        private void Save(object sender, EventArgs e)
        {
            dgvFactor.EndEdit();
            if (DataPublicMethod.SaveLampTableData(lbLamp, removed))
                removed.Clear();
            else
                MessageBox.Show("保存失败", Text);
        }

        private void Ok(object sender, EventArgs e)
        {
            if (shown == null)
                return;
            UtilizationFactor.LampName = shown.LampName;
            DialogResult = DialogResult.Yes;
        }
    }
}

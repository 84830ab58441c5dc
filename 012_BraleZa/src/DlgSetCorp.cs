using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;

namespace BraleZa
{
    /// <summary>
    /// 给没有范围框的视图指定一个范围框
    /// </summary>
    public class DlgSetCorp : Form
    {
        private Document m_doc;
        private View m_view;
        private IList<Element> m_scopeBoxes;
        private ComboBox cmbScopeBox;
        private Button btnOk;
        private Button btnCancel;

        public DlgSetCorp(Document doc, View view, IList<Element> scopeBoxes)
        {
            m_doc = doc;
            m_view = view;
            m_scopeBoxes = scopeBoxes;
            InitializeComponent();
            // The items follow scopeBoxes order, so SelectedIndex indexes that list directly. The
            // list must hold at least one element because index 0 is preselected.
            foreach (Element scopeBox in scopeBoxes)
            {
                cmbScopeBox.Items.Add(scopeBox.Name);
            }
            cmbScopeBox.SelectedIndex = 0;
        }

        private void InitializeComponent()
        {
            Label label = new Label { Text = "当前视图没有范围框，请选择范围框:", Location = new System.Drawing.Point(8, 10), AutoSize = true };
            cmbScopeBox = new ComboBox { Name = "cmbScopeBox", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(8, 32), Size = new System.Drawing.Size(240, 20) };
            btnOk = new Button { Name = "btnOk", Text = "确定", Location = new System.Drawing.Point(92, 64), Size = new System.Drawing.Size(75, 23) };
            btnCancel = new Button { Name = "btnCancel", Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(173, 64), Size = new System.Drawing.Size(75, 23) };
            btnOk.Click += new System.EventHandler(btnOk_Click);
            Controls.AddRange(new Control[] { label, cmbScopeBox, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(256, 95);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "设置范围框";
        }

        /// <summary>
        /// 把选中的范围框设为视图的范围框
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // The dialog runs its own transaction, so it must be shown while no other transaction
            // is open on m_doc.
            Transaction tr = new Transaction(m_doc, "SetScopeBox");
            tr.Start();
            m_view.get_Parameter(BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP).Set(m_scopeBoxes[cmbScopeBox.SelectedIndex].Id);
            tr.Commit();
            DialogResult = DialogResult.OK;
        }
    }
}

/*
 * A dialog that collects a project's name, information and three model paths, and adds the project
 * to the default database. Only the name is required; it is trimmed, while the other fields are
 * stored exactly as typed.
 */
using System;
using System.Windows.Forms;

namespace DBService
{
    public class DlgAddProject : DlgBase
    {
        private TextBox tbName;
        private TextBox tbInfomation;
        private TextBox tbRacPath;
        private TextBox tbRstPath;
        private TextBox tbRmePath;

        public DlgAddProject() : base("创建项目")
        {
            tbName = AddText("名称", "tbName");
            tbInfomation = AddText("信息", "tbInfomation");
            tbRacPath = AddText("建筑模型", "tbRacPath");
            tbRstPath = AddText("结构模型", "tbRstPath");
            tbRmePath = AddText("水暖电模型", "tbRmePath");
            AddOkCancel(btnOK_Click);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (tbName.Text.Trim() == "")
            {
                MessageBox.Show("项目名不能为空！");
                return;
            }
            // The empty-name branch returns before this line, leaving the dialog open. Setting
            // DialogResult to OK here closes the modal dialog only after the add call returns.
            new DbProject(tbName.Text.Trim(), tbInfomation.Text, tbRacPath.Text, tbRstPath.Text, tbRmePath.Text).AddToDb(BimServerDB.Default);
            DialogResult = DialogResult.OK;
        }
    }
}

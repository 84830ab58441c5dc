/*
 * A dialog for applying to join a project. It shows the current members, marking pending ones,
 * lets the user pick a trade, and adds an unapproved relation. The member relations loaded here
 * also serve as the duplicate check on submit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 申请加入项目：列出项目成员，以所选工种提交待审批的申请。
    /// </summary>
    public class DlgProjectUser : DlgBase
    {
        private DbProject mProject;
        private DbUser mUser;
        private List<DbProjectUserRelation> mRelations;
        private ComboBox cbUserType;

        public DlgProjectUser(DbProject project, DbUser user) : base("申请加入：" + project.Name)
        {
            mProject = project;
            mUser = user;
            mRelations = DbProjectUserRelation.GetByProject(project);
            ListBox lbUsers = Add("项目成员", "lbUsers", new ListBox(), 120);
            foreach (DbProjectUserRelation relation in mRelations)
            {
                // Members whose relation is not yet valid get a pending marker in the parentheses.
                lbUsers.Items.Add(relation.User + "(" + relation.UserTypeString + (relation.Valid ? ")" : "，待审批)"));
            }
            cbUserType = AddCombo("工种", "cbUserType");
            // The order of these items must follow the UserType values, because the submit handler
            // casts SelectedIndex straight to UserType; for example, index 1 becomes (UserType)1.
            cbUserType.Items.AddRange(new object[] { "建筑工程师", "水暖电工程师", "结构工程师" });
            cbUserType.SelectedIndex = 0;
            AddOkCancel(btnOK_Click, "申请");
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // This check uses the relations loaded when the dialog opened. Any existing relation
            // for this user, approved or pending, blocks a new request, and entries with a null
            // User are ignored.
            if (mRelations.Exists(r => r.User != null && r.User.Id == mUser.Id))
            {
                MessageBox.Show("已申请或已加入该项目。");
                return;
            }
            // The false argument creates the relation as not yet valid, so it waits for approval.
            new DbProjectUserRelation(mUser, mProject, (UserType)cbUserType.SelectedIndex, false).AddToDb(BimServerDB.Default);
            MessageBox.Show("申请已提交，等待审批。");
            DialogResult = DialogResult.OK;
        }
    }
}

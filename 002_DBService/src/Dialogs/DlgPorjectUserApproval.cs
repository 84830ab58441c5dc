/*
 * A dialog that lists the relations returned by GetInvalidRelation as checkable join requests.
 * Approve sets Valid and saves each checked relation, and Reject removes each one. Both buttons go
 * through Apply, which then reloads the list from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DBService
{
    /// <summary>
    /// 项目用户审批：批准勾选的加入申请，或拒绝（删除）它们。
    /// </summary>
    public class DlgPorjectUserApproval : DlgBase
    {
        private CheckedListBox clbRelations;
        /// <summary>
        /// Filled in the same order as the checklist items, so a checked index maps directly to a
        /// relation.
        /// </summary>
        private List<DbProjectUserRelation> mRelations;

        public DlgPorjectUserApproval() : base("项目用户审批")
        {
            clbRelations = Add("申请", "clbRelations", new CheckedListBox { CheckOnClick = true }, 160);
            AddButton("关闭", "btnCancel", (s, e) => Close());
            AddButton("拒绝", "btnReject", (s, e) => Apply(r => r.RemoveFromDb()));
            AddButton("批准", "btnApprove", (s, e) => Apply(r => { r.Valid = true; r.UpdateToDb(); }));
            LoadRelations();
        }

        private void LoadRelations()
        {
            mRelations = DbProjectUserRelation.GetInvalidRelation(BimServerDB.Default);
            clbRelations.Items.Clear();
            foreach (DbProjectUserRelation relation in mRelations)
            {
                clbRelations.Items.Add(relation.Project + " - " + relation.User + "(" + relation.UserTypeString + ")");
            }
        }

        private void Apply(Action<DbProjectUserRelation> action)
        {
            // The checked indexes are copied to a list before acting; mRelations itself is only
            // replaced by the reload that follows.
            foreach (int index in clbRelations.CheckedIndices.Cast<int>().ToList())
            {
                action(mRelations[index]);
            }
            LoadRelations();
        }
    }
}

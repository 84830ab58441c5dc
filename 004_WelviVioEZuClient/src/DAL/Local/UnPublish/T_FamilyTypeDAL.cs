/*
 * Lists a family's types from the local database through SQLiteLocalPub, returning the first table
 * whenever one comes back, even with no rows, and null otherwise; AddUnPublishFamilyType returns
 * true without writing anything.
 */
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;

namespace WelviVio.EZu.Client.DAL.Local.UnPublish
{
    internal class T_FamilyTypeDAL : IT_FamilyTypeDAL
    {
        private string mstrSysDBName = "";

        public DataTable SelectByFamilyId(int familyId)
        {
            DataSet ds = SQLiteLocalPub.ExecuteSQLToDataSet(string.Format(
                @"select * from {0}t_FamilyType where FamilyId={1}", mstrSysDBName, familyId));
            if (ds != null && ds.Tables.Count >= 1)
                return ds.Tables[0];
            return null;
        }

        public bool AddUnPublishFamilyType(int FamilyId, System.Data.DataTable dt)
        {
            return true;
        }
    }
}

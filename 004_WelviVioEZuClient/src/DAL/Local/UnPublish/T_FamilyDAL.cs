/*
 * Queries unpublished families by category from the local database through SQLiteLocalPub.
 * SelectByCategoryId checks only that a table came back, so it returns that table even when it has
 * no rows. The image, add and exists members return empty arrays, 0 and false without querying
 * anything.
 */
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.UnPublish;

namespace WelviVio.EZu.Client.DAL.Local.UnPublish
{
    internal class T_FamilyDAL : IT_FamilyDAL
    {
        private string mstrSysDBName = "";

        public DataTable SelectByCategoryId(int categoryId)
        {
            DataSet ds = SQLiteLocalPub.ExecuteSQLToDataSet(string.Format(
                @"select * from {0}t_Family where CategoryId={1}", mstrSysDBName, categoryId));
            if (ds != null && ds.Tables.Count >= 1)
                return ds.Tables[0];
            return null;
        }

        public byte[] GetSmallImage(int familyId)
        {
            return new byte[] { };
        }

        public byte[] GetLargeImage(int familyId)
        {
            return new byte[] { };
        }

        public int AddUnPublishFamily(DataTable dt)
        {
            return 0;
        }

        public bool FamilyExists(string FamilyName, int CategoryId)
        {
            return false;
        }
    }
}

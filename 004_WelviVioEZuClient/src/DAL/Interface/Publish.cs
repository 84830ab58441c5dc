/*
 * Declares the data-access contracts for published families, their types and their files. Rows
 * come back as DataTable or DataRow, images and RFA content as byte arrays, and inserts and
 * updates take a Hashtable that maps field names to values.
 */
using System.Collections;
using System.Data;

namespace WelviVio.EZu.Client.DAL.Interface.Publish
{
    interface IT_FamilyDAL
    {
        DataTable SelectByCategoryId(int categoryId);
        DataTable SelectByFavCatId(int FavCatId);
        byte[] GetSmallImage(int familyId);
        byte[] GetLargeImage(int familyId);
        int Update(int id, Hashtable fieldValues);
        DataTable SelectByLikeName(string name);
        DataTable GetDownloadFamilyList();
        DataTable GetDownloadFamilyIds();
        int Insert(Hashtable fieldValues);
        DataRow SelectById(int id);
        bool BuyFamilyByFamilyId(int familyId);
    }

    interface IT_FamilyTypeDAL
    {
        DataTable SelectByFamilyId(int familyId);
        int Insert(Hashtable fieldValues);
    }

    interface IT_FileDAL
    {
        DataTable SelectByFamilyId(int FamilyId);
        byte[] GetRFAFileByFamilyId(int FamilyId);
        int Insert(Hashtable fieldValues);
    }
}

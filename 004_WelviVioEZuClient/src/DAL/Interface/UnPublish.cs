/*
 * Declares the data-access contracts for unpublished families. Families are added from a DataTable
 * and checked for an existing name within a category, family types are added for a given family
 * id, and files can be read back or uploaded by kind (RFA with its Revit version, thumbnail,
 * picture or other).
 */
using System.Data;

namespace WelviVio.EZu.Client.DAL.Interface.UnPublish
{
    interface IT_FamilyDAL
    {
        DataTable SelectByCategoryId(int categoryId);
        byte[] GetSmallImage(int familyId);
        byte[] GetLargeImage(int familyId);
        int AddUnPublishFamily(DataTable dt);
        bool FamilyExists(string FamilyName, int CategoryId);
    }

    interface IT_FamilyTypeDAL
    {
        DataTable SelectByFamilyId(int familyId);
        bool AddUnPublishFamilyType(int FamilyId, DataTable dt);
    }

    interface IT_FileDAL
    {
        DataTable SelectByFamilyId(int FamilyId);
        byte[] GetRFAFileByFamilyId(int FamilyId);
        bool UploadRFA(byte[] file, string fileName, int revitVersion);
        bool UploadThumbnail(byte[] file, string fileName);
        bool UploadPic(byte[] file, string fileName);
        bool UploadOther(byte[] file, string fileName);
    }
}

/*
 * Declares the data-access contracts for system data: dictionary entries read by group through an
 * IDataReader, family categories and favourite categories addressed by id, name or level code,
 * lookup tables for parameter groups, parameter types and units, each of which can also be fetched
 * as a Hashtable, and user login.
 */
using System.Collections;
using System.Data;

namespace WelviVio.EZu.Client.DAL.Interface.SysInfo
{
    interface IT_DataDictDAL
    {
        IDataReader SelectDictByGroupId(int groupId);
    }

    interface IT_FamilyCategoryDAL
    {
        DataTable Select();
        DataTable SelectByLevelCode(string levelCode);
        int DeleteAll();
        int Insert(Hashtable fieldValues);
    }

    interface IT_FamilyParamGroupDAL
    {
        DataTable Select();
        Hashtable GetHashTable();
    }

    interface IT_FamilyParamTypeTranslationDAL
    {
        DataTable Select();
        Hashtable GetHashTable();
    }

    interface IT_FamilyUnitTranslationDAL
    {
        DataTable Select();
        Hashtable GetHashTable();
    }

    interface IT_FavCatDAL
    {
        int Insert(Hashtable fieldValues);
        DataTable Select();
        DataRow SelectById(int id);
        object SelectScalarByName(string name);
        DataTable SelectByLevelCode(string levelCode);
        DataRow SelectByFieldKeyAndValue(string fieldKey, string fieldValue);
        int Update(int id, Hashtable fieldValues);
        int Delete(int id);
        string GetNameById(int id);
        int GetMaxId();
        int GetMaxSerialByLevelCode(string LevelCode);
    }

    interface IT_UserDAL
    {
        /// <summary>
        /// Success comes back as the bool result, and the user's id comes back through the out
        /// parameter.
        /// </summary>
        bool Login(string UserName, string UserPWD, out int UserId);
        string GetRSAPublicKey();
        bool IsVipUser();
    }
}

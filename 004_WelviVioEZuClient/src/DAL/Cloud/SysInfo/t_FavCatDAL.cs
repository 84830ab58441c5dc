/*
 * Implements IT_FavCatDAL on the cloud side without contacting the web service: every member
 * returns a fixed default. Insert, Update, Delete, GetMaxId and GetMaxSerialByLevelCode give 0,
 * the select methods give null and GetNameById gives an empty string, whatever the arguments.
 * Callers written against the interface must therefore handle null tables and rows, which the
 * local implementation can also return when nothing matches, and must not treat 0 as a new record
 * id here.
 */
using System.Collections;
using System.Data;
using WelviVio.EZu.Client.DAL.Interface.SysInfo;
using WelviVio.EZu.Client.EZuService;

namespace WelviVio.EZu.Client.DAL.Cloud.SysInfo
{
    internal class t_FavCatDAL : DataAccess, IT_FavCatDAL
    {
        private string m_Ticket = "";

        public t_FavCatDAL(string ticket)
        {
            m_Ticket = ticket;
        }

        public int Insert(Hashtable fieldValues)
        {
            int id = 0;

            return id;
        }

        public DataTable Select()
        {
            return null;
        }

        public DataRow SelectById(int id)
        {
            return null;
        }

        public object SelectScalarByName(string name)
        {
            return null;
        }

        public DataTable SelectByLevelCode(string levelCode)
        {
            return null;
        }

        public DataRow SelectByFieldKeyAndValue(string fieldKey, string fieldValue)
        {
            return null;
        }

        public int Update(int id, Hashtable fieldValues)
        {
            int retResult = 0;

            return retResult;
        }

        public int Delete(int id)
        {
            int retResult = 0;

            return retResult;
        }

        public string GetNameById(int id)
        {
            return "";
        }

        public int GetMaxId()
        {
            return 0;
        }

        public int GetMaxSerialByLevelCode(string LevelCode)
        {
            int retResult = 0;
            return retResult;
        }
    }
}

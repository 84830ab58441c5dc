/*
 * Reads one dictionary group, ordered by serial, through SQLiteLocalPub; the doubled braces leave
 * a {0} slot that string.Format fills with groupId.
 */
using System.Data;

namespace WelviVio.EZu.Client.DAL.Local.SysInfo
{
    internal class T_DataDictDAL : Interface.SysInfo.IT_DataDictDAL
    {
        private string mstrSysDBName = "";

        public IDataReader SelectDictByGroupId(int groupId)
        {
            var rdr = SQLiteLocalPub.ExecuteReader(string.Format($@"select * from {mstrSysDBName}t_DataDict where groupId={{0}} order by serial", groupId));
            return rdr;
        }
    }
}

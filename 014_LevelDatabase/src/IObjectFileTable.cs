/*
 * Stores files tied to a DbObject: adding and removing them inside a caller's transaction,
 * fetching one by object and exeName, and replacing it.
 */
using System.IO;

namespace LevelDatabase
{
    public interface IObjectFileTable
    {
        bool Add(DbObject dbObject, FileInfo fi, System.Data.Common.DbTransaction tr);
        bool Remove(DbObject dbObject, System.Data.Common.DbTransaction tr);

        FileInfo this[DbObject dbObject, string exeName]
        {
            get;
        }

        bool Replace(DbObject dbObject, FileInfo fi);
    }
}

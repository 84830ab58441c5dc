/*
 * Declares storage of one file per family. Add and remove run inside the caller's transaction.
 * Lookup is by family, and replacement is by family or by guid string with raw bytes.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.IO;

namespace WeldeRex
{
    public interface IFamilyFileTable
    {
        bool Add(DbFamily family, FileInfo fi, DbTransaction tr);
        bool Remove(DbFamily family, DbTransaction tr);
        FileInfo this[DbFamily Family] { get; }
        bool Replace(DbFamily family, FileInfo fi);

        Dictionary<string, Dictionary<string, byte[]>> GetAllFileInfos();
        bool Replace(string guid, byte[] fileBytes);
    }
}

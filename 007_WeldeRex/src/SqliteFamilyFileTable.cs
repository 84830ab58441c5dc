/*
 * Stores each family's .rfa file as bytes keyed by the family Guid. It gives the file back either
 * as a file on disk or as bytes in memory. Add and Replace read the whole file into memory. Add
 * and Remove can join a caller's transaction, while both Replace overloads run without one.
 * Reading one family writes its bytes beside the executing assembly, named after the family in
 * FamilyTable, so that family needs a matching FamilyTable row.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;

namespace WeldeRex
{
    /// <summary>
    /// The family files of a SQLite library, one blob per family Guid.
    /// </summary>
    public class SqliteFamilyFileTable : IFamilyFileTable
    {
        private FamilyLibDatabase mDatabase;

        public SqliteFamilyFileTable(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        public bool Add(DbFamily family, FileInfo fi, DbTransaction tr)
        {
            // fi must exist, or ReadAllBytes throws before anything is written.
            return mDatabase.ExecParamCommand("insert into [FamilyFileTable] ([FamilyGUID],[FamilyFile]) values (@p0,@p1)", tr, family.Guid.ToString(), File.ReadAllBytes(fi.FullName));
        }

        public bool Remove(DbFamily family, DbTransaction tr)
        {
            return mDatabase.ExecParamCommand("delete from [FamilyFileTable] where [FamilyGUID]=@p0", tr, family.Guid.ToString());
        }

        /// <summary>
        /// The stored file written beside this assembly as HY_FamilyName.rfa; null when the family has
        /// no file.
        /// </summary>
        public FileInfo this[DbFamily family]
        {
            get
            {
                DataTable dt = mDatabase.ExecParamQuery("select f.[FamilyFile],t.[FamilyName] from [FamilyFileTable] f join [FamilyTable] t on t.[GUID]=f.[FamilyGUID] where f.[FamilyGUID]=@p0", family.Guid.ToString());
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                // The file is named HY_ plus the family name, so two reads of one family overwrite
                // the same file. A name with characters not allowed in a path makes Combine or the
                // write throw.
                string fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "HY_" + dt.Rows[0][1] + ".rfa");
                // The blob column must come back as byte[]; otherwise the cast throws.
                File.WriteAllBytes(fileName, (byte[])dt.Rows[0][0]);
                return new FileInfo(fileName);
            }
        }

        public bool Replace(DbFamily family, FileInfo fi)
        {
            return Replace(family.Guid.ToString(), File.ReadAllBytes(fi.FullName));
        }

        /// <summary>
        /// Family Guid to (family name to file bytes).
        /// </summary>
        public Dictionary<string, Dictionary<string, byte[]>> GetAllFileInfos()
        {
            Dictionary<string, Dictionary<string, byte[]>> result = new Dictionary<string, Dictionary<string, byte[]>>();
            DataTable dt = mDatabase.ExecQuery("select f.[FamilyGUID],t.[FamilyName],f.[FamilyFile] from [FamilyFileTable] f join [FamilyTable] t on t.[GUID]=f.[FamilyGUID]");
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                // Dictionary.Add throws on a repeated Guid, so a family with two file rows fails
                // the whole call. Each inner dictionary holds exactly one entry.
                result.Add(dt.Rows[i][0].ToString(), new Dictionary<string, byte[]> { { dt.Rows[i][1].ToString(), (byte[])dt.Rows[i][2] } });
            }
            return result;
        }

        public bool Replace(string guid, byte[] fileBytes)
        {
            // A Guid with no row updates nothing; the result is whatever ExecParamCommand reports.
            return mDatabase.ExecParamCommand("update [FamilyFileTable] set [FamilyFile]=@p0 where [FamilyGUID]=@p1", null, fileBytes, guid);
        }
    }
}

/*
 * Declares storage of family types. Create and Drop act per family within the caller's
 * transaction, and AddColumns widens what Create built. Types are filled and updated from
 * DataTables and read back as names, a DataTable or a single DbFamilySymbol. A Revit FamilySymbol
 * can also be produced for a document.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WeldeRex
{
    /// <summary>
    /// 族规格表接口
    /// </summary>
    public interface ITypeTable
    {
        bool Add(System.Data.DataTable typeTable, DbFamily family, System.Data.Common.DbTransaction tr);
        bool Remove(int typeId, DbFamily family);
        void Update(System.Data.DataTable typeTable, DbFamily family);

        DbFamilySymbol this[DbFamily family, string name] { get; }
        List<string> this[DbFamily family] { get; }
        System.Data.DataTable DataTable(DbFamily family);
        System.Data.DataTable SelectTypes(string SQL);

        bool Create(DbFamily family, System.Data.Common.DbTransaction tr);
        bool Create(DbFamily family,System.Data.DataTable dt, System.Data.Common.DbTransaction tr);
        bool Drop(DbFamily family, System.Data.Common.DbTransaction tr);

        void AddColumns(DbFamily family, List<DbParamDefinition> paramDefs, System.Data.Common.DbTransaction tr);

        FamilySymbol CreateFamilySymbol(DbFamily dbFamily, string name, Document doc);
    }
}

/*
 * Declares storage of a family's parameter definitions. Bulk add and whole-family removal run in a
 * caller's transaction, and lookup is by family, optionally narrowed to one parameter name.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace WeldeRex
{
    /// <summary>
    /// 族参数表接口
    /// </summary>
    public interface IFamilyParamTable
    {
        bool Add(DbFamily family, List<DbParamDefinition> pdList, DbTransaction tr);
        void Remove(DbParamDefinition paramDef, DbFamily family);
        void Remove(DbFamily family, DbTransaction tr);
        DbParamDefinition this[DbFamily family, String pName] { get; }
        List<DbParamDefinition> this[DbFamily family] { get; }
    }
}

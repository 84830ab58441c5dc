/*
 * Declares the family store and a three-way check filter. It adds a family under a category within
 * a transaction, updates, removes and re-dates families, and queries them by id, name, parent,
 * check state, keyword list, name or date range. Several queries come in pairs, a count plus a
 * start/end-bounded list, so callers can size and page results.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace WeldeRex
{
    /// <summary>
    /// True is declared equal to Checked, so the two names are one value and cannot be told apart
    /// at run time.
    /// </summary>
    public enum CheckType { Checked, UnCheck,All, True = Checked}
    /// <summary>
    /// 族表接口
    /// </summary>
    public interface IFamilyTable
    {
        //添加族
        bool Add(DbCategory category, DbFamily family,System.Data.Common.DbTransaction tr);
        //移除族
        bool Remove(DbFamily family);
        //更新族
        bool Update(DbFamily family);
        //重置日期
        void ReDateByNow(DbFamily family);

        //根据ID查询
        DbFamily this[Guid id] { get; }
        //根据名称查询
        DbFamily this[String name] { get; }
        List<DbFamily> this[Parent parent, CheckType checkType] { get; }
        /// <summary>
        /// Same filter as the two-argument indexer, but limited by start and end so a caller can
        /// fetch one page after asking Count for the total.
        /// </summary>
        List<DbFamily> this[Parent parent, int start, int end, CheckType checkType] { get; }
        int Count(Parent parent, CheckType checkType);

        /// <summary>
        /// 查询整个族库有多少族
        /// </summary>
        /// <param name="checkType"></param>
        /// <returns></returns>
        int Count(CheckType checkType);

        List<DbFamily> GetAll();
        List<DbFamily> SearchFamily(List<string> keys);
        List<DbFamily> SearchFamily(String familyName);

        List<DbFamily>  SearchFamily(DateTime startTime, DateTime endTime);
        int SearchFamilyCount (DateTime startTime, DateTime endTime);
        List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime, int start, int end);

        int SearchFamilyCount(String familyName);
        List<DbFamily> SearchFamily(String familyName, int start, int end);
    }
}

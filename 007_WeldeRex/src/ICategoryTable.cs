/*
 * Declares category storage: add with parameter definitions or under a parent, remove, update, and
 * lookup by parent, id, name, or name plus a root-parent flag.
 */
using System;
using System.Collections.Generic;

namespace WeldeRex
{
    public interface ICategoryTable
    {
        bool Add(DbCategory category, List<DbParamDefinition> cpdl);
        bool Add(Parent parent, DbCategory category);
        bool Remove(DbCategory category);
        bool Update(DbCategory category);
        List<DbCategory> this[Parent parent] { get; }
        DbCategory this[Guid id] { get; }
        DbCategory this[String name] { get; }
        DbCategory this[String name,bool parentIsRoot] { get; }
        List<DbCategory> GetAll();
    }
}

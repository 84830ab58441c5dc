/*
 * Defines storage for DbCategory records: adding them at top level or under a parent, removing and
 * updating them, and looking them up by Guid, by name, by parent, or all at once.
 */
using System;
using System.Collections.Generic;

namespace LevelDatabase
{
    public interface ICategoryTable
    {
        bool Add(DbCategory category);

        bool Add(Parent parent, DbCategory category);

        bool Remove(DbCategory category);
        

        bool Update(DbCategory category);        

        List<DbCategory> this[Parent parent]
        {
            get;
        }

        DbCategory this[Guid id]
        {
            get;
        }

        DbCategory this[string name]
        {
            get;
        }

        List<DbCategory> GetAll();


    }
}

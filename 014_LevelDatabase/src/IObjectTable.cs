/*
 * Defines storage for DbObject records grouped under a Parent: adding and removing them inside a
 * caller's DbTransaction, updating them and restamping their date, looking them up by Guid or
 * name, listing a parent's objects whole or in a start-end window, counting them, listing all, and
 * searching by family name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LevelDatabase
{
    public interface IObjectTable
    {
        bool Add(DbCategory category, DbObject dbObject, System.Data.Common.DbTransaction tr);

        bool Remove(DbObject dbObject, System.Data.Common.DbTransaction tr);

        bool Update(DbObject dbObject);
        
        void ReDateByNow(DbObject dbObject);



        DbObject this[Guid id]
        {
            get;
        }

        DbObject this[string name]
        {
            get;
        }

        List<DbObject> this[Parent parent]
        {
            get;
        }

        List<DbObject> this[Parent parent, int start, int end]
        {
            get;
        }
        int Count(Parent parent);
        int Count();
        List<DbObject> GetAll();

        List<DbObject> SearchFamily(string familyName);



    }
}

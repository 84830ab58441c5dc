using System.ComponentModel;
using DataBase;

namespace DBService
{
    /// <summary>
    /// Base class for a persisted row. Id and Database are exposed read-only and are set by
    /// subclasses when loading or inserting.
    /// </summary>
    public abstract class DbObject : IDbObject
    {
        protected int mId;
        protected IDatabase mDatabase;


        #region Properties
        /// <summary>
        /// Hidden from property grids; only the subclass's own properties are shown.
        /// </summary>
        [Browsable(false)]
        public int Id
        {
            get { return mId; }
        }

        [Browsable(false)]
        public IDatabase Database
        {
            get { return mDatabase; }
        }
        #endregion

        public abstract void AddToDb(IDatabase db);

        public abstract void UpdateToDb();

        public abstract void RemoveFromDb();
    }
}

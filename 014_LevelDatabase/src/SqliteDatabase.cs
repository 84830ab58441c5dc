/*
 * Opens a SQLite file and, each time a table property is read, builds a new table object around
 * this database.
 */
using System.Data.SQLite;
using System.Reflection;

namespace LevelDatabase
{
    /// <summary>
    /// A library in a SQLite file; its connection stays open until Dispose.
    /// </summary>
    public class SqliteDatabase : RelationDatabase
    {
        /// <summary>
        /// The provider's parameter type, made through Sqlite.CreateInstance.
        /// </summary>
        public const string SQLiteParameter = "System.Data.SQLite.SQLiteParameter";

        public Assembly Sqlite
        {
            // The assembly that defines SQLiteConnection, from which types such as SQLiteParameter
            // can be created by name.
            get { return typeof(SQLiteConnection).Assembly; }
        }

        public override string ConnStr
        {
            // Example: a fileName of lib.db gives the connection string Data Source=lib.db.
            get { return "Data Source=" + this.mName; }
        }

        /// <param name="fileName">库文件路径</param>
        public SqliteDatabase(string fileName)
        {
            this.mName = fileName;
            this.dbCon = new SQLiteConnection(this.ConnStr);
            // Opened here so the connection stays open across calls; Database.NewCommand opens it
            // again only if something has closed it.
            this.dbCon.Open();
        }

        public override ISubjectTable SubjectTable
        {
            get { return new SqliteSubjectTable(this); }
        }

        public override ICategoryTable CategoryTable
        {
            get { return new SqliteCategoryTable(this); }
        }

        public override IObjectTable ObjectTable
        {
            get { return new SqliteObjectTable(this); }
        }

        public override IObjectFileTable ObjectFileTable
        {
            get { return new SqliteObjectFileTable(this); }
        }
    }
}

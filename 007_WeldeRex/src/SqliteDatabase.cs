/*
 * Opens a SQLite library file and hands out its table accessors. The constructor builds the
 * connection string from the file name and opens the connection at once, so each table object
 * works over that one open connection. Every table property returns a new object on each access.
 * Those objects hold only the database reference, so they share no state of their own.
 */
using System.Data.SQLite;
using System.Reflection;

namespace WeldeRex
{
    /// <summary>
    /// A library in a SQLite file; its connection stays open until Dispose.
    /// </summary>
    public class SqliteDatabase : FamilyLibDatabase
    {
        /// <summary>
        /// The provider's parameter type, made through Sqlite.CreateInstance.
        /// </summary>
        public const string SQLiteParameter = "System.Data.SQLite.SQLiteParameter";

        /// <summary>
        /// The assembly that holds the SQLite provider types, for creating them by name, such as
        /// SQLiteParameter.
        /// </summary>
        public Assembly Sqlite
        {
            get { return typeof(SQLiteConnection).Assembly; }
        }

        public override string ConnStr
        {
            // The path is used as given; by SQLite's default, opening a path that does not exist
            // creates a new empty file.
            get { return "Data Source=" + this.mName; }
        }

        /// <param name="fileName">族库文件路径</param>
        public SqliteDatabase(string fileName)
        {
            this.mName = fileName;
            this.Connection = new SQLiteConnection(this.ConnStr);
            // A failure to open throws from the constructor.
            this.Connection.Open();
        }

        public override ISubjectTable SubjectTable
        {
            get { return new SqliteSubjectTable(this); }
        }

        public override ICategoryTable CategoryTable
        {
            get { return new SqliteCategoryTable(this); }
        }

        public override ICategoryParamTable CategoryParamTable
        {
            get { return new SqliteCategoryParamTable(this); }
        }

        public override IFamilyTable FamilyTable
        {
            get { return new SqliteFamilyTable(this); }
        }

        public override IFamilyParamTable FamilyParamTable
        {
            get { return new SqliteFamilyParamTable(this); }
        }

        public override ITypeTable TypeTable
        {
            get { return new SqliteTypeTable(this); }
        }

        public override IFamilyFileTable FamilyFileTable
        {
            get { return new SqliteFamilyFileTable(this); }
        }

        public override IFamilyImgTable FamilyImgTable
        {
            get { return new SqliteFamilyImgTable(this); }
        }
    }
}

/*
 * Stores, reads, searches, counts and pages DbFamily rows of [FamilyTable] through the library's
 * FamilyLibDatabase, and the SQL Server subclass reuses every statement, swapping only the paging
 * clause. Reads go through Read and counts through CountOf, which put a select in front of a where
 * text and bind values as @p0, @p1, .... Callers build that text from CheckFilter and Page, so the
 * placeholder numbers given to Page must follow those the where already uses. Read attaches the
 * database to every family it builds, so the objects can rename and load themselves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace WeldeRex
{
    /// <summary>
    /// The family rows of a SQLite library. Dates are kept as "yyyy-MM-dd HH:mm:ss"; a paged read
    /// takes rows start to end - 1.
    /// </summary>
    public class SqliteFamilyTable : IFamilyTable
    {
        /// <summary>
        /// Fixed width with the largest unit first, so two dates in this form compare as text in
        /// time order; writes and the date searches both use it.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        private FamilyLibDatabase mDatabase;

        public SqliteFamilyTable(FamilyLibDatabase db)
        {
            mDatabase = db;
        }

        /// <summary>
        /// The paging clause; its two values, the row count then the first row, are bound as @p{n}
        /// and @p{n+1}.
        /// </summary>
        protected virtual string Page(int n)
        {
            // Page(1) gives " limit @p1 offset @p2"; callers bind end - start then start, so start
            // 20 and end 30 give limit 10 offset 20, rows 20 to 29.
            return string.Format(" limit @p{0} offset @p{1}", n, n + 1);
        }

        public bool Add(DbCategory category, DbFamily family, DbTransaction tr)
        {
            // ParentId and KeyName come from the category, not the family; null strings are stored
            // as "" and Limit as 1 or 0. The caller's transaction is neither committed nor rolled
            // back here.
            mDatabase.ExecParamCommand("insert into [FamilyTable]([FamilyName],[FamilyImg],[ParentId],[Limit],[Version],[Description],[GUID],[Date],[KeyName],[eID1],[eID2],[tag1],[tag2]) values (@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8,@p9,@p10,@p11,@p12)", tr,
                family.Name, SqliteCategoryTable.ToJpeg(family.Image), category.Guid.ToString(), family.Limit ? 1 : 0, family.Version ?? "", family.Description ?? "", family.Guid.ToString(),
                family.Date.ToString(DateFormat), category.KeyName ?? "", family.ExData.Eid1, family.ExData.Eid2, family.ExData.Tag1 ?? "", family.ExData.Tag2 ?? "");
            // The object is changed only after the insert has gone through, so a throwing insert
            // leaves it as it was.
            family.KeyName = category.KeyName;
            family.SetParentId(category.Guid);
            family.SetDatabase(mDatabase);
            return true;
        }

        /// <summary>
        /// The family row, its file, pictures, parameters and type table go in one transaction.
        /// </summary>
        public bool Remove(DbFamily family)
        {
            DbTransaction tr = mDatabase.StartTransaction();
            try
            {
                // If any later step throws, the rollback also restores this row and false is
                // returned.
                mDatabase.ExecParamCommand("delete from [FamilyTable] where [GUID]=@p0", tr, family.Guid.ToString());
                mDatabase.FamilyFileTable.Remove(family, tr);
                mDatabase.FamilyImgTable.Remove(family, tr);
                mDatabase.FamilyParamTable.Remove(family, tr);
                mDatabase.TypeTable.Drop(family, tr);
                // Commit comes only after the row, file, pictures, parameters and type table are
                // all gone.
                mDatabase.CommitTransaction(tr);
                return true;
            }
            catch
            {
                mDatabase.RollbackTransaction(tr);
                return false;
            }
        }

        /// <summary>
        /// A name that another family has is refused with a message.
        /// </summary>
        public bool Update(DbFamily family)
        {
            try
            {
                // Every column is rewritten from the object, including ParentId, Check, Count and
                // both dates, and the picture is encoded again by ToJpeg; true means the command
                // ran.
                return mDatabase.ExecParamCommand("update [FamilyTable] set [FamilyName]=@p0,[ParentId]=@p1,[Limit]=@p2,[Version]=@p3,[Description]=@p4,[FamilyImg]=@p5,[KeyName]=@p6,[eID1]=@p7,[eID2]=@p8,[tag1]=@p9,[tag2]=@p10,[Date]=@p11,[Check]=@p12,[Count]=@p13,[UseDate]=@p14 where [GUID]=@p15", null,
                    family.Name, family.ParentId.ToString(), family.Limit ? 1 : 0, family.Version ?? "", family.Description ?? "", SqliteCategoryTable.ToJpeg(family.Image), family.KeyName ?? "",
                    family.ExData.Eid1, family.ExData.Eid2, family.ExData.Tag1 ?? "", family.ExData.Tag2 ?? "", family.Date.ToString(DateFormat), family.Check ? 1 : 0, family.Count,
                    family.UseDate.ToString(DateFormat), family.Guid.ToString());
            }
            catch (Exception e)
            {
                // Only an error text containing "UNIQUE" shows the message; any other failure
                // returns false without one.
                if (e.Message.Contains("UNIQUE"))
                {
                    System.Windows.Forms.MessageBox.Show("族名称重复！");
                }
                return false;
            }
        }

        public void ReDateByNow(DbFamily family)
        {
            // Only the row changes; this object keeps its old Date, so a copy read afterwards no
            // longer equals it under DbFamily.Equals, which compares Date.
            mDatabase.ExecParamCommand("update [FamilyTable] set [Date]=@p0 where [GUID]=@p1", null, DateTime.Now.ToString(DateFormat), family.Guid.ToString());
        }

        public DbFamily this[Guid id]
        {
            // Gives the first matching row, or null when none matches.
            get { return Read("where [GUID]=@p0", id.ToString()).FirstOrDefault(); }
        }

        public DbFamily this[string name]
        {
            get { return Read("where [FamilyName]=@p0", name).FirstOrDefault(); }
        }

        /// <summary>
        /// Any other CheckType adds no filter; the text starts with " and", so it must follow a
        /// where condition.
        /// </summary>
        private static string CheckFilter(CheckType checkType)
        {
            if (checkType == CheckType.Checked)
            {
                return " and [Check]=1";
            }
            return checkType == CheckType.UnCheck ? " and [Check]<>1" : "";
        }

        public List<DbFamily> this[Parent parent, CheckType checkType]
        {
            get { return Read("where [ParentId]=@p0" + CheckFilter(checkType), parent.Guid.ToString()); }
        }

        public List<DbFamily> this[Parent parent, int start, int end, CheckType checkType]
        {
            // The parent id takes @p0, so paging starts at @p1.
            get { return Read("where [ParentId]=@p0" + CheckFilter(checkType) + Page(1), parent.Guid.ToString(), end - start, start); }
        }

        public int Count(Parent parent, CheckType checkType)
        {
            return CountOf("where [ParentId]=@p0" + CheckFilter(checkType), parent.Guid.ToString());
        }

        public int Count(CheckType checkType)
        {
            // "1=1" gives CheckFilter's leading " and" a condition to follow.
            return CountOf("where 1=1" + CheckFilter(checkType));
        }

        public List<DbFamily> GetAll()
        {
            // An empty where reads the whole table.
            return Read("");
        }

        /// <summary>
        /// Families whose tag1 holds the keys in that order.
        /// </summary>
        public List<DbFamily> SearchFamily(List<string> keys)
        {
            // Keys "a" and "b" give "%a%b%": tag1 must hold a, then b somewhere after it.
            return Read("where [tag1] like @p0", "%" + string.Join("%", keys) + "%");
        }

        public List<DbFamily> SearchFamily(string familyName)
        {
            return Read("where [FamilyName] like @p0", "%" + familyName + "%");
        }

        public int SearchFamilyCount(string familyName)
        {
            return CountOf("where [FamilyName] like @p0", "%" + familyName + "%");
        }

        public List<DbFamily> SearchFamily(string familyName, int start, int end)
        {
            return Read("where [FamilyName] like @p0" + Page(1), "%" + familyName + "%", end - start, start);
        }

        /// <summary>
        /// Dates from startTime's day to the last second of endTime's day.
        /// </summary>
        public List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime)
        {
            // The start bound is the day alone, which sorts before every time written on that day,
            // so the whole start day is included.
            return Read("where [Date] between @p0 and @p1", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59"));
        }

        public int SearchFamilyCount(DateTime startTime, DateTime endTime)
        {
            return CountOf("where [Date] between @p0 and @p1", startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59"));
        }

        public List<DbFamily> SearchFamily(DateTime startTime, DateTime endTime, int start, int end)
        {
            // The two dates take @p0 and @p1, so Page(2) binds limit @p2 and offset @p3.
            return Read("where [Date] between @p0 and @p1" + Page(2), startTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd 23:59:59"), end - start, start);
        }

        private int CountOf(string where, params object[] values)
        {
            DataTable dt = mDatabase.ExecParamQuery("select count(*) from [FamilyTable] " + where, values);
            // A query that gives null counts as 0.
            return dt == null ? 0 : Convert.ToInt32(dt.Rows[0][0]);
        }

        private List<DbFamily> Read(string where, params object[] values)
        {
            List<DbFamily> list = new List<DbFamily>();
            DataTable dt = mDatabase.ExecParamQuery("select * from [FamilyTable] " + where, values);
            // A null table gives an empty list.
            for (int i = 0; dt != null && i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                // GUID and ParentId are parsed with new Guid, so a row whose text is not a Guid
                // throws.
                DbFamily family = new DbFamily(row["FamilyName"].ToString().Trim(), SqliteCategoryTable.FromBytes(row["FamilyImg"]), new Guid(row["GUID"].ToString()));
                family.SetParentId(new Guid(row["ParentId"].ToString()));
                family.Limit = Convert.ToBoolean(row["Limit"]);
                family.Version = row["Version"].ToString().Trim();
                family.Description = row["Description"].ToString().Trim();
                family.SetDate(Convert.ToDateTime(row["Date"]));
                family.KeyName = row["KeyName"].ToString();
                // A null eID reads as 0.
                family.ExData.Eid1 = row["eID1"] is DBNull ? 0 : Convert.ToInt32(row["eID1"]);
                family.ExData.Eid2 = row["eID2"] is DBNull ? 0 : Convert.ToInt32(row["eID2"]);
                family.ExData.Tag1 = row["tag1"].ToString();
                family.ExData.Tag2 = row["tag2"].ToString();
                family.Check = Convert.ToBoolean(row["Check"]);
                family.Count = Convert.ToInt32(row["Count"]);
                // A null UseDate keeps the time the DbFamily was constructed.
                if (!(row["UseDate"] is DBNull))
                {
                    family.SetUseDate(Convert.ToDateTime(row["UseDate"]));
                }
                family.SetDatabase(mDatabase);
                list.Add(family);
            }
            return list;
        }
    }

    /// <summary>
    /// SQL Server's family table: the same statements, paged with OFFSET/FETCH.
    /// </summary>
    public class SqlServerFamilyTable : SqliteFamilyTable
    {
        public SqlServerFamilyTable(SqlServerDatabase db) : base(db)
        {
        }

        protected override string Page(int n)
        {
            // A SQL Server OFFSET needs an ORDER BY, here by name; Page(1) gives " order by
            // [FamilyName] offset @p2 rows fetch next @p1 rows only", since callers bind the count
            // before the start.
            return string.Format(" order by [FamilyName] offset @p{1} rows fetch next @p{0} rows only", n, n + 1);
        }
    }
}

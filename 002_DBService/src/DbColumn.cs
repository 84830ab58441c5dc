/*
 * Maps a column record in table tbcolumn to an object: static loaders build instances from query
 * rows, and AddToDb, UpdateToDb and RemoveFromDb write one instance back by its Id. Each database
 * method opens the connection if it is closed, runs its SQL text and closes the connection again.
 * If an exception occurs, the method closes the connection before rethrowing. Loaded and added
 * instances keep the IDatabase they came from in the base-class field mDatabase, and the update
 * and delete methods then work through Database. The path properties do not use that database; on
 * every read they look up the owning project in BimServerDB.Default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Globalization;
using DataBase;
using Autodesk.Revit.DB;
namespace DBService
{
    /// <summary>
    /// 数据库中的柱
    /// </summary>
    public class DbColumn : DbObject
    {
        /// <summary>
        /// Project key. It is persisted as ProjectId and used by ArchPath and RstPath to find the
        /// project, but it has no property of its own.
        /// </summary>
        private int mProjectId;
        /// <summary>
        /// Section shape and sizes. It is null for a loaded row whose SectionType is neither Arc
        /// nor Rect.
        /// </summary>
        private SectionParameter mParameter;
        private XYZ mPt;
        private double mHeight;
        /// <summary>
        /// Persisted as RacID and shown by ToString alongside the structural Id.
        /// </summary>
        private int mRacId;
        /// <summary>
        /// Persisted as RstID.
        /// </summary>
        private int mRstId;
        private double mAngle;
        /// <summary>
        /// 截面
        /// </summary>
        [Category("属性"), DisplayName("截面"), ReadOnly(true), Description("截面")]
        public SectionParameter SectionParameter
        {
            // ReadOnly(true) only blocks editing in a property grid; code can still assign through
            // the setter.
            get { return mParameter; }
            set { mParameter = value; }
        }
        /// <summary>
        /// 基点
        /// </summary>
        [Category("属性"), DisplayName("基点"), ReadOnly(true), Description("基点")]
        public XYZ Location
        {
            get { return mPt; }
            set { mPt = value; }
        }
        /// <summary>
        /// 高度
        /// </summary>
        [Category("属性"), DisplayName("高度(mm)"), ReadOnly(true), Description("高度")]
        public double Height
        {
            get { return mHeight; }
            set { mHeight = value; }
        }
        /// <summary>
        /// 建筑模型Id
        /// </summary>
        [Category("属性"), DisplayName("建筑模型Id"), ReadOnly(true), Description("建筑模型Id")]
        public int RacId
        {
            get { return mRacId; }
            set { mRacId = value; }
        }
        /// <summary>
        /// 结构模型Id
        /// </summary>
        [Category("属性"), DisplayName("结构模型Id"), ReadOnly(true), Description("结构模型Id")]
        public int RstId
        {
            get { return mRstId; }
            set { mRstId = value; }
        }
        /// <summary>
        /// 角度
        /// </summary>
        [Category("属性"), DisplayName("角度"), ReadOnly(true), Description("角度")]
        public double Angle
        {
            get { return mAngle; }
            set { mAngle = value; }
        }
        /// <summary>
        /// 建筑模型路径
        /// </summary>
        [Category("属性"), DisplayName("建筑模型路径"), ReadOnly(true), Description("建筑模型路径")]
        public string ArchPath
        {
            get
            {
                // Each read queries the project again through the shared BimServerDB.Default, not
                // through this column's own database, so every access costs one query.
                BimServerDB server = BimServerDB.Default;
                DbProject project = DbProject.GetFromDB(mProjectId, server);
                return project.RacFilePath;
            }
        }
        /// <summary>
        /// 结构模型路径
        /// </summary>
        [Category("属性"), DisplayName("结构模型路径"), ReadOnly(true), Description("结构模型路径")]
        public string RstPath
        {
            get
            {
                // Same lookup as ArchPath, returning the structural file path instead.
                BimServerDB server = BimServerDB.Default;
                DbProject project = DbProject.GetFromDB(mProjectId, server);
                return project.RstFilePath;
            }
        }
        /// <summary>
        /// Builds an unsaved column. Id and database are not assigned here; AddToDb or the loaders
        /// set them.
        /// </summary>
        public DbColumn(int projectId, int racId, int rstId, XYZ pt, double height, double angle, SectionParameter sParam)
        {
            mProjectId = projectId;
            mPt = pt;
            mParameter = sParam;
            mRacId = racId;
            mRstId = rstId;
            mHeight = height;
            mAngle = angle;
        }
        /// <summary>
        /// Loads one column by primary key and reads its values from the first returned row. A null
        /// table returns null.
        /// </summary>
        public static DbColumn GetFromDB(int id, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                // The id is an int, so it formats into the SQL text as a plain number. No Id
                // column is selected because the caller's id is assigned to mId below.
                string selectCmd = string.Format("SELECT ProjectId,RacID,RstID,PtX,PtY,PtZ,Angle,Height,SectionType,Parameter1,Parameter2 FROM tbcolumn WHERE ID={0}", id);
                DataTable tbStuff = db.ExecQuery(selectCmd);
                // The connection is closed here, so it is already closed while the row is
                // converted.
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (tbStuff == null) return null;
                int projectId = Convert.ToInt32(tbStuff.Rows[0]["ProjectId"]);
                int racId = Convert.ToInt32(tbStuff.Rows[0]["RacID"]);
                int rstId = Convert.ToInt32(tbStuff.Rows[0]["RstID"]);

                XYZ pt = new XYZ(Convert.ToDouble(tbStuff.Rows[0]["PtX"]), Convert.ToDouble(tbStuff.Rows[0]["PtY"]),
                    Convert.ToDouble(tbStuff.Rows[0]["PtZ"]));
                double angle = Convert.ToDouble(tbStuff.Rows[0]["Angle"]);
                double height = Convert.ToDouble(tbStuff.Rows[0]["Height"]);

                // The stored integer is cast to SectionType. Arc reads only Parameter1 (one value,
                // e.g. 300), and Rect reads Parameter1 and Parameter2 (e.g. 400 and 600). Any
                // other value leaves sParam null.
                SectionType sectionType = (SectionType)Convert.ToInt32(tbStuff.Rows[0]["SectionType"]);
                SectionParameter sParam = null;
                if (sectionType == SectionType.Arc)
                {
                    double par1 = Convert.ToDouble(tbStuff.Rows[0]["Parameter1"]);
                    sParam = new SectionParameter(par1);
                }
                else if (sectionType == SectionType.Rect)
                {
                    double par1 = Convert.ToDouble(tbStuff.Rows[0]["Parameter1"]);
                    double par2 = Convert.ToDouble(tbStuff.Rows[0]["Parameter2"]);
                    sParam = new SectionParameter(par1, par2);
                }

                DbColumn column = new DbColumn(projectId, racId, rstId, pt, height, angle, sParam);
                // mId and mDatabase are base-class fields set after construction, so UpdateToDb
                // and RemoveFromDb know which row and which database to use.
                column.mId = id;
                column.mDatabase = db;
                return column;
            }
            catch (Exception ex)
            {
                // Closes the connection if it is still open after the failure, then rethrows to
                // the caller.
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Loads every row of tbcolumn regardless of project. It returns an empty list when the
        /// query yields no table.
        /// </summary>
        public static List<DbColumn> GetFromDB(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                List<DbColumn> colList = new List<DbColumn>();
                string selectCmd = string.Format("SELECT Id,ProjectId,RacID,RstID,PtX,PtY,PtZ,Angle,Height,SectionType,Parameter1,Parameter2 FROM tbcolumn");
                DataTable tbStuff = db.ExecQuery(selectCmd);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (tbStuff == null) return colList;
                for (int i = 0; i < tbStuff.Rows.Count; i++)
                {
                    // ReadRow does the field conversion. The database is attached here because
                    // ReadRow has no access to it.
                    DbColumn column = ReadRow(tbStuff.Rows[i]);
                    column.mDatabase = db;
                    colList.Add(column);
                }
                return colList;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Deletes each of the project's columns one row at a time. Each RemoveFromDb opens and
        /// closes the connection itself, so n columns cost n+1 connection cycles including the
        /// initial load.
        /// </summary>
        public static void Clear(DbProject project)
        {
            foreach (DbColumn column in GetByProject(project))
            {
                column.RemoveFromDb();
            }
        }
        /// <summary>
        /// Loads the columns whose ProjectId equals project.Id, using the project's database for
        /// the query and for the returned objects. Unlike the parameterless GetFromDB, a null table
        /// yields null instead of an empty list.
        /// </summary>
        public static List<DbColumn> GetByProject(DbProject project)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed) project.Database.Connection.Open();
                List<DbColumn> colList = new List<DbColumn>();
                string selectCmd = string.Format("SELECT Id,ProjectId,RacID,RstID,PtX,PtY,PtZ,Angle,Height,SectionType,Parameter1,Parameter2 FROM tbcolumn WHERE ProjectId={0}", project.Id);
                DataTable tbStuff = project.Database.ExecQuery(selectCmd);
                if (project.Database.Connection.State == ConnectionState.Open) project.Database.Connection.Close();
                if (tbStuff == null) return null;
                for (int i = 0; i < tbStuff.Rows.Count; i++)
                {
                    DbColumn column = ReadRow(tbStuff.Rows[i]);
                    column.mDatabase = project.Database;
                    colList.Add(column);
                }
                return colList;
            }
            catch (Exception ex)
            {
                if (project.Database.Connection.State == ConnectionState.Open) project.Database.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Converts one result row that includes the Id column into a DbColumn; the list loaders
        /// share this conversion. The returned object has no database attached.
        /// </summary>
        private static DbColumn ReadRow(DataRow row)
        {
            int id = Convert.ToInt32(row["Id"]);
            int projectId = Convert.ToInt32(row["ProjectId"]);
            int racId = Convert.ToInt32(row["RacID"]);
            int rstId = Convert.ToInt32(row["RstID"]);

            XYZ pt = new XYZ(Convert.ToDouble(row["PtX"]), Convert.ToDouble(row["PtY"]), Convert.ToDouble(row["PtZ"]));
            double angle = Convert.ToDouble(row["Angle"]);
            double height = Convert.ToDouble(row["Height"]);

            SectionType sectionType = (SectionType)Convert.ToInt32(row["SectionType"]);
            SectionParameter sParam = null;
            if (sectionType == SectionType.Arc)
            {
                double par1 = Convert.ToDouble(row["Parameter1"]);
                sParam = new SectionParameter(par1);
            }
            else if (sectionType == SectionType.Rect)
            {
                double par1 = Convert.ToDouble(row["Parameter1"]);
                double par2 = Convert.ToDouble(row["Parameter2"]);
                sParam = new SectionParameter(par1, par2);
            }

            DbColumn column = new DbColumn(projectId, racId, rstId, pt, height, angle, sParam);
            column.mId = id;
            return column;
        }
        /// <summary>
        /// Inserts this column, then binds it to db with its new Id. mParameter and mPt must be
        /// set, since their members supply the values.
        /// </summary>
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                // InvariantCulture keeps doubles in dot-decimal form. An angle of 1.5 is written
                // as 1.5 even under a culture that would print 1,5, which the SQL would read as
                // two separate values.
                string insertCmd = string.Format(CultureInfo.InvariantCulture, "INSERT INTO tbcolumn (SectionType, Parameter1,Parameter2,RacID,RstID,PtX,PtY,PtZ,Angle,Height,ProjectId) VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10})"
                    , (int)this.mParameter.SectionType, this.mParameter.Parameter1, this.mParameter.Parameter2, this.mRacId, this.mRstId,
                    this.mPt.X, this.mPt.Y, this.mPt.Z, this.mAngle, this.mHeight, this.mProjectId);
                db.ExecuteCommand(insertCmd);
                // The new Id is the one generated by the insert above on this same connection.
                string selCmd = string.Format("select LAST_INSERT_ID()");
                DataTable tbMaxId = db.ExecQuery(selCmd);
                // The result has one row and one cell holding the generated key.
                mId = Convert.ToInt32(tbMaxId.Rows[0][0]);
                this.mDatabase = db;
                // Closing only after the Id has been read keeps the insert and LAST_INSERT_ID in
                // the same open session.
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Writes every field, including ProjectId, back to the row with this Id. It relies on
        /// Database having been set through a loader or AddToDb, and it formats numbers with
        /// InvariantCulture for the same reason as the insert.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                string cmd = string.Format(CultureInfo.InvariantCulture, "UPDATE tbcolumn SET SectionType = {0},Parameter1={1},Parameter2={2},RacID={3},RstID={4},PtX={5},PtY={6},PtZ={7},Angle={8},Height={9},ProjectId={10} WHERE Id ={11}",
                    (int)this.mParameter.SectionType, this.mParameter.Parameter1, this.mParameter.Parameter2, mRacId, mRstId, this.mPt.X, this.mPt.Y, this.mPt.Z,
                    mAngle, mHeight, mProjectId, this.Id);
                Database.ExecuteCommand(cmd);
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
            }
            catch (Exception ex)
            {
                // Closes on failure too, then rethrows.
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Deletes the row with this Id. The in-memory object keeps its values and Id afterwards.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                string delCmd = string.Format("DELETE FROM tbcolumn WHERE Id = {0}", this.Id);
                Database.ExecuteCommand(delCmd);
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                throw ex;
            }
        }
        public override string ToString()
        {
            // For example, RstId 12 and RacId 7 give 结构(12)-建筑(7).
            return string.Format("结构({0})-建筑({1})", mRstId.ToString(), mRacId.ToString());
        }
    }
}

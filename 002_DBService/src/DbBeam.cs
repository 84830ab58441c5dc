/*
 * Maps one row of the tbbeam table to a beam object: its project, its architectural and structural
 * model ids, its end points, bulge and section. Display attributes describe each property for a
 * property grid. Static loaders turn query rows back into beams, decode the section from
 * SectionType and its parameters, and bind each beam to the database it came from. AddToDb,
 * UpdateToDb and RemoveFromDb write changes back. Every database method opens the connection when
 * it is closed and closes it afterwards, on success and on error, so a connection the caller had
 * open is left closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using Autodesk.Revit.DB;
using DataBase;

namespace DBService
{
    public class DbBeam:DbObject
    {
       
        /// <summary>
        /// The project this beam belongs to; ArchPath and RstPath look the project up by this id.
        /// </summary>
        private int mProjectId;
        private int mRacId;
        private int mRstId;
        private SectionParameter mParameter;
        private XYZ mStartPt;
        private XYZ mEndPt;
        private double mBulge;

        /// <summary>
        /// The ReadOnly attributes only affect how a property grid shows these properties; code can
        /// still set them through the setters.
        /// </summary>
        [DisplayName("截面")]
        [Description("截面")]
        [ReadOnly(true)]
        [Category("属性")]
        public SectionParameter SectionParameter
        {
            get { return mParameter; }
            set { mParameter = value; }
        }

        [Description("起点")]
        [Category("属性")]
        [DisplayName("起点")]
        [ReadOnly(true)]
        public XYZ StartPt
        {
            get { return mStartPt; }
            set { mStartPt = value; }
        }

        [DisplayName("终点")]
        [ReadOnly(true)]
        [Description("终点")]
        [Category("属性")]
        public XYZ EndPt
        {
            get { return mEndPt; }
            set { mEndPt = value; }
        }

        [Category("属性")]
        [ReadOnly(true)]
        [Description("凸度")]
        [DisplayName("凸度")]
        public double Bulge
        {
            get { return mBulge; }
            set { mBulge = value; }
        }

        [Category("属性")]
        [Description("建筑模型Id")]
        [DisplayName("建筑模型Id")]
        [ReadOnly(true)]
        public int RacId
        {
            get { return mRacId; }
            set { mRacId = value; }
        }

        [Category("属性")]
        [Description("结构模型Id")]
        [DisplayName("结构模型Id")]
        [ReadOnly(true)]
        public int RstId
        {
            get { return mRstId; }
            set { mRstId = value; }
        }

        [DisplayName("建筑模型路径")]
        [ReadOnly(true)]
        [Description("建筑模型路径")]
        [Category("属性")]
        public string ArchPath
        {
            get
            {
                // Queries the project on every read through mDatabase. That field stays null until
                // a loader or AddToDb sets it, so a freshly constructed beam passes a null
                // database here.
                var project = DbProject.GetFromDB(mProjectId, mDatabase);
                return project.RacFilePath;
            }
        }

        [Description("结构模型路径")]
        [ReadOnly(true)]
        [DisplayName("结构模型路径")]
        [Category("属性")]
        public string RstPath
        {
            get
            {
                var project = DbProject.GetFromDB(mProjectId, mDatabase);
                return project.RstFilePath;
            }
        }

        /// <summary>
        /// Leaves mId at 0 and mDatabase null. A beam gets both only from a loader or from AddToDb,
        /// and UpdateToDb and RemoveFromDb need them.
        /// </summary>
        public DbBeam(int projectId,int racId, int rstId,XYZ startPt,XYZ endPt,double bulge,SectionParameter sParam)
        {
            mProjectId = projectId;
            mStartPt = startPt;
            mEndPt = endPt;
            mBulge = bulge;
            mParameter = sParam;
            mRacId = racId;
            mRstId = rstId;
        }

        /// <summary>
        /// Loads every beam of the project and deletes them one at a time, with each delete opening
        /// and closing the connection on its own. An error stops the loop, and rows deleted before
        /// it stay deleted.
        /// </summary>
        public static void Clear(DbProject project)
        {
            var beamList = GetByProject(project);
            foreach (var beam in beamList)
            {
                beam.RemoveFromDb();
            }
        }

        public static List<DbBeam> GetByProject(DbProject project)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed)
                {
                    project.Database.Connection.Open();
                }
                var beamList = new List<DbBeam>();
                var sql = string.Format("SELECT Id,ProjectId,RacID,RstID,StartPtX,StartPtY,StartPtZ," +
                                        "EndPtX,EndPtY,EndPtZ,Bulge,SectionType,Parameter1,Parameter2 FROM tbbeam"+
                                        " WHERE ProjectId={0}", project.Id);
                var dt = project.Database.ExecQuery(sql);
                // Closes the connection after the query even if it was open on entry. The rows are
                // already in dt, so the loop below works without the connection.
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                // A missing table yields an empty list here, whereas GetFromDB(db) returns null in
                // the same case.
                if (dt == null)
                {
                    return beamList;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dt.Rows[i]["Id"]);
                    int projectId = Convert.ToInt32(dt.Rows[i]["ProjectId"]);
                    int racId = Convert.ToInt32(dt.Rows[i]["RacID"]);
                    int rstId = Convert.ToInt32(dt.Rows[i]["RstID"]);
                    XYZ startPt = new XYZ(Convert.ToDouble(dt.Rows[i]["StartPtX"]), Convert.ToDouble(dt.Rows[i]["StartPtY"]), Convert.ToDouble(dt.Rows[i]["StartPtZ"]));
                    XYZ endPt = new XYZ(Convert.ToDouble(dt.Rows[i]["EndPtX"]), Convert.ToDouble(dt.Rows[i]["EndPtY"]), Convert.ToDouble(dt.Rows[i]["EndPtZ"]));
                    double bulge = Convert.ToDouble(dt.Rows[i]["Bulge"]);
                    // Arc sections read only Parameter1, and Rect sections read both. For example,
                    // a Rect row with Parameter1 300 and Parameter2 600 gives
                    // SectionParameter(300, 600). Any other type leaves the section null, and
                    // AddToDb and UpdateToDb would then throw on it.
                    SectionType type = (SectionType)Convert.ToInt32(dt.Rows[i]["SectionType"]);
                    SectionParameter param = null;
                    if (type == SectionType.Arc)
                    {
                        double parameter1 = Convert.ToDouble(dt.Rows[i]["Parameter1"]);
                        param = new SectionParameter(parameter1);
                    }
                    else if (type == SectionType.Rect)
                    {
                        double parameter1 = Convert.ToDouble(dt.Rows[i]["Parameter1"]);
                        double parameter2 = Convert.ToDouble(dt.Rows[i]["Parameter2"]);
                        param = new SectionParameter(parameter1, parameter2);
                    }
                    var dbBeam = new DbBeam(projectId, racId, rstId, startPt, endPt, bulge, param);
                    // The id and database are set here because the constructor does not take them;
                    // later update and remove calls use this database binding.
                    dbBeam.mId = id;
                    dbBeam.mDatabase = project.Database;
                    beamList.Add(dbBeam);
                }
                return beamList;
            }
            catch (Exception)
            {
                if (project.Database.Connection.State == ConnectionState.Open)
                {
                    project.Database.Connection.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// Returns null when no row has this Id; otherwise builds the beam from the first row and
        /// binds it to db.
        /// </summary>
        public static DbBeam GetFromDB(int id, IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                var sql = string.Format("SELECT ProjectId,RacID,RstID,StartPtX,StartPtY,StartPtZ," +
                                        "EndPtX,EndPtY,EndPtZ,Bulge,SectionType,Parameter1,Parameter2 FROM tbbeam" +
                                        " WHERE ID={0}", id);
                var dt = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                // Also returns null for an empty result, so callers must check for null before
                // using the beam.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return null;
                }
                int projectId = Convert.ToInt32(dt.Rows[0]["ProjectId"]);
                int racId = Convert.ToInt32(dt.Rows[0]["RacID"]);
                int rstId = Convert.ToInt32(dt.Rows[0]["RstID"]);
                XYZ startPt = new XYZ(Convert.ToDouble(dt.Rows[0]["StartPtX"]), Convert.ToDouble(dt.Rows[0]["StartPtY"]), Convert.ToDouble(dt.Rows[0]["StartPtZ"]));
                XYZ endPt = new XYZ(Convert.ToDouble(dt.Rows[0]["EndPtX"]), Convert.ToDouble(dt.Rows[0]["EndPtY"]), Convert.ToDouble(dt.Rows[0]["EndPtZ"]));
                double bulge = Convert.ToDouble(dt.Rows[0]["Bulge"]);
                SectionType type = (SectionType)Convert.ToInt32(dt.Rows[0]["SectionType"]);
                SectionParameter param = null;
                if (type == SectionType.Arc)
                {
                    double parameter1 = Convert.ToDouble(dt.Rows[0]["Parameter1"]);
                    param = new SectionParameter(parameter1);
                }
                else if (type == SectionType.Rect)
                {
                    double parameter1 = Convert.ToDouble(dt.Rows[0]["Parameter1"]);
                    double parameter2 = Convert.ToDouble(dt.Rows[0]["Parameter2"]);
                    param = new SectionParameter(parameter1, parameter2);
                }
                var dbBeam = new DbBeam(projectId, racId, rstId, startPt, endPt, bulge,param) {mId = id, mDatabase = db};
                return dbBeam;
            }
            catch (Exception)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// Loads the beams of every project, not just one, and returns null rather than an empty
        /// list when no table comes back.
        /// </summary>
        public static List<DbBeam> GetFromDB(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                var Beamlist = new List<DbBeam>();
                var sql = string.Format("SELECT Id,ProjectId,RacID,RstID,StartPtX,StartPtY,StartPtZ," +
                                        "EndPtX,EndPtY,EndPtZ,Bulge,SectionType,Parameter1,Parameter2 FROM tbbeam");
                var dt = db.ExecQuery(sql);
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null)
                {
                    return null;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dt.Rows[i]["Id"]);
                    int projectId = Convert.ToInt32(dt.Rows[i]["ProjectId"]);
                    int racId = Convert.ToInt32(dt.Rows[i]["RacID"]);
                    int rstId = Convert.ToInt32(dt.Rows[i]["RstID"]);
                    XYZ startPt = new XYZ(Convert.ToDouble(dt.Rows[i]["StartPtX"]), Convert.ToDouble(dt.Rows[i]["StartPtY"]), Convert.ToDouble(dt.Rows[i]["StartPtZ"]));
                    XYZ endPt = new XYZ(Convert.ToDouble(dt.Rows[i]["EndPtX"]), Convert.ToDouble(dt.Rows[i]["EndPtY"]), Convert.ToDouble(dt.Rows[i]["EndPtZ"]));
                    double bulge = Convert.ToDouble(dt.Rows[i]["Bulge"]);
                    SectionType type = (SectionType) Convert.ToInt32(dt.Rows[i]["SectionType"]);
                    SectionParameter param = null;
                    if (type == SectionType.Arc)
                    {
                        double parameter1 = Convert.ToDouble(dt.Rows[i]["Parameter1"]);
                        param = new SectionParameter(parameter1);
                    }
                    else if (type == SectionType.Rect)
                    {
                        double parameter1 = Convert.ToDouble(dt.Rows[i]["Parameter1"]);
                        double parameter2 = Convert.ToDouble(dt.Rows[i]["Parameter2"]);
                        param = new SectionParameter(parameter1, parameter2);
                    }
                    var dbBeam = new DbBeam(projectId, racId, rstId, startPt, endPt, bulge, param);
                    dbBeam.mId = id;
                    dbBeam.mDatabase = db;
                    Beamlist.Add(dbBeam);
                }
                return Beamlist;
            }
            catch (Exception)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw;
            }
        }

        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // InvariantCulture keeps a dot as the decimal separator, so a coordinate of 1.5 is
                // written as 1.5 and not as 1,5, which would split into two values in the list.
                // mParameter must be non-null here, and Parameter2 is written for every section
                // type.
                var sql = string.Format(CultureInfo.InvariantCulture, @"INSERT INTO tbbeam (SectionType, Parameter1,Parameter2,RacID,RstID,StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,Bulge,ProjectId) VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12})",
                    (int)mParameter.SectionType, mParameter.Parameter1,mParameter.Parameter2,
                    mRacId, mRstId, mStartPt.X, mStartPt.Y, mStartPt.Z, mEndPt.X, mEndPt.Y, mEndPt.Z, mBulge, mProjectId);

                db.ExecuteCommand(sql);
                // The new Id is the one generated by the insert above on this same open
                // connection.
                var findMaxSql = string.Format("select LAST_INSERT_ID()");
                var maxDt = db.ExecQuery(findMaxSql);
                // Row 0, column 0 of the one-cell result holds the generated id.
                mId = Convert.ToInt32(maxDt.Rows[0][0]);
                // Binding db here lets UpdateToDb and RemoveFromDb run later without a database
                // argument.
                mDatabase = db;
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
            }
            catch (Exception)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// Rewrites every column of the row whose Id matches, using the bound Database. It needs a
        /// prior AddToDb or a loader, since otherwise Database is null. An Id with no matching row
        /// changes nothing and raises no error.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                var sql = string.Format(CultureInfo.InvariantCulture, "UPDATE tbbeam SET SectionType = {0},Parameter1={1},Parameter2={2},RacID={3},RstID={4}," +
                                        "StartPtX={5},StartPtY={6},StartPtZ={7},EndPtX={8},EndPtY={9},EndPtZ={10},Bulge={11},ProjectId={12}" +
                                        " WHERE Id ={13}",
                    (int)mParameter.SectionType, mParameter.Parameter1,mParameter.Parameter2, mRacId, mRstId,
                    mStartPt.X, mStartPt.Y, mStartPt.Z, mEndPt.X, mEndPt.Y, mEndPt.Z, mBulge, mProjectId,
                    Id);
                Database.ExecuteCommand(sql);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// Deletes the row by Id through the bound Database, which must be set. An Id with no
        /// matching row deletes nothing and raises no error.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                var sql = string.Format("DELETE FROM tbbeam WHERE Id = {0}", Id);
                Database.ExecuteCommand(sql);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw;
            }
        }

        /// <summary>
        /// Labels the beam with the structural id first and the architectural id second; for
        /// example, RstId 12 and RacId 7 give 结构(12)-建筑(7).
        /// </summary>
        public override string ToString()
        {
            return string.Format("结构({0})-建筑({1})", mRstId.ToString(), mRacId.ToString());
        }
    }
}

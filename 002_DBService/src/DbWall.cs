/*
 * Stores walls taken from Revit geometry in tbwall, along with their openings, which are linked
 * through tbopeningofwall. The loaders read wall rows, rebuild start and end XYZ points from six
 * coordinate columns, load each wall's openings through GetOpeningsOfWall and DbOpening.GetFromDB,
 * and bind the wall to the database it came from. AddToDb inserts a wall, reads back its Id, and
 * then inserts each opening with a link row; RemoveFromDb and Clear delete walls together with
 * their openings. Every method opens the connection when closed and closes it when done or before
 * rethrowing a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBase;
using Autodesk.Revit.DB;
using MySql.Data.MySqlClient;
using System.ComponentModel;
using System.Globalization;
namespace DBService {
    public class DbWall : DbObject {
        //项目Id
        private int mProjectId;
        //厚度
        private double mThick;
        //凸度
        private double mBulge;
        //起点
        private XYZ  mStartPt;
        //终点
        private XYZ mEndPt;
        //高度
        private double mHeight;
        //建筑模型Id
        private int mRacId;
        //结构模型Id
        private int mRstId;
        //洞口集合
        public  List<DbOpening> mOpeningList = new List<DbOpening>();

        /// <summary>
        /// Category, Description, DisplayName and ReadOnly come from System.ComponentModel, so a
        /// property grid groups these properties together, shows the display names and refuses
        /// edits.
        /// </summary>
        [Category("属性"), Description("厚度"), DisplayName("厚度(mm)"), ReadOnly(true)]
        public double Thick { get { return mThick; } set { mThick = value; } }

        [Category("属性"), Description("凸度"), DisplayName("凸度"), ReadOnly(true)]
        public double Bulge { get { return mBulge; } set { mBulge = value; } }

        [Category("属性"), Description("起点"), DisplayName("起点"), ReadOnly(true)]
        public XYZ StartPt { get { return mStartPt; } set { mStartPt = value; } }

        [Category("属性"), Description("终点"), DisplayName("终点"), ReadOnly(true)]
        public XYZ EndPt { get { return mEndPt; } set { mEndPt = value; } }

        [Category("属性"), Description("高度"), DisplayName("高度(mm)"), ReadOnly(true)]
        public double Height { get { return mHeight; } set { mHeight = value; } }

        [Category("属性"), Description("建筑模型Id"), DisplayName("建筑模型Id"), ReadOnly(true)]
        public int RacId { get { return mRacId; } set { mRacId = value; } }

        [Category("属性"), Description("结构模型Id"), DisplayName("结构模型Id"), ReadOnly(true)]
        public int RstId { get { return mRstId; } set { mRstId = value; } }

        [Category("属性"), Description("洞口集合"), DisplayName("洞口集合"), ReadOnly(true)]
        public List<DbOpening> OpeningList { get { return mOpeningList; } }

        [Category("属性"), Description("建筑模型路径"), DisplayName("建筑模型路径"), ReadOnly(true)]
        public string ArchPath { get {
                // Every read makes a DbProject.GetFromDB call on BimServerDB.Default, not on this
                // wall's own database, so showing the property in a grid means one database call
                // per read.
                DbProject project = DbProject.GetFromDB(mProjectId, BimServerDB.Default);
                return project.RacFilePath;
            } }

        [Category("属性"), Description("结构模型路径"), DisplayName("结构模型路径"), ReadOnly(true)]
        public string RstPath { get {
                DbProject project = DbProject.GetFromDB(mProjectId, BimServerDB.Default);
                return project.RstFilePath;
            } }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DbWall(Int32 projectId, Int32 racId, Int32 rstId, XYZ startPt, XYZ endPt, Double bulge, Double thick, Double height, List<DbOpening> openingList) {
            // Neither constructor sets mId or mDatabase; the loaders and AddToDb assign them.
            mProjectId = projectId;
            mStartPt = startPt;
            mEndPt = endPt;
            mBulge = bulge;
            mThick = thick;
            mRacId = racId;
            mRstId = rstId;
            mHeight = height;
            mOpeningList = openingList;

        }
        /// <summary>
        /// Leaves mOpeningList as the empty list from the field initializer.
        /// </summary>
        public DbWall(Int32 projectId, Int32 racId, Int32 rstId, XYZ startPt, XYZ endPt, Double bulge, Double thick, Double height) {
            mProjectId = projectId;
            mStartPt = startPt;
            mEndPt = endPt;
            mBulge = bulge;
            mThick = thick;
            mRacId = racId;
            mRstId = rstId;
            mHeight = height;
        }

        /// <summary>
        /// Removes every wall of the project one by one, and each RemoveFromDb also deletes that
        /// wall's openings. If GetByProject returns null, the foreach throws
        /// NullReferenceException.
        /// </summary>
        public static void Clear(DbProject project) {
            List<DbWall> walls = GetByProject(project);
            foreach (DbWall wall in walls) {
                wall.RemoveFromDb();
            }
        }
        /// <summary>
        /// Returns null when the query yields no table, and an empty list when there are no rows.
        /// Openings are loaded per wall after the main query has closed the connection, so N walls
        /// cost 1 + N link queries plus one DbOpening lookup per opening: two walls with three
        /// openings in all make six database calls.
        /// </summary>
        public static List<DbWall> GetByProject(DbProject project) {
            try {
                if (project.Database.Connection.State == System.Data.ConnectionState.Closed) {
                    project.Database.Connection.Open();
                }
                List<DbWall> returnVal = new List<DbWall>();
                string commandText = string.Format("SELECT Id,ProjectId,RacID,RstID,StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,Bulge,Thickness,Height FROM tbwall WHERE ProjectId={0}", project.Id);
                System.Data.DataTable dataTable = project.Database.ExecQuery(commandText);
                if (project.Database.Connection.State == System.Data.ConnectionState.Open) {
                    project.Database.Connection.Close();
                }
                // Here a missing table gives null rather than an empty list, so callers such as
                // Clear must handle both.
                if (dataTable == null) {
                    return null;
                }
                for (int i = 0; i < dataTable.Rows.Count; i++) {
                    Int32 id = Convert.ToInt32(dataTable.Rows[i]["Id"]);
                    Int32 projectId = Convert.ToInt32(dataTable.Rows[i]["ProjectId"]);
                    Int32 racId = Convert.ToInt32(dataTable.Rows[i]["RacID"]);
                    Int32 rstId = Convert.ToInt32(dataTable.Rows[i]["RstID"]);
                    XYZ startPt = new XYZ(Convert.ToDouble(dataTable.Rows[i]["StartPtX"]), Convert.ToDouble(dataTable.Rows[i]["StartPtY"]), Convert.ToDouble(dataTable.Rows[i]["StartPtZ"]));
                    XYZ endPt = new XYZ(Convert.ToDouble(dataTable.Rows[i]["EndPtX"]), Convert.ToDouble(dataTable.Rows[i]["EndPtY"]), Convert.ToDouble(dataTable.Rows[i]["EndPtZ"]));
                    Double bulge = Convert.ToDouble(dataTable.Rows[i]["Bulge"]);
                    Double thick = Convert.ToDouble(dataTable.Rows[i]["Thickness"]);
                    Double height = Convert.ToDouble(dataTable.Rows[i]["Height"]);

                    DbWall wallInDb = new DbWall(projectId, racId, rstId, startPt, endPt, bulge, thick, height,GetOpeningsOfWall(id,project.Database));
                    wallInDb.mId = id;
                    wallInDb.mDatabase = project.Database;
                    returnVal.Add(wallInDb);
                }
                return returnVal;
            }
            catch (System.Exception ex) {
                if (project.Database.Connection.State == System.Data.ConnectionState.Open) {
                    project.Database.Connection.Close();
                }
                throw ex;
            }
        }
        /// <summary>
        /// Reads Rows[0] without checking the row count, so an id with no wall makes
        /// DataRowCollection throw IndexOutOfRangeException. mId is set to the requested id because
        /// this query does not select the Id column.
        /// </summary>
        public static DbWall GetFromDB(Int32 id, BimServerDB db) {
            try {
                if (db.Connection.State == System.Data.ConnectionState.Closed) {
                    db.Connection.Open();
                }
                string commandText = string.Format("SELECT ProjectId,RacID,RstID,StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,Bulge,Thickness,Height FROM tbwall WHERE ID={0}", id);
                System.Data.DataTable dataTable = db.ExecQuery(commandText);
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }
                if (dataTable == null) {
                    return null;
                }
                Int32 projectId = Convert.ToInt32(dataTable.Rows[0]["ProjectId"]);
                Int32 racId = Convert.ToInt32(dataTable.Rows[0]["RacID"]);
                Int32 rstId = Convert.ToInt32(dataTable.Rows[0]["RstID"]);
                XYZ startPt = new XYZ(Convert.ToDouble(dataTable.Rows[0]["StartPtX"]), Convert.ToDouble(dataTable.Rows[0]["StartPtY"]), Convert.ToDouble(dataTable.Rows[0]["StartPtZ"]));
                XYZ endPt = new XYZ(Convert.ToDouble(dataTable.Rows[0]["EndPtX"]), Convert.ToDouble(dataTable.Rows[0]["EndPtY"]), Convert.ToDouble(dataTable.Rows[0]["EndPtZ"]));
                Double bulge = Convert.ToDouble(dataTable.Rows[0]["Bulge"]);
                Double thick = Convert.ToDouble(dataTable.Rows[0]["Thickness"]);
                Double height = Convert.ToDouble(dataTable.Rows[0]["Height"]);
                DbWall wallInDb = new DbWall(projectId, racId, rstId, startPt, endPt, bulge, thick, height,GetOpeningsOfWall(id,db));
                wallInDb.mId = id;
                wallInDb.mDatabase = db;
                return wallInDb;
            }
            catch (System.Exception ex) {
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Collects the opening ids linked to wallId and loads each one with DbOpening.GetFromDB,
        /// keeping the order in which the rows come back.
        /// </summary>
        private static List<DbOpening> GetOpeningsOfWall(Int32 wallId, IDatabase db) {
            try {
                if (db.Connection.State == System.Data.ConnectionState.Closed) {
                    db.Connection.Open();
                }
                List<DbOpening> returnVal = new List<DbOpening>();
                string commandText = string.Format("SELECT OpeningId FROM tbopeningofwall WHERE WallId={0}", wallId);
                System.Data.DataTable dataTable = db.ExecQuery(commandText);
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }
                for (int i = 0; i < dataTable.Rows.Count; i++) {
                    Int32 openingId = Convert.ToInt32(dataTable.Rows[i]["OpeningId"]);
                    DbOpening opening = DbOpening.GetFromDB(openingId,db);
                    returnVal.Add(opening);
                }
                return returnVal;
            }
            catch (System.Exception ex) {
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Same row mapping as GetByProject but without a project filter, so it returns the walls
        /// of every project.
        /// </summary>
        public static List<DbWall> GetFromDB(IDatabase db) {
            try {
                if (db.Connection.State == System.Data.ConnectionState.Closed) {
                    db.Connection.Open();
                }
                List<DbWall> returnVal = new List<DbWall>();

                string commandText = string.Format("SELECT Id,ProjectId,RacID,RstID,StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,Bulge,Thickness,Height FROM tbwall");
                System.Data.DataTable dataTable = db.ExecQuery(commandText);
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }

                if (dataTable == null) {
                    return null;
                }
                for (int i = 0; i < dataTable.Rows.Count; i++) {
                    Int32 id = Convert.ToInt32(dataTable.Rows[i]["Id"]);
                    Int32 projectId = Convert.ToInt32(dataTable.Rows[i]["ProjectId"]);
                    Int32 racId = Convert.ToInt32(dataTable.Rows[i]["RacID"]);
                    Int32 rstId = Convert.ToInt32(dataTable.Rows[i]["RstID"]);
                    XYZ startPt = new XYZ(Convert.ToDouble(dataTable.Rows[i]["StartPtX"]), Convert.ToDouble(dataTable.Rows[i]["StartPtY"]), Convert.ToDouble(dataTable.Rows[i]["StartPtZ"]));
                    XYZ endPt = new XYZ(Convert.ToDouble(dataTable.Rows[i]["EndPtX"]), Convert.ToDouble(dataTable.Rows[i]["EndPtY"]), Convert.ToDouble(dataTable.Rows[i]["EndPtZ"]));
                    Double bulge = Convert.ToDouble(dataTable.Rows[i]["Bulge"]);
                    Double thick = Convert.ToDouble(dataTable.Rows[i]["Thickness"]);
                    Double height = Convert.ToDouble(dataTable.Rows[i]["Height"]);
                    DbWall wallInDb = new DbWall(projectId, racId, rstId, startPt, endPt, bulge, thick, height, GetOpeningsOfWall(id, db));
                    wallInDb.mId = id;
                    wallInDb.mDatabase = db;
                    returnVal.Add(wallInDb);
                }
                return returnVal;
            }
            catch (System.Exception ex) {
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }
                throw ex;
            }
        }


        /// <summary>
        /// Coordinates are stored as six separate columns taken from the XYZ components. The wall
        /// row must be inserted and its Id known before any tbopeningofwall row can reference it.
        /// </summary>
        public override void AddToDb(IDatabase db) {
            try {
                if (db.Connection.State == System.Data.ConnectionState.Closed) {
                    db.Connection.Open();
                }
                // Numbers are formatted with the invariant culture, so the SQL always receives a
                // dot as decimal separator.
                string commandText = string.Format(CultureInfo.InvariantCulture, "INSERT INTO tbwall (Thickness,RacID,RstID,StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,Bulge,ProjectId,Height) VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11})",
                    mThick, mRacId, mRstId, mStartPt.X, mStartPt.Y,mStartPt.Z, mEndPt.X, mEndPt.Y,mEndPt.Z, mBulge, mProjectId,mHeight);
                db.ExecuteCommand(commandText);
                // The new Id is taken as the last id generated on this connection.
                string commandText1 = string.Format("select LAST_INSERT_ID()");
                System.Data.DataTable dataTable = db.ExecQuery(commandText1);
                this.mId = Convert.ToInt32(dataTable.Rows[0][0]);
                this.mDatabase = db;
                // Each opening is inserted first so it has an Id for the link row. The connection
                // is reopened here when it is found closed after opening.AddToDb, because the link
                // insert needs it open.
                foreach (DbOpening opening in mOpeningList) {
                    opening.AddToDb(db);
                    if (db.Connection.State == System.Data.ConnectionState.Closed) {
                        db.Connection.Open();
                    }
                    string commandText2 = string.Format("INSERT INTO tbopeningofwall (wallId,OpeningId) VALUES ({0},{1})", this.Id, opening.Id);
                    db.ExecuteCommand(commandText2);
                }
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }
            }
            catch (System.Exception ex) {
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }
                throw ex;
            }

        }
        /// <summary>
        /// Rewrites every wall column by Id through the Database property; the opening list and its
        /// link rows are not touched.
        /// </summary>
        public override void UpdateToDb() {
            try {
                if (this.Database.Connection.State == System.Data.ConnectionState.Closed) {
                    this.Database.Connection.Open();
                }
                string commandText = string.Format(CultureInfo.InvariantCulture, "UPDATE tbwall SET "
                  + "Thickness={0},RacID={1},RstID={2},StartPtX={3},StartPtY={4},StartPtZ={5},EndPtX={6},EndPtY={7},EndPtZ={8},Bulge={9},ProjectId={10},Height={11} WHERE Id ={12}",
                  mThick, mRacId, mRstId, mStartPt.X, mStartPt.Y, mStartPt.Z, mEndPt.X, mEndPt.Y, mEndPt.Z, mBulge, mProjectId, this.mHeight, Id);
                this.Database.ExecuteCommand(commandText);

                if (this.Database.Connection.State == System.Data.ConnectionState.Open) {
                    this.Database.Connection.Close();
                }
            }
            catch (System.Exception ex) {
                if (this.Database.Connection.State == System.Data.ConnectionState.Open) {
                    this.Database.Connection.Close();
                }
                throw ex;
            }
        }
        /// <summary>
        /// Deletes the wall row first, then each opening. The link DELETE matches all rows for this
        /// WallId, so the first pass removes every link and later passes match none; a wall with an
        /// empty OpeningList runs no link DELETE at all.
        /// </summary>
        public override void RemoveFromDb() {
            try {
                if (this.Database.Connection.State == System.Data.ConnectionState.Closed) {
                    this.Database.Connection.Open();
                }
                string commandText = string.Format("DELETE FROM tbwall WHERE Id = {0}", this.Id);
                this.Database.ExecuteCommand(commandText);

                foreach (DbOpening opening in this.OpeningList) {
                    opening.RemoveFromDb();
                    if (this.Database.Connection.State == System.Data.ConnectionState.Closed) {
                        this.Database.Connection.Open();
                    }
                    string commandText1 = string.Format("DELETE FROM tbopeningofwall WHERE WallId={0}",this.Id);
                    this.Database.ExecuteCommand(commandText1);
                }
                if (this.Database.Connection.State == System.Data.ConnectionState.Open) {
                    this.Database.Connection.Close();
                }
            }
            catch (System.Exception ex) {
                if (this.Database.Connection.State == System.Data.ConnectionState.Open) {
                    this.Database.Connection.Close();
                }
                throw ex;
            }
        }
        /// <summary>
        /// Labels the wall by its two model ids: RstId 12 and RacId 7 give 结构(12)-建筑(7).
        /// </summary>
        public override string ToString() {
            return string.Format("结构({0})-建筑({1})", mRstId.ToString(), mRacId.ToString());
        }
        /// <summary>
        /// 是否在数据库中已存在
        /// </summary>
        /// <returns>返回处于Db的Id</returns>
        public static int IsInDb(int projectId, Int32 wallId) {
            // Always queries BimServerDB.Default and compares wallId with the racId column of
            // walls in projectId. It returns the first matching Id, or -1 when none match. The
            // (int) cast unboxes, so it throws InvalidCastException unless the driver returns the
            // id as Int32.
            BimServerDB db = BimServerDB.Default;
            try {
                if (db.Connection.State == System.Data.ConnectionState.Closed) {
                    db.Connection.Open();
                }
                int returnVal = -1;
                string commandTxt = string.Format("select id FROM tbwall WHERE racId = {0} AND ProjectId={1}", wallId, projectId);
                System.Data.DataTable dataTable = db.ExecQuery(commandTxt);
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }
                if (dataTable != null && dataTable.Rows.Count > 0) {
                    returnVal = (int)dataTable.Rows[0]["id"];
                }
                return returnVal;

            }
            catch (System.Exception ex) {
                if (db.Connection.State == System.Data.ConnectionState.Open) {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// The wall must already be bound to a database and have its Id, as after loading or
        /// AddToDb. The opening is added to mOpeningList only after both its insert and the link
        /// insert succeed, so a failure leaves the in-memory list unchanged.
        /// </summary>
        public void AddOpening(DbOpening opening) {
            try {
                opening.AddToDb(this.mDatabase);
                if (mDatabase.Connection.State == System.Data.ConnectionState.Closed) {
                    mDatabase.Connection.Open();
                }
                string commandText = string.Format("INSERT INTO tbopeningofwall (WallId, OpeningId) VALUES ({0},{1})", this.Id, opening.Id);
                mDatabase.ExecuteCommand(commandText);
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open) {
                    mDatabase.Connection.Close();
                }
                mOpeningList.Add(opening);
            }
            catch (System.Exception ex) {
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open) {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }
    }
}

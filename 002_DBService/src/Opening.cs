/*
 * Maps floors and their openings to database rows. A floor is a row in tbfloor, its openings are
 * rows in tbopening, and tbopeningoffloor links the two by Id; each opening also refers to an edge
 * loop by EdgeLoopId. Loading runs downward: floor row, then link rows, then each opening, then
 * that opening's edge loop. Saving runs upward: edge loop, then opening, then link row, with each
 * new Id read back through LAST_INSERT_ID(). Most methods open the shared IDatabase connection
 * only if it is closed and close it again when done or before rethrowing, so a caller reopens it
 * after any nested call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;


namespace DBService
{
    /// <summary>
    /// Floor record with a project id, two model ids and its openings; the inherited mId and
    /// mDatabase are set only by loading or AddToDb, and Id-based or Database-based members depend
    /// on them.
    /// </summary>
    public class DbFloor : DbObject
    {


        #region fields
        /// <summary>
        /// Written to and read from tbfloor.ProjectId, but no property exposes it.
        /// </summary>
        private int mProjectId;
        private int mRacId;
        private int mRmeId;
        /// <summary>
        /// Public and also returned by OpeningList. The four-argument constructor replaces it with
        /// the caller's list object, so the caller and the floor then share one list.
        /// </summary>
        public List<DbOpening> mOpeningList = new List<DbOpening>();
        #endregion fields

        #region Properties
        /// <summary>
        /// There is no setter, but the live list is returned, so callers can change it in memory
        /// without touching the database; AddOpening is the path that also writes the link row.
        /// </summary>
        [DisplayName("洞口集合"), Description("洞口集合"), Category("属性"), ReadOnly(true)]
        public List<DbOpening> OpeningList
        {
            get { return mOpeningList; }
        }

        [DisplayName("建筑模型Id"), Description("建筑模型Id"), Category("属性"), ReadOnly(true)]
        public int RacId
        {
            get { return mRacId; }
            set { mRacId = value; }
        }

        [DisplayName("结构模型Id"), Description("结构模型Id"), Category("属性"), ReadOnly(true)]
        public int RmeId
        {
            get { return mRmeId; }
            set { mRmeId = value; }
        }



        #endregion Properties

        #region Constructor
        /// <summary>
        /// The list is stored as given; a null list would make the foreach in AddToDb and
        /// RemoveFromDb throw.
        /// </summary>
        public DbFloor(int projectId, int racId, int rmeId, List<DbOpening> openingList)
        {
            this.mProjectId = projectId;
            this.mRacId = racId;
            this.mRmeId = rmeId;
            this.mOpeningList = openingList;
        }

        /// <summary>
        /// Keeps the empty list from the field initializer, for a floor that starts with no
        /// openings.
        /// </summary>
        public DbFloor(int projectId, int racId, int rmeId)
        {
            this.mProjectId = projectId;
            this.mRacId = racId;
            this.mRmeId = rmeId;
        }
        #endregion Constructor
        #region InnerMethods

        #region FromDB
        //从数据看提取
        public static DbFloor GetFromDB(int id, DataBase.IDatabase db)
        {
            // Reads the floor row, closes the connection, then loads its openings, and sets mId
            // and mDatabase so that AddOpening and RemoveFromDb work later. Returns null only when
            // ExecQuery returns null; an empty table makes Rows[0] throw, and that exception is
            // rethrown.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                    db.Connection.Open();

                string sqlQuery = string.Format("SELECT ProjectId,RacId,RmeId FROM tbfloor WHERE Id={0}", id);
                DataTable dt = db.ExecQuery(sqlQuery);
                // Closed before the openings are loaded, because GetOpeningsOfFloor and
                // DbOpening.GetFromDB each open and close the connection themselves.
                if (db.Connection.State == ConnectionState.Open)
                    db.Connection.Close();

                if (dt == null) return null;

                // Columns are read by name, so their order in the SELECT does not matter.
                int racId = Convert.ToInt32(dt.Rows[0]["RacId"]);
                int rmeId = Convert.ToInt32(dt.Rows[0]["RmeId"]);
                int projectId = Convert.ToInt32(dt.Rows[0]["ProjectId"]);
                DbFloor floor = new DbFloor(projectId, racId, rmeId, GetOpeningsOfFloor(id, db));
                // The constructors take no Id, so it is assigned after construction.
                floor.mId = id;
                floor.mDatabase = db;
                return floor;

            }
            catch (Exception ex)
            {
                // On failure nothing is returned; the connection is closed if still open and the
                // exception goes to the caller.
                if (db.Connection.State == ConnectionState.Open)
                    db.Connection.Close();
                throw ex;
            }
        }

        //根据FloorId 提取对应的OpeningList
        private static List<DbOpening> GetOpeningsOfFloor(int floorId, DataBase.IDatabase db)
        {
            // Reads every OpeningId linked to the floor, then loads each opening with its own
            // query, plus one for its edge loop. A floor with no link rows gives an empty list.
            // The list follows the row order of the query, which has no ORDER BY.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                    db.Connection.Open();
                List<DbOpening> openingList = new List<DbOpening>();

                string sqlQuery = string.Format("SELECT OpeningId FROM tbopeningoffloor WHERE FloorId={0}", floorId);
                DataTable dt = db.ExecQuery(sqlQuery);

                // Closed before the loop because each DbOpening.GetFromDB opens and closes the
                // connection itself.
                if (db.Connection.State == ConnectionState.Open)
                    db.Connection.Close();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int openingId = Convert.ToInt32(dt.Rows[i]["OpeningId"]);
                    // If ExecQuery returns null for that opening, a null entry is added to the
                    // list.
                    DbOpening opening = DbOpening.GetFromDB(openingId, db);
                    openingList.Add(opening);
                }

                return openingList;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                    db.Connection.Close();
                throw ex;
            }
        }

        #endregion FromDB


        #endregion InnerMethods


        #region OuterMethods

        #region AddMethods
        /// <summary>
        /// Inserts the floor row, reads its new Id, then stores each opening in the list and writes
        /// one link row for it. Each opening goes through DbOpening.AddToDb, which always inserts a
        /// new row.
        /// </summary>
        public override void AddToDb(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // For project 3 with ids 10 and 20 this gives VALUES (3,10,20).
                string cmdQuery = string.Format("INSERT INTO tbfloor (projectId, RacID,RmeID) VALUES ({0},{1},{2})", mProjectId, mRacId, mRmeId);
                db.ExecuteCommand(cmdQuery);

                this.mDatabase = db;
                // In MySQL, LAST_INSERT_ID() is kept per connection, so the insert and this query
                // must run without the connection being closed in between.
                string sqlQuery = string.Format("select LAST_INSERT_ID()");
                DataTable dt = db.ExecQuery(sqlQuery);
                // The new floor's Id is the one generated by the insert above on this same
                // connection.
                this.mId = Convert.ToInt32(dt.Rows[0][0]);

                this.mDatabase = db;

                // DbOpening.AddToDb closes the connection when it finishes, so it is reopened
                // before each link insert and closed again afterwards.
                foreach (DbOpening opening in mOpeningList)
                {
                    // The opening must be stored first so that opening.Id holds its new value for
                    // the link row.
                    opening.AddToDb(db);

                    if (db.Connection.State == ConnectionState.Closed)
                    {
                        db.Connection.Open();
                    }
                    // Links use this floor's Id, which is only valid after the LAST_INSERT_ID()
                    // lookup above.
                    string insertCmd = string.Format("INSERT INTO tbopeningoffloor (FloorId, OpeningId) VALUES ({0},{1})", this.Id, opening.Id);
                    db.ExecuteCommand(insertCmd);
                    if (db.Connection.State == ConnectionState.Open)
                    {
                        db.Connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }
        /// <summary>
        /// Uses the floor's own mDatabase and Id, so the floor must already be loaded or saved. The
        /// opening is added to the in-memory list only after its link row is written; if that
        /// insert throws, the list is unchanged, although the opening row may already exist.
        /// </summary>
        public void AddOpening(DbOpening opening)
        {
            try
            {
                opening.AddToDb(this.mDatabase);
                if (mDatabase.Connection.State == ConnectionState.Closed)
                {
                    mDatabase.Connection.Open();
                }
                string insertCmd = string.Format("INSERT INTO tbopeningoffloor (FloorId, OpeningId) VALUES ({0},{1})", this.Id, opening.Id);
                mDatabase.ExecuteCommand(insertCmd);
                mOpeningList.Add(opening);
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (mDatabase.Connection.State == ConnectionState.Open)
                {
                    mDatabase.Connection.Close();
                }
                throw ex;
            }
        }
        #endregion AddMethods
        #region UpdateMethods
        /// <summary>
        /// Floors cannot be updated in place; every call throws.
        /// </summary>
        public override void UpdateToDb()
        {
            throw new NotSupportedException();
        }
        #endregion UpdateMethods
        #region RemoveMethods
        /// <summary>
        /// Deletes the floor row and its link rows in one transaction and commits or rolls back.
        /// Only after that does it remove each opening, and through it the opening's edge loop,
        /// outside the transaction.
        /// </summary>
        public override void RemoveFromDb()
        {

            if (Database.Connection.State == ConnectionState.Closed)
                Database.Connection.Open();

            using (DbTransaction dbTransaction = Database.StartTransaction())
            {
                try
                {
                    string cmdDelete = string.Format("DELETE FROM tbfloor WHERE Id = {0}", this.Id);
                    Database.ExecuteCommand(cmdDelete, dbTransaction);
                    foreach (DbOpening opening in this.OpeningList)
                    {
                        // Each opening itself is removed after the commit below, since its own
                        // RemoveFromDb closes the connection when done.

                        if (Database.Connection.State == ConnectionState.Closed)
                            Database.Connection.Open();

                        // The same DELETE by FloorId runs once per opening. With three openings it
                        // runs three times and only the first deletes rows; a floor with no
                        // openings runs it not at all.
                        string deleteStr = string.Format("DELETE FROM tbopeningoffloor WHERE FloorId={0}", this.Id);
                        Database.ExecuteCommand(deleteStr, dbTransaction);
                    }

                    // The commit needs an open connection.
                    if (Database.Connection.State == ConnectionState.Closed)
                        Database.Connection.Open();


                    dbTransaction.Commit();

                    if (Database.Connection.State == ConnectionState.Open)
                        Database.Connection.Close();
                }
                catch (Exception ex)
                {
                    // The rollback also needs an open connection, so it is reopened here if an
                    // earlier step closed it.
                    if (Database.Connection.State == ConnectionState.Closed)
                        Database.Connection.Open();

                    dbTransaction.Rollback();
                    if (Database.Connection.State == ConnectionState.Open)
                        Database.Connection.Close();
                    throw ex;
                }
            }
            // Reached only after the commit succeeds. If one opening's removal throws, the floor
            // and link rows are already gone and the remaining openings are left in place.
            foreach (DbOpening opening in this.OpeningList)
            {
                opening.RemoveFromDb();
            }
        }

        //清楚数据库中的floor集合（初始化为空数据集合）
        public static void Clear(DbProject project)
        {
            // Each floor is removed in its own transaction, so a failure partway leaves the floors
            // before it already removed.
            List<DbFloor> floors = GetByProject(project);
            foreach (DbFloor floor in floors)
            {
                floor.RemoveFromDb();
            }
        }
        #endregion RemoveMethods
        #region FromDB

        //根据ProjectId读取该工程下的所有FloorList
        public static List<DbFloor> GetByProject(DbProject project)
        {

            try
            {
                // Loads every floor of the project the way GetFromDB loads one, but also reads Id
                // from each row. Returns an empty list when the table is null or has no rows.
                if (project.Database.Connection.State == ConnectionState.Closed)
                    project.Database.Connection.Open();

                // Despite its name, this list holds floors.
                List<DbFloor> openingList = new List<DbFloor>();
                string sqlQuery = string.Format("SELECT ProjectId,RacId,RmeId,Id FROM tbfloor WHERE ProjectId={0}", project.Id);
                DataTable dt = project.Database.ExecQuery(sqlQuery);

                if (project.Database.Connection.State == ConnectionState.Open)
                    project.Database.Connection.Close();

                if (dt == null || dt.Rows.Count <= 0) return openingList;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int racId = Convert.ToInt32(dt.Rows[i]["RacId"]);
                    int rmeId = Convert.ToInt32(dt.Rows[i]["RmeId"]);
                    int projectId = Convert.ToInt32(dt.Rows[i]["ProjectId"]);
                    int floorID = Convert.ToInt32(dt.Rows[i]["Id"]);
                    // A full project load runs one query per floor, then one per opening and one
                    // per edge loop.
                    DbFloor floor = new DbFloor(projectId, racId, rmeId, GetOpeningsOfFloor(floorID, project.Database));
                    floor.mId = floorID;
                    floor.mDatabase = project.Database;
                    openingList.Add(floor);
                }
                return openingList;

            }
            catch (Exception ex)
            {
                if (project.Database.Connection.State == ConnectionState.Open)
                    project.Database.Connection.Close();
                throw ex;
            }
        }
        #endregion FromDB

        #endregion OuterMethods
    }

    /// <summary>
    /// 洞口对象
    /// </summary> 
    public class DbOpening : DbObject
    {
        #region Properties
        [Description("建筑模型Id")]
        [Category("属性")]
        [DisplayName("建筑模型Id")]
        [ReadOnly(true)]
        public int RacId
        {
            get { return mRacId; }
            set { mRacId = value; }
        }

        /// <summary>
        /// Stored in the ModelId column.
        /// </summary>
        [Category("属性")]
        [Description("模型Id")]
        [DisplayName("模型Id")]
        [ReadOnly(true)]
        public int ModleId
        {
            get { return mModleId; }
            set { mModleId = value; }
        }

        /// <summary>
        /// There is no setter, but the loop object is returned; its Id is what AddToDb and
        /// UpdateToDb write to EdgeLoopId.
        /// </summary>
        [Description("洞口边界路径")]
        [DisplayName("洞口边界路径")]
        [Category("属性")]
        [ReadOnly(true)]
        public DbEdgeLoop EdgeLoop
        {
            get { return mEdgeLoop; }
        }
        [Category("属性")]
        [Description("洞口类型")]
        [DisplayName("洞口类型")]
        [ReadOnly(true)]
        public OpeningType OpeningType
        {
            get { return mOpeningType; }
        }

        /// <summary>
        /// Each read loads the project again with mProjectId and mDatabase, so the opening must
        /// have been loaded or saved; nothing is cached.
        /// </summary>
        [Category("属性")]
        [Description("建筑模型路径")]
        [DisplayName("建筑模型路径")]
        [ReadOnly(true)]
        public string ArchPath
        {
            get { DbProject pj = DbProject.GetFromDB(this.mProjectId,this.mDatabase);
                return pj.RacFilePath;
            
            }
        }

        /// <summary>
        /// Also loads the project on each read. Rst selects RstFilePath, Rme selects RmeFilePath,
        /// and any other OpeningType value returns an empty string.
        /// </summary>
        [Category("属性")]
        [Description("模型路径")]
        [DisplayName("模型路径")]
        [ReadOnly(true)]
        public string ModelPath
        {
            get { DbProject pj = DbProject.GetFromDB(this.mProjectId, this.mDatabase);
                string path = "";
                if(this.mOpeningType==DBService.OpeningType.Rst)
                {path= pj.RstFilePath; }
                else if ( this.mOpeningType==DBService.OpeningType.Rme)
                {
                    path = pj.RmeFilePath;
                }
                return path;
            }
        }
        #endregion Properties
        #region Fields
        private int mProjectId;

        private int mRacId;
        private int mModleId;
        /// <summary>
        /// The only constructor overwrites this with its argument, so a null loop passed in leaves
        /// the field null.
        /// </summary>
        private DbEdgeLoop mEdgeLoop = new DbEdgeLoop();
        /// <summary>
        /// Stored in the database as its integer value and cast back on loading.
        /// </summary>
        public OpeningType mOpeningType;
        #endregion Fields
        #region Constructor

        public DbOpening(int projectId, DbEdgeLoop del, int racId, int modleId, OpeningType openingType)
        {
            this.mProjectId = projectId;
            this.mRacId = racId;
            this.mModleId = modleId;

            this.mOpeningType = openingType;

            this.mEdgeLoop = del;
        }
        #endregion Constructor
        #region OuterMethods

        #region AddMethods
        /// <summary>
        /// Stores the edge loop first with its own AddToDb, then inserts the opening row, reads its
        /// new Id, sets mDatabase and closes the connection.
        /// </summary>
        public override void AddToDb(DataBase.IDatabase db)
        {
            try
            {
                mEdgeLoop.AddToDb(db);
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                // The enum is written as an int; GetFromDB and GetByProject cast it back.
                string cmdQuery = string.Format("INSERT INTO tbopening (ProjectId,RacId, ModelId,EdgeLoopId,OpeningType) VALUES ({0},{1},{2},{3},{4})",
                   this.mProjectId, this.mRacId, this.mModleId, mEdgeLoop.Id, (int)this.mOpeningType);


                db.ExecuteCommand(cmdQuery);

                string sqlQuery = string.Format("select LAST_INSERT_ID()");
                DataTable dt = db.ExecQuery(sqlQuery);
                // As with floors, the new opening's Id is the one generated by the insert above
                // on this same connection; the edge loop is stored first because its Id goes into
                // this row.
                this.mId = Convert.ToInt32(dt.Rows[0][0]);

                // Needed for UpdateToDb, RemoveFromDb, ArchPath and ModelPath, which all go
                // through mDatabase.
                this.mDatabase = db;

                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }

        }
        #endregion AddMethods
        #region FromDb
        //从数据库中读取
        public static DbOpening GetFromDB(int id, DataBase.IDatabase db)
        {
            // Reads the opening row, closes the connection, then loads the edge loop by its stored
            // Id. Returns null only when ExecQuery returns null; an empty table makes Rows[0]
            // throw, and that exception is rethrown.
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                    db.Connection.Open();

                string sqlstr = string.Format("SELECT ProjectId,RacId, ModelId,EdgeLoopId,OpeningType FROM tbopening WHERE ID={0}", id);
                DataTable dt = db.ExecQuery(sqlstr);
                if (db.Connection.State == ConnectionState.Open)
                    db.Connection.Close();
                if (dt == null)
                    return null;


                int projectID = Convert.ToInt32(dt.Rows[0]["ProjectId"]);
                int racId = Convert.ToInt32(dt.Rows[0]["RacId"]);
                int modleId = Convert.ToInt32(dt.Rows[0]["ModelId"]);
                int eTId = Convert.ToInt32(dt.Rows[0]["EdgeLoopId"]);

                DbEdgeLoop dpl = DbEdgeLoop.GetFromDB(eTId, db);
                // Any stored integer casts to OpeningType, even one with no named member;
                // ModelPath then returns an empty string.
                OpeningType opeType = (OpeningType)Convert.ToInt32(dt.Rows[0]["OpeningType"]);

                DbOpening opening = new DbOpening( projectID, dpl, racId, modleId, opeType);
                // The loaded opening holds the stored loop as passed to the constructor.
                opening.mId = id;
                opening.mDatabase = db;

                return opening;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open)
                    db.Connection.Close();
                throw ex;
            }
        }
        //根据工程ID读取洞口对象
        public static List<DbOpening> GetByProject(DbProject project)
        {

            // Returns null when the table is null, otherwise a list that may be empty;
            // DbFloor.GetByProject returns an empty list in both cases.
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed)
                    project.Database.Connection.Open();

                List<DbOpening> openingList = new List<DbOpening>();
                string sqlstr = string.Format("SELECT ProjectId,RacId, ModelId,EdgeLoopId,OpeningType,Id FROM tbopening WHERE ProjectId={0}", project.Id);
                DataTable dt = project.Database.ExecQuery(sqlstr);

                if (project.Database.Connection.State == ConnectionState.Open)
                    project.Database.Connection.Close();

                if (dt == null)
                    return null;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int projectID = Convert.ToInt32(dt.Rows[i]["ProjectId"]);
                    int racId = Convert.ToInt32(dt.Rows[i]["RacId"]);
                    int modleId = Convert.ToInt32(dt.Rows[i]["ModelId"]);
                    int eTId = Convert.ToInt32(dt.Rows[i]["EdgeLoopId"]);

                    // Each edge loop is loaded with its own query, one for each opening row.
                    DbEdgeLoop dpl = DbEdgeLoop.GetFromDB(eTId, project.Database);
                    OpeningType opeType = (OpeningType)Convert.ToInt32(dt.Rows[i]["OpeningType"]);

                    // Openings built here are given their Id and database, which members such as
                    // ArchPath or RemoveFromDb use.
                    DbOpening opening = new DbOpening(projectID, dpl, racId, modleId, opeType);
                    opening.mId = Convert.ToInt32(dt.Rows[i]["Id"]);
                    opening.mDatabase = project.Database;

                    openingList.Add(opening);
                }
                return openingList;

            }
            catch (Exception ex)
            {
                if (project.Database.Connection.State == ConnectionState.Open)
                    project.Database.Connection.Close();
                throw ex;
            }
        }
        #endregion FromDb

        #region UpdateMethods
        /// <summary>
        /// Rewrites every column of the row found by Id from the current fields, including the edge
        /// loop's Id. The edge loop itself is not saved here. Needs Database to be set.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                string cmdQuery = string.Format("UPDATE tbopening SET ProjectId={0},RacId = {1},ModelId={2},EdgeLoopId={3},OpeningType={4} WHERE Id ={5}",
                     mProjectId, this.mRacId, this.mModleId, mEdgeLoop.Id, (int)this.mOpeningType, this.Id);
                Database.ExecuteCommand(cmdQuery);


                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
        }

        #endregion UpdateMethods

        #region RemoveMethods
        //从数据库中移除
        public override void RemoveFromDb()
        {
            // Removes the edge loop first and then the opening row, with no transaction around
            // them; if the edge loop removal throws, the opening row stays.
            try
            {

                string removeCmd = string.Format("DELETE FROM tbopening WHERE Id = {0}", this.Id);

                this.mEdgeLoop.RemoveFromDb();

                // Opened here if closed, whatever state the edge loop removal left the connection
                // in.
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }


                Database.ExecuteCommand(removeCmd);
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
        }

        #endregion RemoveMethods

        #endregion OuterMethods
    }

}

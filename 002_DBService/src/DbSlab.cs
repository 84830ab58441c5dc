/*
 * Represents a TBSLAB row with a project id, two model element ids and a thickness. It also holds
 * an edge loop and a list of openings, which live in their own tables and are tied to the slab
 * through tbedgeloopofslab and tbopeningofslab. The readers load the slab columns first, then
 * GetEdgeLoopOfSlab and GetOpeningsOfSlab follow the link rows to DbEdgeLoop.GetFromDB and
 * DbOpening.GetFromDB. AddToDb writes the slab and then each child with its link row. RemoveFromDb
 * deletes the slab and its link rows in a transaction and only then asks each child to remove
 * itself. ArchPath and RstPath load the owning project on every read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.Data.Common;
using System.Globalization;

namespace DBService
{
    public class DbSlab : DbObject
    {
        /// <summary>
        /// No property exposes it; it is used by insert and update and to look up the project for
        /// ArchPath and RstPath.
        /// </summary>
        private int mProjectId;
        #region 属性

        /// <summary>
        /// The ReadOnly attribute only stops edits in the property grid; code can still assign
        /// RacId and RstId through the setters.
        /// </summary>
        private int mRacId;
        /// <summary>
        /// 建筑模型Id
        /// </summary>
        [Category("属性"), DisplayName("建筑模型Id"), Description("建筑模型Id"), ReadOnly(true)]
        public int RacId
        {
            get { return mRacId; }
            set { mRacId = value; }
        }
        private int mRstId;
        /// <summary>
        /// 结构模型Id
        /// </summary>
        [Category("属性"), DisplayName("结构模型Id"), Description("结构模型Id"), ReadOnly(true)]
        public int RstId
        {
            get { return mRstId; }
            set { mRstId = value; }
        }
        /// <summary>
        /// Labelled in millimetres for display and stored exactly as given, without conversion.
        /// </summary>
        private double mThick;
        /// <summary>
        /// 厚度
        /// </summary>
        [Category("属性"), DisplayName("厚度(mm)"), Description("厚度"), ReadOnly(true)]
        public double Thick
        {
            get { return mThick; }
            set { mThick = value; }
        }

        /// <summary>
        /// The constructor replaces this default. A slab read from the database has null here when
        /// it has no link row in tbedgeloopofslab, which is why RemoveFromDb checks for null.
        /// </summary>
        public DbEdgeLoop mEdgeLoop = new DbEdgeLoop();
        [Category("属性"), DisplayName("边路径"), Description("边路径"), ReadOnly(true)]
        public DbEdgeLoop EdgeLoop
        {
            get { return mEdgeLoop; }
        }

        /// <summary>
        /// The constructor replaces this default with the caller's list. Readers pass the linked
        /// openings, or an empty list when there are none.
        /// </summary>
        public List<DbOpening> mOpeningList = new List<DbOpening>();
        [Category("属性"), DisplayName("洞口集合"), Description("洞口集合"), ReadOnly(true)]
        public List<DbOpening> OpeningList
        {
            get { return mOpeningList; }
        }

        [Category("属性"), DisplayName("建筑模型路径"), Description("建筑模型路径"), ReadOnly(true)]
        public string ArchPath
        {
            get
            {
                // Each read runs a project lookup through mDatabase, so showing both paths costs
                // two queries.
                DbProject project = DbProject.GetFromDB(mProjectId, mDatabase);
                return project.RacFilePath;
            }
        }

        [Category("属性"), DisplayName("结构模型路径"), Description("结构模型路径"), ReadOnly(true)]
        public string RstPath
        {
            get
            {
                DbProject project = DbProject.GetFromDB(mProjectId, mDatabase);
                return project.RstFilePath;
            }
        }
        #endregion

        /// <summary>
        /// Stores the given loop and list references as they are. mId and mDatabase stay unset
        /// until a reader or AddToDb fills them.
        /// </summary>
        public DbSlab(int projectId, int racId, int rstId, double thick, DbEdgeLoop edgeLoop, List<DbOpening> openingList)
        {
            mProjectId = projectId;
            mEdgeLoop = edgeLoop;
            mRacId = racId;
            mRstId = rstId;
            mThick = thick;
            mOpeningList = openingList;
        }

        /// <summary>
        /// Returns null when no slab has this Id. Otherwise further queries load the edge loop and
        /// the openings.
        /// </summary>
        public static DbSlab GetFromDB(int id, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                string str_Slab = string.Format("SELECT ProjectId,Thick,RacId,RstId FROM TBSLAB WHERE Id={0}", id);
                DataTable dt_Slab = db.ExecQuery(str_Slab);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();

                if (dt_Slab == null || dt_Slab.Rows.Count <= 0) return null;

                double thick = Convert.ToDouble(dt_Slab.Rows[0]["Thick"]);
                int RacId = Convert.ToInt32(dt_Slab.Rows[0]["RacId"]);
                int RstId = Convert.ToInt32(dt_Slab.Rows[0]["RstId"]);
                int ProjId = Convert.ToInt32(dt_Slab.Rows[0]["ProjectId"]);
                // Setting mId and mDatabase lets the result be updated, removed or asked for its
                // paths.
                return new DbSlab(ProjId, RacId, RstId, thick, GetEdgeLoopOfSlab(id, db), GetOpeningsOfSlab(id, db)) { mId = id ,mDatabase=db};
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();

                throw ex;
            }
        }

        /// <summary>
        /// Reads every slab in the table, whatever its project.
        /// </summary>
        public static List<DbSlab> GetFromDB(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                List<DbSlab> slabs = new List<DbSlab>();
                string str_slab = string.Format("SELECT Id,ProjectId,Thick,RacId,RstId FROM TBSLAB");
                DataTable dt_slab = db.ExecQuery(str_slab);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();

                // A null table gives an empty list; with zero rows the loop below does not run.
                if (dt_slab == null) return slabs;

                // Each slab adds its own link-table queries plus the child lookups, so the cost
                // grows with the number of slabs and openings.
                for (int i = 0; i < dt_slab.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dt_slab.Rows[i]["Id"]);
                    double thick = Convert.ToDouble(dt_slab.Rows[i]["Thick"]);
                    int RacId = Convert.ToInt32(dt_slab.Rows[i]["RacId"]);
                    int RstId = Convert.ToInt32(dt_slab.Rows[i]["RstId"]);
                    int ProjId = Convert.ToInt32(dt_slab.Rows[i]["ProjectId"]);

                    DbSlab slab = new DbSlab(ProjId, RacId, RstId, thick, GetEdgeLoopOfSlab(id, db), GetOpeningsOfSlab(id, db));
                    slab.mId = id;
                    slab.mDatabase = db;
                    slabs.Add(slab);
                }

                return slabs;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Removes the project's slabs one at a time, each in its own RemoveFromDb transaction. A
        /// failure stops the loop with the earlier slabs already gone.
        /// </summary>
        public static void Clear(DbProject project)
        {
            List<DbSlab> slabs = GetByProject(project);
            foreach (var item in slabs)
                item.RemoveFromDb();
        }

        /// <summary>
        /// Same as GetFromDB(db), filtered to project.Id, and returns an empty list when nothing
        /// matches.
        /// </summary>
        public static List<DbSlab> GetByProject(DbProject project)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed) project.Database.Connection.Open();
                List<DbSlab> slabs = new List<DbSlab>();
                string str_slab = string.Format("SELECT Id,ProjectId,Thick,RacId,RstId FROM TBSLAB WHERE ProjectId={0}", project.Id);
                DataTable dt_slab = project.Database.ExecQuery(str_slab);
                if (project.Database.Connection.State == ConnectionState.Open) project.Database.Connection.Close();

                if (dt_slab == null || dt_slab.Rows.Count <= 0) return slabs;

                for (int i = 0; i < dt_slab.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dt_slab.Rows[i]["Id"]);
                    double thick = Convert.ToDouble(dt_slab.Rows[i]["Thick"]);
                    int RacId = Convert.ToInt32(dt_slab.Rows[i]["RacId"]);
                    int RstId = Convert.ToInt32(dt_slab.Rows[i]["RstId"]);
                    int ProjId = Convert.ToInt32(dt_slab.Rows[i]["ProjectId"]);

                    DbSlab slab = new DbSlab(ProjId, RacId, RstId, thick, GetEdgeLoopOfSlab(id, project.Database), GetOpeningsOfSlab(id, project.Database));
                    slab.mId = id;
                    slab.mDatabase = project.Database;
                    slabs.Add(slab);
                }

                return slabs;
            }
            catch (Exception ex)
            {
                if (project.Database.Connection.State == ConnectionState.Open) project.Database.Connection.Close();
                throw ex;
            }
        }

        #region SQL管理命令

        /// <summary>
        /// Only the first link row is used. Returns null when the slab has no edge loop link.
        /// </summary>
        private static DbEdgeLoop GetEdgeLoopOfSlab(int slabId, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();

                string strcmd = string.Format("SELECT EdgeLoopId FROM tbedgeloopofslab WHERE SlabId={0}", slabId);
                DataTable dt = db.ExecQuery(strcmd);

                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (dt == null || dt.Rows.Count <= 0) return null;
                int edgeLoopId = Convert.ToInt32(dt.Rows[0]["EdgeLoopId"]);

                DbEdgeLoop edgeLoop = DbEdgeLoop.GetFromDB(edgeLoopId, db);
                return edgeLoop;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Runs one DbOpening.GetFromDB per link row and keeps the order of the query result.
        /// </summary>
        private static List<DbOpening> GetOpeningsOfSlab(int slabId, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();

                List<DbOpening> oplist = new List<DbOpening>();
                string str_opening = string.Format("SELECT OpeningId FROM tbopeningofslab WHERE SlabId={0}", slabId);
                DataTable dt = db.ExecQuery(str_opening);

                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int openingId = Convert.ToInt32(dt.Rows[i]["OpeningId"]);
                    DbOpening op = DbOpening.GetFromDB(openingId, db);
                    oplist.Add(op);
                }
                return oplist;
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        #endregion


        #region override

        /// <summary>
        /// Order matters: the slab row first, to get its Id; then the edge loop and its link; then
        /// each opening followed by its link row.
        /// </summary>
        public override void AddToDb(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                // Formatted with the invariant culture, so project 3, RstId 12, RacId 45 and
                // thickness 200.5 give VALUES (3,12,45,200.5).
                string str_slab = string.Format(CultureInfo.InvariantCulture, "INSERT INTO tbslab (projectId, RstId,RacId,Thick) VALUES ({0},{1},{2},{3})", mProjectId, mRstId, mRacId, mThick);
                db.ExecuteCommand(str_slab);
                mDatabase = db;

                // The new slab's Id is the one generated by the insert above on this same
                // connection. It has to be known before the link rows below are written.
                string str_id = string.Format("select LAST_INSERT_ID()");
                DataTable dt_id = db.ExecQuery(str_id);
                mId = Convert.ToInt32(dt_id.Rows[0][0]);
                mDatabase = db;

                // The edge loop and its link row, which the readers and RemoveFromDb expect.
                mEdgeLoop.AddToDb(db);
                // Comes after mEdgeLoop.AddToDb so that mEdgeLoop.Id refers to the row just
                // written.
                Execute(db, "INSERT INTO tbedgeloopofslab (SlabId, EdgeLoopId) VALUES (@p0,@p1)", Id, mEdgeLoop.Id);

                foreach (var item in OpeningList)
                {
                    item.AddToDb(db);
                    // The opening's AddToDb may leave the connection closed, so it is reopened
                    // before the link insert.
                    if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();

                    string str_op = string.Format("INSERT INTO tbopeningofslab (SlabId, OpeningId) VALUES ({0},{1})", Id, item.Id);
                    db.ExecuteCommand(str_op);
                }

                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Rewrites only the slab's own columns; the edge loop, the openings and their link rows
        /// are left as they are.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                string str_update = string.Format(CultureInfo.InvariantCulture, "UPDATE tbslab SET ProjectId={0},RstId = {1},RacId={2},Thick={3} WHERE Id ={4}", mProjectId, mRstId, mRacId, mThick, Id);
                Database.ExecuteCommand(str_update);

                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Deletes the slab row and its link rows in one transaction, then the edge loop and each
        /// opening, whose RemoveFromDb calls run their own commands.
        /// </summary>
        public override void RemoveFromDb()
        {
            // The connection must be open before the transaction is started on it.
            if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();

            using (DbTransaction tr = Database.StartTransaction())
            {
                try
                {
                    string str_slab = string.Format("DELETE FROM tbslab WHERE Id = {0}", Id);
                    Database.ExecuteCommand(str_slab, tr);

                    // The edge loop and the openings are removed after the commit below, since
                    // their own RemoveFromDb closes the connection when done.
                    if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                    string str_edgeloop = string.Format("DELETE FROM tbedgeloopofslab WHERE SlabId={0}", Id);
                    Database.ExecuteCommand(str_edgeloop, tr);

                    foreach (var item in OpeningList)
                    {
                        if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                        string str_op = string.Format("DELETE FROM tbopeningofslab WHERE SlabId={0}", Id);
                        Database.ExecuteCommand(str_op, tr);
                    }

                    // The connection is reopened if needed before committing, because the commit
                    // runs on it.
                    if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                    tr.Commit();
                    if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                }
                catch (Exception ex)
                {
                    // On failure the exception leaves before the child removals below, so the edge
                    // loop and the openings stay in their tables.
                    if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                    tr.Rollback();
                    if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                    throw ex;
                }
            }
            // A slab without an edge loop has nothing to remove here.
            if (mEdgeLoop != null) mEdgeLoop.RemoveFromDb();
            // Openings are removed one by one outside the transaction. A failure here leaves the
            // slab deleted and the later openings still stored.
            foreach (var item in OpeningList)
            {
                item.RemoveFromDb();
            }
        }

        #endregion

        public override string ToString()
        {
            // RstId 12 and RacId 45 give "结构(12)-建筑(45)".
            return string.Format("结构({0})-建筑({1})", mRstId.ToString(), mRacId.ToString());
        }

    }
}

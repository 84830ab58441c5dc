/*
 * Maps a ditch record in table tbditch to an object. The record holds a start point, an end point,
 * a section and a room Id, and the class follows the same load, insert, update and delete scheme
 * as the column class. Loaders turn query rows into instances with their Id and source database
 * attached. AddToDb inserts a row and reads back the generated Id, while UpdateToDb and
 * RemoveFromDb act on the row with that Id through Database. Every database method opens the
 * connection when it is closed and closes it again, on success and on exceptions, before
 * rethrowing; ArchPath looks up the owning project in BimServerDB.Default on each read.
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
    public class DbDitch : DbObject
    {
        /// <summary>
        /// Project key. It is written to and read from ProjectId and used by ArchPath, but it has
        /// no property of its own.
        /// </summary>
        int mProjectId;
        /// <summary>
        /// Null for a loaded row whose SectionType is neither Arc nor Rect.
        /// </summary>
        private SectionParameter mParameter;
        private XYZ mStartPt;

        private XYZ mEndPt;

        /// <summary>
        /// Room Id, exposed as HostRoomId, stored as RoomId and shown by ToString.
        /// </summary>
        private int mRoomId;
        /// <summary>
        /// 截面
        /// </summary>
        [Category("属性"), DisplayName("截面"), ReadOnly(true), Description("截面")]
        public SectionParameter SectionParameter
        {
            get { return mParameter; }
            set { mParameter = value; }
        }
        /// <summary>
        /// 起点
        /// </summary>
        [Category("属性"), DisplayName("起点"), ReadOnly(true), Description("起点")]
        public XYZ StartPt
        {
            get { return mStartPt; }
            set { mStartPt = value; }
        }
        /// <summary>
        /// 终点
        /// </summary>
        [Category("属性"), DisplayName("终点"), ReadOnly(true), Description("终点")]
        public XYZ EndPt
        {
            get { return mEndPt; }
            set { mEndPt = value; }
        }
         /// <summary>
        /// 所属房间Id
        /// </summary>
        [Category("属性"), DisplayName("所属房间Id"), ReadOnly(true), Description("所属房间Id")]
        public int HostRoomId
        {
            get { return mRoomId; }
            set { mRoomId = value; }
        }

        /// <summary>
        /// 建筑模型路径
        /// </summary>
        [Category("属性"), DisplayName("建筑模型路径"), ReadOnly(true), Description("建筑模型路径")]
        public string ArchPath
        {
            get
            {
                // Looks up the project again on every read via BimServerDB.Default rather than
                // through the ditch's own database. Unlike the column class, there is no
                // structural path property here.
                BimServerDB server = BimServerDB.Default;
                DbProject project = DbProject.GetFromDB(mProjectId, server);
                return project.RacFilePath;
            }
        }
        /// <summary>
        /// Creates an unsaved ditch. Id and database are only assigned by the loaders or AddToDb.
        /// </summary>
        public DbDitch(int projectId,int roomId,XYZ startPt, XYZ endPt, SectionParameter sParam)
        {
            mProjectId = projectId;
            mStartPt = startPt;
            mEndPt = endPt;
            mParameter = sParam;
            mRoomId = roomId;
        }
        /// <summary>
        /// Loads all ditches whose ProjectId equals project.Id, converting each row inline and
        /// binding it to the project's database. A null table yields null, not an empty list.
        /// </summary>
        public static List<DbDitch> GetByProject(DbProject project)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed) project.Database.Connection.Open();
                List<DbDitch> colList = new List<DbDitch>();
                // The project Id is an int, so it is formatted straight into the SQL text.
                string selectCmd = string.Format("SELECT Id,ProjectId,RoomId,StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,SectionType,Parameter1,Parameter2 FROM tbditch WHERE ProjectId={0}",project.Id);
                DataTable tbStuff = project.Database.ExecQuery(selectCmd);
                // The connection is closed before rows are converted, because the DataTable
                // already holds the results.
                if (project.Database.Connection.State == ConnectionState.Open) project.Database.Connection.Close();
                if (tbStuff == null) return null;
                for (int i = 0; i < tbStuff.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(tbStuff.Rows[i]["Id"]);
                    int projectId = Convert.ToInt32(tbStuff.Rows[i]["ProjectId"]);
                    int roomId = Convert.ToInt32(tbStuff.Rows[i]["RoomId"]);

                    XYZ startPt = new XYZ(Convert.ToDouble(tbStuff.Rows[i]["StartPtX"]), Convert.ToDouble(tbStuff.Rows[i]["StartPtY"]),
                        Convert.ToDouble(tbStuff.Rows[i]["StartPtZ"]));

                    XYZ endPt = new XYZ(Convert.ToDouble(tbStuff.Rows[i]["EndPtX"]), Convert.ToDouble(tbStuff.Rows[i]["EndPtY"]),
                        Convert.ToDouble(tbStuff.Rows[i]["EndPtZ"]));

                    // The integer column is cast to SectionType. Arc takes one value from
                    // Parameter1, and Rect takes Parameter1 and Parameter2 (for example 400 and
                    // 300). Other values keep sParam null, and Parameter2 of an Arc row is never
                    // read.
                    SectionType sectionType = (SectionType)Convert.ToInt32(tbStuff.Rows[i]["SectionType"]);
                    SectionParameter sParam = null;
                    if (sectionType == SectionType.Arc)
                    {
                        double par1 = Convert.ToDouble(tbStuff.Rows[i]["Parameter1"]);
                        sParam = new SectionParameter(par1);
                    }
                    else if (sectionType == SectionType.Rect)
                    {
                        double par1 = Convert.ToDouble(tbStuff.Rows[i]["Parameter1"]);
                        double par2 = Convert.ToDouble(tbStuff.Rows[i]["Parameter2"]);
                        sParam = new SectionParameter(par1, par2);
                    }

                    DbDitch ditch = new DbDitch(projectId, roomId, startPt, endPt, sParam);
                    // Id and database are base-class fields set after construction, so later
                    // UpdateToDb or RemoveFromDb calls target this row.
                    ditch.mId = id;
                    ditch.mDatabase = project.Database;
                    colList.Add(ditch);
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
        /// Loads one ditch by Id. It returns null when the query yields no table or no rows;
        /// otherwise it reads only the first row.
        /// </summary>
        public static DbDitch GetFromDB(int id,IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                // The Id column is not selected because the requested id is assigned to the object
                // directly.
                string selectCmd = string.Format("SELECT ProjectId,RoomId,StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,SectionType,Parameter1,Parameter2 FROM tbditch WHERE ID={0}", id);
                DataTable tbStuff = db.ExecQuery(selectCmd);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (tbStuff == null || tbStuff.Rows.Count == 0) return null;
                int projectId = Convert.ToInt32(tbStuff.Rows[0]["ProjectId"]);
                int roomId = Convert.ToInt32(tbStuff.Rows[0]["RoomId"]);

                XYZ startPt = new XYZ(Convert.ToDouble(tbStuff.Rows[0]["StartPtX"]), Convert.ToDouble(tbStuff.Rows[0]["StartPtY"]),
                    Convert.ToDouble(tbStuff.Rows[0]["StartPtZ"]));

                XYZ endPt = new XYZ(Convert.ToDouble(tbStuff.Rows[0]["EndPtX"]), Convert.ToDouble(tbStuff.Rows[0]["EndPtY"]),
                    Convert.ToDouble(tbStuff.Rows[0]["EndPtZ"]));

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

                DbDitch ditch = new DbDitch(projectId, roomId, startPt, endPt, sParam);
                ditch.mId = id;
                ditch.mDatabase = db;
                return ditch;
                
            }
            catch (Exception ex)
            {
                // Closes the connection if it is still open after the failure, then rethrows.
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Loads every ditch in tbditch regardless of project, with the same per-row conversion as
        /// GetByProject. A null table gives null.
        /// </summary>
        public static List<DbDitch> GetFromDB(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                List<DbDitch> colList = new List<DbDitch>();
                string selectCmd = string.Format("SELECT Id,ProjectId,RoomId,StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,SectionType,Parameter1,Parameter2 FROM tbditch");
                DataTable tbStuff = db.ExecQuery(selectCmd);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                if (tbStuff == null) return null;
                for (int i = 0; i < tbStuff.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(tbStuff.Rows[i]["Id"]);
                    int projectId = Convert.ToInt32(tbStuff.Rows[i]["ProjectId"]);
                    int roomId = Convert.ToInt32(tbStuff.Rows[i]["RoomId"]);

                    XYZ startPt = new XYZ(Convert.ToDouble(tbStuff.Rows[i]["StartPtX"]), Convert.ToDouble(tbStuff.Rows[i]["StartPtY"]),
                        Convert.ToDouble(tbStuff.Rows[i]["StartPtZ"]));

                    XYZ endPt = new XYZ(Convert.ToDouble(tbStuff.Rows[i]["EndPtX"]), Convert.ToDouble(tbStuff.Rows[i]["EndPtY"]),
                        Convert.ToDouble(tbStuff.Rows[i]["EndPtZ"]));

                    SectionType sectionType = (SectionType)Convert.ToInt32(tbStuff.Rows[i]["SectionType"]);
                    SectionParameter sParam = null;
                    if (sectionType == SectionType.Arc)
                    {
                        double par1 = Convert.ToDouble(tbStuff.Rows[i]["Parameter1"]);
                        sParam = new SectionParameter(par1);
                    }
                    else if (sectionType == SectionType.Rect)
                    {
                        double par1 = Convert.ToDouble(tbStuff.Rows[i]["Parameter1"]);
                        double par2 = Convert.ToDouble(tbStuff.Rows[i]["Parameter2"]);
                        sParam = new SectionParameter(par1, par2);
                    }

                    // Each ditch is bound to the db passed in, so its later updates and deletes go
                    // to the same database.
                    DbDitch ditch = new DbDitch(projectId, roomId, startPt, endPt, sParam);
                    ditch.mId = id;
                    ditch.mDatabase = db;
                    colList.Add(ditch);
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
        /// Inserts this ditch, then binds it to db with the generated key. mParameter, mStartPt and
        /// mEndPt must be set, as their members supply the values.
        /// </summary>
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                // InvariantCulture fixes the decimal separator. A start X of 2.5 is written as 2.5
                // even under a culture that would print 2,5, which would add an extra value to the
                // VALUES list.
                string insertCmd = string.Format(CultureInfo.InvariantCulture, "INSERT INTO tbditch (ProjectId,SectionType, Parameter1,Parameter2,StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,RoomId) VALUES ({0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10})"
                    , this.mProjectId,(int)this.mParameter.SectionType, this.mParameter.Parameter1, this.mParameter.Parameter2,
                    this.mStartPt.X,this.mStartPt.Y,this.mStartPt.Z,this.mEndPt.X,this.mEndPt.Y,this.mEndPt.Z,this.mRoomId);
                db.ExecuteCommand(insertCmd);
                // The new Id is the one generated by the insert above on this same connection.
                string selCmd = string.Format("select LAST_INSERT_ID()");
                DataTable tbMaxId = db.ExecQuery(selCmd);
                // Reads the single cell returned by LAST_INSERT_ID as the new Id.
                mId = Convert.ToInt32(tbMaxId.Rows[0][0]);
                this.mDatabase = db;
                // Closing after the Id is read keeps the insert and the key query in one session.
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Rewrites all stored fields, including ProjectId and RoomId, for the row with this Id. It
        /// goes through the database attached by a loader or AddToDb and formats numbers with
        /// InvariantCulture for the same reason as the insert.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                string cmd = string.Format(CultureInfo.InvariantCulture, "UPDATE tbditch SET ProjectId={0},SectionType = {1},Parameter1={2},Parameter2={3},StartPtX={4},StartPtY={5},StartPtZ={6},EndPtX={7},EndPtY={8},EndPtZ={9},RoomId={10} WHERE Id ={11}",
                    mProjectId,(int)this.mParameter.SectionType, this.mParameter.Parameter1, this.mParameter.Parameter2,this.mStartPt.X,this.mStartPt.Y,this.mStartPt.Z,
                    this.mEndPt.X,this.mEndPt.Y,this.mEndPt.Z,mRoomId,this.Id);
                Database.ExecuteCommand(cmd);
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
            }
            catch (Exception ex)
            {
                // Closes on failure too, then rethrows to the caller.
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Deletes the row with this Id. The object itself keeps its values and Id.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                string delCmd = string.Format("DELETE FROM tbditch WHERE Id = {0}", this.Id);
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
            // For example, HostRoomId 15 gives 基于建筑房间(15).
            return string.Format("基于建筑房间({0})", mRoomId);
        } 
    }
}

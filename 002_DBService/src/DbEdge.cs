using System;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Globalization;
using DataBase;
using Autodesk.Revit.DB;
namespace DBService
{
    /// <summary>
    /// 数据库中的边
    /// </summary>
    public class DbEdge : DbObject
    {

        private XYZ mStartPt;

        private XYZ mEndPt;
        /// <summary>
        /// The bulge is stored and returned exactly as given; this class does no geometry with it.
        /// </summary>
        private double mBulge;
        /// <summary>
        /// 起点
        /// </summary>
        [Category("属性"), DisplayName("起点"), Description("起点")]
        public XYZ StartPt
        {
            get { return mStartPt; }
            set { mStartPt = value; }
        }
        /// <summary>
        /// 终点
        /// </summary>
        [Category("属性"), DisplayName("终点"), Description("终点")]
        public XYZ EndPt
        {
            get { return mEndPt; }
            set { mEndPt = value; }
        }
        /// <summary>
        /// 凸度
        /// </summary>
        [Category("属性"), DisplayName("凸度"), Description("凸度")]
        public double Bulge
        {
            get { return mBulge; }
            set { mBulge = value; }
        }
        /// <summary>
        /// 边的构造函数
        /// </summary>
        /// <param name="startPt"></param>
        /// <param name="endPt"></param>
        /// <param name="bulge"></param>
        public DbEdge(XYZ startPt, XYZ endPt,double bulge)
        {
            mStartPt = startPt;
            mEndPt = endPt;
            mBulge = bulge;
        }
        /// <summary>
        /// Loads the edge with this id. The connection is closed before the rows are converted; on
        /// any error it is closed and the exception is thrown again.
        /// </summary>
        public static DbEdge GetFromDB(int id,IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                string selectCmd = string.Format("SELECT StartPtX,StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,Bulge FROM tbedge WHERE Id={0}", id);
                DataTable tbStuff = db.ExecQuery(selectCmd);
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                XYZ startPt = new XYZ(Convert.ToDouble(tbStuff.Rows[0]["StartPtX"]), Convert.ToDouble(tbStuff.Rows[0]["StartPtY"]),
                    Convert.ToDouble(tbStuff.Rows[0]["StartPtZ"]));
                XYZ endPt = new XYZ(Convert.ToDouble(tbStuff.Rows[0]["EndPtX"]), Convert.ToDouble(tbStuff.Rows[0]["EndPtY"]),
                   Convert.ToDouble(tbStuff.Rows[0]["EndPtZ"]));

                double bulge =Convert.ToDouble(tbStuff.Rows[0]["Bulge"]);
                DbEdge edge = new DbEdge(startPt, endPt, bulge);
                edge.mId = id;
                edge.mDatabase = db;
                return edge;
            }
            catch(Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Inserts this edge and binds it to db. mStartPt and mEndPt must be set.
        /// </summary>
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();
                string insertCmd = string.Format(CultureInfo.InvariantCulture, "INSERT INTO tbedge (StartPtX, StartPtY,StartPtZ,EndPtX,EndPtY,EndPtZ,Bulge) VALUES ({0},{1},{2},{3},{4},{5},{6})"
                   , this.mStartPt.X, this.mStartPt.Y, this.mStartPt.Z,this.mEndPt.X,this.mEndPt.Y,this.mEndPt.Z,this.mBulge);
                db.ExecuteCommand(insertCmd);
                this.mDatabase = db;
                // The new Id is taken as the largest Id in tbedge after the insert. Example: if
                // the highest Id was 4, this edge gets 5.
                string selCmd = string.Format("select max(Id) from tbedge");
                DataTable tbMaxId = db.ExecQuery(selCmd);
                mId = Convert.ToInt32(tbMaxId.Rows[0][0]);
                this.mDatabase = db;
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Writes both points and the bulge to the row with this Id. Database and Id must already
        /// be set by a load or by AddToDb.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                string cmd = string.Format(CultureInfo.InvariantCulture, "UPDATE tbedge SET StartPtX = {0},StartPtY={1},StartPtZ={2},EndPtX={3},EndPtY={4},EndPtZ={5},Bulge={6} WHERE Id ={7}",
                    mStartPt.X, mStartPt.Y,mStartPt.Z, mEndPt.X,mEndPt.Y,mEndPt.Z,mBulge, this.Id);
                Database.ExecuteCommand(cmd);
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                throw ex;
            }
        }
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                string delCmd = string.Format("DELETE FROM tbedge WHERE Id = {0}", this.Id);
                Database.ExecuteCommand(delCmd);
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                throw ex;
            }
        }
        /// <summary>
        /// Deletes this edge inside the caller's transaction. Unlike RemoveFromDb, it neither opens
        /// nor closes the connection, so the caller owns the connection and the commit or rollback.
        /// </summary>
        public void Remove(System.Data.Common.DbTransaction tr)
        {
            try
            {
                string delCmd = string.Format("DELETE FROM tbedge WHERE Id = {0}", this.Id);
                Database.ExecuteCommand(delCmd, tr);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

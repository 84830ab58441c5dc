/*
 * Holds an ordered list of DbEdge objects and exposes it as an IList, and stores a loop in table
 * tbedgeloop as one row per edge linking its EdgeId to a shared LoopId. AddToDb stores each edge,
 * then its link row, under a loop id one above the current maximum. GetFromDB reads the link rows
 * back and loads each edge. Each database method opens the connection if closed and closes it when
 * done, also before rethrowing on failure. The static factories build rectangle and circle loops
 * in memory only, until AddToDb is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBase;
using Autodesk.Revit.DB;

namespace DBService
{
    public class DbEdgeLoop : DbObject, IList<DbEdge>
    {
        List<DbEdge> mEdgeList = new List<DbEdge>();
        /// <summary>
        /// Keeps the given list itself rather than a copy, so later changes through either
        /// reference are seen by both.
        /// </summary>
        public DbEdgeLoop(List<DbEdge> edgeList)
        {
            mEdgeList = edgeList;
        }
        public DbEdgeLoop()
        {
        }
        /// <summary>
        /// Needs at least one edge, since element 0 is read first; the output is edge 0's start
        /// point, then every edge's end point, each with that edge's bulge, e.g. two edges give
        /// "(s0;b0)-(e0;b0)-(e1;b1)".
        /// </summary>
        public override string ToString()
        {
            string str = "";
            str = string.Format("({0},{1},{2};{3})", mEdgeList[0].StartPt.X,mEdgeList[0].StartPt.Y,mEdgeList[0].StartPt.Z,mEdgeList[0].Bulge);
            for (int i = 0; i < mEdgeList.Count; i++)
            {
                str += string.Format("-({0},{1},{2};{3})", mEdgeList[i].EndPt.X, mEdgeList[i].EndPt.Y, mEdgeList[i].EndPt.Z, mEdgeList[i].Bulge);
            }
            return str;
        }
        
        public override void AddToDb(IDatabase db)
        {
            try
            {
                if (db.Connection.State == System.Data.ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                string strQy = string.Format("select max(LoopId) from tbedgeloop");

                System.Data.DataTable dc = db.ExecQuery(strQy);

                int newId = 0;
                // With max 7 the new loop id is 8; on an empty table max returns NULL, the
                // conversion throws, the catch swallows it and the id stays 0.
                if (dc != null && dc.Rows.Count > 0)
                {
                    try
                    {
                        newId = Convert.ToInt32(dc.Rows[0][0]) + 1;
                    }
                    catch (Exception)
                    { }
                }


                foreach (DbEdge item in mEdgeList)
                {
                    // The link row uses item.Id read after this call, so the edge's own insert
                    // must come first; the connection is reopened afterwards in case the edge left
                    // it closed.
                    item.AddToDb(db);
                    if (db.Connection.State == System.Data.ConnectionState.Closed)
                    {
                        db.Connection.Open();
                    }
                    string str = string.Format("INSERT INTO tbedgeloop (EdgeId, LoopId) VALUES ({0},{1})", item.Id,newId);
                    db.ExecuteCommand(str);
                }
                // Recording the id and database here lets RemoveFromDb and UpdateToDb work on this
                // loop later.
                mId = newId;
                mDatabase = db;

                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        public override void RemoveFromDb()
        {
            try
            {
                // Edges are removed one by one first; then all link rows of this loop go in a
                // single DELETE keyed by the inherited Id.
                foreach (DbEdge item in mEdgeList)
                {
                    item.RemoveFromDb();
                }

                if (Database.Connection.State == System.Data.ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }
                string str = string.Format("DELETE FROM tbedgeloop WHERE LoopId = {0}", Id);
                Database.ExecuteCommand(str);

                if (Database.Connection.State == System.Data.ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == System.Data.ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw ex;
            }
        }
        /// <summary>
        /// Rewrites each stored edge; which edges belong to the loop is not changed.
        /// </summary>
        public override void UpdateToDb()
        {
            foreach (DbEdge item in mEdgeList)
            {
                item.UpdateToDb();
            }
        }
        //生成一个新的矩形轮廓
        public static DbEdgeLoop CreatetRectLoop(XYZ xyz, double dWidth, double dHeigh)
        { 
            DbEdgeLoop edgeloop = new DbEdgeLoop();
            // The rectangle is centred on xyz at its Z, width along X and height along Y; with
            // centre (0,0,0), width 4, height 2 the edges run (-2,-1)→(-2,1)→(2,1)→(2,-1)→(-2,-1),
            // all with bulge 0.
            XYZ start = new XYZ(xyz.X - dWidth /2, xyz.Y - dHeigh / 2, xyz.Z);
            XYZ end = new XYZ(xyz.X + dWidth / 2, xyz.Y - dHeigh / 2, xyz.Z);
            XYZ start1 = new XYZ(xyz.X + dWidth / 2, xyz.Y + dHeigh / 2, xyz.Z);
            XYZ end1 = new XYZ(xyz.X - dWidth / 2, xyz.Y + dHeigh / 2, xyz.Z);
            edgeloop.Add(new DbEdge(start, end1, 0));
            edgeloop.Add(new DbEdge(end1, start1, 0));
            edgeloop.Add(new DbEdge(start1, end, 0));
            edgeloop.Add(new DbEdge(end, start, 0));
            return edgeloop; 
        }
        //生成一个新的圆形轮廓
        public static DbEdgeLoop CreateCircleLoop(XYZ xyz, double dDiameter)
        {
            DbEdgeLoop edgeloop = new DbEdgeLoop();
            // Two edges with bulge 1 join the ends of a horizontal diameter and return; diameter 2
            // at the origin gives (-1,0,z)→(1,0,z)→(-1,0,z).
            XYZ start = new XYZ(xyz.X - dDiameter / 2, xyz.Y, xyz.Z);
            XYZ end = new XYZ(xyz.X + dDiameter / 2, xyz.Y, xyz.Z);
            edgeloop.Add(new DbEdge(start, end, 1));
            edgeloop.Add(new DbEdge(end, start, 1));
            return edgeloop;
        }
      
        /// <summary>
        /// 从数据库查询轮廓
        /// </summary>
        /// <param name="EdgeLoopId"></param>
        /// <param name="db"></param>
        /// <returns></returns>
        public static DbEdgeLoop GetFromDB(int EdgeLoopId, IDatabase db)
        {
            try
            {
                if (db.Connection.State == System.Data.ConnectionState.Closed)
                {
                    db.Connection.Open();
                }
                List<DbEdge> edgeList = new List<DbEdge>();
                string str = string.Format("SELECT EdgeId FROM tbedgeloop WHERE LoopId={0} order by EdgeId asc", EdgeLoopId);
                System.Data.DataTable dt = db.ExecQuery(str);
                // The connection is closed before the edges are loaded, and each DbEdge.GetFromDB
                // gets the same db to manage on its own.
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                if (dt == null)
                {
                    return null;
                }
                // Edges come back in ascending EdgeId order; no matching rows give an empty loop
                // rather than null.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int edgeId = Convert.ToInt32(dt.Rows[i]["EdgeId"]);
                    DbEdge newedge = DbEdge.GetFromDB(edgeId,db);
                    edgeList.Add(newedge);
                }
                return new DbEdgeLoop(edgeList) { mId = EdgeLoopId, mDatabase = db };
            }
            catch (Exception ex)
            {
                if (db.Connection.State == System.Data.ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        public int IndexOf(DbEdge item)
        {
            return mEdgeList.IndexOf(item);
        }

        public void Insert(int index, DbEdge item)
        {
            mEdgeList.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            mEdgeList.RemoveAt(index);
        }

        public DbEdge this[int index]
        {
            get
            {
                return mEdgeList[index];
            }
            set
            {
                mEdgeList[index] = value;
            }
        }

        public void Add(DbEdge item)
        {
            mEdgeList.Add(item);
        }
        /// <summary>
        /// Appends the other loop's edges in their order to the end of this list.
        /// </summary>
        public void AddLoop(DbEdgeLoop DbLoop)
        {
            foreach (var item in DbLoop)
            {
                mEdgeList.Add(item);
            }
        }
        public void Clear()
        {
            mEdgeList.Clear();
        }

        public bool Contains(DbEdge item)
        {
            return mEdgeList.Contains(item);
        }

        public void CopyTo(DbEdge[] array, int arrayIndex)
        {
            mEdgeList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return mEdgeList.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(DbEdge item)
        {
            return mEdgeList.Remove(item);
        }

        public IEnumerator<DbEdge> GetEnumerator()
        {
            return mEdgeList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mEdgeList.GetEnumerator();
        }
    }
}

/*
 * Maps rows of tbelementforremove to objects that pair an architectural model id (RacId) with a
 * structural model id (RstId) for one project, and loads, inserts, updates and deletes them
 * through the DbObject helpers Query and Execute. GetByProject and AddToDb set mId and mDatabase,
 * and UpdateToDb and RemoveFromDb then address the row by Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DataBase;

namespace DBService
{
    /// <summary>
    /// 项目中需要剔除的构件：tbelementforremove 中的一行，建筑模型Id与结构模型Id。
    /// </summary>
    public class DbElementForRemove : DbObject
    {
        /// <summary>
        /// Project of the row, set only by the constructor and written back by UpdateToDb; no
        /// property exposes it.
        /// </summary>
        private int mProjectId;

        [Category("属性"), DisplayName("建筑模型Id"), Description("建筑模型Id"), ReadOnly(true)]
        public int RacId { get; set; }

        [Category("属性"), DisplayName("结构模型Id"), Description("结构模型Id"), ReadOnly(true)]
        public int RstId { get; set; }

        public DbElementForRemove(int projectId, int racId, int rstId)
        {
            mProjectId = projectId;
            RacId = racId;
            RstId = rstId;
        }

        public static List<DbElementForRemove> GetByProject(DbProject project)
        {
            List<DbElementForRemove> list = new List<DbElementForRemove>();
            // The Id column is read as well so that the object can later update or delete its own
            // row.
            DataTable table = Query(project.Database, "SELECT Id,RacId,RstId FROM tbelementforremove WHERE ProjectId=@p0", project.Id);
            foreach (DataRow row in table.Rows)
            {
                list.Add(new DbElementForRemove(project.Id, Convert.ToInt32(row["RacId"]), Convert.ToInt32(row["RstId"]))
                    { mId = Convert.ToInt32(row["Id"]), mDatabase = project.Database });
            }
            return list;
        }

        public override void AddToDb(IDatabase db)
        {
            // The insert and LAST_INSERT_ID run as one query, so Rows[0][0] is the id just
            // generated for this row on this connection.
            mId = Convert.ToInt32(Query(db, "INSERT INTO tbelementforremove (ProjectId,RacId,RstId) VALUES (@p0,@p1,@p2); SELECT LAST_INSERT_ID()", mProjectId, RacId, RstId).Rows[0][0]);
            mDatabase = db;
        }

        public override void UpdateToDb()
        {
            Execute(Database, "UPDATE tbelementforremove SET ProjectId=@p0,RacId=@p1,RstId=@p2 WHERE Id=@p3", mProjectId, RacId, RstId, Id);
        }

        public override void RemoveFromDb()
        {
            Execute(Database, "DELETE FROM tbelementforremove WHERE Id=@p0", Id);
        }

        public override string ToString()
        {
            // The structural id comes first: RstId 7 and RacId 3 give "结构(7)-建筑(3)".
            return string.Format("结构({0})-建筑({1})", RstId, RacId);
        }
    }
}

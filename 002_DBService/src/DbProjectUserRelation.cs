/*
 * Represents one row of tbProjectUserRelation, linking a user to a project with a role (UserType)
 * and a Valid flag, where Valid=0 marks a draft entry. The write methods pass their values to
 * Execute through @p placeholders and match rows by the user and project ids. The static loaders
 * query rows and rebuild each relation, loading its user and project again from
 * BimServerDB.Default. Like DbProject, they open the connection only if it is closed and close it
 * after the query and before rethrowing. Relations built by the loaders carry no database of their
 * own, so updates and removals fall back to their project's.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;

#endregion

namespace DBService
{
    public class DbProjectUserRelation : DbObject
    {
        private DbUser mUser;
        private DbProject mProject;
        private UserType mUserType;
        private bool mValid;

        public DbUser User
        {
            get { return mUser; }
            set
            {
                mUser = value;
            }
        }
        public DbProject Project
        {
            get { return mProject; }
            set { mProject = value; }
        }

        public UserType UserType
        {
            get { return mUserType; }
            set
            {
                mUserType = value;
            }
        }

        /// <summary>
        /// ArchEngineer and MEPEngineer get their own labels. Every other value, including an int
        /// read from the table that is not a defined UserType, gets the structural-engineer label.
        /// </summary>
        public string UserTypeString
        {
            get
            {
                switch (mUserType)
                {
                    case UserType.ArchEngineer:
                        {
                            return "建筑工程师";
                        }
                    case UserType.MEPEngineer:
                        {
                            return "水暖电工程师";
                        }

                    default:
                        {
                            return "结构工程师";
                        }
                }
            }
        }

        public bool Valid
        {
            get { return mValid; }
            set { mValid = value; }
        }

        /// <summary>
        /// Nothing is checked here, but the write methods read user and project ids, so both must
        /// be non-null before any of them is called.
        /// </summary>
        public DbProjectUserRelation(DbUser user, DbProject project, UserType userType, bool valid)
        {
            mUser = user;
            mProject = project;
            mUserType = userType;
            mValid = valid;
        }

        /// <summary>
        /// Rows are keyed by UserId and ProjectId. A loaded relation has no database of its own and
        /// uses its project's.
        /// </summary>
        public override void AddToDb(DataBase.IDatabase db)
        {
            // The role is stored as its integer value, which the UserType filters in DbProject's
            // GetAll methods compare against.
            Execute(db, "INSERT INTO tbProjectUserRelation (UserId,ProjectId,UserType,Valid) VALUES (@p0,@p1,@p2,@p3)",
                mUser.Id, mProject.Id, (int)mUserType, mValid);
            mDatabase = db;
        }

        public override void UpdateToDb()
        {
            // ?? uses the database from AddToDb when it is set, otherwise the project's database.
            // Replacing User or Project beforehand changes which row the WHERE matches, and the
            // role is overwritten rather than used as a key.
            Execute(mDatabase ?? mProject.Database, "UPDATE tbProjectUserRelation SET UserType=@p0,Valid=@p1 WHERE UserId=@p2 AND ProjectId=@p3",
                (int)mUserType, mValid, mUser.Id, mProject.Id);
        }

        public override void RemoveFromDb()
        {
            // Deletes every row for this user and project pair, whatever its role.
            Execute(mDatabase ?? mProject.Database, "DELETE FROM tbProjectUserRelation WHERE UserId=@p0 AND ProjectId=@p1", mUser.Id, mProject.Id);
        }

        /// <summary>
        /// 根据项目获取所有项目的用户，每一个都包含成员和角色对象
        /// </summary>
        /// <param name="project"></param>
        /// <returns></returns>
        public static List<DbProjectUserRelation> GetByProject(DbProject project)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed) { project.Database.Connection.Open(); }
                List<DbProjectUserRelation> subRes = new List<DbProjectUserRelation>();
                // The query runs on project.Database, but each user and project below is reloaded
                // from BimServerDB.Default.
                string cmdString = string.Format("select UserId,ProjectId,UserType,Valid from tbProjectUserRelation WHERE ProjectId={0}", project.Id);
                DataTable dt = project.Database.ExecQuery(cmdString);
                if(project.Database.Connection.State == ConnectionState.Open)
                { project.Database.Connection.Close(); }
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each relation gets a newly loaded DbProject, not the object passed in,
                        // so unsaved edits to the argument do not appear on the relations.
                        subRes.Add(new DbProjectUserRelation(
                                       DbUser.GetFromDB(Convert.ToInt32(dt.Rows[i]["UserId"]), BimServerDB.Default),
                                       DbProject.GetFromDB(Convert.ToInt32(dt.Rows[i]["ProjectId"]),
                                                           BimServerDB.Default),
                                       (UserType)Convert.ToInt32(dt.Rows[i]["UserType"]),
                                       Convert.ToBoolean(dt.Rows[i]["Valid"])));
                    }
                }
                return subRes;
            }
            catch (Exception ex)
            {

                if (project.Database.Connection.State == ConnectionState.Open)
                { project.Database.Connection.Close(); }
                throw ex;
            }
        }

        /// <summary>
        /// 获取一个无效的，即待添加的草稿项，这种项在管理工程项目的时候需要显示出来
        /// </summary>
        /// <param name="db"></param>
        /// <returns></returns>
        public static List<DbProjectUserRelation> GetInvalidRelation(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                { db.Connection.Open(); }
                List<DbProjectUserRelation> subRes = new List<DbProjectUserRelation>();
                string cmdString = string.Format("select UserId,ProjectId,UserType,Valid from tbProjectUserRelation where Valid=0");
                DataTable dt = db.ExecQuery(cmdString);
                if (db.Connection.State == ConnectionState.Open)
                { db.Connection.Close(); }
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // A row whose user or project fails to load is skipped, instead of failing
                        // the whole list.
                        try
                        {
                            DbUser user = DbUser.GetFromDB(Convert.ToInt32(dt.Rows[i]["UserId"]), BimServerDB.Default);
                            DbProject project = DbProject.GetFromDB(Convert.ToInt32(dt.Rows[i]["ProjectId"]), BimServerDB.Default);
                            UserType userType = (UserType) Convert.ToInt32(dt.Rows[i]["UserType"]);
                            bool valid = Convert.ToBoolean(dt.Rows[i]["Valid"]);
                            subRes.Add(new DbProjectUserRelation(user, project, userType, valid));
                        }
                        catch
                        {
                        }
                    }
                }
                return subRes;
            }
            catch (Exception ex)
            {

                if (db.Connection.State == ConnectionState.Open)
                { db.Connection.Close(); }
                throw ex;
            }
        }


        /// <summary>
        /// 从数据库中获取所有人工和项目的对应关系数据
        /// </summary>
        public static List<DbProjectUserRelation> GetFromDb(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) { db.Connection.Open(); }
                List<DbProjectUserRelation> subRes = new List<DbProjectUserRelation>();
                // Reads every relation row, valid or not.
                string cmdString = string.Format("select UserId,ProjectId,UserType,Valid from tbProjectUserRelation");
                DataTable dt = db.ExecQuery(cmdString);
                if (db.Connection.State == ConnectionState.Open)
                { db.Connection.Close(); }
                if (dt != null)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Unlike GetInvalidRelation, a single failing user or project load ends
                        // the whole call, and the exception is rethrown.
                        subRes.Add(new DbProjectUserRelation(
                                       DbUser.GetFromDB(Convert.ToInt32(dt.Rows[i]["UserId"]), BimServerDB.Default),
                                       DbProject.GetFromDB(Convert.ToInt32(dt.Rows[i]["ProjectId"]),
                                                           BimServerDB.Default),
                                       (UserType)Convert.ToInt32(dt.Rows[i]["UserType"]),
                                       Convert.ToBoolean(dt.Rows[i]["Valid"])));

                    }
                }
                return subRes;
            }
            catch (Exception ex)
            {

                if (db.Connection.State == ConnectionState.Open)
                { db.Connection.Close(); }
                throw ex;
            }
        }
    }
}

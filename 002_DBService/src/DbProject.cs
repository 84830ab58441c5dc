/*
 * Maps one row of the tbproject table to an object: a name, an information text and three Revit
 * model file paths for the architectural, structural and MEP models. The category, display-name
 * and file-picker attributes let a PropertyGrid edit it. Static loaders build projects from query
 * results by Id, by any one of the three paths, or all at once, and set mId and mDatabase so later
 * instance calls know their row and connection. Instance methods list related users through
 * tbProjectUserRelation and the project's element lists. AddToDb, UpdateToDb and RemoveFromDb
 * write the row back. Each method that runs SQL opens the connection only if it is closed, closes
 * it after the query, and closes it again before rethrowing on failure.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Data;
using MySql.Data.MySqlClient;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

#endregion

namespace DBService
{
    /// <summary>
    /// Inherits the id and database fields from DbObject. The loaders set mId and mDatabase
    /// directly after construction, and the instance methods then read Id and Database.
    /// </summary>
    public class DbProject : DbObject
    {
        /// <summary>
        /// The paths start as empty strings, but the constructor overwrites them with whatever it
        /// is given, including null. AddToDb and UpdateToDb write a null path as an empty string.
        /// </summary>
        private string mRacFilePath = "";
        private string mRstFilePath = "";
        private string mRmeFilePath = "";
        private string mName;
        /// <summary>
        /// Read from and written to the Infomation column of tbproject.
        /// </summary>
        private string mInfomation;

        /// <summary>
        /// Shown in the PropertyGrid under the same category as the other four properties.
        /// FileNameEditor adds a browse button that opens a file dialog, so the architectural model
        /// path can be picked instead of typed.
        /// </summary>
        [Category("属性")]
        [Editor(typeof (FileNameEditor), typeof (UITypeEditor))]
        [Description("建筑模型")]
        [DisplayName("建筑模型")]
        public string RacFilePath
        {
            get { return mRacFilePath; }
            // Nothing is normalized here. Doubled backslashes are collapsed only when the row is
            // written by AddToDb or UpdateToDb, or when a path is looked up.
            set { mRacFilePath = value; }
        }


        [DisplayName("结构模型")]
        [Editor(typeof (FileNameEditor), typeof (UITypeEditor))]
        [Category("属性")]
        [Description("结构模型")]
        public string RstFilePath
        {
            get { return mRstFilePath; }
            set { mRstFilePath = value; }
        }

        [Description("水暖电模型")]
        [Editor(typeof (FileNameEditor), typeof (UITypeEditor))]
        [Category("属性")]
        [DisplayName("水暖电模型")]
        public string RmeFilePath
        {
            get { return mRmeFilePath; }
            set { mRmeFilePath = value; }
        }

         [Category("属性")]
        [DisplayName("名称")]
        [Description("项目名称")]
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }
        [DisplayName("信息")]
        [Category("属性")]
        [Description("项目信息")]
        public string Infomation
        {
            get { return mInfomation; }
            set { mInfomation = value; }
        }

        /// <summary>
        /// Leaves the id and database unset. A project built directly gets them only from AddToDb,
        /// while the static loaders assign them right after calling this constructor.
        /// </summary>
        public DbProject(string name, string infomation, string racPath, string rstPath, string rmePath)
        {
            mName = name;
            mInfomation = infomation;
            mRacFilePath = racPath;
            mRstFilePath = rstPath;
            mRmeFilePath = rmePath;
        }

        /// <summary>
        /// 获取与本项目相关的用户
        /// </summary>
        public List<DbUser> GetAllUser()
        {
            List<DbUser> subRes = new List<DbUser>();
            try
            {
                // Opens the project's connection only when it is closed, and closes it right after
                // the query even if the caller had it open.
                if (Database.Connection.State == ConnectionState.Closed) { Database.Connection.Open(); }
                // Reads every relation row for this project, whatever its UserType or Valid flag,
                // so draft relations are included too.
                string cmdString = string.Format("SELECT UserId FROM tbProjectUserRelation WHERE ProjectId={0}",
                                                 Id);
                DataTable dt = Database.ExecQuery(cmdString);
                if (Database.Connection.State == ConnectionState.Open) { Database.Connection.Close(); }

                // A null table from ExecQuery gives null rather than an empty list, while a table
                // with no rows gives an empty list.
                if (dt == null)
                {
                    
                    return null;
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int userId = Convert.ToInt32(dt.Rows[i]["UserId"]);
                    // Each user is loaded with a separate query against BimServerDB.Default, not
                    // this project's Database. A UserId listed twice in the relation table gives
                    // the same user twice.
                    subRes.Add(DbUser.GetFromDB(userId, BimServerDB.Default));
                }
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                // The connection is closed before the exception goes on to the caller.
                throw ex;
            }
            return subRes;
        }

        /// <summary>
        ///  获取与本项目相关的建筑工程师
        /// </summary>
        public List<DbUser> GetAllArchEngineer()
        {
            List<DbUser> subRes = new List<DbUser>();
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) { Database.Connection.Open(); }
                // Same as GetAllUser, with an added filter on the integer value of
                // UserType.ArchEngineer. That value is the one DbProjectUserRelation.AddToDb
                // stores in the UserType column.
                string cmdString = string.Format("SELECT UserId FROM tbProjectUserRelation WHERE ProjectId={0}" +
                                                 " AND UserType={1}", Id, (int)UserType.ArchEngineer);
                DataTable dt = Database.ExecQuery(cmdString);
                if (Database.Connection.State == ConnectionState.Open) { Database.Connection.Close(); }
                
                if (dt == null)
                {
                    return null;
                }
                
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int userId = Convert.ToInt32(dt.Rows[i]["UserId"]);
                    subRes.Add(DbUser.GetFromDB(userId, BimServerDB.Default));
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
            return subRes;
        }


        /// <summary>
        ///  获取与本项目相关的水暖电工程师
        /// </summary>
        public List<DbUser> GetAllMEPEngineer()
        {
            List<DbUser> subRes = new List<DbUser>();
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) { Database.Connection.Open(); }
                // Same query as GetAllArchEngineer, filtered by the integer value of
                // UserType.MEPEngineer.
                string cmdString = string.Format("SELECT UserId FROM tbProjectUserRelation WHERE ProjectId={0}" +
                                                 " AND UserType={1}", Id, (int)UserType.MEPEngineer);
                
                DataTable dt = Database.ExecQuery(cmdString);
                if (Database.Connection.State == ConnectionState.Open) { Database.Connection.Close(); }
                if (dt == null)
                {
                    if (Database.Connection.State == ConnectionState.Open) { Database.Connection.Close(); }
                    return null;
                }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int userId = Convert.ToInt32(dt.Rows[i]["UserId"]);
                    subRes.Add(DbUser.GetFromDB(userId, BimServerDB.Default));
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
            return subRes;
        }


        /// <summary>
        ///  获取与本项目相关的结构工程师
        /// </summary>
        public List<DbUser> GetAllStructureEngineer()
        {
            List<DbUser> subRes = new List<DbUser>();
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) { Database.Connection.Open(); }
                // Same query as GetAllArchEngineer, filtered by the integer value of
                // UserType.StructureEngineer.
                string cmdString = string.Format("SELECT UserId FROM tbProjectUserRelation WHERE ProjectId={0}" +
                                                 " AND UserType={1}", Id,
                                                 (int)UserType.StructureEngineer);
                
                DataTable dt = Database.ExecQuery(cmdString);
                if (Database.Connection.State == ConnectionState.Open) { Database.Connection.Close(); }
                if (dt == null)
                {
                    
                    return null;
                }
                
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int userId = Convert.ToInt32(dt.Rows[i]["UserId"]);
                    subRes.Add(DbUser.GetFromDB(userId, BimServerDB.Default));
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
            return subRes;
        }


        /// <summary>
        /// 根据Revit的文件位置选择检索与之相关联的项目
        /// </summary>
        /// <param name="doc">一个Revit文档</param>
        /// <returns>获得一个本路径相关联的项目</returns>
        public static DbProject GetProjectByCurrentDoc(Autodesk.Revit.DB.Document doc)
        {
            DbProject res = null;
            try
            {
                string path = "";
                // For a workshared document the central model path is used, so every local copy
                // resolves to the same project. Otherwise the document's own PathName is used.
                if (Assist.RevitVersionFuncs.GetWorksharingCentralFilename(doc) != "")
                {
                    path = Assist.RevitVersionFuncs.GetWorksharingCentralFilename(doc);
                }
                else
                {
                    path = doc.PathName;
                }
                // When both paths are empty, no query runs and null is returned.
                if (path != "")
                {
                    BimServerDB db = BimServerDB.Default;

                    // Lookup order is architecture, then MEP, then structure, and the first match
                    // wins. If a path is the RacPath of project A and the RmePath of project B, A
                    // is returned.
                    res = GetFromDbByRacPath(path, db);

                    if (res == null)
                    {
                        res = GetFromDbByRmePath(path, db);
                    }

                    if (res == null)
                    {
                        res = GetFromDbByRstPath(path, db);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error is shown in a message box and swallowed. The caller then gets null,
                // exactly as when no project matches.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

            return res;
        }

        /// <summary>
        /// 获取本项目中需要剔除的构件
        /// </summary>
        public List<DbElementForRemove> ElementForRemove()
        {
            // Delegates to the element type's GetByProject. This list and the five like it below
            // are the ones RemoveFromDb walks after deleting the project row.
            return DbElementForRemove.GetByProject(this);
        }

        /// <summary>
        /// 获取本项目中需要修改的楼板
        /// </summary>
        public List<DbSlab> SlabToModify()
        {
            return DbSlab.GetByProject(this);
        }

        /// <summary>
        /// 获取本项目中需要修改的梁
        /// </summary>
        public List<DbBeam> BeamToModify()
        {
            return DbBeam.GetByProject(this);
        }

        /// <summary>
        /// 获取本项目中需要修改的柱
        /// </summary>
        public List<DbColumn> ColumnToModify()
        {
            return DbColumn.GetByProject(this);
        }

        /// <summary>
        /// 获取本项目中需要修改的管沟
        /// </summary>
        public List<DbDitch> DitchToModify()
        {
            return DbDitch.GetByProject(this);
        }

        /// <summary>
        /// 获取本项目中需要修改的开口
        /// </summary>
        public List<DbOpening> OpeningToModify()
        {
            return DbOpening.GetByProject(this);
        }

        /// <summary>
        /// 获取本项目中需要修改的墙
        /// </summary>
        public List<DbWall> WallToModify()
        {
            return DbWall.GetByProject(this);
        }

        #region 数据库方法

        /// <summary>
        /// 从数据库中获取ID为id的数据库项目
        /// </summary>
        /// <param name="id">Id，为一个正整数</param>
        /// <param name="db">数据库的访问接口</param>
        public static DbProject GetFromDB(int id, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) { db.Connection.Open(); }
                // The id is formatted into the text as an integer. Only the five text columns are
                // selected, and mId is taken from the argument.
                string cmdString = string.Format("SELECT Name,Infomation, RacPath,RstPath,RmePath FROM tbproject WHERE Id={0}", id);
                DataTable dt = db.ExecQuery(cmdString);
                if (db.Connection.State == ConnectionState.Open) { db.Connection.Close(); }
                if (dt == null) { return null; }
                // Convert.ToString turns a DBNull column into an empty string, so NULL columns
                // become empty text rather than null.
                string name = Convert.ToString(dt.Rows[0]["Name"]);
                string information = Convert.ToString(dt.Rows[0]["Infomation"]);
                string racPath = Convert.ToString(dt.Rows[0]["RacPath"]);
                string rstPath = Convert.ToString(dt.Rows[0]["RstPath"]);
                string rmePath = Convert.ToString(dt.Rows[0]["RmePath"]);
                DbProject subRes = new DbProject(name, information, racPath, rstPath, rmePath);
                subRes.mId = id;
                // Records the database this object was read from, for the instance methods that
                // work on it later.
                subRes.mDatabase = db;
                return subRes;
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
        /// 从数据库中获取与path关联的项目，默认使用建筑项目的路径检索
        /// </summary>
        public static DbProject GetFromDbByRacPath(string racPath, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed)
                { db.Connection.Open(); }
                // The argument passes through WritePathString before escaping, matching how
                // AddToDb and UpdateToDb store paths. The comparison is exact, so a path written
                // with forward slashes does not match one stored with backslashes.
                string cmdString = string.Format("SELECT Id,Name,Infomation, RacPath,RstPath,RmePath FROM tbproject WHERE RacPath='{0}'", EscapeSqlText(WritePathString(racPath)));
                DataTable dt = db.ExecQuery(cmdString);
                if (db.Connection.State == ConnectionState.Open) { db.Connection.Close(); }
                // A null table or no matching rows gives null, which lets GetProjectByCurrentDoc
                // fall through to the next column.
                if (dt == null || dt.Rows.Count <= 0) { return null; }
                // If several projects share this path, only the first row returned is used.
                int id = Convert.ToInt32(dt.Rows[0]["Id"]);
                string name = Convert.ToString(dt.Rows[0]["Name"]);
                string information = Convert.ToString(dt.Rows[0]["Infomation"]);
                string rstPath = Convert.ToString(dt.Rows[0]["RstPath"]);
                string rmePath = Convert.ToString(dt.Rows[0]["RmePath"]);

                // The project keeps racPath exactly as the caller passed it, not the normalized
                // value stored in the row.
                DbProject subRes = new DbProject(name, information, racPath, rstPath, rmePath);
                subRes.mId = id;
                subRes.mDatabase = db;
                return subRes;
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
        /// 从数据库中获取与path关联的项目，默认使用结构项目的路径检索
        /// </summary>
        public static DbProject GetFromDbByRstPath(string rstPath, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) { db.Connection.Open(); }
                // Same lookup as GetFromDbByRacPath, matched against the RstPath column.
                string cmdString = string.Format("SELECT Id,Name,Infomation, RacPath,RstPath,RmePath FROM tbproject WHERE RstPath='{0}'", EscapeSqlText(WritePathString(rstPath)));
                DataTable dt = db.ExecQuery(cmdString);
                if (db.Connection.State == ConnectionState.Open) { db.Connection.Close(); }
                if (dt == null || dt.Rows.Count <= 0) { return null; }
                int id = Convert.ToInt32(dt.Rows[0]["Id"]);
                string name = Convert.ToString(dt.Rows[0]["Name"]);
                string information = Convert.ToString(dt.Rows[0]["Infomation"]);
                string racPath = Convert.ToString(dt.Rows[0]["RacPath"]);
                string rmePath = Convert.ToString(dt.Rows[0]["RmePath"]);

                // rstPath is kept as passed in, while the other two paths come from the row.
                DbProject subRes = new DbProject(name, information, racPath, rstPath, rmePath);
                subRes.mId = id;
                subRes.mDatabase = db;
                return subRes;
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
        /// 从数据库中获取与path关联的项目，默认使用暖通项目的路径检索
        /// </summary>
        public static DbProject GetFromDbByRmePath(string rmePath, DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) { db.Connection.Open(); }
                // Same lookup as GetFromDbByRacPath, matched against the RmePath column.
                string cmdString = string.Format("SELECT Id,Name,Infomation, RacPath,RstPath,RmePath FROM tbproject WHERE RmePath='{0}'", EscapeSqlText(WritePathString(rmePath)));

                DataTable dt = db.ExecQuery(cmdString);
                if (db.Connection.State == ConnectionState.Open) { db.Connection.Close(); }
                if (dt == null || dt.Rows.Count <= 0) { return null; }
                int id = Convert.ToInt32(dt.Rows[0]["Id"]);
                string name = Convert.ToString(dt.Rows[0]["Name"]);
                string information = Convert.ToString(dt.Rows[0]["Infomation"]);
                string racPath = Convert.ToString(dt.Rows[0]["RacPath"]);
                string rstPath = Convert.ToString(dt.Rows[0]["RstPath"]);

                // rmePath is kept as passed in, while the other two paths come from the row.
                DbProject subRes = new DbProject(name, information, racPath, rstPath, rmePath);
                subRes.mId = id;
                subRes.mDatabase = db;
                return subRes;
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
        /// 从数据库中获取所有Project
        /// </summary>
        public static List<DbProject> GetFromDB(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) { db.Connection.Open(); }
                List<DbProject> subRes = new List<DbProject>();
                // There is no WHERE clause, so every project is loaded, and all of them share the
                // same db object.
                string cmdString = string.Format("SELECT Id,Name,Infomation, RacPath,RstPath,RmePath FROM tbproject");
                DataTable dt = db.ExecQuery(cmdString);
                if (db.Connection.State == ConnectionState.Open) { db.Connection.Close(); }
                // A null table gives null, and an empty table gives an empty list.
                if (dt == null) { return null; }
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int id = Convert.ToInt32(dt.Rows[i]["Id"]);
                    string name = Convert.ToString(dt.Rows[i]["Name"]);
                    string information = Convert.ToString(dt.Rows[i]["Infomation"]);
                    string racPath = Convert.ToString(dt.Rows[i]["RacPath"]);
                    string rstPath = Convert.ToString(dt.Rows[i]["RstPath"]);
                    string rmePath = Convert.ToString(dt.Rows[i]["RmePath"]);
                    DbProject newObj = new DbProject(name, information, racPath, rstPath, rmePath);
                    newObj.mId = id;
                    newObj.mDatabase = db;
                    subRes.Add(newObj);
                }
                return subRes;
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
        /// 去掉字符串中的重复的斜线，主要便于路径的操作
        /// </summary>
        /// <param name="path">文件路径</param>
        /// <returns></returns>
        public static string WritePathString(string path)
        {
            // The C# literal "\\\\" is two backslash characters, so each doubled backslash becomes
            // one: the text C:\\Models\\a.rvt becomes C:\Models\a.rvt. Replace scans once without
            // rescanning, so three backslashes become two and four become two. A null path throws
            // here, which is why AddToDb and UpdateToDb check for null first.
            return path.Replace("\\\\", "\\");
        }

        private static string EscapeSqlText(string text)
        {
            // MySqlHelper.EscapeString escapes quote and backslash characters, so values fit
            // inside the single-quoted literals of the commands. A null passes through, and
            // string.Format renders it as an empty string.
            return text == null ? text : MySqlHelper.EscapeString(text);
        }

        #endregion

        #region 重写方法

        /// <summary>
        /// 将自己加入到数据库之中
        /// </summary>
        /// <param name="db">将对象加入到这个数据库之中</param>
        public override void AddToDb(DataBase.IDatabase db)
        {
            try
            {
                string racPath = "";
                string rstPath = "";
                string rmePath = "";
                // Null paths are written as empty strings. Other paths are normalized the same way
                // the path lookups normalize their argument, so a later lookup by the same path
                // can match.
                if (RacFilePath != null) { racPath = WritePathString(RacFilePath); }
                if (RstFilePath != null) { rstPath = WritePathString(RstFilePath); }
                if (RmeFilePath != null) { rmePath = WritePathString(RmeFilePath); }
                

                if (db.Connection.State == ConnectionState.Closed) { db.Connection.Open(); }
                // Id is not in the column list, so the table assigns it.
                string inserCmd = string.Format("INSERT INTO tbproject (Name,Infomation, RacPath,RstPath,RmePath) " +
                                                "VALUES ('{0}','{1}','{2}','{3}','{4}')",
                                                EscapeSqlText(mName), EscapeSqlText(mInfomation), EscapeSqlText(racPath), EscapeSqlText(rstPath), EscapeSqlText(rmePath));
                db.ExecuteCommand(inserCmd);
                // The new Id is read with LAST_INSERT_ID() on the same connection, so inserts
                // from other clients do not affect it.
                string queryCmd = string.Format("SELECT LAST_INSERT_ID()");
                DataTable dt = db.ExecQuery(queryCmd);
                // Row 0, column 0 holds the new id, which replaces any earlier mId. Calling
                // AddToDb twice on the same object inserts two rows and keeps the second id.
                mId = Convert.ToInt32(dt.Rows[0][0]);
                // Records db as this object's database for later updates and removal.
                mDatabase = db;
                if (db.Connection.State == ConnectionState.Open) { db.Connection.Close(); }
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
        /// 使用自己所在的属性去更新数据库
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                string racPath = "";
                string rstPath = "";
                string rmePath = "";
                if (RacFilePath != null) { racPath = WritePathString(RacFilePath); }
                if (RstFilePath != null) { rstPath = WritePathString(RstFilePath); }
                if (RmeFilePath != null) { rmePath = WritePathString(RmeFilePath); }
                // Needs the Id and Database set by a loader or by AddToDb. The UPDATE matches the
                // row by that Id.
                if (Database.Connection.State == ConnectionState.Closed) { Database.Connection.Open(); }
                // All five columns are overwritten, including empty ones. The Id is written inside
                // quotes, and MySQL converts it when comparing with the numeric column.
                string updateCmd = string.Format("UPDATE tbproject SET Name = '{0}',Infomation='{1}',RacPath='{2}',RstPath='{3}',RmePath='{4}' WHERE Id ='{5}'",
                                                  EscapeSqlText(mName), EscapeSqlText(mInfomation), EscapeSqlText(racPath), EscapeSqlText(rstPath), EscapeSqlText(rmePath), Id);

                Database.ExecuteCommand(updateCmd);
                if (Database.Connection.State == ConnectionState.Open) { Database.Connection.Close(); }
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

        /// <summary>
        /// 将自己从数据库中移除
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) { Database.Connection.Open(); }
                // The project row is deleted first. The element lists below are then fetched
                // through this object, which still holds its Id and Database.
                string sqlCmd = string.Format("DELETE FROM tbproject WHERE Id = {0}", Id);
                Database.ExecuteCommand(sqlCmd);
                if (Database.Connection.State == ConnectionState.Open)
                { Database.Connection.Close(); }
                // Each element deletes itself, in this order: removal list, slabs, beams, columns,
                // ditches, walls, then openings.
                foreach (DbElementForRemove item in ElementForRemove())
                {
                    item.RemoveFromDb();
                }
                foreach (DbSlab item in SlabToModify())
                {
                    item.RemoveFromDb();
                }
                foreach (DbBeam item in BeamToModify())
                {
                    item.RemoveFromDb();
                }
                foreach (DbColumn item in ColumnToModify())
                {
                    item.RemoveFromDb();
                }
                foreach (DbDitch item in DitchToModify())
                {
                    item.RemoveFromDb();
                }
                // Walls, like slabs, remove their openings, read with their Id; OpeningToModify
                // then gives the openings of no wall or slab, also with their Id and database.
                foreach (DbWall item in WallToModify())
                {
                    item.RemoveFromDb();
                }
                foreach (DbOpening item in OpeningToModify())
                {
                    item.RemoveFromDb();
                }

            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                // The connection is closed before the exception goes on to the caller.
                throw ex;
            }
        }

        #endregion
        public override string ToString()
        {
            // Gives the display text when the project is shown in a list or combo box.
            return mName;
        }
    }
}

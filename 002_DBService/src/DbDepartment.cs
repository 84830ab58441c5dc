/*
 * Maps rows of tbDepartment to department objects, writes them back, and builds a WinForms
 * TreeView of the department hierarchy from ParentId links. Each database method opens the shared
 * connection if it is closed, runs its SQL through the IDatabase wrapper, and closes the
 * connection again before it returns or rethrows. Loaded departments keep the database they were
 * read from, so later GetAllUsers, AddSubDepartment and RemoveFromDb calls use it; a department
 * made with the short constructor gets one only from AddToDb. FillDepartmentTree loads every
 * department once and hangs children under department 1 by matching ParentId against Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBase;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
namespace DBService {
    public class DbDepartment : DbObject{
        protected string mName="";
        private string description;
        private int parentId;
        public string Name { get { return mName; } set { mName = value; } }
        public string Description { get { return description; } set { description = value; } }
        public int ParentId { get { return parentId; } set { parentId = value; } }

        /// <summary>
        /// Used by the loaders: binding the database here lets instance methods that read mDatabase
        /// run without a prior AddToDb.
        /// </summary>
        public DbDepartment(int id, string name,string desc,int parentId,IDatabase db) {
            this.mId = id;
            mName = name;
            this.ParentId = parentId;
            description = desc;
            this.mDatabase = db;
        }
        /// <summary>
        /// Builds an unsaved department: mId and mDatabase are not set here, and AddToDb assigns
        /// both after the insert.
        /// </summary>
        public DbDepartment(string name, string desc, int parentId) {
            mName = name;
            this.ParentId = parentId;
            description = desc;
        }

        /// <summary>
        /// Null passes through, and string.Format then renders it as empty text between the quotes;
        /// any other value is escaped by MySqlHelper.EscapeString, so a value such as it's becomes
        /// it\'s and stays inside the '{0}' literal.
        /// </summary>
        private static string Escape(string value) {
            return value == null ? null : MySqlHelper.EscapeString(value);
        }

        /// <summary>
        /// Reads the user ids linked to this department, then loads each user through
        /// DbUser.GetFromDB on the same database. That is one query for the links plus one lookup
        /// per user: three linked users make four database calls. A null table or no rows gives an
        /// empty list.
        /// </summary>
        public List<DbUser> GetAllUsers() {
            List<DbUser> returnVal = new List<DbUser>();
            try {
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed) {
                    this.mDatabase.Connection.Open();
                }

                string commandText=string.Format("select UserId from tbDepartmentUserRelation where DepartmentId={0}",this.Id);
                System.Data.DataTable dataTable=mDatabase.ExecQuery(commandText);
                // The connection is closed before the per-user loads, so each DbUser.GetFromDB
                // call starts from a closed connection.
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open) {
                    this.mDatabase.Connection.Close();
                }
                if (dataTable != null) {
                    for (int i = 0; i < dataTable.Rows.Count; i++) {
                        int userId = Convert.ToInt32(dataTable.Rows[i]["UserId"]);
                        returnVal.Add(DbUser.GetFromDB(userId,mDatabase));
                    }
                }
                return returnVal;
            }
            catch (System.Exception ex) {
                // On any failure the connection is closed if it is still open, and the exception
                // is rethrown, so the caller sees the error and the next call finds a closed
                // connection. Every database method in this file ends this way.
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open) {
                    this.mDatabase.Connection.Close();
                }
                throw ex;
            }
        }

        public List<DbDepartment> GetAllSubDepartment(bool isAll) {
            throw new Exception();
        }

        public bool ReName(string newName) {
            throw new Exception();
        }

        /// <summary>
        /// The parent must already carry its database Id, whether loaded or added, because that Id
        /// becomes the child's ParentId. The child is inserted through the parent's database and is
        /// bound to it from then on.
        /// </summary>
        public void AddSubDepartment(DbDepartment department) {
            department.ParentId = this.Id;
            department.AddToDb(this.mDatabase);
        }

        /// <summary>
        /// Binds this object to db only after the insert and the Id read-back succeed. If
        /// LAST_INSERT_ID returns no row, mId keeps its earlier value.
        /// </summary>
        public override void AddToDb(IDatabase db) {
            try {
                if (db.Connection.State == System.Data.ConnectionState.Closed) {
                    db.Connection.Open();

                }
                // The new row's Id is read back on the same connection and stored in mId.
                string commandText=string.Format("INSERT INTO tbDepartment (Name,Description,ParentId) VALUES ('{0}','{1}','{2}')",Escape(this.mName),Escape(this.description),this.parentId);
                db.ExecuteCommand(commandText);
                System.Data.DataTable idTable = db.ExecQuery("SELECT LAST_INSERT_ID()");
                if (idTable != null && idTable.Rows.Count > 0) {
                    this.mId = Convert.ToInt32(idTable.Rows[0][0]);
                }
                mDatabase = db;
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
        /// Overwrites Name, Description and ParentId of the row whose Id matches; if no row
        /// matches, MySQL changes nothing and no error is raised.
        /// </summary>
        public override void UpdateToDb() {
            try {
                if (this.Database.Connection.State == System.Data.ConnectionState.Closed) {
                    this.Database.Connection.Open();
                }
                string commandText=string.Format("UPDATE tbDepartment SET Name = '{0}' ,Description='{1}', ParentId='{2}'  WHERE Id ={3}",
                    Escape(this.Name),Escape(this.description),this.parentId,this.Id);
                this.Database.ExecuteCommand(commandText);

                if (this.Database.Connection.State == System.Data.ConnectionState.Open) {
                    this.Database.Connection.Close();
                }
            }
            catch (System.Exception ex) {
                if (Database.Connection.State == System.Data.ConnectionState.Open) {
                    this.Database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Issues only the one DELETE on tbDepartment by mId; rows in tbDepartmentUserRelation and
        /// departments whose ParentId points here are not touched by this method.
        /// </summary>
        public override void RemoveFromDb() {
            try {
                if (this.mDatabase.Connection.State == System.Data.ConnectionState.Closed) {
                    this.mDatabase.Connection.Open();
                }
                string commandText = string.Format("DELETE FROM tbDepartment WHERE Id = {0}", this.mId);
                mDatabase.ExecuteCommand(commandText);

                if (mDatabase.Connection.State == System.Data.ConnectionState.Open) {
                    this.mDatabase.Connection.Close();
                }
            }
            catch (System.Exception ex) {
                if (mDatabase.Connection.State == System.Data.ConnectionState.Open) {
                    this.mDatabase.Connection.Close();
                }
                throw ex;
            }
        }


        /// <summary>
        /// Returns every department bound to database, or an empty list when the table is null. Id
        /// and ParentId are read through ToString and then Convert.ToInt32, so a NULL ParentId
        /// becomes "" and raises FormatException.
        /// </summary>
        public static List<DbDepartment> GetAllDepartments(IDatabase database) {
            List<DbDepartment> returnVal = new List<DbDepartment>();
            try {
                if (database.Connection.State == System.Data.ConnectionState.Closed) {
                    database.Connection.Open();
                }
                string commandText = string.Format("select Id,Name, Description,ParentId from tbDepartment ");
                System.Data.DataTable dataTable = database.ExecQuery(commandText);
                if (database.Connection.State == System.Data.ConnectionState.Open) {
                    database.Connection.Close();
                }
                if (dataTable != null) {
                    for (int i = 0; i < dataTable.Rows.Count; i++) {
                        int id = Convert.ToInt32(dataTable.Rows[i]["Id"].ToString());
                        string name = dataTable.Rows[i]["Name"].ToString();
                        string defaultView = dataTable.Rows[i]["Description"].ToString();
                        int parentId = Convert.ToInt32(dataTable.Rows[i]["ParentId"].ToString());
                        returnVal.Add(new DbDepartment(id, name, defaultView, parentId, database));
                    }
                }
                return returnVal;
            }
            catch (System.Exception ex) {
                if (database.Connection.State == System.Data.ConnectionState.Open) {
                    database.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Returns null when no row has this id; otherwise only the first row is used.
        /// </summary>
        public static DbDepartment GetDepartment(IDatabase database, int id) {
            DbDepartment returnVal = null;
            try {
                if (database.Connection.State == System.Data.ConnectionState.Closed) {
                    database.Connection.Open();
                }
                string commandText = string.Format("select Id,Name, Description,ParentId from tbDepartment where id='{0}' ",id);
                System.Data.DataTable dataTable = database.ExecQuery(commandText);
                if (database.Connection.State == System.Data.ConnectionState.Open) {
                    database.Connection.Close();
                }
                if (dataTable != null && dataTable.Rows.Count>0) {
                    returnVal = new DbDepartment(Convert.ToInt32(dataTable.Rows[0]["Id"].ToString()),
                        dataTable.Rows[0]["Name"].ToString(),
                        dataTable.Rows[0]["Description"].ToString(),
                        Convert.ToInt32(dataTable.Rows[0]["ParentId"].ToString()), database);
                }
                return returnVal;
            }
            catch (System.Exception ex) {
                if (database.Connection.State == System.Data.ConnectionState.Open) {
                    database.Connection.Close();
                }
                throw ex;
            }
        }
       /// <summary>
       /// The name is escaped before it goes into the query. When several departments share a name,
       /// the first row returned wins, and this query sets no order.
       /// </summary>
       public static DbDepartment GetDepartment(IDatabase database, string name) {
            DbDepartment returnVal = null;
            try {
                if (database.Connection.State == System.Data.ConnectionState.Closed) {
                    database.Connection.Open();
                }
                string commandText = string.Format("select Id,Name, Description,ParentId from tbDepartment where Name='{0}' ",Escape(name));
                System.Data.DataTable dataTable = database.ExecQuery(commandText);
                if (database.Connection.State == System.Data.ConnectionState.Open) {
                    database.Connection.Close();
                }
                if (dataTable != null && dataTable.Rows.Count>0) {
                    returnVal = new DbDepartment(Convert.ToInt32(dataTable.Rows[0]["Id"].ToString()),
                        dataTable.Rows[0]["Name"].ToString(),
                        dataTable.Rows[0]["Description"].ToString(),
                        Convert.ToInt32(dataTable.Rows[0]["ParentId"].ToString()), database);
                }
                return returnVal;
            }
            catch (System.Exception ex) {
                if (database.Connection.State == System.Data.ConnectionState.Open) {
                    database.Connection.Close();
                }

                throw ex;
            }
        }
        /// <summary>
        /// Department 1 is taken as the root; if it does not exist, root is null and
        /// root.ToString() throws. The whole subtree is built before it is added to tv, and then
        /// every node is expanded.
        /// </summary>
        public static void FillDepartmentTree(IDatabase database, TreeView tv) {
            try {
                tv.Nodes.Clear();
                List<DbDepartment> list=GetAllDepartments(database);
                DbDepartment root = GetDepartment(database, 1);
                TreeNode treeNodeRoot = new TreeNode(root.ToString());
                treeNodeRoot.Name = root.Name;
                treeNodeRoot.Tag = root;
                SetChildNode(treeNodeRoot, list);
                tv.Nodes.Add(treeNodeRoot);
                tv.ExpandAll();
            }
            catch (System.Exception ex) {

                throw ex;
            }
         }

        /// <summary>
        /// For each department whose ParentId equals the Id of the department in tn.Tag, creates a
        /// node and recurses into it, so the whole list is scanned once per node. Example: root 1,
        /// A (Id 2, ParentId 1), B (Id 3, ParentId 2) gives root → A → B. ParentId links must form
        /// no cycle, including a department whose ParentId is its own Id, or the recursion never
        /// ends.
        /// </summary>
        private static void SetChildNode(TreeNode tn,List<DbDepartment> cl) {
            foreach (DbDepartment dbd in cl) {
                if (dbd.ParentId == ((DbDepartment)tn.Tag).Id) {
                    TreeNode tnChild = new TreeNode(dbd.ToString());
                    tnChild.Name = dbd.Name;
                    tnChild.Tag = dbd;
                    // Child nodes use image 1, while the root keeps the TreeNode default.
                    tnChild.ImageIndex = 1;
                    SetChildNode(tnChild, cl);
                    tn.Nodes.Add(tnChild);
                }
            }
            
        }

        /// <summary>
        /// Also the text of each tree node, since FillDepartmentTree and SetChildNode pass
        /// ToString() to TreeNode.
        /// </summary>
        public override string ToString() {
            return this.Name;
        }
    }
}

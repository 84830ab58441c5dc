/*
 * Abstract base for a family-library database: subclasses supply the four table objects, and this
 * class adds shared operations on top of them. Static helpers find the local library folder from
 * an ini file, the registry or the assembly's location, and create SQL Server, MySQL or SQLite
 * instances. Export writes a SQLite template file, lets the user pick categories in a comparison
 * dialog, and calls Import on that file with this database as the source. Import copies categories
 * and families into the receiving database through UpdateFamilyFile and DownloadFamily. The tree
 * helpers build WinForms TreeViews from GetAll by matching ParentId values recursively.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Assist;
using Microsoft.Win32;
using System.Data.Common;
using System.Data;
using DBService;

namespace LevelDatabase
{
    /// <summary>
    /// 族库的抽象数据对象
    /// </summary>
    public abstract class RelationDatabase : Database, IDatabase
    {
        /// <summary>
        /// Set by subclass constructors, for example MySqlDatabase.
        /// </summary>
        protected string mName = "";
        /// <summary>
        /// 数据库名称
        /// </summary>
        public string Name
        {
            get { return this.mName; }
        }
        /// <summary>
        /// 族库的主题表
        /// </summary>
        public abstract ISubjectTable SubjectTable { get; }

        /// <summary>
        /// 族库的子目录表
        /// </summary>
        public abstract ICategoryTable CategoryTable { get; }

        /// <summary>
        /// 族对象表
        /// </summary>
        public abstract IObjectTable ObjectTable { get; }

        /// <summary>
        /// 族文件表
        /// </summary>
        public abstract IObjectFileTable ObjectFileTable { get; }

        public const string dbFolder = "FamilyLib";
        public const string dbExName = ".db";

        /// <summary>
        /// 获取默认的本地族库路径
        /// </summary>
        /// <returns></returns>
        public static string GetDefLibPath()
        {
            // Strips the file name and then one more folder, and appends FamilyLib: for example,
            // "C:\App\bin\Lib.dll" becomes "C:\App\bin", then "C:\App", then "C:\App\FamilyLib".
            string path = Assembly.GetExecutingAssembly().Location;
            int pos = path.LastIndexOf(@"\");
            path = path.Substring(0, pos);
            pos = path.LastIndexOf(@"\");
            path = path.Substring(0, pos);
            path += @"\FamilyLib";

            return path;
        }


        /// <summary>
        /// 获取注册表中保存的本地族库路径
        /// </summary>
        /// <returns></returns>
        public static string GetRegistData(string revitVer)
        {
            // Walks HKLM\SOFTWARE down to the product key, picks its highest numeric version
            // subkey, then reads Location from the subkey named by the parameter. Any missing key
            // or non-numeric subkey name throws, and the method then returns "". With subkeys
            // "1.0", "2.5" and "2.10", the result is "2.5", because "2.10" parses as 2.1. If no
            // subkey exceeds 1.0, "1.0" is opened.
            string loc = "";
            try
            {
                RegistryKey hkml = Registry.LocalMachine;
                RegistryKey software = hkml.OpenSubKey("SOFTWARE", false);
                RegistryKey welvivio = software.OpenSubKey("Welvivio", false);
                RegistryKey lib = welvivio.OpenSubKey("GalvoDor", false);
                double ver = 1.0;
                string verStr = "1.0";
                foreach (string v in lib.GetSubKeyNames())
                {
                    if (Convert.ToDouble(v) > ver)
                    {
                        ver = Convert.ToDouble(v);
                        verStr = v;
                    }
                }
                RegistryKey service = lib.OpenSubKey(verStr, false);
                RegistryKey revit = service.OpenSubKey(revitVer, false);
                // dbFolder is appended with no separator, so the stored Location must already end
                // in a path separator.
                loc = revit.GetValue("Location").ToString() + RelationDatabase.dbFolder;
                return loc;
            }
            catch
            {
                return loc;
            }
        }

        /// <summary>
        /// 获取ini文件中保存的本地族库路径
        /// </summary>
        /// <returns></returns>
        public static string GetIniData(string revitVer)
        {
            string loc = "";
            try
            {
                // Any exception from PathIni.ReadPath becomes an empty result, which GetSqliteDB
                // treats as "not configured".
                return PathIni.ReadPath(revitVer);
            }
            catch
            {
                return loc;
            }
        }

        /// <summary>
        /// 获取族库地址
        /// </summary>
        /// <returns></returns>
        public static string GetDefFamilyLibPath()
        {
            // Same two-level strip as GetDefLibPath, but splitting on Path.DirectorySeparatorChar.
            string path = Assembly.GetExecutingAssembly().Location;
            int pos = path.LastIndexOf(Path.DirectorySeparatorChar);
            path = path.Substring(0, pos);
            pos = path.LastIndexOf(Path.DirectorySeparatorChar);
            path = path.Substring(0, pos);
            path += @"\FamilyLib";

            return path;
        }


        /// <summary>
        /// 获取当前版本SqliteDB文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="ver"></param>
        /// <returns></returns>
        public static SqliteDatabase GetSqliteDB(string fileName, string ver)
        {
            // The ini path takes precedence, and the assembly-relative default is used only when
            // it returns "". In both cases the library file must exist in that folder, or an
            // exception is thrown.
            string path = GetIniData(ver);
            if (path == "")
            {
                path = GetDefFamilyLibPath();
                if (path == "")
                {
                    throw new Exception(path + "\n" + "没有检测到本地族库，请安装族库。");
                }
            }
            FileInfo info = new FileInfo(path + @"\" + fileName);
            if (info.Exists)
            {
                return new SqliteDatabase(info.FullName);
            }
            else
            {
                throw new Exception("没有检测到本地族库，请安装族库。");
            }
        }

        /// <summary>
        /// 获取数据库
        /// 不指定数据库
        /// </summary>
        /// <param name="configFileName"></param>
        /// <returns></returns>
        public static RelationDatabase GetSqlServerDb(string configFileName, string dbName)
        {
            // Server, user and password come from Data\Config.xml under the application root.
            string path = AssistFunc.GetAppRootPath() + "\\Data\\" + "Config.xml";
            string server = XmlUtils.GetDataFromConfigFile(path, "Server", "value");
            string uid = XmlUtils.GetDataFromConfigFile(path, "Uid", "value");
            string pwd = XmlUtils.GetDataFromConfigFile(path, "Pwd", "value");
            ConnectData cd = new ConnectData(server, uid, pwd);
            return GetSqlServerDb(cd, dbName);
        }

        /// <summary>
        /// 指定数据库
        /// </summary>
        /// <param name="cd"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public static SqlServerDatabase GetSqlServerDb(ConnectData cd, string dbName)
        {
            return new SqlServerDatabase(dbName, cd);
        }
        /// <summary>
        /// Same configuration read as the SQL Server overload, producing a MySqlDatabase.
        /// </summary>
        public static RelationDatabase GetMySqlDb(string configFileName, string dbName)
        {
            string path = AssistFunc.GetAppRootPath() + "\\Data\\" + "Config.xml";
            string server = XmlUtils.GetDataFromConfigFile(path, "Server", "value");
            string uid = XmlUtils.GetDataFromConfigFile(path, "Uid", "value");
            string pwd = XmlUtils.GetDataFromConfigFile(path, "Pwd", "value");
            ConnectData cd = new ConnectData(server, uid, pwd);
            return GetMySqlDb(cd, dbName);
        }
        public static MySqlDatabase  GetMySqlDb(ConnectData cd, string dbName)
        {
            return new MySqlDatabase(dbName, cd);
        }
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="fileName">导出的文件路径</param>
        /// <returns>true 完成导出操作;false 导出操作失败或取消</returns>
        public bool Export(string fileName)
        {
            try
            {
                byte[] tt;
                tt = Resource1.ResourceManager.GetObject("BaseDb") as byte[];
                FileInfo info = new FileInfo(fileName);
                bool existed = info.Exists;
                if (!existed)
                {
                    WriteFile(tt, fileName);
                }
                SqliteDatabase exportSqlite = new SqliteDatabase(fileName);

                DlgCompare dlgCompare = new DlgCompare(exportSqlite, this);
                // On cancel or failed import only a newly created export file is deleted; a file
                // that already existed before the call is kept.
                if (dlgCompare.ShowDialog() == DialogResult.OK)
                {
                    // The direction is reversed here: the SQLite file receives, and this database
                    // is passed as newDB, the source.
                    if (exportSqlite.Import(this, dlgCompare.CategoryList) == true)
                    {
                        return true;
                    }
                    else
                    {
                        // The SQLite database is disposed before the delete so that it releases
                        // the file.
                        exportSqlite.Dispose();
                        FileInfo file = new FileInfo(fileName);
                        if (!existed)
                            file.Delete();
                        return false;
                    }

                }
                else
                {
                    exportSqlite.Dispose();
                    FileInfo file1 = new FileInfo(fileName);
                    if (!existed)
                        file1.Delete();
                    MessageBox.Show("导出被取消。");
                    return false;
                }
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// 写文件
        /// </summary>
        /// <param name="pReadByte">文件数据byte[]</param> 
        /// <param name="fileName">目标文件路径</param>
        /// <returns></returns>
        public static bool WriteFile(byte[] pReadByte, string fileName)
        {
            // FileMode.OpenOrCreate does not truncate, so writing over a longer existing file
            // would leave its tail in place; Export calls this only when the file does not exist.
            // Returns false on any open or write error, and the finally block closes the stream on
            // every path.
            FileStream pFileStream = null;

            try
            {
                pFileStream = new FileStream(fileName, FileMode.OpenOrCreate);
                pFileStream.Write(pReadByte, 0, pReadByte.Length);
            }
            catch
            {
                return false;
            }
            finally
            {
                if (pFileStream != null)
                    pFileStream.Close();
            }
            return true;
        }

        /// <summary>
        /// 数据库导入
        /// </summary>
        /// <param name="newDB">新导入的数据库</param>
        /// <param name="categoryList">需要导入的新增族</param>
        public bool Import(RelationDatabase newDB, List<CategoryForAdd> categoryList)
        {
            // Each progress entry pairs a category's family count with its name; the bar is
            // advanced by one per family below.
            List<KeyValuePair<int, string>> myList = new List<KeyValuePair<int, string>>();
            foreach (CategoryForAdd item in categoryList)
            {
                KeyValuePair<int, string> v = new KeyValuePair<int, string>(item.FamilyList.Count, item.Category.Name);
                myList.Add(v);
            }
            ProgressBarForm myBar = new ProgressBarForm(myList, "导入导出族库", true);
            try
            {
                foreach (CategoryForAdd category in categoryList)
                {
                    try
                    {
                        this.CategoryTable.Add(category.Category);
                    }
                    catch (Exception)
                    {
                    }

                    foreach (ObjectForAdd family in category.FamilyList)
                    {
                        if (family.Add)
                        {
                            try
                            {
                                // A hit by name means a family with this name already exists in
                                // the target.
                                DbObject oldDbo = this.ObjectTable[family.dbObject.Name];
                                if (oldDbo != null)
                                {
                                    // The GUID lookup tells apart the same family, which may need
                                    // a file update, from a different family that only shares the
                                    // name; in that second case nothing is done.
                                    DbObject newDbo = this.ObjectTable[family.dbObject.Guid];
                                    if (newDbo != null && oldDbo.Equals(newDbo) && oldDbo.Date < family.dbObject.Date)
                                        //更新本地族文件
                                        UpdateFamilyFile(newDB, this, family.dbObject, "rvt");
                                    else if (newDbo == null)
                                        DownloadFamily(newDB, this, family.dbObject, "rvt");
                                }
                                else
                                {
                                    // No name match: a GUID hit means the family exists here under
                                    // another name.
                                    DbObject dbo1 = this.ObjectTable[family.dbObject.Guid];
                                    if (dbo1 != null)
                                    {
                                        // Answering No renames the target's family to the incoming
                                        // name; Yes keeps the existing name.
                                        if (MessageBox.Show("族" + dbo1.Name + "在新导入的族库中名字被更改为：" + family.dbObject.Name + "。是否继续使用原族库中的族名？", "鸿业族库", MessageBoxButtons.YesNo) != DialogResult.Yes)
                                        {
                                            dbo1.Rename(family.dbObject.Name);
                                        }
                                    }
                                    else
                                    {
                                        DownloadFamily(newDB, this, family.dbObject, "rvt");
                                    }
                                }
                            }
                            catch (Exception )
                            {
                            }
                        }
                        // The progress step also counts families not marked Add; the import stops
                        // only when ProgressStep returns false and the bar reports it was stopped.
                        if (!(myBar.ProgressStep(1)) && (myBar.IsStoped))
                        {
                            myBar.Dispose();
                            MessageBox.Show("中断操作！");
                            return false;
                        }
                    }
                }

                myBar.Dispose();

                return true;
            }
            catch (Exception e)
            {
                if (myBar != null)
                {
                    myBar.Dispose();
                }
                throw e;
            }
        }

        /// <summary>
        /// 更新族文件
        /// </summary>
        /// <param name="newDB"></param>
        /// <param name="tagDB"></param>
        /// <param name="family"></param>
        /// <param name="exeName"></param>
        public static void UpdateFamilyFile(RelationDatabase newDB, RelationDatabase tagDB, DbObject family, string exeName)
        {
            // Fetches the family's file with the given extension from the source, replaces it in
            // the target and then updates the target's object row. Errors are shown in a message
            // box and not rethrown.
            try
            {
                FileInfo file = newDB.ObjectFileTable[family, exeName];
                tagDB.ObjectFileTable.Replace(family, file);
                tagDB.ObjectTable.Update(family);
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 下载族文件
        /// </summary>
        /// <param name="newDB"></param>
        /// <param name="tagDB"></param>
        /// <param name="family"></param>
        /// <param name="exeName"></param>
        public static void DownloadFamily(RelationDatabase newDB, RelationDatabase tagDB, DbObject family, string exeName)
        {
            // The file is fetched before the transaction starts. The object row and its file are
            // inserted into the target in one transaction, so a failed file insert also rolls back
            // the object row. The fetched file is deleted in the finally block whether or not the
            // insert succeeds.
            FileInfo file = newDB.ObjectFileTable[family, exeName];
            DbTransaction dbTransaction = null;
            try
            {
                // The parent category is read from the source database by the family's ParentId.
                DbCategory parent = newDB.CategoryTable[family.ParentId];
                dbTransaction = tagDB.StartTransaction();
                tagDB.ObjectTable.Add(parent, family, dbTransaction);
                tagDB.ObjectFileTable.Add(family, file, dbTransaction);
                tagDB.CommitTransaction(dbTransaction);
            }
            catch (System.Exception e)
            {
                tagDB.RollbackTransaction(dbTransaction);
                throw e;
            }
            finally
            {
                file.Delete();
                dbTransaction.Dispose();
            }
        }
        /// <summary>
        /// 填充树格
        /// </summary>
        /// <param name="newDb"></param>
        /// <param name="tv"></param>
        public void Compare(RelationDatabase newDb, TreeView tv)
        {
            // Builds the comparison tree from the source newDb under its first subject;
            // AllSubject()[0] throws when there is no subject. Each category node carries a
            // CategoryForAdd listing the source families that are absent from this database.
            tv.Nodes.Clear();
            List<DbCategory> list = newDb.CategoryTable.GetAll();
            DbSubject subject = newDb.SubjectTable.AllSubject()[0];
            TreeNode rootNode = new TreeNode(subject.ToString());
            rootNode.Name = subject.Name;
            rootNode.Tag = subject;
            SetCategoryNode(rootNode, list, this, newDb);
            tv.Nodes.Add(rootNode);
            tv.ExpandAll();
        }

        /// <summary>
        /// 绑定树格
        /// </summary>
        /// <param name="tree"></param>
        /// <param name="dbs"></param>
        public static void FillTree(TreeView tree, List<RelationDatabase> dbs)
        {
            // Adds one root node per database, in list order.
            try
            {
                tree.Nodes.Clear();
                for (int i = 0, c = dbs.Count(); i < c; i++)
                {
                    DataBaseFillTree(dbs[i], tree);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 将所有的子分类和族对象填充到树格中
        /// </summary>
        /// <param name="db"></param>
        /// <param name="tree"></param>
        static void DataBaseFillTree(RelationDatabase db, TreeView tree)
        {
            try
            {
                // Loading all categories once lets SetChildNode build the whole hierarchy in
                // memory without further queries.
                List<DbCategory> list = db.CategoryTable.GetAll();
                DbSubject subject = db.SubjectTable.AllSubject()[0];
                TreeNode rootNode = new TreeNode(subject.ToString());
                rootNode.Name = subject.Name;
                rootNode.Tag = subject;
                SetChildNode(rootNode, list);
                tree.Nodes.Add(rootNode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 递归设置节点
        /// </summary>
        /// <param name="tn"></param>
        /// <param name="cl"></param>
        static void SetChildNode(TreeNode tn, List<DbCategory> cl)
        {
            // For every node, the whole list is scanned for children whose ParentId equals the
            // node's GUID. A category whose parent is not in the list never appears in the tree.
            foreach (DbCategory c in cl)
            {
                // The root is tagged with a DbSubject and deeper nodes with a DbCategory, so both
                // kinds of parent GUID are handled.
                if (tn.Tag is DbCategory)
                {
                    if (c.ParentId == ((DbCategory)tn.Tag).Guid)
                    {
                        TreeNode node = new TreeNode(c.ToString());
                        node.Name = c.Name;
                        node.Tag = c;
                        node.ImageIndex = 1;
                        // Categories with Limit set are drawn in red.
                        if (c.Limit)
                            node.ForeColor = System.Drawing.Color.Red;
                        SetChildNode(node, cl);
                        tn.Nodes.Add(node);
                    }
                }
                else if (tn.Tag is DbSubject)
                {
                    DbSubject sub = (DbSubject)tn.Tag;
                    if (c.ParentId == sub.Guid)
                    {
                        TreeNode node = new TreeNode(c.ToString());
                        node.Name = c.Name;
                        node.Tag = c;
                        node.ImageIndex = 1;
                        if (c.Limit)
                            node.ForeColor = System.Drawing.Color.Red;
                        SetChildNode(node, cl);
                        tn.Nodes.Add(node);
                    }
                }
            }
        }

        /// <summary>
        /// 递归设置节点，比较新旧族库。
        /// </summary>
        /// <param name="tn"></param>
        /// <param name="cl"></param>
        /// <param name="oldDb"></param>
        /// <param name="newDb"></param>
        static void SetCategoryNode(TreeNode tn, List<DbCategory> cl, RelationDatabase oldDb, RelationDatabase newDb)
        {
            // Uses the same recursion as SetChildNode, but tags nodes with CategoryForAdd so the
            // dialog can pass the chosen categories and families to Import.
            foreach (DbCategory c in cl)
            {
                if (tn.Tag is CategoryForAdd)
                {
                    if (c.ParentId == ((CategoryForAdd)tn.Tag).Category.Guid)
                    {
                        List<DbObject> oldList = oldDb.ObjectTable[c];
                        List<DbObject> newList = newDb.ObjectTable[c];
                        // Except keeps distinct families from the source that have no equal in the
                        // target, using DbObject's equality.
                        List<DbObject> familyList = newList.Except(oldList).ToList<DbObject>();
                        CategoryForAdd cat = new CategoryForAdd(c);
                        foreach (DbObject o in familyList)
                        {
                            cat.FamilyList.Add(new ObjectForAdd(o));
                        }
                        TreeNode node = new TreeNode(c.ToString());
                        node.Name = c.Name;
                        node.Tag = cat;
                        SetCategoryNode(node, cl, oldDb, newDb);
                        tn.Nodes.Add(node);
                    }
                }
                else if (tn.Tag is DbSubject)
                {
                    DbSubject sub = (DbSubject)tn.Tag;
                    if (c.ParentId == sub.Guid)
                    {
                        List<DbObject> oldList = oldDb.ObjectTable[c];
                        List<DbObject> newList = newDb.ObjectTable[c];
                        List<DbObject> familyList = newList.Except(oldList).ToList<DbObject>();
                        CategoryForAdd cat = new CategoryForAdd(c);
                        foreach (DbObject o in familyList)
                        {
                            cat.FamilyList.Add(new ObjectForAdd(o));
                        }
                        TreeNode node = new TreeNode(c.ToString());
                        node.Name = c.Name;
                        node.Tag = cat;
                        SetCategoryNode(node, cl, oldDb, newDb);
                        tn.Nodes.Add(node);
                    }
                }
            }
        }
    }
}

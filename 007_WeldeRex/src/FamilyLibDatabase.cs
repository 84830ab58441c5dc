/*
 * Locates, opens and copies discipline family libraries, held either as SQLite files on disk or as
 * SQL Server or MySQL databases named after the discipline and a version string. The static
 * factory methods build names from the constant base names plus the version. They read the storage
 * mode through ConfigUtils and, for server modes, read the server, user and password from
 * Data\Config.xml under the application root. Instance members work only through the abstract
 * table properties that each concrete database supplies. Export seeds a target file from an
 * embedded template and runs Import on it with this library as the source; Import then copies the
 * chosen families with DownloadFamily or UpdateFamilyFile. FillTree, Compare and their recursive
 * helpers turn the category hierarchy into TreeView nodes, and the Compare path lists only
 * families that the other library lacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Linq;
using Assist;
using DBService;
using LampUseFactorManager;
using LevelDatabase;

namespace WeldeRex
{
    /// <summary>
    /// HYDatabase，用来连接访问服务器上的鸿业族库
    /// </summary>
    public abstract class FamilyLibDatabase : Database
    {
        #region 常量定义.

        /// <summary>
        /// Folder name that GetRegistData appends to the registry Location value; the default-path
        /// code and SearchLocalDB spell the same name as a literal.
        /// </summary>
        public const string dbFolder = "FamilyLib";

        /// <summary>
        /// Base names per discipline. A SQLite file name is base + version + dbExName, so
        /// "Architecture" with version "V3" gives "ArchitectureV3.db". Server database names are
        /// base + version with no extension, and the embedded template resources are keyed by the
        /// bare base name with no version.
        /// </summary>
        public const string ArchDbFileName = "Architecture";
        public const string HvacDbFileName = "HVAC";
        public const string ElectricDbFileName = "Electric";
        public const string PlumbingDbFileName = "Plumbing";
        public const string SystemDbFileName = "System";
        public const string ProjectDbFileName = "Project";
        public const string CompanyDbFileName = "Company";
        public const string MyCollectDbFileName = "MyCollect";
        /// <summary>
        /// Appended only to SQLite file names, never to the SQL Server or MySQL database names
        /// built below.
        /// </summary>
        public const string dbExName = ".db";

        #endregion

        #region 属性

        /// <summary>
        /// Accessors that each concrete database supplies; Import, DownloadFamily,
        /// UpdateFamilyFile, the tree builders and ToString all reach the data through these.
        /// </summary>
        public abstract ISubjectTable SubjectTable { get; }

        public abstract ICategoryTable CategoryTable { get; }

        public abstract ICategoryParamTable CategoryParamTable { get; }

        public abstract IFamilyTable FamilyTable { get; }

        public abstract IFamilyParamTable FamilyParamTable { get; }

        public abstract ITypeTable TypeTable { get; }

        public abstract IFamilyFileTable FamilyFileTable { get; }

        public abstract IFamilyImgTable FamilyImgTable { get; }

        /// <summary>
        /// Returns mName unchanged; it starts as an empty string.
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        protected string mName = "";

        #endregion

        /// <summary>
        /// Protected, so instances come only from subclasses such as SqliteDatabase,
        /// SqlServerDatabase and MySqlDatabase, which the factory methods return.
        /// </summary>
        protected FamilyLibDatabase()
        {
        }

        #region 方法
        /// <summary> 从指定路径里获取各专业的数据库</summary>
        /// <param name="path">指定路径</param>
        /// <returns>数据库的集合</returns>
        public static List<FamilyLibDatabase> GetUserDbs(string path,string version)
        {
            // Uses the path overload, which creates the folder and writes any missing file from
            // its embedded template. So for these five disciplines it returns a database rather
            // than null, and a write or open failure throws out of this method.
            var dbs = new List<FamilyLibDatabase>();
            var arDb = FamilyLibDatabase.GetSqliteDB(path, SubjectType.Architecture,version);
            //电子通用
            var eDb = FamilyLibDatabase.GetSqliteDB(path, SubjectType.Electric, version);
            var vDb = FamilyLibDatabase.GetSqliteDB(path, SubjectType.HVAC,version);
            var plDb = FamilyLibDatabase.GetSqliteDB(path, SubjectType.Plumbing,version);
            var syDb = FamilyLibDatabase.GetSqliteDB(path, SubjectType.System,version);

            // Kept in the fixed order Architecture, Electric, HVAC, Plumbing, System, the same
            // order that GetLocalDbs and GetDbs use.
            if (arDb != null)
            {
                dbs.Add(arDb);
            }
            //电子通用
            if (eDb != null)
            {
                dbs.Add(eDb);
            }


            if (vDb != null)
            {
                dbs.Add(vDb);
            }


            if (plDb != null)
            {
                dbs.Add(plDb);
            }


            if (syDb != null)
            {
                dbs.Add(syDb);
            }
            return dbs;
        }

        /// <summary>
        /// Holds only the System library, resolved through PathIni or the default folder; a missing
        /// file throws rather than giving an empty list.
        /// </summary>
        public static List<FamilyLibDatabase> GetLocalSystemDb(string version)
        {
            var dbs = new List<FamilyLibDatabase>();
            dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.System,version));
            return dbs;
        }

        /// <summary>
        /// Each call throws when its file is absent, so one missing discipline makes the whole
        /// method throw and no partial list is returned.
        /// </summary>
        public static List<FamilyLibDatabase> GetLocalDbs(string version)
        {
            var dbs = new List<FamilyLibDatabase>();
            dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.Architecture,version));
            dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.Electric,version));
            dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.HVAC,version));
            dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.Plumbing,version));
            dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.System,version));
            return dbs;
        }

        /// <summary>
        /// Server, Uid and Pwd are read from Data\Config.xml under the application root and wrapped
        /// in ConnectData. dbName is used exactly as given, with no version suffix added.
        /// </summary>
        public static FamilyLibDatabase GetSqlServerProjectDb(string configFileName, string dbName)
        {
            var curPath = AssistFunc.GetAppRootPath()+ "\\Data\\Config.xml";
            string server = XmlUtils.GetDataFromConfigFile(curPath, "Server", "value");
            string uid = XmlUtils.GetDataFromConfigFile(curPath, "Uid", "value");
            string pwd = XmlUtils.GetDataFromConfigFile(curPath, "Pwd", "value");
            var cd =new ConnectData(server,uid,pwd);
            return FamilyLibDatabase.GetSqlServerDB(dbName,cd);
        }

        /// <summary>
        /// Same settings read as GetSqlServerProjectDb, but the result is a MySQL database of the
        /// given name.
        /// </summary>
        public static FamilyLibDatabase GetMySqlProjectDb(string configFileName, string dbName)
        {
            var curPath = AssistFunc.GetAppRootPath() + "\\Data\\Config.xml";
            string server = XmlUtils.GetDataFromConfigFile(curPath, "Server", "value");
            string uid = XmlUtils.GetDataFromConfigFile(curPath, "Uid", "value");
            string pwd = XmlUtils.GetDataFromConfigFile(curPath, "Pwd", "value");
            var cd = new ConnectData(server, uid, pwd);
            return FamilyLibDatabase.GetMySqlDB(dbName, cd);
        }


 


        /// <summary>
        /// The mode stored under "族库类型" for this version picks the source. Local and user modes
        /// give SQLite files, server mode gives five MySQL discipline databases, and company mode
        /// gives a single MySQL database.
        /// </summary>
        public static List<FamilyLibDatabase> GetDbs(string version)
        {
            var dbs = new List<FamilyLibDatabase>();

            // Any exception ends the work silently, including a missing local file thrown by
            // GetSqliteDB. The returned list then holds only the disciplines added before the
            // failure, possibly none.
            try
            {
                var dbData = ConfigUtils.ReadFamilyLibXmlFile("族库类型", version);
                // Local mode: that overload throws instead of returning null for a missing file,
                // so the first absent discipline stops the sequence through the catch below. Each
                // discipline is opened twice, once for the test and once for the instance that is
                // added.
                if (dbData is LocalDbData)
                {

                    if (FamilyLibDatabase.GetSqliteDB(SubjectType.Architecture,version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.Architecture,version));
                    }
                    //电子通用
                    if (FamilyLibDatabase.GetSqliteDB(SubjectType.Electric, version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.Electric, version));
                    }
                    if (FamilyLibDatabase.GetSqliteDB(SubjectType.HVAC,version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.HVAC,version));
                    }

                    if (FamilyLibDatabase.GetSqliteDB(SubjectType.Plumbing,version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.Plumbing,version));
                    }

                    if (FamilyLibDatabase.GetSqliteDB(SubjectType.System, version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(SubjectType.System,version));
                    }
                }
                else if (dbData is UserDbData)
                {
                    string path = (dbData as UserDbData).DatabasePath;
                    if (FamilyLibDatabase.GetSqliteDB(path, SubjectType.Architecture,version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(path, SubjectType.Architecture, version));
                    }

                    //电子通用
                    if (FamilyLibDatabase.GetSqliteDB(path, SubjectType.Electric, version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(path, SubjectType.Electric, version));
                    }

                    if (FamilyLibDatabase.GetSqliteDB(path, SubjectType.HVAC,version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(path, SubjectType.HVAC, version));
                    }
                    if (FamilyLibDatabase.GetSqliteDB(path, SubjectType.Plumbing,version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(path, SubjectType.Plumbing,version));
                    }
                    if (FamilyLibDatabase.GetSqliteDB(path, SubjectType.System,version) != null)
                    {
                        dbs.Add((FamilyLibDatabase)FamilyLibDatabase.GetSqliteDB(path, SubjectType.System,version));
                    }
                }
                else if (dbData is ServerDbData)
                {
                    var curPath = AssistFunc.GetAppRootPath() + "\\Data\\Config.xml";
                    string server = XmlUtils.GetDataFromConfigFile(curPath, "Server", "value");
                    string uid = XmlUtils.GetDataFromConfigFile(curPath, "Uid", "value");
                    string pwd = XmlUtils.GetDataFromConfigFile(curPath, "Pwd", "value");
                    var cd = new ConnectData(server, uid, pwd);
                    var mhvacDb = FamilyLibDatabase.GetMySqlDB(SubjectType.HVAC, version, cd);
                    var marchDb = FamilyLibDatabase.GetMySqlDB(SubjectType.Architecture, version, cd);
                    //电子通用
                    var melectricDb = FamilyLibDatabase.GetMySqlDB(SubjectType.Electric, version, cd);
                    var mplDb = FamilyLibDatabase.GetMySqlDB(SubjectType.Plumbing, version, cd);
                    var mSysDb = FamilyLibDatabase.GetMySqlDB(SubjectType.System, version, cd);
                    dbs.Add(marchDb);
                    dbs.Add(melectricDb);
                    dbs.Add(mhvacDb);
                    dbs.Add(mplDb);
                    dbs.Add(mSysDb);
                }
                else if (dbData is CompanyDbData)
                {
                    var curPath = AssistFunc.GetAppRootPath() + "\\Data\\Config.xml";
                    string server = XmlUtils.GetDataFromConfigFile(curPath, "Server", "value");
                    string uid = XmlUtils.GetDataFromConfigFile(curPath, "Uid", "value");
                    string pwd = XmlUtils.GetDataFromConfigFile(curPath, "Pwd", "value");
                    var cd = new ConnectData(server, uid, pwd);
                    var cDb = FamilyLibDatabase.GetMySqlDB(SubjectType.Company, version, cd);
                    dbs.Add(cDb);
                }
            }
            catch
            {
            }

            return dbs;
        }


        /// <summary>
        /// Returns the single library of subject st, or null when the type is not recognised or an
        /// exception occurs. User mode opens the file from DatabasePath; server mode uses SQL
        /// Server here while GetDbs uses MySQL.
        /// </summary>
        public static FamilyLibDatabase GetDb(string version, SubjectType st)
        {
            // Also stays null when the configured mode is CompanyDbData, since no branch below
            // handles it.
            FamilyLibDatabase db = null;
            try
            {
                var dbData = ConfigUtils.ReadFamilyLibXmlFile("族库类型", version);
                if (dbData is LocalDbData)
                {
                    db = FamilyLibDatabase.GetSqliteDB(st, version);
                }
                else if (dbData is UserDbData)
                {
                    db = FamilyLibDatabase.GetSqliteDB((dbData as UserDbData).DatabasePath, st, version);
                }
                else if (dbData is ServerDbData)
                {
                    var curPath = AssistFunc.GetAppRootPath() + "\\Data\\Config.xml";
                    string server = XmlUtils.GetDataFromConfigFile(curPath, "Server", "value");
                    string uid = XmlUtils.GetDataFromConfigFile(curPath, "Uid", "value");
                    string pwd = XmlUtils.GetDataFromConfigFile(curPath, "Pwd", "value");
                    var cd = new ConnectData(server, uid, pwd);
					
					db = FamilyLibDatabase.GetSqlServerDB(st, version, cd);
                }
            }
            catch
            {
            }
            return db;
        }

        /// <summary>
        /// 返回指定计算机默认族库所在的路径
        /// </summary>
        /// <returns> 族库文件路径 </returns>
        public static string GetDefFamilyLibPath()
        {
            // Climbs two folders above the running assembly: "D:\Root\Bin\Lib.dll" becomes
            // "D:\Root\Bin", then "D:\Root", then "D:\Root\FamilyLib".
            var path = System.Reflection.Assembly.GetExecutingAssembly().Location;

            var end = path.LastIndexOf(Path.DirectorySeparatorChar);
            path = path.Substring(0, end);

            end = path.LastIndexOf(Path.DirectorySeparatorChar);
            path = path.Substring(0, end);
            // Joined with a literal backslash, which matches Path.DirectorySeparatorChar on
            // Windows.
            path += "\\FamilyLib";

            return path;
        }


        
        //获取注册表中族库的位置
        public static string GetRegistData(string revitVer)
        {
            // Returns "" when any key along the way is absent, because OpenSubKey then returns
            // null and the next call throws into the catch. It also returns "" when a version
            // subkey name is not a number.
            string path = "";
            try
            {
                Microsoft.Win32.RegistryKey currentMachine = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey softblock = currentMachine.OpenSubKey("SOFTWARE", false);
                Microsoft.Win32.RegistryKey hongyeblock = softblock.OpenSubKey("Welvivio", false);
                Microsoft.Win32.RegistryKey familyLibRestKye = hongyeblock.OpenSubKey("GalvoDor", false);
                double lastVer = 1.0;
                string lastSubKeyName = "1.0";
                foreach (var verSubKyeName in familyLibRestKye.GetSubKeyNames())
                {
                    if (Convert.ToDouble(verSubKyeName)>lastVer)
                    {
                        lastVer = Convert.ToDouble(verSubKyeName);
                        lastSubKeyName = verSubKyeName;
                    }
                }
              
                Microsoft.Win32.RegistryKey versionBlock = familyLibRestKye.OpenSubKey(lastSubKeyName, false);
                Microsoft.Win32.RegistryKey revitVerBlock = versionBlock.OpenSubKey(revitVer, false);
                // The Location value is joined to "FamilyLib" with no separator, so it must
                // already end with one: "D:\Lib\" gives "D:\Lib\FamilyLib".
                path = revitVerBlock.GetValue("Location").ToString() + FamilyLibDatabase.dbFolder;
                return path;
            }
            catch
            {
                return path;
            }
        }

        /// <summary>
        /// Resolves the library folder from PathIni for this version and falls back to the folder
        /// two levels above the assembly, then opens base + version + ".db" there.
        /// </summary>
        public static SqliteDatabase GetSqliteDB(SubjectType sType, string version)
        {
            string path = "";
            path = PathIni.ReadPath(version);
            // A non-empty PathIni entry always wins over the default folder.
            if (path == "")
            {
                    //默认路径
                    path = GetDefFamilyLibPath();
                    if (path == "")
                    {
                        throw new Exception( path + "\n没有检测到本地族库，请安装族库。");
                    }
            }
          
            // Example: System with version "V3" opens "<folder>\SystemV3.db". Company has no case
            // here and returns null instead of throwing.
            switch (sType)
            {
                case SubjectType.Architecture:
                    var file_arch = new FileInfo(path + "\\" + ArchDbFileName + version+ dbExName);
                    // Every case throws the same "not installed" message for a missing file rather
                    // than returning null, so callers must catch it.
                    if (!file_arch.Exists)
                    {
                        throw new Exception("没有检测到本地族库，请安装族库。");
                    }
                    var db_arch = new SqliteDatabase(file_arch.FullName);
                    return db_arch;
                case SubjectType.Electric:
                    var file_elec = new FileInfo(path + "\\" + ElectricDbFileName + version + dbExName);
                    if (!file_elec.Exists)
                    {
                        throw new Exception("没有检测到本地族库，请安装族库。");
                    }
                    var db_elec = new SqliteDatabase(file_elec.FullName);
                    return db_elec;
                case SubjectType.HVAC:
                    var file_hvac = new FileInfo(path + "\\" + HvacDbFileName + version + dbExName);
                    if (!file_hvac.Exists)
                    {
                        throw new Exception("没有检测到本地族库，请安装族库。");
                    }
                    var db_hvac = new SqliteDatabase(file_hvac.FullName);
                    return db_hvac;
                case SubjectType.Plumbing:
                    var file_plu = new FileInfo(path + "\\" + PlumbingDbFileName + version + dbExName);
                    if (!file_plu.Exists)
                    {
                        throw new Exception("没有检测到本地族库，请安装族库。");
                    }
                    var db_plu = new SqliteDatabase(file_plu.FullName);
                    return db_plu;
                case SubjectType.System:
                    var file_sys = new FileInfo(path + "\\" + SystemDbFileName + version + dbExName);
                    if (!file_sys.Exists)
                    {
                        throw new Exception("没有检测到本地族库，请安装族库。");
                    }
                    var db_sys = new SqliteDatabase(file_sys.FullName);
                    return db_sys;
                case SubjectType.Project:
                    var file_pro = new FileInfo(path + "\\" + ProjectDbFileName + version + dbExName);
                    if (!file_pro.Exists)
                    {
                        throw new Exception("没有检测到本地族库，请安装族库。");
                    }
                    var db_pro = new SqliteDatabase(file_pro.FullName);
                    return db_pro;
                case SubjectType.MyCollect:
                    var file_col = new FileInfo(path + "\\" + MyCollectDbFileName + version + dbExName);
                    if (!file_col.Exists)
                    {
                        throw new Exception("没有检测到本地族库，请安装族库。");
                    }
                    var db_col = new SqliteDatabase(file_col.FullName);
                    return db_col;
                default:
                    return null;
            }
        }

        /// <summary>
        /// fileName is taken as the complete file name, extension included, such as a name from
        /// GetDefDbName. The folder rules and the throw on a missing file are the same as in the
        /// SubjectType overload.
        /// </summary>
        public static SqliteDatabase GetSqliteDB(string fileName,string ver)
        {
            string path = PathIni.ReadPath(ver);

            if (path != "")
            {
                var file = new FileInfo(path + "\\" + fileName);
                if (!file.Exists)
                {
                    throw new Exception("没有检测到本地族库，请安装族库。");
                }
                var local_db = new SqliteDatabase(file.FullName);
                return local_db;
            }
            else
            {
                var filedef = new FileInfo(GetDefFamilyLibPath() + "\\" + fileName);
                if (!filedef.Exists)
                {
                    throw new Exception("没有检测到本地族库，请安装族库。");
                }
                var local_db = new SqliteDatabase(filedef.FullName);
                return local_db;
            }
        }

        /// <summary> 用用户指定的文件作为族库文件，并返回用于操作该文件的SQLite数据库 </summary>
        /// <param name="path">族库文件路径</param>
        /// <param name="sType">族库的专业类型</param>
        /// <returns>用于操作族库的SQLite数据库</returns>
        public static SqliteDatabase GetSqliteDB(string path, SubjectType sType, string version)
        {
            // Never throws for a missing file: it creates the folder and seeds the file from the
            // embedded template. MyCollect and Company have no case and return null.
            switch (sType)
            {
                case SubjectType.Architecture:
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    var sarch_path = path + "\\" + ArchDbFileName + version + dbExName;
                    // An existing file is opened as it is, so the template never overwrites user
                    // data.
                    if (new FileInfo(sarch_path).Exists)
                        return new SqliteDatabase(path + "\\" + ArchDbFileName + version + dbExName);
                    // The resource is looked up by the base name without version, so every version
                    // starts from the same template bytes. For example, the "Architecture"
                    // resource becomes "ArchitectureV3.db".
                    byte[] all = (byte[])Resource1.ResourceManager.GetObject(ArchDbFileName);
                    FileInfo sarch_info = new FileInfo(sarch_path);
                    if (!sarch_info.Exists)
                    {
                        FileUtil.WriteFile(all, sarch_path);
                    }
                    var db_arch = new SqliteDatabase(sarch_path);
                    return db_arch;
                case SubjectType.Electric:
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    var elec_path = path + "\\" + ElectricDbFileName + version + dbExName;
                    if (new FileInfo(elec_path).Exists)
                        return new SqliteDatabase(path + "\\" + ElectricDbFileName + version + dbExName);
                    byte[] allelec = (byte[])Resource1.ResourceManager.GetObject(ElectricDbFileName);
                    FileInfo selec_info = new FileInfo(elec_path);
                    if (!selec_info.Exists)
                    {
                        FileUtil.WriteFile(allelec, elec_path);
                    }
                    var db_elec = new SqliteDatabase(elec_path);
                    return db_elec;
                case SubjectType.HVAC:
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    var hvac_path = path + "\\" + HvacDbFileName + version + dbExName;
                    if (new FileInfo(hvac_path).Exists)
                        return new SqliteDatabase(path + "\\" + HvacDbFileName + version + dbExName);
                    byte[] allhvac = (byte[])Resource1.ResourceManager.GetObject(HvacDbFileName);
                    FileInfo shvac_info = new FileInfo(hvac_path);
                    if (!shvac_info.Exists)
                    {
                        FileUtil.WriteFile(allhvac, hvac_path);
                    }
                    var db_hvac = new SqliteDatabase(hvac_path);
                    return db_hvac;
                case SubjectType.Plumbing:
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    var pl_path = path + "\\" + PlumbingDbFileName + version + dbExName;
                    if (new FileInfo(pl_path).Exists)
                        return new SqliteDatabase(path + "\\" + PlumbingDbFileName + version + dbExName);
                    byte[] allel = (byte[])Resource1.ResourceManager.GetObject(PlumbingDbFileName);
                    FileInfo spl_info = new FileInfo(pl_path);
                    if (!spl_info.Exists)
                    {
                        FileUtil.WriteFile(allel, pl_path);
                    }
                    var db_plumb = new SqliteDatabase(pl_path);
                    return db_plumb;
                case SubjectType.System:
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    var syspath = path + "\\" + SystemDbFileName + version + dbExName;
                    if (new FileInfo(syspath).Exists)
                        return new SqliteDatabase(path + "\\" + SystemDbFileName + version + dbExName);
                    byte[] alls = (byte[])Resource1.ResourceManager.GetObject(SystemDbFileName);
                    FileInfo sys_info = new FileInfo(syspath);
                    if (!sys_info.Exists)
                    {
                        FileUtil.WriteFile(alls, syspath);
                    }
                    // Open and create failures are not caught here and propagate to the caller.
                    var db_sys = new SqliteDatabase(syspath);
                    return db_sys;
                case SubjectType.Project:
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    var propath = path + "\\" + ProjectDbFileName + version + dbExName;
                    if (new FileInfo(propath).Exists)
                        return new SqliteDatabase(path + "\\" + ProjectDbFileName + version + dbExName);
                    byte[] allp = (byte[])Resource1.ResourceManager.GetObject(ProjectDbFileName);
                    FileInfo pro_info = new FileInfo(propath);
                    if (!pro_info.Exists)
                    {
                        FileUtil.WriteFile(allp, propath);
                    }
                    var db_pro = new SqliteDatabase(propath);
                    return db_pro;
              
                default:
                    return null;
            }
        }

        /// <summary>
        /// 根据数据库名与连接数据获取一个用于操作族库的SQL Server数据库
        /// </summary>
        /// <param name="dbName">数据库名</param>
        /// <param name="cd">连接数据</param>
        /// <returns>用于操作族库的数据库</returns>
        public static SqlServerDatabase GetSqlServerDB(string dbName, ConnectData cd)
        {
            // dbName is used verbatim; no version or extension is added.
            return new SqlServerDatabase(dbName, cd);
        }

        /// <summary>
        /// Maps five disciplines to base + version. Project, Company and MyCollect return null,
        /// whereas GetMySqlDB also maps Company.
        /// </summary>
        public static SqlServerDatabase GetSqlServerDB(SubjectType sType,string version, ConnectData cd)
        {
            switch (sType)
            {
                case SubjectType.Architecture:
                    return new SqlServerDatabase(ArchDbFileName+ version, cd);
                case SubjectType.Electric:
                    return new SqlServerDatabase(ElectricDbFileName + version, cd);
                case SubjectType.HVAC:
                    return new SqlServerDatabase(HvacDbFileName + version, cd);
                case SubjectType.Plumbing:
                    return new SqlServerDatabase(PlumbingDbFileName + version, cd);
                case SubjectType.System:
                    return new SqlServerDatabase(SystemDbFileName + version, cd);
                default:
                    return null;
            }
        }

        public static MySqlDatabase GetMySqlDB(string dbName, ConnectData cd)
        {
            return new MySqlDatabase(dbName, cd);
        }

        /// <summary>
        /// Like the SQL Server overload, plus a Company case; Project and MyCollect return null.
        /// </summary>
        public static MySqlDatabase GetMySqlDB(SubjectType sType, string version, ConnectData cd)
        {
            switch (sType)
            {
                case SubjectType.Architecture:
                    return new MySqlDatabase(ArchDbFileName + version, cd);
                case SubjectType.Electric:
                    return new MySqlDatabase(ElectricDbFileName + version, cd);
                case SubjectType.HVAC:
                    return new MySqlDatabase(HvacDbFileName + version, cd);
                case SubjectType.Plumbing:
                    return new MySqlDatabase(PlumbingDbFileName + version, cd);
                case SubjectType.System:
                    return new MySqlDatabase(SystemDbFileName + version, cd);
                case SubjectType.Company:
                    return new MySqlDatabase(CompanyDbFileName + version, cd);
                default:
                    return null;
            }
        }

        /// <summary>
        /// 返回从指定路径中搜索到的族库列表，本方法将遍历文件夹下所有子文件夹
        /// </summary>
        /// <returns> 族库路径列表 </returns>
        public static List<FamilyLibDatabase> SearchLocalDB()
        {
            // Opens every .db file under the default FamilyLib folder and all its subfolders,
            // whatever its name or version. Project, Company or collection files are therefore
            // included alongside the discipline libraries. GetFiles throws
            // DirectoryNotFoundException when the folder is absent.
            var dbList = new List<FamilyLibDatabase>();

            // Same two-level climb as GetDefFamilyLibPath.
            var path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            var end = path.LastIndexOf(Path.DirectorySeparatorChar);
            path = path.Substring(0, end);

            end = path.LastIndexOf(Path.DirectorySeparatorChar);
            path = path.Substring(0, end);
            path += "\\FamilyLib";
            DirectoryInfo startFolder = new DirectoryInfo(path);
            FileInfo[] searchResult = startFolder.GetFiles("*.db", SearchOption.AllDirectories);
            foreach (var item in searchResult)
            {
                dbList.Add(new SqliteDatabase(item.FullName));
            }

            return dbList;
        }

        #region 导入导出
        /// <summary>
        /// 导出族库方法。
        /// </summary>
        /// <param name="fileName">导出的目标文件</param>
        /// <returns>返回导出是否成功</returns>
        public bool Export(string fileName, ref int count)
        {
            // count is passed through to Import, which raises it once for each family it copies,
            // updates or renames.
            try
            {
                byte[] all = null;
                // The template is picked by this library's subject so the target file matches its
                // schema; MyCollect has no case here.
                switch (SubjectTable.SubjectType)
                {
                    case SubjectType.Architecture:
                        all = (byte[])Resource1.ResourceManager.GetObject(ArchDbFileName);
                        break;
                    case SubjectType.Electric:
                        all = (byte[])Resource1.ResourceManager.GetObject(ElectricDbFileName);
                        break;
                    case SubjectType.Plumbing:
                        all = (byte[])Resource1.ResourceManager.GetObject(PlumbingDbFileName);
                        break;
                    case SubjectType.HVAC:
                        all = (byte[])Resource1.ResourceManager.GetObject(HvacDbFileName);
                        break;
                    case SubjectType.System:
                        all = (byte[])Resource1.ResourceManager.GetObject(SystemDbFileName);
                        break;
                    case SubjectType.Project:
                        all = (byte[])Resource1.ResourceManager.GetObject(ProjectDbFileName);
                        break;
                    case SubjectType.Company:
                        all = (byte[])Resource1.ResourceManager.GetObject(CompanyDbFileName);
                        break;
                    default:
                        break;
                }

                #region 写文件

                var info = new FileInfo(fileName);
                // created records whether this call made the file, so only a freshly created file
                // is deleted after failure or cancel. An existing target is opened and added to,
                // never replaced.
                bool created = !info.Exists;
                if (!info.Exists)
                {
                    FileUtil.WriteFile(all, fileName);
                }
                #endregion

                var otherDb = new SqliteDatabase(fileName);

                // DlgCompare receives the target and this library, and its CategoryList carries
                // the user's selection on OK.
                var dlgC = new DlgCompare(otherDb, this);

                if (dlgC.ShowDialog() == DialogResult.OK)
                {
                    // Import runs on the target with this library as its source, which is how this
                    // library's families reach the exported file.
                    if (otherDb.Import(this, dlgC.CategoryList, ref count))
                    {
                        return true;
                    }
                    // The target is disposed first; the file is then removed only if this call
                    // created it.
                    otherDb.Dispose();

                    var s = new FileInfo(fileName);
                    if (created) s.Delete();
                    return false;
                }
                else
                {
                    otherDb.Dispose();
                    var s = new FileInfo(fileName);
                    if (created) s.Delete();

                    MessageBox.Show("导出被取消。");
                    return false;
                }

            }
            catch
            {
                // Any exception, such as a failed template write or open, is reported only as
                // false, with no message.
                return false;
            }
        }

        /// <summary>
        /// 导入选中的族与类别，将选中的族与类别导入。
        /// </summary>
        /// <param name="newDB">新数据库</param>
        /// <param name="categoryList">选中的族与族的类别</param>
        /// <returns>返回导入是否成功</returns>
        /// <exception cref="System.Exception">出异常时不处理，直接抛给上层进行处理</exception>
        public bool Import(FamilyLibDatabase newDB, List<CategoryForSelect> categoryList, ref int count)
        {
            // One progress entry per category, holding the number of families and the category
            // name. The bar then steps once per family, selected or not, so the steps add up to
            // the total.
            var tempList = new List<KeyValuePair<int, string>>();
            foreach (var category in categoryList)
            {
                var kvp = new KeyValuePair<int, string>(category.FamilyList.Count, category.Category.Name);
                tempList.Add(kvp);
            }

            ProgressBarForm pf = new ProgressBarForm(tempList,"导入导出族库",true);
            pf.Show();

            try
            {               
                foreach (var category in categoryList)
                {

                    try
                    {
                        // Parameter definitions come from the source, so a category added to this
                        // library carries the same definitions. A failure here is swallowed and
                        // that category's families are still attempted.
                        var defs =newDB.CategoryParamTable[category.Category];
                        
                        #region  如果还未加入这个类别，需要先将这个类别加入
                        var tarCategory = CategoryTable[category.Category.Guid];
                        if (tarCategory == null)
                        {
                            CategoryTable.Add(category.Category, defs);
                        }
                        #endregion
                    }
                    catch
                    { }

                    #region 逐个加入族

                    foreach (var family in category.FamilyList)
                    {
                        if (family.Selected)
                        {
                            try
                            {
                                // Lookups by name and by Guid decide between update,
                                // rename-then-copy, keep-or-rename, and plain copy.
                                var oldFamily = FamilyTable[family.Family.Name];
                                if (oldFamily != null)
                                {
                                    var tagFamily = FamilyTable[family.Family.Guid];
                                    if (tagFamily != null)
                                    {
                                        // Updates only when the name and Guid lookups return the
                                        // same record and its stored date is older than the
                                        // incoming one. An older target gets its file replaced and
                                        // count + 1; an equal or newer date leaves it untouched.
                                        if (oldFamily.Equals(tagFamily) && oldFamily.Date < family.Family.Date)
                                        {
                                            UpdateFamilyFile(newDB, this, family.Family);
                                            count++;
                                        }
                                    }
                                    else
                                    {
                                        //族Guid不存在，族名称存在，则为重名的新族
                                        var dlg = new DlgReName("导入了重名的族" + oldFamily.Name + "。是否重命名后继续导入?");

                                        // On OK the incoming family takes the trimmed new name and
                                        // is copied as a new family; on cancel it is skipped and
                                        // count is unchanged.
                                        if (dlg.ShowDialog() == DialogResult.OK)
                                        {
                                            family.Family.Rename(dlg.txtName.Text.Trim());

                                            DownloadFamily(newDB, this, family.Family);
                                            count++;
                                        }
                                    }
                                }
                                else
                                {
                                    // Name absent but Guid present means the source renamed a
                                    // family the target already holds.
                                    var tagFamily = FamilyTable[family.Family.Guid];
                                    if (tagFamily != null)
                                    {
                                        //warn about rename
                                        if (MessageBox.Show("族\"" + tagFamily.Name + "\"在新导入的族库中名字被更改为：\"" + family + "\"。是否继续使用原族库中的族名？", "鸿业族库", MessageBoxButtons.YesNo) != DialogResult.Yes)
                                        {
                                            tagFamily.Rename(family.Family.Name);
                                            count++;
                                        }
                                    }
                                    else
                                    {
                                        // Neither name nor Guid matches, so the family, its file,
                                        // images, parameters and types are copied in full.
                                        DownloadFamily(newDB, this, family.Family);
                                        count++;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }


                        // Checked after each family; it returns false only when the step fails and
                        // the user has stopped. Families handled before the stop stay imported,
                        // and UpdateFactor is not run.
                        if (pf.ProgressStep(1) == false && pf.IsStoped)
                        {
                            pf.Dispose();
                            MessageBox.Show("中断操作！");
                            return false;
                        }

                    }
                    #endregion

                }
                // Factor data is copied once, after all categories are processed.
                UpdateFactor(newDB);
                pf.Dispose();
                return true;
            }
            catch (Exception e)
            {
                // The progress form is closed before the exception goes up to the caller.
                if (pf != null)
                {
                    pf.Dispose();
                }
                throw e;
            }
        }
        #endregion
        /// <summary>
        /// Copies utilization factor data from newDB into this database. A SqliteDatabase is 013's
        /// Local type, any other is its Server type (SQL Server; 013 has no MySQL path, so a MySQL
        /// library's lamp tables are not copied). Errors are swallowed so a factor failure never
        /// fails the import.
        /// </summary>
        private void UpdateFactor(FamilyLibDatabase newDB)
        {
            try
            {
                // t1 describes this library, the target; t2 describes newDB, the source.
                // DataDownloadServer gets the source pair first, then the target pair.
                DatabaseType t1;
                if (this is SqliteDatabase)
                {
                    t1 = DatabaseType.Local;
                }
                else
                { 
                    t1 = DatabaseType.Server;
                }

                DatabaseType t2;
                if (newDB is SqliteDatabase)
                {
                    t2 = DatabaseType.Local;
                }
                else
                {
                    t2 = DatabaseType.Server;
                }

                UtilizationFactor.DataDownloadServer(t2, newDB.ConnStr, t1, this.ConnStr);
            }
            catch
            { }
    }

        /// <summary>
        /// Replaces the stored file of a family the target already has and refreshes its row.
        /// Errors are shown in a message box and not rethrown, so Import goes on to the next
        /// family.
        /// </summary>
        public static void UpdateFamilyFile(FamilyLibDatabase newDB,FamilyLibDatabase tagDB, DbFamily family)
        {
            try
            {
                FileInfo info = newDB.FamilyFileTable[family];
                tagDB.FamilyFileTable.Replace(family, info);
                // The file from the source table is deleted once Replace has stored it in the
                // target.
                info.Delete();
                tagDB.FamilyTable.Update(family);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Walks up a category's ancestors in the source library, adding each one the target lacks
        /// by Guid, until a parent equals the first subject's Guid. A child is added before its
        /// parent. Example: for subject → A → B, a call with B adds B, then A, and stops because
        /// A's parent is the subject.
        /// </summary>
        private static void downloadCategory(DbCategory cate, FamilyLibDatabase tagDb)
         {
             FamilyLibDatabase db = cate.Database as FamilyLibDatabase;

             if (tagDb.CategoryTable[cate.Guid] == null)
             {
                 tagDb.CategoryTable.Add(cate, cate.GetParamDefinitionList());
             }

             // The source subject is the stop marker, so categories directly under it end the
             // recursion.
             if (cate.ParentId != db.SubjectTable.AllSubject()[0].Guid)
             {
                 downloadCategory( db.CategoryTable[cate.ParentId] ,tagDb);
             }
         }

        public static void DownloadFamily(FamilyLibDatabase newDB,FamilyLibDatabase tagDB ,DbFamily family)
        {
            // The file, images, parameter definitions and type table are all read from the source
            // before the transaction starts.
            FileInfo info = newDB.FamilyFileTable[family];
            Image image = newDB.FamilyImgTable.GetLargeImg(family);
            Image image2D = newDB.FamilyImgTable.Get2DImg(family);            
            System.Data.Common.DbTransaction ts = null;
             
            try
            {
                List<DbParamDefinition> add_params = newDB.FamilyParamTable[family];
                DataTable table = newDB.TypeTable.DataTable(family);
                 
                DbCategory tarCategory = newDB.CategoryTable[family.ParentId];

                // Categories are added outside the transaction, so they stay in the target even
                // when the family writes are rolled back.
                downloadCategory(tarCategory, tagDB);
                // The family row, file, images, parameters, type table creation and type rows are
                // committed together. Create must run before Add so that the type rows have a
                // table to go into.
                ts = tagDB.StartTransaction();
                tagDB.FamilyTable.Add(tarCategory, family, ts);
                tagDB.FamilyFileTable.Add(family, info, ts);
                tagDB.FamilyImgTable.Add(family, image,image2D, ts);
                tagDB.FamilyParamTable.Add(family, add_params, ts);
                tagDB.TypeTable.Create(family, table, ts);
                tagDB.TypeTable.Add(table, family, ts);
                tagDB.CommitTransaction(ts);
            }
            catch (Exception e)
            {
                tagDB.RollbackTransaction(ts);
                throw e;
            }
            finally
            {
                // Runs on success and failure alike, deleting the source file and releasing the
                // transaction.
                info.Delete();
                if (ts != null)
                {
                    ts.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills tv with newDb's first subject and its categories, each tagged with a
        /// CategoryForSelect listing the families newDb has and this library lacks.
        /// </summary>
        public void Compare(FamilyLibDatabase newDb,TreeView tv)
        {
            tv.Nodes.Clear();
            List<DbCategory> tl = newDb.CategoryTable.GetAll();
            DbSubject subject = newDb.SubjectTable.AllSubject()[0];
            TreeNode tn = new TreeNode(subject.ToString());
            tn.Name = subject.Name;
            tn.Tag = subject;
            SetCategoryNode(tn, tl, this, newDb);
            tv.Nodes.Add(tn);
            tv.ExpandAll();
        }

        /// <summary>
        /// Builds base + version + ".db"; Company, MyCollect and any other type fall back to the
        /// Architecture name.
        /// </summary>
        public static string GetDefDbName(SubjectType sType,string version)
        {
            string name;
            switch (sType)
            {
                case SubjectType.Architecture :
                    name= ArchDbFileName+version + dbExName;
                    break;
                case SubjectType.Electric:
                    name = ElectricDbFileName+ version + dbExName;
                    break;
                case SubjectType.HVAC:
                    name= HvacDbFileName + version + dbExName;
                    break;
                case SubjectType.Plumbing :
                    name=PlumbingDbFileName+ version + dbExName;
                    break;
                case SubjectType.System :
                    name=SystemDbFileName+version + dbExName;
                    break;
                case SubjectType.Project:
                    name = ProjectDbFileName + version + dbExName;
                    break;
                default:
                    name = ArchDbFileName + version + dbExName;
                    break;
            }
            return name;
        }

        /// <summary> 根据需求类型将族库里的内容加入指定树中</summary>
        /// <param name="tree">族库目录树</param>
        /// <param name="dbs">族库数据库</param>
        public static void FillTree(TreeView tree, List<FamilyLibDatabase> dbs,CheckType checkType)
        {
            // Clears the tree once, then adds one root per database in list order; an exception
            // from any database stops the fill.
            try
            {
                tree.Nodes.Clear();
                for (int i = 0; i < dbs.Count(); i++)
                {
                    FillTree(dbs[i], tree,checkType);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary> 根据需求类型将族库里的内容加入指定树中</summary>
        /// <param name="db">族库数据库</param>
        /// <param name="tree">族库目录树</param>
        /// <param name="checkType">需求类型</param>
        public static void FillTree(FamilyLibDatabase db, TreeView tree,CheckType checkType)
        {
            // The root text comes from the first subject's GetNameAndCount for checkType, and its
            // categories are attached beneath it by SetChildNode.
            try
            {

            List<DbCategory> tl = db.CategoryTable.GetAll();
            DbSubject subject = db.SubjectTable.AllSubject()[0];
            TreeNode tn = new TreeNode(subject.GetNameAndCount(checkType));
            tn.Name = subject.Name;
            tn.Tag = subject;
            SetChildNode(tn, tl, checkType);
            tree.Nodes.Add(tn);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        #endregion

        #region 方法

        /// <summary>
        /// A category joins under tn when its ParentId equals the Guid of tn's tag, whether that
        /// tag is a category or a subject. It then recurses, so the whole list is scanned once per
        /// node, and categories whose parent never appears are left out.
        /// </summary>
        private static void SetChildNode(TreeNode tn, List<DbCategory> cl, CheckType checkType)
        {
            foreach (DbCategory node in cl)
            {
                if (tn.Tag is DbCategory)
                {
                    if (node.ParentId == ((DbCategory)(tn.Tag)).Guid)
                    {
                        var tempN = new TreeNode(node.GetNameAndCount(checkType));
                        tempN.Name = node.Name;
                        tempN.Tag = node;
                        // Category nodes use image index 1; root subject nodes keep the tree's
                        // default image.
                        tempN.ImageIndex = 1;
                        SetChildNode(tempN, cl, checkType);
                        tn.Nodes.Add(tempN);
                    }
                }
                else if (tn.Tag is DbSubject)
                {
                    DbSubject dbs = (DbSubject)(tn.Tag);
                    if (node.ParentId == dbs.Guid)
                    {
                        var tempN = new TreeNode(node.GetNameAndCount(checkType));
                        tempN.Name = node.Name;
                        tempN.Tag = node;
                        tempN.ImageIndex = 1;
                        SetChildNode(tempN, cl, checkType);
                        tn.Nodes.Add(tempN);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors SetChildNode, but each node is tagged with a CategoryForSelect whose FamilyList
        /// holds FamilyForSelect entries linked back to it.
        /// </summary>
        private static void SetCategoryNode(TreeNode tn, List<DbCategory> cl, FamilyLibDatabase oldDb, FamilyLibDatabase newDb)
        {
            foreach (DbCategory node in cl)
            {
                if (tn.Tag is CategoryForSelect)
                {
                    if (node.ParentId == ((CategoryForSelect)(tn.Tag)).Category.Guid)
                    {
                        var tempOldList = oldDb.FamilyTable[node, CheckType.All];
                        var tempNewList = newDb.FamilyTable[node, CheckType.All];
                        // Except drops families that oldDb already holds, using DbFamily equality.
                        // A category node is still created when nothing remains.
                        var tempList = tempNewList.Except(tempOldList).ToList();
                        CategoryForSelect cateForSelect = new CategoryForSelect(node);
                        foreach (DbFamily family in tempList)
                        {
                            var temp = new FamilyForSelect(family);
                            temp.Category = cateForSelect;
                            cateForSelect.FamilyList.Add(temp);
                        }

                        var tempN = new TreeNode(node.ToString());
                        tempN.Name = node.Name;
                        tempN.Tag = cateForSelect;
                        SetCategoryNode(tempN, cl, oldDb, newDb);
                        tn.Nodes.Add(tempN);
                    }
                }
                else if (tn.Tag is DbSubject)
                {
                    DbSubject dbs = (DbSubject)(tn.Tag);
                    if (node.ParentId == dbs.Guid)
                    {
                        var tempOldList = oldDb.FamilyTable[node, CheckType.All];
                        var tempNewList = newDb.FamilyTable[node, CheckType.All];
                        var tempList = tempNewList.Except(tempOldList).ToList();
                        CategoryForSelect cateForSelect = new CategoryForSelect(node);
                        foreach (DbFamily family in tempList)
                        {
                            var temp = new FamilyForSelect(family);
                            temp.Category = cateForSelect;
                            cateForSelect.FamilyList.Add(temp);
                        }

                        var tempN = new TreeNode(node.ToString());
                        tempN.Name = node.Name;
                        tempN.Tag = cateForSelect;
                        SetCategoryNode(tempN, cl, oldDb, newDb);
                        tn.Nodes.Add(tempN);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the name of the library's first subject, the same subject used as the tree root.
        /// </summary>
        public override string ToString()
        {
            DbSubject ds = SubjectTable.AllSubject()[0];
            return ds.Name;
        }
        #endregion
    }
}

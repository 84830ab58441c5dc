/*
 * Keeps per-Revit-version family library settings in DbConfig.xml, inside a Data folder two levels
 * above the executing assembly, and creates a default file when none exists. The reader and the
 * writer find a version element by name and then address its seven children by position, so the
 * child order built in CreateFamilyLibXmlFile is the contract they share. ReadFamilyLibXmlFile
 * turns the stored type word and the matching data node into one of the DbData subclasses.
 * WriteFamilyLibXmlFile does the reverse and picks the node from the runtime class of the DbData
 * it is given. Each call loads the file again, and the writer saves it back in full, so nothing is
 * cached between calls.
 */
namespace WeldeRex
{
    #region namespace

    using System;
    using System.Reflection;
    using System.IO;
    using System.Security;
    using System.Security.Cryptography;
    using System.Xml;
    using System.Windows.Forms;
    using LevelDatabase;

    #endregion

    /// <summary>
    /// Revit族库配置文件操作类
    /// </summary>
    public class ConfigUtils
    {
        #region 方法

        /// <summary>
        /// 获取Revit族库配置文件
        /// </summary>
        public static String GetDbConfigFileName()
        {
            String file = Assembly.GetExecutingAssembly().Location;
            // The first cut removes the assembly file name and the second cut removes its folder.
            // The path must therefore have at least two separators.
            int dotIndex = file.LastIndexOf(Path.DirectorySeparatorChar);
            file = file.Substring(0, dotIndex);
            int dotIndex1 = file.LastIndexOf(Path.DirectorySeparatorChar);
            file = file.Substring(0, dotIndex1);
            file += @"\Data";
            // Example: C:\A\B\Plugin.dll is cut to C:\A\B and then to C:\A, which gives
            // C:\A\Data\DbConfig.xml.
            String dbConfigPath = file + @"\DbConfig.xml";

            FileInfo fileInfo = new FileInfo(dbConfigPath);
            // Only a missing file triggers creation. An existing file is returned untouched even
            // if its structure differs from the default, so a hand-edited file is not repaired.
            if (!fileInfo.Exists)
            {
                // CreateFamilyLibXmlFile shows its own errors in a message box and does not
                // rethrow. The path is therefore returned even when the file could not be written,
                // for example when the Data folder does not exist.
                CreateFamilyLibXmlFile(dbConfigPath);
            }
            return dbConfigPath;
        }

        /// <summary>
        /// 创建一个默认的族库配置文件
        /// </summary>
        public static void CreateFamilyLibXmlFile(String fileName)
        {
            // Any exception while building or saving is caught and shown to the user, and the
            // method then returns normally.
            try
            {
                XmlDocument doc = new XmlDocument();
                // XmlDocument.Save(string) writes the file in the encoding named by this
                // declaration, and a later load and save in WriteFamilyLibXmlFile keeps that
                // declaration.
                XmlNode docNode = doc.CreateXmlDeclaration("1.0", "gb2312", null);
                doc.AppendChild(docNode);

                #region 每一个版本下的不同族库的类型

                // All three other methods pass this root name to SelectSingleNode, so renaming it
                // here breaks every lookup.
                XmlElement rootElem = doc.CreateElement("", "族库配置", "");
                {
                    //Revit2012
                    XmlElement revit2012 = doc.CreateElement("Revit2012");
                    {
                        //本地族库类型
                        XmlElement localTypeElem = doc.CreateElement("族库类型");
                        // The attribute has the same name as its element, because the reader and
                        // the writer look up the attribute using the type string they receive, and
                        // that string is the element name.
                        localTypeElem.SetAttribute("族库类型", "Local");

                        //本地族库配置
                        XmlElement localElem = doc.CreateElement("本地族库数据");
                        // The paths and credentials start empty, so a read of a default file
                        // yields objects whose strings are empty.
                        localElem.SetAttribute("族库路径", "");

                        //用户族库配置
                        XmlElement UserElem = doc.CreateElement("用户族库数据");
                        UserElem.SetAttribute("族库路径", "");

                        //服务器族库配置
                        XmlElement UserServeren = doc.CreateElement("服务器族库数据");
                        // These three attributes are read back as address, user name and password
                        // by the Server branch of both type strings in ReadFamilyLibXmlFile.
                        UserServeren.SetAttribute("服务器地址", "");
                        UserServeren.SetAttribute("用户名", "");
                        UserServeren.SetAttribute("密码", "");

                        //项目族库配置
                        XmlElement ProjectTypeElem = doc.CreateElement("项目族库类型");
                        // The project type starts as LocalProject, which ReadFamilyLibXmlFile maps
                        // to node 5. Only Server and LocalProject are recognised for this type.
                        ProjectTypeElem.SetAttribute("项目族库类型", "LocalProject");

                        //本地项目族库配置
                        XmlElement LocalProjectElem = doc.CreateElement("本地项目族库数据");
                        LocalProjectElem.SetAttribute("族库路径", "");

                        //企业数据库配置
                        XmlElement UserCompanyElem = doc.CreateElement("企业族库数据");
                        // The company node has the same three attributes as the server node, but
                        // it is appended last and sits at index 6.
                        UserCompanyElem.SetAttribute("服务器地址", "");
                        UserCompanyElem.SetAttribute("用户名", "");
                        UserCompanyElem.SetAttribute("密码", "");

                        // The append order fixes the indexes the other methods use: 0 main type
                        // word, 1 local path, 2 user path, 3 server connection, 4 project type
                        // word, 5 local project path, 6 company connection.
                        revit2012.AppendChild(localTypeElem);
                        revit2012.AppendChild(localElem);
                        revit2012.AppendChild(UserElem);
                        revit2012.AppendChild(UserServeren);
                        revit2012.AppendChild(ProjectTypeElem);
                        revit2012.AppendChild(LocalProjectElem);
                        revit2012.AppendChild(UserCompanyElem);
                    }

                    //Revit2013
                    XmlElement revit2013 = doc.CreateElement("Revit2013");
                    {
                        //本地族库类型
                        XmlElement localTypeElem = doc.CreateElement("族库类型");
                        // The blocks for 2013 to 2016 repeat the 2012 block exactly. A change to
                        // any child, attribute or position must be made in all five, because each
                        // version element is indexed on its own.
                        localTypeElem.SetAttribute("族库类型", "Local");

                        //本地族库配置
                        XmlElement localElem = doc.CreateElement("本地族库数据");
                        localElem.SetAttribute("族库路径", "");

                        //用户族库配置
                        XmlElement UserElem = doc.CreateElement("用户族库数据");
                        UserElem.SetAttribute("族库路径", "");

                        //服务器族库配置
                        XmlElement UserServeren = doc.CreateElement("服务器族库数据");
                        UserServeren.SetAttribute("服务器地址", "");
                        UserServeren.SetAttribute("用户名", "");
                        UserServeren.SetAttribute("密码", "");

                        //项目族库配置
                        XmlElement ProjectTypeElem = doc.CreateElement("项目族库类型");
                        ProjectTypeElem.SetAttribute("项目族库类型", "LocalProject");

                        //本地项目族库配置
                        XmlElement LocalProjectElem = doc.CreateElement("本地项目族库数据");
                        LocalProjectElem.SetAttribute("族库路径", "");

                        //企业数据库配置
                        XmlElement UserCompanyElem = doc.CreateElement("企业族库数据");
                        UserCompanyElem.SetAttribute("服务器地址", "");
                        UserCompanyElem.SetAttribute("用户名", "");
                        UserCompanyElem.SetAttribute("密码", "");

                        // Same append order as for 2012, so the index map is identical in every
                        // version.
                        revit2013.AppendChild(localTypeElem);
                        revit2013.AppendChild(localElem);
                        revit2013.AppendChild(UserElem);
                        revit2013.AppendChild(UserServeren);
                        revit2013.AppendChild(ProjectTypeElem);
                        revit2013.AppendChild(LocalProjectElem);
                        revit2013.AppendChild(UserCompanyElem);
                    }

                    //Revit2014
                    XmlElement revit2014 = doc.CreateElement("Revit2014");
                    {
                        //本地族库类型
                        XmlElement localTypeElem = doc.CreateElement("族库类型");
                        localTypeElem.SetAttribute("族库类型", "Local");

                        //本地族库配置
                        XmlElement localElem = doc.CreateElement("本地族库数据");
                        localElem.SetAttribute("族库路径", "");

                        //用户族库配置
                        XmlElement UserElem = doc.CreateElement("用户族库数据");
                        UserElem.SetAttribute("族库路径", "");

                        //服务器族库配置
                        XmlElement UserServeren = doc.CreateElement("服务器族库数据");
                        UserServeren.SetAttribute("服务器地址", "");
                        UserServeren.SetAttribute("用户名", "");
                        UserServeren.SetAttribute("密码", "");

                        //项目族库配置
                        XmlElement ProjectTypeElem = doc.CreateElement("项目族库类型");
                        ProjectTypeElem.SetAttribute("项目族库类型", "LocalProject");

                        //本地项目族库配置
                        XmlElement LocalProjectElem = doc.CreateElement("本地项目族库数据");
                        LocalProjectElem.SetAttribute("族库路径", "");

                        //企业数据库配置
                        XmlElement UserCompanyElem = doc.CreateElement("企业族库数据");
                        UserCompanyElem.SetAttribute("服务器地址", "");
                        UserCompanyElem.SetAttribute("用户名", "");
                        UserCompanyElem.SetAttribute("密码", "");

                        revit2014.AppendChild(localTypeElem);
                        revit2014.AppendChild(localElem);
                        revit2014.AppendChild(UserElem);
                        revit2014.AppendChild(UserServeren);
                        revit2014.AppendChild(ProjectTypeElem);
                        revit2014.AppendChild(LocalProjectElem);
                        revit2014.AppendChild(UserCompanyElem);
                    }

                    //Revit2015
                    XmlElement revit2015 = doc.CreateElement("Revit2015");
                    {
                        //本地族库类型
                        XmlElement localTypeElem = doc.CreateElement("族库类型");
                        localTypeElem.SetAttribute("族库类型", "Local");

                        //本地族库配置
                        XmlElement localElem = doc.CreateElement("本地族库数据");
                        localElem.SetAttribute("族库路径", "");

                        //用户族库配置
                        XmlElement UserElem = doc.CreateElement("用户族库数据");
                        UserElem.SetAttribute("族库路径", "");

                        //服务器族库配置
                        XmlElement UserServeren = doc.CreateElement("服务器族库数据");
                        UserServeren.SetAttribute("服务器地址", "");
                        UserServeren.SetAttribute("用户名", "");
                        UserServeren.SetAttribute("密码", "");

                        //项目族库配置
                        XmlElement ProjectTypeElem = doc.CreateElement("项目族库类型");
                        ProjectTypeElem.SetAttribute("项目族库类型", "LocalProject");

                        //本地项目族库配置
                        XmlElement LocalProjectElem = doc.CreateElement("本地项目族库数据");
                        LocalProjectElem.SetAttribute("族库路径", "");

                        //企业数据库配置
                        XmlElement UserCompanyElem = doc.CreateElement("企业族库数据");
                        UserCompanyElem.SetAttribute("服务器地址", "");
                        UserCompanyElem.SetAttribute("用户名", "");
                        UserCompanyElem.SetAttribute("密码", "");

                        revit2015.AppendChild(localTypeElem);
                        revit2015.AppendChild(localElem);
                        revit2015.AppendChild(UserElem);
                        revit2015.AppendChild(UserServeren);
                        revit2015.AppendChild(ProjectTypeElem);
                        revit2015.AppendChild(LocalProjectElem);
                        revit2015.AppendChild(UserCompanyElem);
                    }
                    //Revit2016
                    XmlElement revit2016 = doc.CreateElement("Revit2016");
                    {
                        //本地族库类型
                        XmlElement localTypeElem = doc.CreateElement("族库类型");
                        localTypeElem.SetAttribute("族库类型", "Local");

                        //本地族库配置
                        XmlElement localElem = doc.CreateElement("本地族库数据");
                        localElem.SetAttribute("族库路径", "");

                        //用户族库配置
                        XmlElement UserElem = doc.CreateElement("用户族库数据");
                        UserElem.SetAttribute("族库路径", "");

                        //服务器族库配置
                        XmlElement UserServeren = doc.CreateElement("服务器族库数据");
                        UserServeren.SetAttribute("服务器地址", "");
                        UserServeren.SetAttribute("用户名", "");
                        UserServeren.SetAttribute("密码", "");

                        //项目族库配置
                        XmlElement ProjectTypeElem = doc.CreateElement("项目族库类型");
                        ProjectTypeElem.SetAttribute("项目族库类型", "LocalProject");

                        //本地项目族库配置
                        XmlElement LocalProjectElem = doc.CreateElement("本地项目族库数据");
                        LocalProjectElem.SetAttribute("族库路径", "");

                        //企业数据库配置
                        XmlElement UserCompanyElem = doc.CreateElement("企业族库数据");
                        UserCompanyElem.SetAttribute("服务器地址", "");
                        UserCompanyElem.SetAttribute("用户名", "");
                        UserCompanyElem.SetAttribute("密码", "");

                        revit2016.AppendChild(localTypeElem);
                        revit2016.AppendChild(localElem);
                        revit2016.AppendChild(UserElem);
                        revit2016.AppendChild(UserServeren);
                        revit2016.AppendChild(ProjectTypeElem);
                        revit2016.AppendChild(LocalProjectElem);
                        revit2016.AppendChild(UserCompanyElem);
                    }

                    // A new file holds only these five version names. A version string outside
                    // 2012 to 2016 matches no element in the reader or the writer.
                    rootElem.AppendChild(revit2012);
                    rootElem.AppendChild(revit2013);
                    rootElem.AppendChild(revit2014);
                    rootElem.AppendChild(revit2015);
                    rootElem.AppendChild(revit2016);
                }

                #endregion

                // The root is attached only after all children are built. The declaration and this
                // root are the document's only two top-level nodes.
                doc.AppendChild(rootElem);

                // Save overwrites any existing file at fileName.
                doc.Save(fileName);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 根据族库类型字符和DbData对象修改Revit族库配置文件的某一个节点的属性
        /// </summary>
        public static void WriteFamilyLibXmlFile(String fileName, String version, String dbTypeStr, DbData data)
        {
            // Unlike CreateFamilyLibXmlFile, this method catches nothing. A missing or malformed
            // file, or any failure below, propagates to the caller.
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            XmlNode rootNode = doc.SelectSingleNode("族库配置");

            XmlNode revitNode = null;
            // Each element name is trimmed and lower-cased before it is compared with "revit" plus
            // version, so version must be the bare number such as 2014. The loop does not stop at
            // a match, so if names repeat, the last one wins.
            foreach (XmlNode xd in rootNode.ChildNodes)
            {
                if (xd.Name.Trim().ToLower().Equals("revit" + version))
                {
                    revitNode = xd;
                }
            }

            // If no element matched, revitNode stays null and the first use of it below throws a
            // NullReferenceException. A type string other than the two known ones updates no type
            // node, but the data node is still written.
            if (dbTypeStr == "族库类型")
            {
                //族库类型
                XmlNode typeNode = revitNode.ChildNodes[0];
                // DatabaseType is stored as its ToString text. ReadFamilyLibXmlFile compares that
                // text case-sensitively with Local, User, Server and Company, so the two must
                // agree.
                typeNode.Attributes[dbTypeStr].Value = data.DatabaseType.ToString();
            }
            else if (dbTypeStr == "项目族库类型")
            {
                //项目族库类型
                XmlNode typeNode = revitNode.ChildNodes[4];
                // The reader recognises only Server and LocalProject for the project type. Storing
                // any other kind here makes a later read with this type string return null.
                typeNode.Attributes[dbTypeStr].Value = data.DatabaseType.ToString();
            }

            // The data node is chosen by the runtime class of data, independently of dbTypeStr.
            // The five classes all derive directly from DbData, so the order of these checks does
            // not change the outcome.
            if (data is UserDbData)
            {
                XmlNode dataNode = revitNode.ChildNodes[2];
                // If the attribute is missing, the indexer returns null and the Value assignment
                // throws.
                dataNode.Attributes["族库路径"].Value = ((UserDbData)data).DatabasePath;
            }
            else if (data is ServerDbData)
            {
                // Example: version 2014, type string 族库类型 and a ServerDbData set node 0 of
                // Revit2014 to Server and fill node 3 here. Both type strings then read this node
                // back for Server.
                XmlNode dataNode = revitNode.ChildNodes[3];
                dataNode.Attributes["服务器地址"].Value = ((ServerDbData)data).ConnectData.IP;
                dataNode.Attributes["用户名"].Value = ((ServerDbData)data).ConnectData.UserName;
                dataNode.Attributes["密码"].Value = ((ServerDbData)data).ConnectData.Password;
            }
            else if (data is CompanyDbData)
            {
                // Company data goes to node 6, the last child, and not to the node beside the
                // server node.
                XmlNode dataNode = revitNode.ChildNodes[6];
                dataNode.Attributes["服务器地址"].Value = ((CompanyDbData)data).ConnectData.IP;
                dataNode.Attributes["用户名"].Value = ((CompanyDbData)data).ConnectData.UserName;
                dataNode.Attributes["密码"].Value = ((CompanyDbData)data).ConnectData.Password;
            }
            else if (data is LocalDbData)
            {
                // LocalDbData and LocalProjectDbData both hold a path, but they go to different
                // nodes, 1 and 5.
                XmlNode dataNode = revitNode.ChildNodes[1];
                dataNode.Attributes["族库路径"].Value = ((LocalDbData)data).DatabasePath;
            }
            else if (data is LocalProjectDbData)
            {
                XmlNode dataNode = revitNode.ChildNodes[5];
                dataNode.Attributes["族库路径"].Value = ((LocalProjectDbData)data).DatabasePath;
            }

            // The whole document is written back to fileName even when no node was changed.
            doc.Save(fileName);
        }

        /// <summary>
        /// 读取Revit族库配置文件，并返回DbData的relatDbData对象
        /// </summary>
        public static DbData ReadFamilyLibXmlFile(String DbType, String version)
        {
            // The path comes from GetDbConfigFileName, so a read can create the default file
            // first. If that creation fails, Load throws because the file is absent.
            String fileName = GetDbConfigFileName();
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            XmlNode rootNode = doc.SelectSingleNode("族库配置");

            XmlNode revitNode = null;
            // Same name match as in WriteFamilyLibXmlFile. An unknown version leaves revitNode
            // null, so either known type string then throws when it reaches ChildNodes.
            foreach (XmlNode xd in rootNode.ChildNodes)
            {
                if (xd.Name.Trim().ToLower().Equals("revit" + version))
                {
                    revitNode = xd;
                }
            }

            if (DbType == "族库类型")
            {
                #region

                XmlNode typeNode = revitNode.ChildNodes[0];
                // The type word is trimmed but compared case-sensitively, so local or LOCAL falls
                // through to the null branch.
                String typeStr = typeNode.Attributes[DbType].Value.Trim();
                // With a default file, version 2015 and 族库类型 give Local here, and the method
                // returns a LocalDbData with an empty path.
                if (typeStr.Equals("Local"))
                {
                    XmlNode dataNode = revitNode.ChildNodes[1];
                    return new LocalDbData(dataNode.Attributes["族库路径"].Value);
                }
                else if (typeStr.Equals("User"))
                {
                    XmlNode dataNode = revitNode.ChildNodes[2];
                    return new UserDbData(dataNode.Attributes["族库路径"].Value);
                }
                else if (typeStr.Equals("Server"))
                {
                    // Node 3 is shared with the project-type Server branch below, so both type
                    // strings see the same connection.
                    XmlNode dataNode = revitNode.ChildNodes[3];
                    return new ServerDbData(dataNode.Attributes["服务器地址"].Value,
                                            dataNode.Attributes["用户名"].Value,
                                            dataNode.Attributes["密码"].Value);
                }
                else if (typeStr.Equals("Company"))
                {
                    XmlNode dataNode = revitNode.ChildNodes[6];
                    return new CompanyDbData(dataNode.Attributes["服务器地址"].Value,
                                           dataNode.Attributes["用户名"].Value,
                                           dataNode.Attributes["密码"].Value);
                }
                else
                {
                    // LocalProject stored under the main type is not recognised here and yields
                    // null, as does any other word.
                    return null;
                }
                #endregion
            }
            else if (DbType == "项目族库类型")
            {
                // The project type word sits at index 4, and its Server case reads the same node 3
                // as the main type.
                XmlNode typeNode = revitNode.ChildNodes[4];
                String typeStr = typeNode.Attributes[DbType].Value.Trim();
                if (typeStr.Equals("Server"))
                {
                    XmlNode dataNode = revitNode.ChildNodes[3];
                    return new ServerDbData(dataNode.Attributes["服务器地址"].Value,
                                            dataNode.Attributes["用户名"].Value,
                                            dataNode.Attributes["密码"].Value);
                }
                else if (typeStr.Equals("LocalProject"))
                {
                    XmlNode dataNode = revitNode.ChildNodes[5];
                    // The LocalProject path is read from node 5 and is returned as a
                    // LocalProjectDbData, so its DatabaseType reports LocalProject.
                    return new LocalProjectDbData(dataNode.Attributes["族库路径"].Value);
                }
                else
                {
                    // Local, User or Company stored as the project type all return null.
                    return null;
                }
            }
            else
            {
                // Any type string other than the two known ones returns null without touching
                // revitNode.
                return null;
            }
        }

        /// <summary>
        /// 读取Revit族库配置文件，并返回DbData的relatDbData对象
        /// </summary>
        public static DbData ReadUserData(String DbType, String version)
        {
            // Reads the user path from node 2 whatever type word is stored. ReadFamilyLibXmlFile
            // instead follows node 0. Like that method, this one creates the default file if it is
            // missing.
            String fileName = GetDbConfigFileName();
            XmlDocument doc = new XmlDocument();
            doc.Load(fileName);

            XmlNode rootNode = doc.SelectSingleNode("族库配置");

            XmlNode revitNode = null;
            foreach (XmlNode xd in rootNode.ChildNodes)
            {
                if (xd.Name.Trim().ToLower().Equals("revit" + version))
                {
                    revitNode = xd;
                }
            }

            if (DbType == "族库类型")
            {
                #region

                // Node 0 is never consulted. With a default file this returns a UserDbData with an
                // empty path even though the stored type is Local.
                XmlNode dataNode = revitNode.ChildNodes[2];
                return new UserDbData(dataNode.Attributes["族库路径"].Value);
                #endregion
            }
            else if (DbType == "项目族库类型")
            {
                // The project type has no user data, so null is returned, as it is for any other
                // string.
                return null;
            }
            else
            {
                return null;
            }
        }

        #endregion
    }

    /// <summary>
    /// 数据库数据的基本结构
    /// </summary>
    public abstract class DbData
    {
        #region 字段

        /// <summary>
        /// Only the subclass constructors set this. It decides which type word
        /// WriteFamilyLibXmlFile stores.
        /// </summary>
        protected LampUseFactorManager.DatabaseType type;

        #endregion
        #region 属性

        /// <summary>
        /// There is no setter, so the kind chosen by the concrete class is fixed at construction.
        /// </summary>
        public LampUseFactorManager.DatabaseType DatabaseType
        {
            get { return type; }
        }

        #endregion
    }

    /// <summary>
    /// Company connection settings, stored in and read from node 6 of a version element.
    /// </summary>
    public class CompanyDbData : DbData
    {
        #region 字段

        /// <summary>
        /// Built in the constructor and never replaced. WriteFamilyLibXmlFile reads its IP,
        /// UserName and Password.
        /// </summary>
        private ConnectData cData;

        #endregion
        #region 属性

        public ConnectData ConnectData
        {
            get { return cData; }
        }

        #endregion
        #region 构造方法

        /// <summary>
        /// The arguments go into ConnectData in address, user name, password order, which matches
        /// the order in which ReadFamilyLibXmlFile passes the attributes.
        /// </summary>
        public CompanyDbData(String serverIp, String userName, String password)
        {
            cData = new ConnectData(serverIp, userName, password);
            type = LampUseFactorManager.DatabaseType.Company;
        }

        #endregion
    }

    /// <summary>
    /// Server connection settings from node 3. Both type strings read this node when the stored
    /// kind is Server.
    /// </summary>
    public class ServerDbData : DbData
    {
        #region 字段

        private ConnectData cData;

        #endregion
        #region 属性

        public ConnectData ConnectData
        {
            get { return cData; }
        }

        #endregion
        #region 构造方法

        /// <summary>
        /// Built the same way as CompanyDbData. Only the DatabaseType differs, and that alone
        /// decides which node the writer fills.
        /// </summary>
        public ServerDbData(String serverIp, String userName, String password)
        {
            cData = new ConnectData(serverIp, userName, password);
            type = LampUseFactorManager.DatabaseType.Server;
        }

        #endregion
    }

    /// <summary>
    /// User library path from node 2. ReadUserData returns it regardless of the stored type word.
    /// </summary>
    public class UserDbData : DbData
    {
        #region 字段

        private String path;

        #endregion
        #region 属性

        public String DatabasePath
        {
            get { return path; }
        }

        #endregion
        #region 构造方法

        /// <summary>
        /// The path is stored as given, including an empty string from a default file. Nothing
        /// checks that it exists.
        /// </summary>
        public UserDbData(String dbPath)
        {
            path = dbPath;
            type = LampUseFactorManager.DatabaseType.User;
        }

        #endregion
    }

    /// <summary>
    /// This holds the folder path for the local library (node 1).
    /// </summary>
    public class LocalDbData : DbData
    {
        #region 字段

        private String path;

        #endregion
        #region 属性

        public String DatabasePath
        {
            get { return path; }
        }

        #endregion
        #region 构造方法

        /// <summary>
        /// Stored as given, without checking or normalising the path.
        /// </summary>
        public LocalDbData(String dbPath)
        {
            path = dbPath;
            type = LampUseFactorManager.DatabaseType.Local;
        }

        #endregion
    }

    /// <summary>
    /// Project library path from node 5. ReadFamilyLibXmlFile returns it only when the project type
    /// word is LocalProject.
    /// </summary>
    public class LocalProjectDbData : DbData
    {
        #region 字段

        private String path;

        #endregion
        #region 属性

        public String DatabasePath
        {
            get { return path; }
        }

        #endregion
        #region 构造方法

        /// <summary>
        /// The reader recognises the LocalProject kind only under the project type string. Writing
        /// it with 族库类型 makes later main-type reads return null.
        /// </summary>
        public LocalProjectDbData(String dbPath)
        {
            path = dbPath;
            type = LampUseFactorManager.DatabaseType.LocalProject;
        }

        #endregion
    }
}

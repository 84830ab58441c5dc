/*
 * Locates, creates, reads and writes an XML file that records which database the standard-room
 * feature uses. GetStandardRoomConfigFileName builds the path Data\StandardRoomConfig.xml inside
 * the parent of the assembly's folder and writes a default file there if none exists.
 * ReadStandardRoomXmlFile gets its path through that method, while WriteStandardRoomXmlFile takes
 * a path from the caller. Both find the room element under the root and then read its children by
 * position: child 0 holds the type, child 1 the local path and child 2 the server settings.
 */
using System;
using System.Windows.Forms;


using System.Xml;
using System.IO;
using System.Reflection;

namespace PrisaLin
{
    public class ConfigUtils
    {
        public static string GetStandardRoomConfigFileName()
        {
            string execu = Assembly.GetExecutingAssembly().Location;
            // Two LastIndexOf cuts climb two levels. For example, root\bin\x.dll becomes root\bin
            // and then root, so the result is root\Data\StandardRoomConfig.xml.
            int m = execu.LastIndexOf(Path.DirectorySeparatorChar);
            execu = execu.Substring(0, m);
            int m2 = execu.LastIndexOf(Path.DirectorySeparatorChar);
            execu = execu.Substring(0, m2);
            execu += "\\Data";
            string configFileName = execu + "\\StandardRoomConfig.xml";
            // If the default file cannot be written, CreateStandardRoomXmlFile shows the error and
            // this method still returns the path.
            if (!new FileInfo(configFileName).Exists)//判断该文件是否存在，以备判断是否创建一个新的Config文件
            {
                CreateStandardRoomXmlFile(configFileName);
            }
            return configFileName;
        }


        /// <summary>
        /// The default content sets the type attribute to Local and leaves the local path and the
        /// server address, user and password empty.
        /// </summary>
        public static void CreateStandardRoomXmlFile(string fileName)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();
                // The declaration names the gb2312 encoding for the saved file.
                XmlNode xmlNode = xmldoc.CreateXmlDeclaration("1.0", "gb2312", null);
                xmldoc.AppendChild(xmlNode);
                XmlElement root = xmldoc.CreateElement("", "标准间配置", "");
                XmlElement childNode = xmldoc.CreateElement("标准间");
                XmlElement dbType = xmldoc.CreateElement("数据库类型");
                dbType.SetAttribute("数据库类型", "Local");
                XmlElement localData = xmldoc.CreateElement("本地数据");
                localData.SetAttribute("数据库路径", "");
                XmlElement serverData = xmldoc.CreateElement("服务器数据");
                serverData.SetAttribute("服务器地址", "");
                serverData.SetAttribute("用户名", "");
                serverData.SetAttribute("密码", "");

                // This append order sets the positions 0, 1 and 2 that the read and write methods
                // use to find each child.
                childNode.AppendChild(dbType);
                childNode.AppendChild(localData);
                childNode.AppendChild(serverData);
                root.AppendChild(childNode);
                xmldoc.AppendChild(root);

                xmldoc.Save(fileName);



            }
            catch (System.Exception err)
            {

                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Only the type attribute name as the argument produces data. Local gives a LocalDbData,
        /// Server gives a ServerDbData, and any other stored value or argument returns null.
        /// </summary>
        public static DbData ReadStandardRoomXmlFile( string DbType)
        {
            string fileName = GetStandardRoomConfigFileName();

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(fileName);
            XmlNode xmlNode = xmldoc.SelectSingleNode("标准间配置");
            XmlNode roomNode = null;
            // If several children match, the last one is kept. If none matches, roomNode stays
            // null.
            foreach (XmlNode child in xmlNode.ChildNodes)
            {
                if (child.Name.Trim().ToLower().Equals("标准间"))
                {
                    roomNode = child;
                }
            }

            if (DbType == "数据库类型")
            {
                XmlNode Type = roomNode.ChildNodes[0];
                string name = Type.Attributes[DbType].Value.Trim();

                if (name.Equals("Local"))
                {
                    XmlNode Data = roomNode.ChildNodes[1];
                    return new LocalDbData(Data.Attributes["数据库路径"].Value);
                }
                else if (name.Equals("Server"))
                {
                    XmlNode Data = roomNode.ChildNodes[2];
                    return new ServerDbData(Data.Attributes["服务器地址"].Value, Data.Attributes["用户名"].Value, Data.Attributes["密码"].Value);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// The type is stored as the enum's ToString text, which is the Local or Server text that
        /// ReadStandardRoomXmlFile compares against.
        /// </summary>
        public static void WriteStandardRoomXmlFile(string fileName, DbData data)
        {
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(fileName);
            XmlNode xmlNode = xmldoc.SelectSingleNode("标准间配置");
            XmlNode roomNode = null;
            foreach (XmlNode child in xmlNode.ChildNodes)
            {
                if (child.Name.Trim().ToLower().Equals("标准间"))
                {
                    roomNode = child;
                }
            }
            XmlNode type = roomNode.ChildNodes[0];

            type.Attributes["数据库类型"].Value = data.DatabaseType.ToString();
            // Only local and server data update their own child element. For any other DbData
            // subclass, only the type attribute changes.
            if (data is LocalDbData)
            {
                XmlNode local = roomNode.ChildNodes[1];
                local.Attributes["数据库路径"].Value = ((LocalDbData)data).DatabasePath;
            }
            else if (data is ServerDbData)
            {
                XmlNode server = roomNode.ChildNodes[2];
                server.Attributes["服务器地址"].Value = ((ServerDbData)data).ConnectData.IP;
                server.Attributes["用户名"].Value = ((ServerDbData)data).ConnectData.UserName;
                server.Attributes["密码"].Value = ((ServerDbData)data).ConnectData.Password;
            }
            // The whole document is saved back to the same path, and attributes not set above keep
            // their loaded values.
            xmldoc.Save(fileName);
        }
    }
}

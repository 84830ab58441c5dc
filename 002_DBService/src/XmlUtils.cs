/*
 * Reads and writes two XML files with System.Xml. One is a connection config whose root 连接配置 holds
 * elements, each carrying a value attribute. The other is a per-document data file whose root 协同数据
 * holds 墙洞, 板洞 and 房间信息 sections. Room records live under 房间信息 as elements named "Id-" plus the
 * room Guid, with Name, Height, Number, Function, Material and RoomId attributes, and are added,
 * read, updated and removed by that Guid. Each call works on the file directly, loading and saving
 * as needed, so no state is kept between calls; on failure some methods stay silent while others
 * show a message box.
 */
namespace DBService
{
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    public class XmlUtils
    {
        /// <summary>
        /// 获取文档中包含档案名称的之外的路径部分
        /// </summary>
        /// <param name="doc">Revit文档</param>
        /// <returns>文档所在的路径</returns>
        public static string GetPathName(Autodesk.Revit.DB.Document doc)
        {
            string pathName = doc.PathName;
            // Keeps everything before the last backslash, so C:\Work\A.rvt gives C:\Work; a path
            // with no backslash, such as an empty PathName, makes index -1, and Substring then
            // throws.
            int index = pathName.LastIndexOf("\\");
            pathName = pathName.Substring(0, index);

            return pathName;
        }

        /// <summary>
        /// 清空配置文件中节点的数据
        /// </summary>
        /// <param name="fileName">配置文件名称</param>
        /// <param name="noodName">节点名称</param>
        /// <param name="attributeName">属性名称</param>
        public static void ClearDataFromConfigFile(string fileName, string noodName, string attributeName)
        {
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.Load(fileName);
                // SelectSingleNode with a plain name finds the root only when it is named 连接配置;
                // otherwise node is null and the loop throws, which the catch absorbs.
                System.Xml.XmlNode node = xmlDocument.SelectSingleNode("连接配置");
                // Enumerating an XmlNode walks its direct children, and only the first child with
                // the matching name is changed.
                foreach (System.Xml.XmlNode n in node)
                {
                    if (n.Name == noodName)
                    {
                        // If the attribute does not exist the indexer returns null and the
                        // assignment throws, leaving the document unchanged.
                        n.Attributes[attributeName].Value = "";
                        break;
                    }
                }
            }
            catch
            {
            }

            // Save runs outside the try, so it is attempted even after a failed load or lookup,
            // and an exception from it reaches the caller.
            xmlDocument.Save(fileName);
        }

        /// <summary>
        /// 从配置文件中读取数据
        /// </summary>
        /// <param name="noodName">节点名称</param>
        /// <param name="attributeName">属性名称</param>
        /// <returns>获取到的数据</returns>
        public static string GetDataFromConfigFile(string fileName, string noodName, string attributeName)
        {
            // Stays empty when the file, root, node or attribute is missing or any exception
            // occurs, so callers cannot tell these cases from a blank value; on a file just made
            // by CreateConfigFile, reading Server/value also yields an empty string.
            string retValue = "";

            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);

                System.Xml.XmlNode node = xmlDocument.SelectSingleNode("连接配置");

                foreach (System.Xml.XmlNode n in node)
                {
                    if (n.Name == noodName)
                    {
                        retValue = n.Attributes[attributeName].Value;
                        break;
                    }
                }
            }
            catch
            {
            }

            return retValue;
        }

        /// <summary>
        /// 创建一个协同配置文件
        /// </summary>
        /// <param name="fileName">配置文件路径</param>
        public static void CreateDataFile(string fileName)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // The declaration names gb2312 as the encoding used when the document is saved.
            XmlNode xmlNode = xmlDocument.CreateXmlDeclaration("1.0", "gb2312", null);
            xmlDocument.AppendChild(xmlNode);

            //创建根节点
            XmlElement root = xmlDocument.CreateElement("", "协同数据", "");
            xmlDocument.AppendChild(root);

            XmlElement hole = xmlDocument.CreateElement("墙洞");
            XmlElement board = xmlDocument.CreateElement("板洞");
            XmlElement roomInfo = xmlDocument.CreateElement("房间信息");

            root.AppendChild(hole);
            root.AppendChild(board);
            root.AppendChild(roomInfo);

            // root is already the document's child, so appending it again moves it to the end and
            // leaves a single root element.
            xmlDocument.AppendChild(root);

            // Overwrites any existing file, and no exception is caught here.
            xmlDocument.Save(fileName);
        }

        /// <summary>
        /// 获取文档对应文件名称的Data文件的名称
        /// </summary>
        /// <param name="doc">Revit文档</param>
        /// <returns>Data文件名称</returns>
        public static string GetDataFileName(Document doc)
        {
            FileInfo fi = new FileInfo(doc.PathName);
            // Takes the text between the last backslash and the last dot, so D:\p\House.rvt gives
            // House_Data.xml; the result has no directory, which GetPathName supplies.
            int index = fi.FullName.LastIndexOf(".");
            int index2 = fi.FullName.LastIndexOf("\\");
            return fi.FullName.Substring(index2 + 1, index - index2 - 1) + "_Data.xml";
        }

        /// <summary>
        /// 截取Guid值
        /// </summary>
        /// <param name="xmlValue">节点名称</param>
        /// <returns>GUid值</returns>
        static string getGuid(string xmlValue)
        {
            try
            {
                // IndexOf finds the first hyphen, which for "Id-" names is the one after Id, so
                // the Guid's own hyphens stay in the result; a value with no hyphen gives index -1
                // and is returned whole.
                int index = xmlValue.IndexOf("-");
                return xmlValue.Substring(index + 1, xmlValue.Length - index - 1);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);

                // The empty string returned here makes the later Guid.Parse in the readers throw.
                return "";
            }
        }

        /// <summary>
        /// 添加一条房间信息
        /// </summary>
        /// <param name="fileName">配置文件名称</param>
        /// <param name="info">房间信息结构</param>
        /// <returns>是否添加成功</returns>
        public static bool AddRoonInfo(string fileName, DbRoomInfo info)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);
                System.Xml.XmlNode node = xmlDocument.SelectSingleNode("协同数据");
                foreach (System.Xml.XmlNode n in node)
                {
                    if (n.Name == "房间信息")
                    {
                        // The "Id-" prefix keeps the element name starting with a letter, as XML
                        // names require; a Guid's text may start with a digit, and CreateElement
                        // would then throw.
                        System.Xml.XmlElement newElement = xmlDocument.CreateElement("Id-" + info.Guid.ToString());
                        newElement.SetAttribute("Name", info.Name);
                        newElement.SetAttribute("Height", info.Height.ToString());
                        newElement.SetAttribute("Number", info.Number);
                        newElement.SetAttribute("Function", info.Function);
                        newElement.SetAttribute("Material", info.Material);
                        newElement.SetAttribute("RoomId", info.RoomId.ToString());

                        // No existing element with the same Guid is checked for, so adding twice
                        // makes two elements, and the by-Guid methods act only on the first.
                        n.AppendChild(newElement);
                        break;
                    }
                }

                // Also reached when no 房间信息 section exists; the file is then saved unchanged and
                // true is still returned.
                xmlDocument.Save(fileName);

                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);

                return false;
            }
        }

        /// <summary>
        /// 移除房间信息
        /// </summary>
        /// <param name="id">房间Guid值</param>
        /// <param name="fileName">配置文件路径</param>
        public static void RemoveRoomInfo(Guid id, string fileName)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);
                System.Xml.XmlNode node = xmlDocument.SelectSingleNode("协同数据");
                foreach (System.Xml.XmlNode n in node)
                {
                    if (n.Name == "房间信息")
                    {
                        //移除对应的房间节点
                        foreach (System.Xml.XmlNode child in n.ChildNodes)
                        {
                            if (child.Name == "Id-" + id.ToString())
                            {
                                // Only the first matching element is removed, and the break stops
                                // the enumeration right after the child list has changed.
                                n.RemoveChild(child);
                                break;
                            }
                        }
                        break;
                    }

                }
                // Saved even when no element matched, in which case the file content is unchanged.
                xmlDocument.Save(fileName);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// 从XML配置文件中读取房间信息
        /// </summary>
        /// <param name="fileName">配置文件名称</param>
        /// <returns>房间列表</returns>
        public static List<DbRoomInfo> ReadRoomInfo(string fileName)
        {
            // Returned in every case; after an error it holds only the rooms read before the
            // failing element.
            List<DbRoomInfo> list = new List<DbRoomInfo>();
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);
                System.Xml.XmlNode node = xmlDocument.SelectSingleNode("协同数据");
                foreach (System.Xml.XmlNode n in node)
                {
                    if (n.Name == "房间信息")
                    {
                        //读取各房间节点
                        foreach (System.Xml.XmlNode child in n.ChildNodes)
                        {
                            // Each child must carry all six attributes; a missing one returns null
                            // from the indexer, throws, and ends the reading with a message box.
                            string name = Convert.ToString(child.Attributes["Name"].Value);
                            double height = Convert.ToDouble(child.Attributes["Height"].Value);
                            string number = Convert.ToString(child.Attributes["Number"].Value);
                            int roomid = Convert.ToInt32(child.Attributes["RoomId"].Value);
                            string material = Convert.ToString(child.Attributes["Material"].Value);
                            string function = Convert.ToString(child.Attributes["Function"].Value);

                            // The first constructor argument is always 0 here, and the Guid is
                            // taken from the element name, not from an attribute.
                            DbRoomInfo info = new DbRoomInfo(0, roomid, name, number, function, material, height);
                            info.Guid = Guid.Parse(getGuid(child.Name));
                            list.Add(info);
                        }
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return list;
        }

        /// <summary>
        /// 读取节点为某个ID的房间信息
        /// </summary>
        /// <param name="id">节点Guid值</param>
        /// <param name="fileName">配置文件名称</param>
        /// <returns>房间信息对象</returns>
        public static DbRoomInfo ReadRoomInfo(Guid id, string fileName)
        {
            // Stays null when the section or the Guid's element is not found, or when an error
            // occurs.
            DbRoomInfo info = null;
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);
                System.Xml.XmlNode node = xmlDocument.SelectSingleNode("协同数据");
                foreach (System.Xml.XmlNode n in node)
                {
                    if (n.Name == "房间信息")
                    {
                        //查找对应的房间节点
                        foreach (System.Xml.XmlNode child in n.ChildNodes)
                        {
                            // Matches the full element name "Id-" plus the Guid's default text,
                            // the same form AddRoonInfo writes.
                            if (child.Name == "Id-" + id.ToString())
                            {
                                string name = Convert.ToString(child.Attributes["Name"].Value);
                                double height = Convert.ToDouble(child.Attributes["Height"].Value);
                                string number = Convert.ToString(child.Attributes["Number"].Value);
                                int roomid = Convert.ToInt32(child.Attributes["RoomId"].Value);
                                string material = Convert.ToString(child.Attributes["Material"].Value);
                                string function = Convert.ToString(child.Attributes["Function"].Value);

                                info = new DbRoomInfo(0, roomid, name, number, function, material, height);

                                info.Guid = Guid.Parse(getGuid(child.Name));
                                break;
                            }
                        }
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return info;
        }

        /// <summary>
        /// 更新房间信息
        /// </summary>
        /// <param name="fileName">配置文件名称</param>
        /// <param name="info">房间信息</param>
        public static void UpdateRoomInfoToXML(string fileName, DbRoomInfo info)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(fileName);
                System.Xml.XmlNode node = xmlDocument.SelectSingleNode("协同数据");
                foreach (System.Xml.XmlNode n in node)
                {
                    if (n.Name == "房间信息")
                    {
                        //更新对应的房间节点
                        foreach (System.Xml.XmlNode child in n.ChildNodes)
                        {
                            // Only existing attributes are overwritten, so the element needs all
                            // six as AddRoonInfo writes them; otherwise the exception is swallowed
                            // and the file is not saved.
                            if (child.Name == "Id-" + info.Guid.ToString())
                            {
                                child.Attributes["Name"].Value = info.Name;
                                child.Attributes["Height"].Value = info.Height.ToString();
                                child.Attributes["Number"].Value = info.Number;
                                child.Attributes["Function"].Value = info.Function;
                                child.Attributes["Material"].Value = info.Material;
                                child.Attributes["RoomId"].Value = info.RoomId.ToString();

                                break;
                            }
                        }
                        break;
                    }
                }
                // When no element matches, the file is saved unchanged and the caller is not told.
                xmlDocument.Save(fileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 创建配置文件
        /// </summary>
        /// <param name="fileName">配置文件路径</param>
        public static void CreateConfigFile(string fileName)
        {
            // Builds the 连接配置 root with seven elements, each holding a value attribute. Server,
            // Pwd, AutoUser and AutoPwd start empty, so the Server check in the project-manager
            // command fails until a value is written.
            XmlDocument xmlDocument = new XmlDocument();
            XmlNode xmlNode = xmlDocument.CreateXmlDeclaration("1.0", "gb2312", null);
            xmlDocument.AppendChild(xmlNode);

            //创建根节点
            XmlElement root1 = xmlDocument.CreateElement("", "连接配置", "");
            xmlDocument.AppendChild(root1);

            XmlElement element_mysql_server = xmlDocument.CreateElement("Server");
            XmlElement element_mysql_port = xmlDocument.CreateElement("Port");
            XmlElement element_mysql_dbname = xmlDocument.CreateElement("DbName");
            XmlElement element_mysql_uid = xmlDocument.CreateElement("Uid");
            XmlElement element_mysql_pwd = xmlDocument.CreateElement("Pwd");
            XmlElement element_mysql_autoUser = xmlDocument.CreateElement("AutoUser");
            XmlElement element_mysql_autoPwd = xmlDocument.CreateElement("AutoPwd");
            element_mysql_server.SetAttribute("value", "");     //MySQL服务器
            element_mysql_port.SetAttribute("value", "3336");   //MySQL端口
            element_mysql_dbname.SetAttribute("value", "LorneRo"); //MySQL数据库名称
            element_mysql_uid.SetAttribute("value", "sa");  //MySQL用户名
            element_mysql_pwd.SetAttribute("value", ""); //MySQL密码
            element_mysql_autoUser.SetAttribute("value", ""); //MySQL自动登录用户名
            element_mysql_autoPwd.SetAttribute("value", ""); //MySQL自动登录密码

            XmlNode xmlNode_mysql_server_ = root1.AppendChild(element_mysql_server);
            XmlNode xmlNode_mysql_port = root1.AppendChild(element_mysql_port);
            XmlNode xmlNode_mysql_dbname = root1.AppendChild(element_mysql_dbname);
            XmlNode xmlNode_mysql_uid = root1.AppendChild(element_mysql_uid);
            XmlNode xmlNode_mysql_pwd = root1.AppendChild(element_mysql_pwd);
            XmlNode xmlNode_mysql_autoUser = root1.AppendChild(element_mysql_autoUser);
            XmlNode xmlNode_mysql_autoPwd = root1.AppendChild(element_mysql_autoPwd);

            // These nodes are already children of root1; appending each again moves it to the end,
            // and doing so for all seven in order leaves the original order.
            root1.AppendChild(xmlNode_mysql_server_);
            root1.AppendChild(xmlNode_mysql_port);
            root1.AppendChild(xmlNode_mysql_dbname);
            root1.AppendChild(xmlNode_mysql_uid);
            root1.AppendChild(xmlNode_mysql_pwd);
            root1.AppendChild(xmlNode_mysql_autoUser);
            root1.AppendChild(xmlNode_mysql_autoPwd);

            // Overwrites any existing config file, discarding earlier values, and exceptions are
            // not caught.
            xmlDocument.Save( fileName);
        }

        /// <summary>
        /// 写配置文件数据
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="noodName">节点名称</param>
        /// <param name="attributeName">属性名</param>
        /// <param name="value">属性值</param>
        public static void WriteConfigFile(string fileName, string noodName, string attributeName, string value)
        {
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // A missing file, root or attribute throws and is swallowed, so nothing is saved
                // and the caller gets no sign of it.
                xmlDocument.Load(fileName);
                System.Xml.XmlNode node = xmlDocument.SelectSingleNode("连接配置");
                foreach (System.Xml.XmlNode n in node)
                {
                    // Only the first element with this name is set; an absent node name leaves the
                    // document unchanged, but it is still saved.
                    if (n.Name == noodName)
                    {
                        n.Attributes[attributeName].Value = value;
                        break;
                    }
                }
                xmlDocument.Save(fileName);
            }
            catch
            {
            }
        }
    }
}

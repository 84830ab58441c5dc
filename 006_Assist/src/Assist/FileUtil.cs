/*
 * File and XML helpers for two settings files in the temp folder: a per-document project file with
 * root 配置数据 and a shared Temp.xml with root 零时数据. The Get...File methods return the file, first
 * creating it with only a declaration and a root when it is missing. The Write methods add a named
 * child element with one empty attribute per key on first use, then set attribute values. The
 * GetData methods read one attribute back, and the root names written by the Create methods must
 * match the ones they select. ReadFile and WriteFile move raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Autodesk.Revit.DB;

namespace Assist
{
    /// <summary>
    /// 操作文件的静态类
    /// </summary>
    public class FileUtil
    {
        #region 文件操作
        /// <summary>
        /// 读取流
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns>读取出来的字节数组</returns>
        public static byte[] ReadFile(string fileName)
        {
            FileStream pFileStream = null;
            byte[] pReadByte = new byte[0];
            try
            {
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing.
                pFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                BinaryReader r = new BinaryReader(pFileStream);
                r.BaseStream.Seek(0, SeekOrigin.Begin);    //将文件指针设置到文件开
                pReadByte = r.ReadBytes((int)r.BaseStream.Length);
                return pReadByte;
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box and an empty array is returned, so callers
                // cannot tell a failed read from an empty file.
                MessageBox.Show(ex.ToString());
                return pReadByte;
            }
            finally
            {
                if (pFileStream != null)
                    pFileStream.Close();
            }
        }

        /// <summary>
        /// 写入流
        /// </summary>
        /// <param name="pReadByte">要写入的字节数组</param>
        /// <param name="fileName">要写出的文件名</param>
        /// <returns>成功为True,失败为False</returns>
        public static bool WriteFile(byte[] pReadByte, string fileName)
        {
            FileStream pFileStream = null;
            try
            {
                // FileMode.Create truncates an existing file or makes a new one; any exception is
                // reported only through the false return.
                pFileStream = new FileStream(fileName, FileMode.Create);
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
        #endregion

        #region XML操作

        /// <summary>
        /// 获取项目配置项文件
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static FileInfo GetProjConfigFile(Document doc)
        {
            string fileName = null;

            string path = System.IO.Path.GetTempPath();
            string docName = System.IO.Path.GetFileNameWithoutExtension(doc.Title);

            // Example: a document titled Tower.rvt maps to Tower_hy.xml in the temp folder;
            // documents with the same title share one file.
            fileName = path + "\\" + docName + "_hy.xml";

            FileInfo config = new FileInfo(fileName);
            if (!config.Exists)
            {
                FileUtil.CreateProjXmlFile(config.FullName);

            }

            return config;
        }

        /// <summary>
        /// 获取temp文件
        /// </summary>
        /// <returns></returns>
        public static FileInfo GetTempDataFile()
        {
            // One Temp.xml serves every document, unlike the per-document project file.
            FileInfo config = new FileInfo(System.IO.Path.GetTempPath() + "\\Temp.xml");
            if (!config.Exists)
            {
                FileUtil.CreateTempXmlFile(config.FullName);

            }
            return config;
        }

        /// <summary>
        /// 创建Xml项目文件
        /// </summary>
        /// <param name="fileName">项目文件名</param>
        public static void CreateProjXmlFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            // The declaration names gb2312, and Save encodes the file to match, so the Chinese
            // element names are written in that encoding.
            XmlNode node = doc.CreateXmlDeclaration("1.0", "gb2312", null);
            doc.AppendChild(node);

            // This root name must equal the one selected by WriteGlobleConfig and
            // GetDataFromConfigFile.
            XmlElement root = doc.CreateElement("", "配置数据", "");
            doc.AppendChild(root);

            doc.Save(fileName);
        }
        /// <summary>
        /// 创建Xml_Temp文件
        /// </summary>
        /// <param name="fileName">项目文件名</param>
        public static void CreateTempXmlFile(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode node = doc.CreateXmlDeclaration("1.0", "gb2312", null);
            doc.AppendChild(node);

            // This root name must equal the one selected by WriteTempData and GetDataFromTempFile.
            XmlElement root = doc.CreateElement("", "零时数据", "");
            doc.AppendChild(root);

            doc.Save(fileName);
        }

        /// <summary>
        /// 写入项目文件
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="NodeName">节点名</param>
        /// <param name="ConfigStrs">字符串</param>
        /// <param name="ConfigDict">配置项与值</param>
        public static void WriteTempData(string FileName, string NodeName,
                                            List<string> ConfigStrs, Dictionary<string, string> ConfigDict)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(FileName);

                // If the root is not 零时数据, rootNode is null, the next line throws, and the catch
                // below shows the message.
                XmlNode rootNode = doc.SelectSingleNode("零时数据");
                //判断有没有创建节点
                bool IsCreate = false;
                for (int k = 0; k < rootNode.ChildNodes.Count; k++)
                {
                    if (rootNode.ChildNodes[k].Name == NodeName)
                    {
                        IsCreate = true;
                        break;
                    }
                }

                if (IsCreate == false)
                {
                    // Each pass appends an empty text node and re-appends the same element, which
                    // moves it after that text node. The element therefore ends up last, with one
                    // empty attribute per key; with no keys it is never added to the root.
                    XmlElement LastNode = doc.CreateElement(NodeName);

                    foreach (var ConfigStr in ConfigStrs)
                    {
                        XmlText text = doc.CreateTextNode("");
                        rootNode.AppendChild(text);
                        LastNode.SetAttribute(ConfigStr, "");
                        rootNode.AppendChild(LastNode);
                    }


                    doc.AppendChild(rootNode);
                    doc.Save(FileName);
                    // The file is saved and loaded again, and the root re-selected, before the
                    // values are set.
                    doc.Load(FileName);
                    rootNode = doc.SelectSingleNode("零时数据");
                }


                foreach (XmlNode node in rootNode)
                {
                    if (node.Name == NodeName)
                    {
                        foreach (var item in ConfigDict)
                        {
                            try
                            {
                                // A key with no matching attribute makes Attributes[key] null, and
                                // the exception is ignored, so only keys created from ConfigStrs
                                // or already present receive values.
                                node.Attributes[item.Key].Value = item.Value;
                            }
                            catch (System.Exception Ex)
                            {

                            }
                        }

                    }
                }

                doc.Save(FileName);


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);


            }
        }

        public static void WriteGlobleConfig(string fileName, Dictionary<string, string> configDict)
        {
            FileInfo file = new FileInfo(fileName);
            // The file is set to Normal because the Hidden attribute given at the end of this
            // method would make overwriting it fail; it is hidden again after the save.
            file.Attributes = FileAttributes.Normal;

            XmlDocument doc = new XmlDocument();
            // Nothing in this method catches exceptions, so a failure propagates to the caller and
            // leaves the file Normal rather than Hidden.
            doc.Load(fileName);


            XmlNode rootNode = doc.SelectSingleNode("配置数据");
            // The attribute names come from ConfigData.GlobleData, whose static constructor has
            // filled the list before this line runs.
            List<string> ConfigStrs = ConfigData.GlobleData;
            //判断有没有创建节点
            bool IsCreate = false;
            for (int k = 0; k < rootNode.ChildNodes.Count; k++)
            {
                if (rootNode.ChildNodes[k].Name == "全局配置")
                {
                    IsCreate = true;
                    break;
                }
            }

            if (IsCreate == false)
            {
                XmlElement LastNode = doc.CreateElement("全局配置");

                foreach (var ConfigStr in ConfigStrs)
                {
                    XmlText text = doc.CreateTextNode("");
                    rootNode.AppendChild(text);
                    LastNode.SetAttribute(ConfigStr, "");
                    rootNode.AppendChild(LastNode);
                }


                doc.AppendChild(rootNode);
                doc.Save(fileName);
                doc.Load(fileName);
                rootNode = doc.SelectSingleNode("配置数据");
            }


            foreach (XmlNode node in rootNode)
            {
                if (node.Name == "全局配置")
                {
                    foreach (var item in configDict)
                    {
                        try
                        {
                            node.Attributes[item.Key].Value = item.Value;
                        }
                        catch (System.Exception Ex)
                        {

                        }
                    }

                }
            }

            doc.Save(fileName);
            file.Attributes = FileAttributes.Hidden;
        }

        /// <summary>
        /// 从配置项文件读取数据
        /// </summary>
        /// <param name="FileName">文件名</param>
        /// <param name="noodName">节点</param>
        /// <param name="attributeName">节点属性</param>
        /// <returns></returns>
        public static string GetDataFromConfigFile(string FileName, string noodName, string attributeName)
        {
            string result = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(FileName);

                XmlNode rootNode = doc.SelectSingleNode("配置数据");

                foreach (XmlNode node in rootNode)
                {
                    if (node.Name == noodName)
                    {
                        // The first child with the given name wins. The result stays "" when the
                        // file cannot be loaded, the root or node is missing, or the node lacks
                        // the attribute, because each of these either throws into the catch or
                        // never reaches this assignment.
                        result = node.Attributes[attributeName].Value;
                        break;
                    }
                }
            }
            catch
            {

                return result;
            }



            return result;
        }

        /// <summary>
        /// 读取temp文件
        /// </summary>
        /// <param name="noodName"></param>
        /// <param name="attributeName"></param>
        public static string GetDataFromTempFile(string FileName, string noodName, string attributeName)
        {
            string result = "";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(FileName);

                XmlNode rootNode = doc.SelectSingleNode("零时数据");

                foreach (XmlNode node in rootNode)
                {
                    if (node.Name == noodName)
                    {
                        // Same lookup as GetDataFromConfigFile, against the 零时数据 root of the temp
                        // file.
                        result = node.Attributes[attributeName].Value;
                        break;
                    }
                }
            }
            catch
            {

                return result;
            }



            return result;
        }
        #endregion
    }
}

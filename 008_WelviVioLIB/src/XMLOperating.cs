/*
 * Loads an XML file and reads or replaces the text of a child element found by the XPath
 * //parent/child, which takes the first match anywhere in the document.
 */
using System.Xml;

namespace WelviVio.LIB
{
    /// <summary>
    /// XML 设置文件：按父节点名和子节点名读写子节点的文本
    /// </summary>
    public static class XMLOperating
    {
        public static XmlDocument LoadXml(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            return doc;
        }

        /// <summary>
        /// 节点不存在时返回 null
        /// </summary>
        public static string GetNodeText(XmlDocument doc, string parentName, string childName)
        {
            XmlNode node = doc.SelectSingleNode("//" + parentName + "/" + childName);
            return node == null ? null : node.InnerText;
        }

        /// <summary>
        /// 改写文件中已有节点的文本并保存
        /// </summary>
        public static void EditNodeText(string path, string parentName, string childName, string text)
        {
            // Loads, edits and saves in a single call; when no node matches, the file is neither
            // changed nor saved.
            XmlDocument doc = LoadXml(path);
            XmlNode node = doc.SelectSingleNode("//" + parentName + "/" + childName);
            if (node == null)
                return;
            node.InnerText = text;
            doc.Save(path);
        }
    }
}

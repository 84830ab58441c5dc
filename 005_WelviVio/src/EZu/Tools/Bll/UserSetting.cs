/*
 * Stores user preferences for layout and batch-numbering tools in a per-user XML file, copying it
 * from a template in the data folder the first time it is needed. The constructor must run first:
 * it fixes the file path and loads the document once, and every Get method reads from that
 * in-memory snapshot. The Write methods pass the file path to the XML helper instead, so values
 * written here are not seen by this instance's reads, and a new UserSetting is needed to read them
 * back. Each layout section is returned as a string dictionary whose keys name child nodes of one
 * section node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using WelviVio.EZu.Tools.Model;

namespace WelviVio.EZu.Tools.Bll
{
    public class UserSetting
    {
        /// <summary>
        /// Snapshot of the settings file taken in the constructor; every read uses it, and no
        /// method here reloads it after a write.
        /// </summary>
        XmlDocument xmlDoc;
        /// <summary>
        /// Full path of the per-user copy; writes go to this file rather than to xmlDoc.
        /// </summary>
        string xmlPath = "";

        #region 配置文件
        public UserSetting()
        {
            // The per-user file lives under the user data location, apart from the template kept
            // in the data path.
            xmlPath = System.IO.Path.Combine(InitFunction.UserDataLocation, "EZuUserSetting.xml");
            // On first run the directory is created (a no-op if it already exists) and the
            // template is copied, so the load below has a file to open.
            if (!System.IO.File.Exists(xmlPath))
            {
                System.IO.Directory.CreateDirectory(InitFunction.UserDataLocation);
                System.IO.File.Copy(System.IO.Path.Combine(InitFunction.GetDataPath(), "EZuUserSetting.xml"), xmlPath);
            }
            // Loaded once here; later edits made through xmlPath do not refresh this document.
            xmlDoc = LIB.XMLOperating.LoadXml(xmlPath);
        }

        /// <summary>
        /// 从 <paramref name="name"/> 取值
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetValueFromDic(string name, string defaultvalue, Dictionary<string, string> dic)
        {
            // Returns the stored value for name unless that value is the empty string, in which
            // case defaultvalue is used; for example, {"Margin": ""} with default "5" gives "5",
            // while {"Margin": "3"} gives "3".
            if (dic.FirstOrDefault(q => q.Key == name).Value != "")
                return dic.FirstOrDefault(q => q.Key == name).Value;
            else
                return defaultvalue;
        }
        /// <summary>
        /// Reads the single AreaType entry of the ClearParaValue section; the text comes back raw,
        /// with no default applied.
        /// </summary>
        public  Dictionary<string, string> GetClearParaValueSetting()
        {
            Dictionary<string, string> dicLaySetting = new Dictionary<string, string>()
            {
                { "AreaType", LIB.XMLOperating.GetNodeText(xmlDoc, "ClearParaValue", "AreaType") }
            };
            return dicLaySetting;
        }
        /// <summary>
        /// Writes each entry as a child of ClearParaValue under its dictionary key, so a dictionary
        /// from GetClearParaValueSetting is written back to the same nodes.
        /// </summary>
        public void WriteClearParaValueSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(xmlPath, "ClearParaValue", item.Key, item.Value);
            }
        }
        /// <summary>
        /// Builds the nine LayoutSector values as strings; whatever text the helper returns is
        /// passed through unchanged with no default, so callers must parse and check it.
        /// </summary>
        public Dictionary<string, string> GetLayoutSectorSetting()
        {
            Dictionary<string, string> dicLaySetting = new Dictionary<string, string>()
            {
                { "RowCount", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutSector", "RowCount") },
                { "ColCount", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutSector", "ColCount") },
                { "Margin", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutSector", "Margin") },
                { "IsAutoAngle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutSector", "IsAutoAngle") },
                { "DislocationWay", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutSector", "DislocationWay") },
                { "Angle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutSector", "Angle") },
                { "Offset", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutSector", "Offset") },
                { "X", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutSector", "X") },
                { "Y", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutSector", "Y") }
            };
            return dicLaySetting;
        }
        /// <summary>
        /// Makes one EditNodeText call per entry against the file on disk, in dictionary order;
        /// keys other than the nine read above are passed to the helper too.
        /// </summary>
        public void WriteLayoutSectorSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(xmlPath, "LayoutSector", item.Key, item.Value);
            }
        }

        /// <summary>
        /// Same shape as the LayoutSector read, but with RowAngle in place of IsAutoAngle.
        /// </summary>
        public Dictionary<string, string> GetLayoutRetangleAverageSetting()
        {
            Dictionary<string, string> dicLaySetting = new Dictionary<string, string>()
            {
                { "RowCount", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangleAverage", "RowCount") },
                { "ColCount", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangleAverage", "ColCount") },
                { "Margin", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangleAverage", "Margin") },
                { "RowAngle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangleAverage", "RowAngle") },
                { "DislocationWay", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangleAverage", "DislocationWay") },
                { "Angle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangleAverage", "Angle") },
                { "Offset", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangleAverage", "Offset") },
                { "X", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangleAverage", "X") },
                { "Y", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangleAverage", "Y") }
            };
            return dicLaySetting;
        }
        /// <summary>
        /// The section name must match the one read by GetLayoutRetangleAverageSetting, or saved
        /// values are not read back.
        /// </summary>
        public void WriteLayoutRetangleAverageSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(xmlPath, "LayoutRetangleAverage", item.Key, item.Value);
            }
        }

        /// <summary>
        /// Spacing-based rectangle layout: row and column spacing plus separate row and column
        /// margins take the place of the counts used by the averaged variant.
        /// </summary>
        public Dictionary<string, string> GetLayoutRetangleSetting()
        {
            Dictionary<string, string> dicLaySetting = new Dictionary<string, string>()
            {
                { "RowSpace", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "RowSpace") },
                { "ColSpace", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "ColSpace") },
                { "RowMargin", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "RowMargin") },
                { "ColMargin", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "ColMargin") },
                { "RowAngle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "RowAngle") },
                { "DislocationWay", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "DislocationWay") },
                { "Angle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "Angle") },
                { "Offset", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "Offset") },
                { "X", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "X") },
                { "Y", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutRetangle", "Y") }
            };
            return dicLaySetting;
        }
        /// <summary>
        /// Writes to the LayoutRetangle section, so the RowSpace, ColSpace, RowMargin and ColMargin
        /// keys here are the ones read back above.
        /// </summary>
        public void WriteLayoutRetangleSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(xmlPath, "LayoutRetangle", item.Key, item.Value);
            }
        }

        /// <summary>
        /// Seven values keyed by Count instead of rows and columns; the LayoutLineAverage read
        /// below uses the same key set under its own section.
        /// </summary>
        public Dictionary<string, string> GetLayoutArcLineSetting()
        {
            Dictionary<string, string> dicLaySetting = new Dictionary<string, string>()
            {
                { "Count", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutArcLine", "Count") },
                { "Margin", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutArcLine", "Margin") },
                { "IsAutoAngle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutArcLine", "IsAutoAngle") },
                { "Angle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutArcLine", "Angle") },
                { "Offset", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutArcLine", "Offset") },
                { "X", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutArcLine", "X") },
                { "Y", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutArcLine", "Y") }
            };
            return dicLaySetting;
        }
        /// <summary>
        /// Keys are written under LayoutArcLine only, so the same key names in LayoutLineAverage
        /// are not affected.
        /// </summary>
        public void WriteLayoutArcLineSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(xmlPath, "LayoutArcLine", item.Key, item.Value);
            }
        }

        public Dictionary<string, string> GetLayoutLineAverageSetting()
        {
            Dictionary<string, string> dicLaySetting = new Dictionary<string, string>()
            {
                { "Count", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLineAverage", "Count") },
                { "Margin", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLineAverage", "Margin") },
                { "IsAutoAngle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLineAverage", "IsAutoAngle") },
                { "Angle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLineAverage", "Angle") },
                { "Offset", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLineAverage", "Offset") },
                { "X", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLineAverage", "X") },
                { "Y", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLineAverage", "Y") }
            };
            return dicLaySetting;
        }
        public void WriteLayoutLineAverageSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(xmlPath, "LayoutLineAverage", item.Key, item.Value);
            }
        }

        /// <summary>
        /// Line layout stores Align, Space and SpaceToStart instead of a count and margin.
        /// </summary>
        public Dictionary<string, string> GetLayoutLineSetting()
        {
            Dictionary<string, string> dicLaySetting = new Dictionary<string, string>()
            {
                { "Align", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLine", "Align") },
                { "Space", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLine", "Space") },
                { "SpaceToStart", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLine", "SpaceToStart") },
                { "IsAutoAngle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLine", "IsAutoAngle") },
                { "Angle", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLine", "Angle") },
                { "Offset", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLine", "Offset") },
                { "X", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLine", "X") },
                { "Y", LIB.XMLOperating.GetNodeText(xmlDoc, "LayoutLine", "Y") }
            };
            return dicLaySetting;
        }
        /// <summary>
        /// Writes under LayoutLine, the section read by GetLayoutLineSetting.
        /// </summary>
        public void WriteLayoutLineSetting(Dictionary<string, string> dicLaySetting)
        {
            foreach (var item in dicLaySetting)
            {
                LIB.XMLOperating.EditNodeText(xmlPath, "LayoutLine", item.Key, item.Value);
            }
        }

        /// <summary>
        /// 获取上一次的窗体数据
        /// </summary>
        /// <returns></returns>
        public LastInterfaceData_BatchNum GetBatchNumInterfaceData()
        {
            // The type of the third argument picks the overload. String defaults use the text
            // reader, which substitutes on empty text; int defaults use the integer reader, which
            // substitutes when conversion fails. For example, StartNum stored as "abc" gives 1,
            // and Digits stored as "05" gives 5.
            LastInterfaceData_BatchNum batchNum = new LastInterfaceData_BatchNum
            {
                ParamName = GetNodeText("BatchNumber", "ParamName", "标记"), // 名称不能为空
                Profix = GetNodeText("BatchNumber", "Profix", ""),
                Suffix = GetNodeText("BatchNumber", "Suffix", ""),
                StartNum = GetNodeText("BatchNumber", "StartNum", 1),
                Digits = GetNodeText("BatchNumber", "Digits", 3),
                FirstRule = GetNodeText("BatchNumber", "FirstRule", 0),
                SecondRule = GetNodeText("BatchNumber", "SecondRule", 1),
                ThreeRule = GetNodeText("BatchNumber", "ThreeRule", 2),
                SortRule = GetNodeText("BatchNumber", "SortRule", "time"),
                JoinRule = GetNodeText("BatchNumber", "JoinRule", 0),
            };

            return batchNum;
        }

        /// <summary>
        /// 储存界面数据
        /// </summary>
        /// <param name="batchNum"></param>
        public void WriteBatchNumInterfaceData(LastInterfaceData_BatchNum batchNum)
        {
            // Each field is a separate helper call with the file path; integer fields are stored
            // through ToString so the integer reader can parse them back.
            EditNodeText("BatchNumber", "ParamName", batchNum.ParamName);
            EditNodeText("BatchNumber", "Profix", batchNum.Profix);
            EditNodeText("BatchNumber", "Suffix", batchNum.Suffix);
            EditNodeText("BatchNumber", "SortRule", batchNum.SortRule);
            EditNodeText("BatchNumber", "StartNum", batchNum.StartNum.ToString());
            EditNodeText("BatchNumber", "Digits", batchNum.Digits.ToString());
            EditNodeText("BatchNumber", "FirstRule", batchNum.FirstRule.ToString());
            EditNodeText("BatchNumber", "SecondRule", batchNum.SecondRule.ToString());
            EditNodeText("BatchNumber", "ThreeRule", batchNum.ThreeRule.ToString());
            EditNodeText("BatchNumber", "JoinRule", batchNum.JoinRule.ToString());
        }

        /// <summary>
        /// 获取配置数据-字符型
        /// </summary>
        /// <param name="parentName"></param>
        /// <param name="childName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        string GetNodeText(string parentName, string childName, string defaultValue = "hy")
        {
            // Null and empty text are both replaced by defaultValue, so a node saved as empty does
            // not read back as empty; an empty ParamName node, for example, reads as "标记".
            string UserSettingData = LIB.XMLOperating.GetNodeText(xmlDoc, parentName, childName);
            if (string.IsNullOrEmpty(UserSettingData))
                UserSettingData = defaultValue;
            return UserSettingData;
        }
        /// <summary>
        /// 获取配置数据-整型
        /// </summary>
        /// <param name="parentName"></param>
        /// <param name="childName"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        int GetNodeText(string parentName, string childName, int defaultValue = 1)
        {
            // The initial 1 is always overwritten, either by the parsed value or, if
            // Convert.ToInt32 throws, by defaultValue.
            int textValue = 1;
            string temp;
            temp = LIB.XMLOperating.GetNodeText(xmlDoc, parentName, childName);
            // Convert.ToInt32 throws FormatException for text such as "" or "abc" and
            // OverflowException outside the Int32 range; both cases fall to defaultValue, so
            // FirstRule stored as "x" reads as 0.
            try
            {
                textValue = Convert.ToInt32(temp);
            }
            catch (Exception)
            {
                textValue = defaultValue;
            }
            return textValue;
        }

        /// <summary>
        /// 编辑节点
        /// </summary>
        /// <param name="parentName"></param>
        /// <param name="childName"></param>
        /// <param name="textValue"></param>
        void EditNodeText(string parentName, string childName, string textValue)
        {
            // Passes the path rather than xmlDoc, so the snapshot used by the readers stays as it
            // was loaded.
            LIB.XMLOperating.EditNodeText(xmlPath, parentName, childName, textValue);
        }
        #endregion
    }
}

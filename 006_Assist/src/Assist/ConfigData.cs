/*
 * Holds the fixed key names used by the XML configuration code. Each static list names the
 * attributes of one group of settings, and the static constructor fills all of them once, before
 * the class is first used. FileUtil.WriteGlobleConfig reads GlobleData to create the attributes of
 * its node, so these strings must match the attribute names that readers ask for.
 */
using System.Collections.Generic;

namespace Assist
{
    /// <summary>
    /// 全局的变量
    /// </summary>
    public class ConfigData
    {
        /// <summary>
        /// 全局配置数据
        /// </summary>
        public static List<string> GlobleData = new List<string>();


        /// <summary>
        /// 门窗插入数据
        /// </summary>
        public static List<string> DoorWinData = new List<string>();

        /// <summary>
        /// 词典数据
        /// </summary>
        public static List<string> DictData = new List<string>();

        /// <summary>
        /// 门窗编号记录数据
        /// </summary>
        public static List<string> DoorWinTagData = new List<string>();

        /// <summary>
        /// 线管标记记录数据
        /// </summary>
        public static List<string> WireTagData = new List<string>();

        /// <summary>
        /// The lists are public and mutable, so anything added or removed elsewhere changes the
        /// keys that every later caller in the same process sees.
        /// </summary>
        static ConfigData()
        {
            #region 全局配置项定义
            // WriteGlobleConfig adds attributes to a newly created node in this order.
            GlobleData.Add("用户目录");
            GlobleData.Add("轴线样式");
            GlobleData.Add("柱样式");
            GlobleData.Add("门样式");
            GlobleData.Add("窗样式");
            GlobleData.Add("直线标注");
            GlobleData.Add("弧线标注");
            GlobleData.Add("门标注");
            GlobleData.Add("窗标注");
            #endregion

            #region 门窗插入配置项定义
            DoorWinData.Add("族来源");
            DoorWinData.Add("族名");
            DoorWinData.Add("类型名");
            DoorWinData.Add("插入类型");
            DoorWinData.Add("高度");
            DoorWinData.Add("数量");
            DoorWinData.Add("距离");
            DoorWinData.Add("添加标记");
            DoorWinData.Add("标记样式");
            DoorWinData.Add("标记文字");
            DoorWinData.Add("标记编号");
            #endregion

            #region 词典数据
            DictData.Add("词条名");
            DictData.Add("样式");
            DictData.Add("对齐方式");
            DictData.Add("词库文件名");
            #endregion


            #region 门窗编号记录配置项
            DoorWinTagData.Add("是否窗编号");
            DoorWinTagData.Add("门标记样式");
            DoorWinTagData.Add("窗标记样式");
            DoorWinTagData.Add("是否选择集编号");
            DoorWinTagData.Add("类型过滤");
            #endregion

            #region 线管编号记录配置项
            WireTagData.Add("标记样式");
            WireTagData.Add("标记文字");
            WireTagData.Add("标记项");
            #endregion
        }
    }
}

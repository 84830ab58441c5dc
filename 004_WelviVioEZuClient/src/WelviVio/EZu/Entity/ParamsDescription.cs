/*
 * Describes one family parameter by name, group and display unit. ToString writes the
 * tab-separated line format, and GetParamsDescriptions reads that format back into a Hashtable
 * keyed by parameter name. PropertyManageCls looks parameters up by that key.
 */
using System;
using System.Collections;
using System.Data;

namespace WelviVio.EZu.Entity
{
    /// <summary>
    /// 族参数的说明：名称、参数分组、显示单位。族的 ParamsDescription 字段每行一个参数，
    /// 各项以 Tab 分隔，如 "宽度\tPG_GEOMETRY\tDUT_MILLIMETERS"。
    /// </summary>
    internal class ParamsDescription
    {
        public string Name { get; set; }

        public string Group { get; set; }

        public string Unit { get; set; }

        public override string ToString()
        {
            return Name + "\t" + Group + "\t" + Unit;
        }

        /// <summary>
        /// 取族表中指定族的参数说明，以参数名为键；没有该族时为空表
        /// </summary>
        public static Hashtable GetParamsDescriptions(int familyId, DataTable dtFamily)
        {
            Hashtable ht = new Hashtable();
            // The filter is built from the id's text, so only the row whose Id column matches is
            // used.
            DataRow[] rows = dtFamily.Select("Id=" + familyId);
            if (rows.Length == 0) return ht;
            foreach (string line in rows[0]["ParamsDescription"].ToString().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Two padding tabs guarantee three items. For example, "宽度\tPG_GEOMETRY" gives
                // group "PG_GEOMETRY" and unit "".
                string[] items = (line + "\t\t").Split('\t');
                // A repeated parameter name overwrites the earlier description.
                ht[items[0]] = new ParamsDescription { Name = items[0], Group = items[1], Unit = items[2] };
            }
            return ht;
        }
    }
}

/*
 * Holds one data-dictionary entry: its id, name, serial and the group id it belongs to.
 */
namespace WelviVio.EZu.Entity.SysInfo
{
    /// <summary>
    /// 数据字典的实体类。
    /// </summary>
    internal class T_DataDict
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Serial { get; set; }

        public int GroupId { get; set; }
    }
}

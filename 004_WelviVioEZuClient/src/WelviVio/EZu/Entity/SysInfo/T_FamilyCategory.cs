/*
 * Holds one family category: id, name, serial and its level code, which places the category in the
 * hierarchy.
 */
namespace WelviVio.EZu.Entity.SysInfo
{
    /// <summary>
    /// 族类别（收藏夹）的实体类。
    /// </summary>
    internal class T_FamilyCategory
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 层次码：顶层为 TOPL，下级为上级的层次码加上级Id（4位）。
        /// </summary>
        public string LevelCode { get; set; }

        public int Serial { get; set; }
    }
}

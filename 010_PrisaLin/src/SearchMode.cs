
namespace PrisaLin
{
    /// <summary>
    /// Selects the field used to search rooms: category, name or time.
    /// </summary>
    enum SearchMode
    {
        /// <summary>
        /// 类别
        /// </summary>
        Category,
        /// <summary>
        /// 名称
        /// </summary>
        Name,
        /// <summary>
        /// 时间
        /// </summary>
        Time
    }
}

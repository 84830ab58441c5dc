namespace WelviVio.EZu.Tools.ExtendedFilter
{
    /// <summary>
    /// 过滤类型枚举
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// 通过族类型过滤
        /// </summary>
        FT_Type = 0,
        /// <summary>
        /// 通过属性过滤
        /// </summary>
        FT_Proporty
    }
}

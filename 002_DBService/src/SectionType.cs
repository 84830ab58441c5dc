namespace DBService
{

    /// <summary>
    /// 碰撞前后元素截面类型
    /// </summary>
    public enum SectionType
    { 
        /// <summary>
        /// Rect is 0 and Arc is 1, so reordering changes stored values.
        /// </summary>
        Rect,
        Arc,
    }
}

namespace DBService
{
    /// <summary>
    /// 评论阅读状态
    /// </summary>
    public enum ReadStatus
    {
        /// <summary>
        /// 未读
        /// </summary>
        Unread,
        /// <summary>
        /// 已读
        /// </summary>
        Readed

    }
}

namespace DBService
{
    /// <summary>
    /// 用户注册状态
    /// </summary>
    public enum UserStatus
    {
        /// <summary>
        /// 未注册
        /// </summary>
        Unregistered,
        /// <summary>
        /// 已注册
        /// </summary>
        Registered,
    }
}

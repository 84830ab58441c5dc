namespace DBService
{
    /// <summary>
    /// 用户注册状态
    /// </summary>
    public enum DbUserStatus
    {
        /// <summary>
        /// 未注册
        /// </summary>
        Unregistered,
        /// <summary>
        /// 已注册
        /// </summary>
        Registered,
        /// <summary>
        /// 已注册，待管理员审核
        /// </summary>
        UnVerified,
    }
}

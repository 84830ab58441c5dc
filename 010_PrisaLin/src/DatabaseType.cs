namespace PrisaLin
{
    /// <summary>
    /// Tells which store the room categories come from: the built-in local database, a user
    /// database or a server database.
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// 系统类型
        /// </summary>
        Local,
        /// <summary>
        /// 自定义数据库类型
        /// </summary>
        User,
        /// <summary>
        /// 服务器数据库类型
        /// </summary>
        Server
    }
}

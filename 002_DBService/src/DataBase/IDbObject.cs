namespace DataBase
{
    /// <summary>
    /// 数据库对象
    /// </summary>
    public interface IDbObject
    {
        /// <summary>
        /// 向数据库添加数据
        /// </summary>
        void AddToDb(IDatabase db);

        /// <summary>
        /// 向数据库更新数据
        /// </summary>
        void UpdateToDb();

        /// <summary>
        /// 从数据库中删除数据
        /// </summary>
        void RemoveFromDb();

    }
}

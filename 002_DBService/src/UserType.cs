namespace DBService
{
    /// <summary>
    /// 领域
    /// </summary>

    public enum UserType
    {
        /// <summary>
        /// 建筑师
        /// </summary>
        ArchEngineer,
        /// <summary>
        /// 机电工程师
        /// </summary>
        MEPEngineer,
        /// <summary>
        /// 结构工程师
        /// </summary>
        StructureEngineer,

    }
}

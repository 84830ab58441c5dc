namespace DBService
{
    /// <summary>
    /// 组织类型
    /// </summary>
    public enum TypeEnum
    {
        /// <summary>
        /// Explicit values start at 1, so default zero matches neither member.
        /// </summary>
        OU = 1,
        USER = 2
    }
}

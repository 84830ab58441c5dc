namespace EZuData
{
    /// <summary>
    /// 族库类型：本地库、云族360
    /// </summary>
    public enum FamilyDbType
    {
        Local = 0,
        EZu = 1
    }

    /// <summary>
    /// 下载族文件的结果
    /// </summary>
    public enum DownResult
    {
        Success,
        FileError,
        WealthError
    }
}

namespace WelviVio.Library.CheckLicense
{
    /// <summary>
    /// 软件类型（与 Program.Init 的取值一致）
    /// </summary>
    public enum SoftWareType
    {
        TrialVersion = 1,
        StandAloneVersion = 2,
        NetworkVersion = 3
    }

    /// <summary>
    /// 试用到期方式
    /// </summary>
    public enum TrialExpirationType
    {
        Date = 0,
        Time = 1
    }
}

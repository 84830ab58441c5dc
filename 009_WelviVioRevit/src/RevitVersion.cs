namespace WelviVio.Revit
{
    /// <summary>
    /// 本套程序所对应的 Revit 版本（族文件按版本分目录存放）
    /// </summary>
    public static class RevitVersion
    {
        public static string Version
        {
            get { return "2016"; }
        }
    }
}

namespace WelviVio.Revit
{
    /// <summary>
    /// 数值换算
    /// </summary>
    public static class NumbericTools
    {
        /// <summary>
        /// 毫米换算为英尺（Revit 内部长度单位）
        /// </summary>
        public static double mmToFeet(double mm)
        {
            return mm / 304.8;
        }
    }
}

/*
 * Declares three stagger choices as plain values.
 */
namespace WelviVio.EZu.Tools.Bll
{
    public enum StaggerLocationWays
    {
        Row,
        Column,
        /// <summary>
        /// None is fixed at 3, while Row is 0 and Column is 1.
        /// </summary>
        None = 3
    }
}

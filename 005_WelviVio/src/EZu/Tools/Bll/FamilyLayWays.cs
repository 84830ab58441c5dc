/*
 * Declares seven layout modes as plain values, with no behaviour attached here.
 */
namespace WelviVio.EZu.Tools.Bll
{
    public enum FamilyLayWays
    {
        Line,
        LineAverage,
        Retangle,
        RetangleAverage,
        ArcLine,
        Sector,
        OnePoint
    }
}

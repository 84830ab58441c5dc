/*
 * Maps a layout-way choice to the LayoutWay subclass that carries it out, and passes each one the
 * same selection, document and family type. Line and rectangle layouts each have a plain and an
 * averaged variant.
 */
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using WelviVio.SynoFen.Tools.Bll;

namespace WelviVio.EZu.Tools.Bll
{
    public class LayoutWayFactory
    {
        public static LayoutWay GetLayoutWay(Selection sel, Document doc, FamilySymbol fs, FamilyLayWays flw)
        {
            LayoutWay lw = null;
            switch (flw)
            {
                case FamilyLayWays.Line://一字布置
                    lw = new LayoutWayLine(sel, doc, fs);
                    break;
                case FamilyLayWays.LineAverage:
                    lw = new LayoutWayLineAverage(sel, doc, fs);
                    break;
                case FamilyLayWays.Retangle://矩形布置
                    lw = new LayoutWayRetangle(sel, doc, fs);
                    break;
                case FamilyLayWays.RetangleAverage:
                    lw = new LayoutWayRetangleAverage(sel, doc, fs);
                    break;
                case FamilyLayWays.ArcLine://弧线布置
                    lw = new LayoutWayArcLine(sel, doc, fs);
                    break;
                case FamilyLayWays.Sector://扇形布置
                    lw = new LayoutWaySector(sel, doc, fs);
                    break;
                // Any value not listed, including enum members added later, falls back to the
                // plain line layout, so the result is never null.
                default:
                    lw = new LayoutWayLine(sel, doc, fs);
                    break;
            }
            return lw;
        }
    }
}

/*
 * Records the level height of a view and which kind of floor it is. A new instance starts as
 * NoDefFloor until a caller classifies it.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Architecture;

namespace WelviVio.Revit
{
    public class BraleZaRange
    {
        public enum FloorMark
        {
            /// <summary>
            /// MidFloor is pinned to 0, so TopFloor, ButtonFloor and NoDefFloor follow as 1, 2 and
            /// 3.
            /// </summary>
            MidFloor = 0,
            TopFloor,
            ButtonFloor,
            NoDefFloor,
        }
        public double height;       //视图所在标高 

        public FloorMark floorM;
        public BraleZaRange()
        {
            floorM = FloorMark.NoDefFloor;

        }
    }
}

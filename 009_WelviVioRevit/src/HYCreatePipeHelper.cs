/*
 * Offsets a point sideways from a line: for a line along +X, Z × X is +Y, so an offset of 1 moves
 * the point 1 ft in +Y.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class HYCreatePipeHelper
    {
        /// <summary>点在水平面内向线的左侧平移 offset（英尺）后的点，即平行管上的对应点</summary>
        public XYZ getNewParallelPipeXYZ(XYZ xyz, Line line, double offset)
        {
            XYZ side = XYZ.BasisZ.CrossProduct(line.GetEndPoint(1) - line.GetEndPoint(0)).Normalize();
            return xyz + side * offset;
        }
    }
}

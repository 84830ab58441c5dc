/*
 * Adds a Space check that requests boundary segments with default options. It returns true only
 * when the result is non-null and holds at least one loop.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using System.Collections.Generic;

namespace WelviVio.Revit.Electric
{
    public static class RevitSpaceEx
    {
        /// <summary>
        /// 房间是否有边界
        /// </summary>
        /// <returns></returns>
        public static bool IsHasBoundary(this Space revitSpace)
        {
            IList<IList<BoundarySegment>> boundarySegments = revitSpace.GetBoundarySegments(new SpatialElementBoundaryOptions());
            return boundarySegments != null && boundarySegments.Count > 0;
        }
    }
}

// Stand-in for Revit's API multi-segment grids (Autodesk.Revit.DB.MultiSegmentGrid): the grid
// keeps the ids of its segment grids, in order, in its data ("GridIds").
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class MultiSegmentGrid
    {
        public ICollection<ElementId> GetGridIds() { return GetData("GridIds", new List<ElementId>()); }
    }
}

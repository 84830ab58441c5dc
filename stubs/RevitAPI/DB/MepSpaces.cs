// Stand-in for Revit's API MEP spaces (Autodesk.Revit.DB.Mechanical.Space): a spatial element
// at a point of a level, with its upper limit and offsets in its data. Its room is the room of
// its level whose box holds its point.
using System.Linq;
using Autodesk.Revit.DB.Architecture;

namespace Autodesk.Revit.DB.Mechanical
{
    public partial class Space
    {
        public Level UpperLimit
        {
            get { return m_document.GetElement(GetData("UpperLimit", ElementId.InvalidElementId)) as Level; }
            set { SetData("UpperLimit", value == null ? null : value.Id); }
        }

        public double LimitOffset { get { return GetData("LimitOffset", 0.0); } set { SetData("LimitOffset", value); } }
        public double BaseOffset { get { return GetData("BaseOffset", 0.0); } set { SetData("BaseOffset", value); } }

        public Room Room
        {
            get
            {
                var p = ((LocationPoint)m_location).Point;
                return m_document.AllElements().OfType<Room>().FirstOrDefault(r => r.m_levelId == m_levelId && r.get_BoundingBox(null) is BoundingBoxXYZ b
                    && p.X >= b.Min.X - 1e-6 && p.X <= b.Max.X + 1e-6 && p.Y >= b.Min.Y - 1e-6 && p.Y <= b.Max.Y + 1e-6);
            }
        }
    }
}

/*
 * Wraps a Revit connector, keeping its origin and the Z axis of its coordinate system for direct
 * use.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    /// <summary>
    /// 自定义的 Connector，相比 Revit 的 Connector，增加了 direction 向量，使得在计算时更加方便
    /// </summary>
    public class HYConnector
    {
        private XYZ origin;
        private Connector connector;
        private XYZ direction;

        /// <summary>
        /// The connector is read at once here, so passing null throws.
        /// </summary>
        public HYConnector(Connector connector)
        {
            this.connector = connector;
            // Origin and direction are read once at construction and are not refreshed if the
            // connector later changes.
            this.origin = connector.Origin;
            direction = connector.CoordinateSystem.BasisZ;
        }

        public XYZ Origin { get => origin; }
        public Connector Connector { get => connector; }
        public XYZ Direction { get => direction; }
    }
}

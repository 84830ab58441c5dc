/*
 * Holds the working values for connecting one device to a pipe. These are the device id, the exact
 * connection point and connector, extension and turn points, indexes into collections the caller
 * keeps, direction and side codes, and projections onto the pipe and the device face for both the
 * nearest point and the turn point. Two vectors record horizontal and vertical crossing
 * directions. Every property reads and writes its field directly with no checks, so agreement
 * between related values, such as TurnPoint and TurnPointOnPipe, depends on whoever fills them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.Revit
{
    public class FanCoilParameter
    {
        #region 构造参数
        private ElementId elementId;//设备ElementID          
        private XYZ connPoint;//精确连接的设备连接点
        private Connector connector;//管道连接器
        private XYZ extendPoint;//设备连接延长点
        private XYZ turnPoint;//弯折点
        /// <summary>
        /// This is a position in a collection the caller keeps. It starts at 0, which is also a
        /// valid index, so "unset" and "first" look the same.
        /// </summary>
        private int indexOfPipe;//提起的管道在集合中的索引值
        /// <summary>
        /// Starts at 0, which is neither of the two codes.
        /// </summary>
        private int reDirection;//-1:相反方向，1:同一方向
        /// <summary>
        /// Starts at 0, which matches none of the four side codes.
        /// </summary>
        private int positionFlag;//连接到主管的方向位置;1:左侧,2:右侧,3:上侧,4下侧

        /// <summary>
        /// Has no note of its own. Like IndexOfPipe it starts at 0, which cannot be told apart from
        /// the first position.
        /// </summary>
        private int indexOfElement;
        private double distanceOfEnd;//设备相对于管道起点的距离

        private XYZ pointOnPipe;//管道上的投影点
        private XYZ pointOnFace;// 设备上与管道最近点
        private XYZ turnPointOnPipe;//折点在管道上的投影点
        private XYZ turnPointOnFace;//折点在设备上的投影
        /// <summary>
        /// Both vectors are stored exactly as assigned. Nothing here normalizes them or checks that
        /// they are perpendicular.
        /// </summary>
        private XYZ horizontalVector;//水平跨线方向
        private XYZ verticalVector;//垂直跨线方向
        #endregion

        #region 定义参数

        public ElementId ElementId {
            get { return elementId; }
            set { elementId = value; }
        }
        public XYZ ConnPoint {
            get { return connPoint; }
            set { connPoint = value; }
        }   
        public Connector Connector {
            get { return connector; }
            set { connector = value; }
        }
        public XYZ ExtendPoint {
            get { return extendPoint; }
            set { extendPoint = value; }
        }
        public XYZ TurnPoint {
            get { return turnPoint; }
            set { turnPoint = value; }
        }
        public int IndexOfPipe {
            get { return indexOfPipe; }
            set { indexOfPipe = value; }
        }
        public int ReDirection {
            get { return reDirection; }
            set { reDirection = value; }
        }
        public int PositionFlag {
            get { return positionFlag; }
            set { positionFlag = value; }
        }
        public int IndexOfElement
        {
            get { return indexOfElement; }
            set { indexOfElement = value; }
        }
        public double DistanceOfEnd
        {
            get { return distanceOfEnd; }
            set { distanceOfEnd = value; }
        }
        public XYZ PointOnPipe
        {
            get { return pointOnPipe; }
            set { pointOnPipe = value; }
        }
        public XYZ PointOnFace
        {
            get { return pointOnFace; }
            set { pointOnFace = value; }
        }

        public XYZ TurnPointOnPipe
        {
            get { return turnPointOnPipe; }
            set { turnPointOnPipe = value; }
        }
        public XYZ TurnPointOnFace
        {
            get { return turnPointOnFace; }
            set { turnPointOnFace = value; }
        }
        public XYZ HorizontalVector
        {
            get { return horizontalVector; }
            set { horizontalVector = value; }
        }
        public XYZ VerticalVector
        {
            get { return verticalVector; }
            set { verticalVector = value; }
        }
        #endregion
    }
}

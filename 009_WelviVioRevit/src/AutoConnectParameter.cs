/*
 * Holds the working values for connecting one device to a main pipe. These are the device id and
 * location, the pipe connector and connection point, indexes into collections the caller keeps,
 * intersection points, a direction vector, extension and turn points, and side and direction
 * codes. Every property reads and writes its private field directly. Nothing is checked or derived
 * here, so keeping the values consistent with each other is up to the code that fills them.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    public class AutoConnectParameter
    {
        #region 构造参数
        private ElementId elementId;//设备ElementID
        private LocationPoint locationPoint;//设备连接点
        private XYZ pipePoint;//管道连接点
        private Connector connector;//管道连接器
        /// <summary>
        /// This and IndexOfElement are positions in collections the caller keeps, not in this
        /// object. An int defaults to 0, which is also a valid first index, so an unset index
        /// cannot be told apart from index 0.
        /// </summary>
        private int indexOfDuct;//提起的管道在集合中的索引值
        private XYZ pointOnDuct;//第一次与管道相交的Curve在管道上的占线点
        private XYZ vectorToDuct;//相交点到母管（管道总干管）线的方向向量
        private int indexOfElement;//精确连接的设备的在集合中的索引值
        private XYZ pointOnFace;//第一次与设备相交的Curve在设备上的相交点
        /// <summary>
        /// The field starts at 0, which is none of the four codes. A fresh instance therefore
        /// carries no side until one is assigned.
        /// </summary>
        private int positionFlag;//连接到主管的方向位置;1:左侧,2:右侧,3:上侧,4下侧
        private double distanceOfEnd;//设备相对于管道起点的距离
        private XYZ extendPoint;//设备连接延长点
        private XYZ extendPointOnDuct;//主管道延长点

        /// <summary>
        /// Defaults to 0, which is neither -1 nor 1. Callers that test only for -1 will treat an
        /// unset value the same as 1.
        /// </summary>
        private int reDirection;//-1:相反方向，1:同一方向;主要用于处理母管的方向同设备连接管的方向不同，且母管和设备连接管平行，且不在同一条直线上的情况

        #endregion
        #region 定义参数
        //数据

        public ElementId ElementId{
            get { return elementId; }
            set { elementId = value;}
        }
        public LocationPoint LocationPoint{
            get { return locationPoint; }
            set { locationPoint = value;}
        }
        public XYZ PipePoint{
            get { return pipePoint; }
            set { pipePoint = value;}
        }
        public Connector Connector{
            get { return connector; }
            set { connector = value;}
        }
        public int IndexOfDuct{
            get { return indexOfDuct; }
            set { indexOfDuct = value;}
        }
        public XYZ PointOnDuct{
            get { return pointOnDuct; }
            set { pointOnDuct = value;}
        }
        public XYZ VectorToDuct {
            get { return vectorToDuct; }
            set { vectorToDuct = value; }
        }
        public int IndexOfElement{
            get { return indexOfElement; }
            set { indexOfElement = value;}
        }
        public XYZ PointOnFace{
            get { return pointOnFace; }
            set { pointOnFace = value;}
        }
        public int PositionFlag{
            get { return positionFlag; }
            set { positionFlag = value;}
        }
        public double DistanceOfEnd{
            get { return distanceOfEnd; }
            set { distanceOfEnd = value;}
        }
        public XYZ ExtendPoint{
            get { return extendPoint; }
            set { extendPoint = value;}
        }
        public XYZ ExtendPointOnDuct{
            get { return extendPointOnDuct; }
            set { extendPointOnDuct = value;}
        }

        public int ReDirection {
            get { return reDirection; }
            set { reDirection = value; }
        }
        /// <summary>
        /// Unlike the other fields, its backing field is declared after the property and has no
        /// note. It stays null until set.
        /// </summary>
        public XYZ TurnPoint
        {
            get { return turnPoint; }
            set { turnPoint = value;}
        }
        private XYZ turnPoint;
        #endregion
    }
}

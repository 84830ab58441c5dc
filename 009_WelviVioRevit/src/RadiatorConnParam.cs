/*
 * Holds the working values for connecting a device's inlet and outlet to pipes. These are the
 * device id, the device's in and out connectors, the matching pipe connectors, extension
 * distances, an index into a collection the caller keeps, and a direction code. It also holds the
 * pipe and device-face points for each side, the inlet and outlet pipes, and the distance from the
 * pipe start. It computes nothing, and each property reads and writes its field directly.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    public class RadiatorConnParam
    {
        #region 构造参数
        
        /// <summary>
        /// Stored as an int, unlike the ElementId used by the other parameter holders. It starts at
        /// 0.
        /// </summary>
        private int elementId;//设备ElementID          
        private Connector inConnector;//管道进水连接器
        private Connector outConnector;//管道出水连接器
        private Connector inExPipeConn;//进水管道连接器
        private Connector outExPipeConn;//出水管道连接器
        /// <summary>
        /// Both distances are plain doubles starting at 0, and no unit is stated in this class.
        /// </summary>
        private double inExtend;//进水延长距离
        private double outExtend;//出水延长距离
        /// <summary>
        /// Starts at 0, which is also a valid first index, so an unset value looks like the first
        /// pipe.
        /// </summary>
        private int indexOfPipe;//提起的管道在集合中的索引值
        /// <summary>
        /// Unlike the other holders, no codes are defined for this value. It starts at 0 and stores
        /// any int as given.
        /// </summary>
        private int reDirection;//连接器终点方向是否需要发生变化
        private XYZ pntOnPipeIn;//进水口与管道的交点
        private XYZ pntOnFaceIn;//水平方向上进水点同设备交点
        private XYZ pntOnPipeOut;//出水口与管道的交点
        private XYZ pntOnFaceOut;//水平方向上出水点同设备交点
        /// <summary>
        /// Both pipe references stay null until assigned.
        /// </summary>
        private Pipe outPipe;//出水管
        private Pipe inPipe;//进水管
        private double distanceOfEnd;//设备相对于管道起点的距离

        #endregion

        #region 定义参数

        public int ElementId{
            get { return elementId; }
            set { elementId = value; }
        }
  
        public Connector InConnector{
            get { return inConnector; }
            set { inConnector = value; }
        }

        public Connector OutConnector
        {
            get { return outConnector; }
            set { outConnector = value; }
        }
 
        public Connector InExPipeConn{
            get { return inExPipeConn; }
            set { inExPipeConn = value; }
        }

        public Connector OutExPipeConn
        {
            get { return outExPipeConn; }
            set { outExPipeConn = value; }
        }

        public double InExtend{
            get { return inExtend; }
            set { inExtend = value; }
        }
        public double OutExtend
        {
            get { return outExtend; }
            set { outExtend = value; }
        }
        public int IndexOfPipe{
            get { return indexOfPipe; }
            set { indexOfPipe = value; }
        }
        public int ReDirection
        {
            get { return reDirection; }
            set { reDirection = value; }
        }
        public XYZ PntOnPipeIn
        {
            get { return pntOnPipeIn; }
            set { pntOnPipeIn = value; }
        }
        public XYZ PntOnFaceIn{
            get { return pntOnFaceIn; }
            set { pntOnFaceIn = value; }
        }
        public XYZ PntOnPipeOut
        {
            get { return pntOnPipeOut; }
            set { pntOnPipeOut = value; }
        }
        public XYZ PntOnFaceOut{
            get { return pntOnFaceOut; }
            set { pntOnFaceOut = value; }
        }
        public Pipe OutPipe
        {
            get { return outPipe; }
            set { outPipe = value;}
        }
        public Pipe InPipe
        {
            get { return inPipe; }
            set { inPipe = value; }
        }
        public double DistanceOfEnd
        {
            get { return distanceOfEnd; }
            set { distanceOfEnd = value; }
        }

        #endregion
    }
}

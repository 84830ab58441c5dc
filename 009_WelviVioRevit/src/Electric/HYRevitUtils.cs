using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

///////////////////////////////////////////////////////////////////////////////////
// 对象名称：HyRevitUtils
// 对象功能：存放常用的静态工具类方法
///////////////////////////////////////////////////////////////////////////////////
namespace WelviVio.Revit.Electric
{
    public class HyRevitUtils
    {
        #region 函数名：GetGroupMemberIds()，创建时间：2017/4/5
        /// <summary>
        /// 获取组的成员Id 集合
        /// </summary>
        /// <returns>
        /// 返回错误值为null
        /// </returns>
        public static IList<ElementId> GetGroupMemberIds(Group group)
        {
            // This always returns null, so callers must handle a null result.
            IList<ElementId> memberIds = null;

            return memberIds;
        }
        #endregion

        #region 函数名：CreateWire()，创建时间：2017/4/5
        /// <summary>
        /// 创建导线/桥架
        /// </summary>
        /// <param name="document"></param>
        /// <param name="wireType"></param>
        /// <param name="view"></param>  
        /// <param name="wiringType"> 
        /// Enum WiringType：
        /// Type of wiring used to route a new conductor or cable.
        /// Values: Chamfer, Arc, Straight.
        /// </param>
        /// <param name="vertexPoints">
        /// 如果顶点之间的弯曲类型为 Arc，则需要成对的点来定义一个 Arc。
        /// 如果顶点之间的弯曲类型为 Chamfer，则需提供一对点来定义一个倒角。
        /// 如果两个相同的顶点按顺序显示，则顶点之间的弯曲类型为 Straight。
        /// 为使定义明确，任一系列的顶点都必须以两个相同的顶点结束。
        /// </param>
        /// <param name="startConnectorTo"></param>
        /// <param name="endConnectorTo"></param>
        /// <returns></returns>
        public static Wire CreateWire(Document document, WireType wireType, View view,
            WiringType wiringType, IList<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            Wire wire = null;

            // The vertex list goes to Wire.Create unchanged, so the caller must follow the vertex
            // rules in the summary.
            wire = Wire.Create(document, wireType.Id, view.Id, wiringType, vertexPoints,
            startConnectorTo, endConnectorTo);
            
            return wire;
        }

        /// <summary>
        /// 创建导线/桥架
        /// </summary>
        /// <param name="document"></param>
        /// <param name="wireType"></param>
        /// <param name="view"></param>  
        /// <param name="wiringType"> 
        /// Enum WiringType：
        /// Type of wiring used to route a new conductor or cable.
        /// Values: Chamfer, Arc, Straight.
        /// </param>
        /// <param name="vertexPoints">
        /// 如果顶点之间的弯曲类型为 Arc，则需要成对的点来定义一个 Arc。
        /// 如果顶点之间的弯曲类型为 Chamfer，则需提供一对点来定义一个倒角。
        /// 如果两个相同的顶点按顺序显示，则顶点之间的弯曲类型为 Straight。
        /// 为使定义明确，任一系列的顶点都必须以两个相同的顶点结束。
        /// </param>
        /// <param name="startConnectorTo"></param>
        /// <param name="endConnectorTo"></param>
        /// <returns></returns>
        public static Wire CreateWire(Document document, WireType wireType, View view,
            WiringType wiringType, List<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            Wire wire = null;

            //顶点少于两个时不创建线
            if (vertexPoints.Count < 2)
            {
                return wire;
            }
            // The endpoints are moved to each connector's height before comparing, so a point that
            // differs from a connector only in Z still counts as already lying on it.
            XYZ startPoint = vertexPoints[0];
            startPoint = new XYZ(startPoint.X, startPoint.Y, startConnectorTo.Origin.Z);
            XYZ endPoint = vertexPoints[vertexPoints.Count-1];
            endPoint = new XYZ(endPoint.X, endPoint.Y, endConnectorTo.Origin.Z);

            // 已存在起始Connector上则不进行连接
            if (startPoint.Equals(startConnectorTo.Origin))
            {
                startConnectorTo = null;
            }
            if (startPoint.Equals(endConnectorTo.Origin))
            {
                endConnectorTo = null;
            }
            if (startConnectorTo != null && endPoint.Equals(startConnectorTo.Origin))
            {
                startConnectorTo = null;
            }
            if (endConnectorTo != null && endPoint.Equals(endConnectorTo.Origin))
            {
                endConnectorTo = null;
            }

            wire = Wire.Create(document, wireType.Id, view.Id, wiringType, vertexPoints,
            startConnectorTo, endConnectorTo);

            return wire;
        }

        /// <summary>
        /// 创建导线/桥架
        /// </summary>
        /// <param name="document"></param>
        /// <param name="wireType"></param>
        /// <param name="view"></param>  
        /// <param name="wiringType"> 
        /// Enum WiringType：
        /// Type of wiring used to route a new conductor or cable.
        /// Values: Chamfer, Arc, Straight.
        /// </param> 
        /// <param name="start"> 配电盘上的起点 </param>
        /// <param name="direction"> 桥架方向 </param>
        /// <param name="size"> 桥架大小 </param>
        /// <param name="panelConn"> 配电盘上的连接线 </param>
        /// <param name="endConnectorTo"> 配电盘上的连接线 </param>
        /// <returns></returns>
        public static Wire CreateWire(Document document, WireType wireType, View view,
            WiringType wiringType, XYZ start, XYZ direction, double size, Connector panelConn, Connector endConnectorTo)
        {
            Wire wire = null;

            List<XYZ> vertexPoints = new List<XYZ>();

            // Both points take the panel connector's height. The end point lies size units along
            // direction from the start, for example start (0,0,·) with direction (1,0,0) and size
            // 2 gives (2,0,·).
            XYZ tStartPoint = new XYZ(start.X, start.Y, panelConn.Origin.Z);
            XYZ tEndPoint = new XYZ(start.X, start.Y, panelConn.Origin.Z) + direction * size;
            // The start point is added also when it is the panel connector's origin, since a wire
            // needs at least two vertices.
            vertexPoints.Add(tStartPoint);
            vertexPoints.Add(tEndPoint);

            wire = Wire.Create(document, wireType.Id, view.Id, wiringType, vertexPoints,
            panelConn, endConnectorTo);

            return wire;
        }

        #endregion

    }  // end of class HyRevitUtils
}    // end of namespace WelviVio.Revit.Electric

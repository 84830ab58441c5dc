/*
 * Models flat wall edges as a start point, an end point and a signed bulge. A bulge of zero means
 * a straight segment, and any other value means an arc whose side follows the sign. Revit lines
 * and arcs are flattened to Z = 0 on the way in, and ConvertTo rebuilds a Revit line or a
 * three-point arc from the stored values. Arc centre, radius and sweep are recomputed from these
 * three values through the Geometry helpers each time rather than stored. The thickness subclass
 * offsets an edge by half its thickness to each side to get the two face lines of a wall.
 */
using System;
using WelviVio.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit.RevitExtension;
using Transfer.Utils;

namespace ZallaNo.OutWallSearch
{
	public class EdgeInfo
	{
		/// <summary>
		/// 曲线的起点
		/// </summary>
		public XYZ StartPoint
		{
			get;
			set;
		}

		/// <summary>
		/// 曲线的终点
		/// </summary>
		public XYZ EndPoint
		{
			get;
			set;
		}
		/// <summary>
		/// 凸度
		/// </summary>
		public double Bulge
		{
			get;
			set;
		}
		/// <summary>
		/// 判断是否是圆弧,如果凸度不为0.则它是一个圆弧
		/// </summary>
		public bool IsArc
		{
			get
			{
				// The comparison uses a tolerance, so a tiny nonzero bulge still counts as a
				// straight edge.
				return !Geometry.IsEqual( Bulge , 0 );
			}
		}
		/// <summary>
		/// 计算圆弧的中心点,如果为直线则返回空
		/// </summary>
		public XYZ Center
		{
			get
			{
				if (Geometry.IsEqual(Bulge, 0))
				{
					return null;
				}
				XYZ vCenter = null;
				// The centre is derived from the chord and the bulge on every read, so changing
				// either point or Bulge changes the result.
				Geometry.GetCenterWithBulge(StartPoint, EndPoint, Bulge, ref vCenter);
				return vCenter;
			}
		}
		/// <summary>
		/// 判断曲线是否是点
		/// </summary>
		public bool IsPoint
		{
			get
			{
				return StartPoint.IsAlmostEqualTo(EndPoint);
			}
		}
		/// <summary>
		/// 返回圆弧的半径
		/// </summary>
		public double Radius
		{
			get
			{
				// Meant for arcs: it measures from StartPoint to Center, which is null for a
				// straight edge.
				double r = StartPoint.DistanceTo(Center);
				return r;
			}
		}
		public XYZ Normal
		{
			get
			{
				XYZ normal = null;
				// For an arc the result is the rotation axis, +Z for a positive bulge and -Z for a
				// negative one. For a line it is the unit direction from start to end, so the two
				// cases return different kinds of vector.
				if ( IsArc )
				{
					normal = XYZ.BasisZ;
					if ( Geometry.LessThan( Bulge , 0.0 ) )
						normal = -normal;
				}
				else
				{
					normal = ( EndPoint - StartPoint ).Normalize();
				}
				return normal;
			}
		}
		//检查对象是否为空
		public bool IsNull()
		{
			// An edge built from a curve that is neither Line nor Arc leaves both points null and
			// reports true here.
			if ( StartPoint == null || EndPoint == null )
				return true;
			return false;
		}
		//拷贝构造
		public EdgeInfo( EdgeInfo rhs )
		{
			// The points are assigned by reference, so both edges share the same XYZ objects.
			StartPoint = rhs.StartPoint;
			EndPoint = rhs.EndPoint;
			Bulge = rhs.Bulge;
		}

		public EdgeInfo(XYZ startPoint , XYZ endPoint , double bulge)
		{
			StartPoint = startPoint;
			EndPoint = endPoint;
			Bulge = bulge;
		}

		/// <summary>
		/// Only Line and Arc are handled, matched by exact type; any other curve leaves the points
		/// null and Bulge zero.
		/// </summary>
		public EdgeInfo( Curve curve,bool isKeepClockwiseDirectionWithArc = false)
		{
			if (curve.GetType() == typeof(Line))
			{
				StartPoint = Get2DXYZ( (curve as Line).GetHYEndPoint( 0 ) );
				EndPoint = Get2DXYZ((curve as Line).GetHYEndPoint(1));
				Bulge = 0;
			}
			else if (curve.GetType() == typeof(Arc))
			{
				Arc arc = curve as Arc;
				StartPoint = Get2DXYZ( ( curve as Arc ).GetHYEndPoint(0) );
				EndPoint = Get2DXYZ( ( curve as Arc ).GetHYEndPoint(1) );
				// With the flag set, the arc's own endpoint order is kept, and the helper's last
				// argument becomes false when the arc normal is not +Z.
				if ( isKeepClockwiseDirectionWithArc )
				{
					bool isBulgeclockwise = true;
					if ( !arc.Normal.IsAlmostEqualTo( XYZ.BasisZ ) )
						isBulgeclockwise = false;
					Bulge = Geometry.GetBulge( StartPoint , EndPoint , Get2DXYZ( arc.Center ) , isBulgeclockwise );
				}
				else
				{
					// Without the flag, an arc whose normal is not +Z has its endpoints swapped
					// and is passed true, so the edge can run opposite to the source curve.
					if ( !arc.Normal.IsAlmostEqualTo( XYZ.BasisZ ) )
					{
						StartPoint = Get2DXYZ( ( curve as Arc ).GetHYEndPoint(1) );
						EndPoint = Get2DXYZ( ( curve as Arc ).GetHYEndPoint(0) );
					}
					Bulge = Geometry.GetBulge( StartPoint, EndPoint, Get2DXYZ( arc.Center ), true );
				}
			}
		}
		/// <summary>
		/// 对当前实例进行矩阵变换
		/// </summary>
		/// <param name="matrix">变换矩阵</param>
		/// <returns></returns>
		public EdgeInfo TransformTo( Transform matrix )
		{
			XYZ vStartPoint = Geometry.TransformPoint( StartPoint , matrix );
			XYZ vEndPoint = Geometry.TransformPoint( EndPoint , matrix );
			// Bulge is carried over unchanged, so only the points move under the transform.
			EdgeInfo rhs = new EdgeInfo( vStartPoint , vEndPoint , Bulge );
			return rhs;
		}
		public void TransformSelf( Transform matrix )
		{
			StartPoint = Geometry.TransformPoint( StartPoint , matrix );
			EndPoint = Geometry.TransformPoint( EndPoint , matrix );
		}
		/// <summary>
		/// 反转曲线的方向
		/// </summary>
		/// <returns>返回一个反方向的EdgeInfo</returns>
		public EdgeInfo ReverseTo()
		{
			return new EdgeInfo( EndPoint , StartPoint , -Bulge );
		}
		/// <summary>
		/// 反转曲线的方向
		/// </summary>
		public void ReverseSelf()
		{
			XYZ tempPoint = StartPoint;
			StartPoint = EndPoint;
			EndPoint = tempPoint;

			// Negating the bulge together with the swap keeps the same arc, traced from its other
			// end.
			Bulge = -Bulge;
		}

		/// <summary>
		/// 将EdgeInfo转换为Revit曲线
		/// </summary>
		/// <returns>返回一条曲线</returns>
		public Curve ConvertTo(Autodesk.Revit.ApplicationServices.Application app)
		{
			Curve curve = null;
			// Returns null instead of a curve when a point is missing or the endpoints coincide
			// after flattening, so callers must check the result.
			if ( IsNull() ) return curve;

			XYZ vStartPoint = Get2DXYZ(StartPoint);
			XYZ vEndPoint = Get2DXYZ(EndPoint);

			if ( vStartPoint.IsAlmostEqualTo( vEndPoint ) )
				return curve;

			if ( IsArc )
			{
				XYZ vCenter = null;
				double radius = 0;
				double startAngle = 0, endAngle = 0;
				Geometry.GetArcInfoWithBulge( vStartPoint , vEndPoint , Bulge , ref vCenter , ref radius , ref startAngle , ref endAngle );
				// Half the sweep from the start angle to the end angle, used to place a third
				// point halfway along the arc.
				double angle = Geometry.BetweenTheAngles( startAngle , endAngle , true ) / 2;
				XYZ normal = XYZ.BasisZ;
				if ( Geometry.LessThan( Bulge , 0.0 ) )
					normal = -normal;
				XYZ start = vStartPoint - vCenter;
				// Rotating the start radius vector by that half-angle about +Z or -Z, chosen by
				// the bulge sign, lands on the arc's midpoint, which together with the two ends
				// fixes a three-point arc.
				XYZ newPoint = vCenter + Geometry.RotateTo( start , angle , normal );
				Curve arc = app.CreatHYArc( vStartPoint , vEndPoint , newPoint );
				return arc;
			}
			else
			{
				Line line = HYLineEx.HYGetBound( vStartPoint, vEndPoint );
				return line;
			}
		}
		/// <summary>
		/// 计算当前边的长度
		/// </summary>
		/// <returns></returns>
		public double Length()
		{
			if ( IsArc )
			{
				XYZ center = null;
				Geometry.GetCenterWithBulge( StartPoint , EndPoint , Bulge , ref center );
				double radius = center.DistanceTo( StartPoint );

				// The sweep is measured from the start angle to the end angle, or from end to
				// start when the bulge is negative, then multiplied by the radius to give arc
				// length.
				double startAngle = Geometry.getAngle( center , StartPoint );
				double endAngle = Geometry.getAngle( center , EndPoint );
				double angle = Geometry.BetweenTheAngles( startAngle , endAngle , true );
				if ( Geometry.LessThan( Bulge , 0.0 ) )
					angle = Geometry.BetweenTheAngles( endAngle , startAngle , true );
				return angle * radius;
			}
			return StartPoint.DistanceTo( EndPoint );
		}
		/// <summary>
		/// 计算点沿边到起点的距离
		/// </summary>
		/// <param name="pt"></param>
		/// <returns></returns>
		public double DistanceToStart( XYZ pt )
		{
			if ( IsArc )
			{
				XYZ center=null;
				Geometry.GetCenterWithBulge( StartPoint , EndPoint , Bulge , ref center );
				double radius = center.DistanceTo( StartPoint );

				double startAngle = Geometry.getAngle( center , StartPoint );
				// Only the point's angle about the centre is used and its distance from the centre
				// is ignored, so an off-arc point is measured as if moved radially onto the arc.
				double endAngle = Geometry.getAngle( center , pt );
				double angle = Geometry.BetweenTheAngles( startAngle , endAngle , true );
				if ( Geometry.LessThan( Bulge , 0.0 ) )
					angle = Geometry.BetweenTheAngles( endAngle , startAngle , true );
				return angle * radius;
			}
			// For a straight edge this is the direct distance to the point, not a projection onto
			// the line.
			return StartPoint.DistanceTo( pt );
		}
		protected static XYZ Get2DXYZ( XYZ point3d )
		{
			// Drops Z so that every edge built or compared here lies in the XY plane.
			var rhs = new XYZ( point3d.X , point3d.Y , 0.0 );
			return rhs;
		}
		/// <summary>
		/// 曲线偏移
		/// </summary>
		/// <param name="edgeInfo">需要偏移的曲线属性包含曲线的起始点和曲线的凸度参数</param>
		/// <param name="offset">偏移距离</param>
		/// <returns>返回一个偏移后的EdgeInfo</returns>
		static public EdgeInfo Offset( EdgeInfo edgeInfo , double offset )
		{
			XYZ vSpoint = edgeInfo.StartPoint;
			XYZ vEpoint = edgeInfo.EndPoint;
			if ( edgeInfo.IsArc )
			{
				XYZ center = edgeInfo.Center;
				double _radius = edgeInfo.Radius;
				// The offset changes the radius: radius 10 with offset -2 gives radius 8. Both
				// endpoints slide along their radii and the bulge is kept, so the swept angle
				// stays the same.
				double _radiusNew = _radius + offset;

				XYZ vPnts = ( vSpoint - center ).Normalize() * _radiusNew;
				XYZ vPnte = ( vEpoint - center ).Normalize() * _radiusNew;

				XYZ vPntsNew = center + vPnts;
				XYZ vPnteNew = center + vPnte;
				return new EdgeInfo( vPntsNew , vPnteNew , edgeInfo.Bulge );
			}
			XYZ vDir = (vEpoint - vSpoint).Normalize();
			// The unit direction is turned a quarter turn about Z and scaled by offset, so edge
			// (0,0)-(10,0) with offset 1 moves one unit sideways to a parallel edge; the sign of
			// offset picks the side.
			XYZ vOffset = Geometry.RotateTo(vDir, Math.PI / 2.0, XYZ.BasisZ) * offset;
			XYZ vPntsNew1 = vSpoint + vOffset;
			XYZ vPntsNew2 = vEpoint + vOffset;
			return new EdgeInfo(vPntsNew1, vPntsNew2, 0.0);
		}
	}
	/// <summary>
	/// 带厚度信息的曲线信息
	/// </summary>
	public class ThicknessOfEdgeInfo : EdgeInfo
	{
		/// <summary>
		/// 曲线的厚度
		/// </summary>
		private double m_Thickness;
		public double Thickness
		{
			get
			{
				return m_Thickness;
			}
			set
			{
				m_Thickness = value;
			}

		}
		//拷贝构造
		public ThicknessOfEdgeInfo( ThicknessOfEdgeInfo other ):base( other )
		{
			m_Thickness = other.Thickness;
		}
		/// <summary>
		/// 根据起始点和终点,凸度和厚度构造一个曲线信息
		/// </summary>
		/// <param name="startPoint">起始点</param>
		/// <param name="endPoint">终点</param>
		/// <param name="bulge">凸度</param>
		/// <param name="thickness">厚度</param>
		public ThicknessOfEdgeInfo( XYZ startPoint , XYZ endPoint , double bulge , double thickness)
			:base( Get2DXYZ( startPoint) , Get2DXYZ( endPoint) , bulge )
		{
			// The base call has already flattened both points to Z = 0 before storing them.
			m_Thickness = thickness;
		}
		/// <summary>
		/// 根据曲线和厚度构造带厚度信息的曲线信息
		/// </summary>
		/// <param name="curve"></param>
		/// <param name="thickness"></param>
		public ThicknessOfEdgeInfo( Curve curve , double thickness):base( curve , false)
		{
			// Built with the flag false, so arcs whose normal is not +Z are reoriented as in the
			// base constructor.
			m_Thickness = thickness;
		}
		/// <summary>
		/// 得到带厚度信息的曲线两侧的偏移线
		/// </summary>
		/// <param name="negativeLine">曲线偏移厚度一半得到的曲线</param>
		/// <param name="positiveLine">曲线偏移厚度一半得到的曲线</param>
		public void GetDoubleLine( ref EdgeInfo negativeLine , ref EdgeInfo positiveLine )
		{
			if ( IsArc )
			{
				bool isBulgeclockwise = true;
				// Normal is -Z exactly when the bulge is below zero, so this flag stays true for a
				// positive bulge.
				if ( Normal.IsAlmostEqualTo( -XYZ.BasisZ ) )
				{
					isBulgeclockwise = false;
				}
				// Offset always changes the radius, so the sign is flipped for a positive bulge
				// (centre on the left) to keep each named line on the same side of the direction of
				// travel as for a straight edge. The two lines lie a full thickness apart.
				double bulgeDir = 1;
				if ( isBulgeclockwise )
					bulgeDir = -1;
				// Example: thickness 200 with a positive bulge gives bulgeDir -1, so negativeLine
				// gets offset +100 (radius grows by 100) and positiveLine gets offset -100.
				negativeLine = Offset( this , -m_Thickness / 2.0 * bulgeDir );
				positiveLine = Offset( this , m_Thickness / 2.0 * bulgeDir );
			}
			else
			{
				// A straight edge is shifted half the thickness each way along the quarter-turned
				// direction used in Offset.
				negativeLine = Offset( this , -m_Thickness / 2.0 );
				positiveLine = Offset( this , m_Thickness / 2.0 );
			}
		}
	}
}

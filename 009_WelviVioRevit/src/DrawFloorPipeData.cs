/*
 * Holds the settings used to draw a regular underfloor heating coil. These are the layout style,
 * four spacings A to D, the distance to the wall, the bend radius, left and right bound widths and
 * distances, the pipe material and size, and the inlet and outlet line styles. Defaults sit on the
 * field declarations, so a new instance already carries them. The two GraphicsStyle fields are the
 * exception and stay null, and BDrawCenter starts false. MaxDistance reads the style and the
 * spacings together to give the offset distance.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using WelviVio.LIB;
using WelviVio.Controls;

namespace WelviVio.Revit
{
    //绘制地热盘管基本参数
    public class DrawFloorPipeData
    {
        //绘制地热盘管用的线型
        GraphicsStyle m_gLineInType;
        /// <summary>
        /// Neither line style has an initializer, so both are null until InType and OutType are
        /// assigned.
        /// </summary>
        GraphicsStyle m_gLineOutType;

        /// <summary>
        /// Style1 is the default, so MaxDistance looks only at A and B unless the style is changed.
        /// </summary>
        FloorPipeStyle m_nPipeStyle = FloorPipeStyle.Style1;
        double m_dDisToWall = 100;//离墙距离
        double m_dDisA = 300;
        double m_dDisB = 300;
        double m_dDisC = 300;
        double m_dDisD = 300;
        double m_dDisRadius = 180;
        double m_dLeftBoundWidth = 1000;
        double m_dLeftBoundDis = 100;
        double m_dRightBoundWidth = 1000;
        double m_dRightBoundDis = 100;
        string m_sPipeMaterial = "PE-X";

        double m_dPipeDN = 20;

        public DrawFloorPipeData()
        { 
        }

        /// <summary>
        /// Returns the largest of the spacings the current style uses. Style0 and Style4 compare
        /// all four, Style1 and Style3 compare A and B, and Style2 takes A alone. For example, with
        /// A=300 and B=450 under Style1 the result is 450, and C and D are ignored. With the
        /// defaults every listed style gives 300.
        /// </summary>
        public double MaxDistance()
        {
            //四根间距为中央对称布置，取最大间距作为偏移距离
            switch (m_nPipeStyle)
            {
                case FloorPipeStyle.Style0:
                case FloorPipeStyle.Style4:
                    return Math.Max(Math.Max(m_dDisA, m_dDisB), Math.Max(m_dDisC, m_dDisD));
                case FloorPipeStyle.Style1:
                case FloorPipeStyle.Style3:
                    return Math.Max(m_dDisA, m_dDisB);
                case FloorPipeStyle.Style2:
                    return m_dDisA;
                default:
                    // A style outside the five listed yields 0 instead of an error. The offset
                    // then becomes zero.
                    return 0;
            }
        }

        public FloorPipeStyle PipeStyle
        {
            get { return m_nPipeStyle; }
            set { m_nPipeStyle = value; }
        }
        public double DisToWall
        {
            get { return m_dDisToWall; }
            set { m_dDisToWall = value; }
        }
        public double DisA
        {
            get { return m_dDisA; }
            set { m_dDisA = value; }
        }
        public double DisB
        {
            get { return m_dDisB; }
            set { m_dDisB = value; }
        }
        public double DisC
        {
            get { return m_dDisC; }
            set { m_dDisC = value; }
        }
        public double DisD
        {
            get { return m_dDisD; }
            set { m_dDisD = value; }
        }
        public double DisRadius
        {
            get { return m_dDisRadius; }
            set { m_dDisRadius = value; }
        }
        public double BoundLeftWidth
        {
            get { return m_dLeftBoundWidth; }
            set { m_dLeftBoundWidth = value; }
        }
        public double BoundLeftDis
        {
            get { return m_dLeftBoundDis; }
            set { m_dLeftBoundDis = value; }
        }
        public double BoundRightWidth
        {
            get { return m_dRightBoundWidth; }
            set { m_dRightBoundWidth = value; }
        }
        public double BoundRightDis
        {
            get { return m_dRightBoundDis; }
            set { m_dRightBoundDis = value; }
        }
        public string PipeMaterial
        {
            get { return m_sPipeMaterial; }
            set { m_sPipeMaterial = value; }
        }
        public double PipeDN
        {
            get { return m_dPipeDN; }
            set { m_dPipeDN = value; }
        }
        public GraphicsStyle InType
        {
            get { return m_gLineInType; }
            set { m_gLineInType = value; }
        }

        public GraphicsStyle OutType
        {
            get { return m_gLineOutType; }
            set { m_gLineOutType = value; }
        }

        /// <summary>
        /// Auto-property with no initializer, so it is false until set.
        /// </summary>
        public bool BDrawCenter { get; set; }

    }
}

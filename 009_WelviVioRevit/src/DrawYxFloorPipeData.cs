/*
 * Holds the settings for drawing an irregularly shaped underfloor heating coil. The
 * System.ComponentModel Description and Category attributes put every value under one category
 * with its own label in a property grid. The defaults live on the backing fields.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;
using WelviVio.Controls;

namespace WelviVio.Revit
{
    public class DrawYxFloorPipeData
    {
        public DrawYxFloorPipeData()
        {
        }

        /// <summary>
        /// An int rather than a bool, starting at 0. The code here defines no allowed values, so
        /// any int is stored as given.
        /// </summary>
        int m_nIsDouble = 0;

        [Description("单双线类型"), Category("异形地热盘管数据")]
        public int IsDouble
        {
            get { return m_nIsDouble; }
            set { m_nIsDouble = value; }
        }

        /// <summary>
        /// The default spacing is 400, whereas the regular coil data defaults to 300.
        /// </summary>
        double m_dDis = 400;

        //盘管间距
        [Description("盘管间距"), Category("异形地热盘管数据")]
        public double Dis
        {
            get { return m_dDis; }
            set { m_dDis = value; }
        }

        /// <summary>
        /// The default is 200, twice the 100 used by the regular coil data.
        /// </summary>
        double m_dDisToWall = 200;

        //离墙间距
        [Description("离墙间距"), Category("异形地热盘管数据")]
        public double DisToWall
        {
            get { return m_dDisToWall; }
            set { m_dDisToWall = value; }
        }

        double m_dRadius = 180;

        //转角半径
        [Description("转角半径"), Category("异形地热盘管数据")]
        public double DisRadius
        {
            get { return m_dRadius; }
            set { m_dRadius = value; }
        }

        double m_dPipeDN = 20;

        //管径
        [Description("管径"), Category("异形地热盘管数据")]
        public double PipeDN
        {
            get { return m_dPipeDN; }
            set { m_dPipeDN = value; }
        }

        string m_sPipeMaterial = "PE-X";

        //管材
        [Description("管材"), Category("异形地热盘管数据")]
        public string PipeMaterial
        {
            get { return m_sPipeMaterial; }
            set { m_sPipeMaterial = value; }
        }

        /// <summary>
        /// Both line styles have no initializer and are null until assigned.
        /// </summary>
        GraphicsStyle m_gLineInType;

        //入水管线形
        [Description("入水管线形"), Category("异形地热盘管数据")]
        public GraphicsStyle InType
        {
            get { return m_gLineInType; }
            set { m_gLineInType = value; }
        }

        GraphicsStyle m_gLineOutType;

        //出水管线形
        [Description("出水管线形"), Category("异形地热盘管数据")]
        public GraphicsStyle OutType
        {
            get { return m_gLineOutType; }
            set { m_gLineOutType = value; }
        }
    }
}

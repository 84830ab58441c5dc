/*
 * Holds the inputs for placing one family instance at a connector: the connector, a placement
 * point, the FamilySymbol to place, and a TrapsType mode code that defaults to 1.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;


namespace WelviVio.Revit
{
    public class LayTrapsParam
    {
        #region MyRegion

        private Connector conn;//已连接连接器
        private XYZ sPipeXYZ;//连接器放置点
        /// <summary>
        /// Stays null until assigned. Nothing here checks it before use.
        /// </summary>
        private FamilySymbol fs;//套管族类型

        public  Connector Conn{
            get { return conn; }
            set { conn = value; }
        }
        public XYZ SPipeXYZ{
            get { return sPipeXYZ; }
            set { sPipeXYZ = value; }
        }
        public FamilySymbol Fs{
            get { return fs; }
            set { fs = value; }
        }
        private int trapsType = 1; //生成套管类型，1:无起点;2:从右端连接器反转180后生成;3:已有较多连接器
        public int TrapsType{
            get { return trapsType; }
            set { trapsType = value; }
        }  

        #endregion

    }
}

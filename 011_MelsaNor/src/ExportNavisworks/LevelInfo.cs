/*
 * Plain value type holding a selection flag, a floor name, and bottom and top elevations, each
 * paired with an offset.
 */
namespace MelsaNor.ExportNavisworks
{
    public struct LevelInfo
    {
        public bool m_Sel;
        public string m_FloorName;
        public double m_BottomElevation;
        public double m_BottomOffset;
        public double m_TopElevation;
        public double m_TopOffset;
        /// <summary>
        /// Copies each field one by one, which gives the same result as plain struct assignment;
        /// the name string is shared, not duplicated.
        /// </summary>
        public LevelInfo(LevelInfo other)
        {
            this.m_Sel = other.m_Sel;
            this.m_FloorName = other.m_FloorName;
            this.m_BottomElevation = other.m_BottomElevation;
            this.m_BottomOffset = other.m_BottomOffset;
            this.m_TopElevation = other.m_TopElevation;
            this.m_TopOffset = other.m_TopOffset;
        }

        /// <summary>
        /// Stores every argument unchanged and does not check that the bottom lies below the top.
        /// </summary>
        public LevelInfo(bool sel, string floorName, double bottomElevation, double bottomOffset, double topElevation, double topOffset)
        {
            this.m_Sel = sel;
            this.m_FloorName = floorName;
            this.m_BottomElevation = bottomElevation;
            this.m_BottomOffset = bottomOffset;
            this.m_TopElevation = topElevation;
            this.m_TopOffset = topOffset;
        }
    }
}

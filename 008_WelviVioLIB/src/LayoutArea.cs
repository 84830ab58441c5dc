using System;


namespace WelviVio.LIB
{
    /// <summary>
    /// 自动布置对话框三种选择方式之一的参数（绕等比间距布置） 
    /// </summary>
    public class LayToSelectionParameter
    {
        /// <summary>
        /// 设计冷负荷属性
        /// </summary>
        private double coolingDesign;
        /// <summary>
        /// 设计冷负荷属性访问器
        /// </summary>
        public double CoolingDesign
        {
            // Defaults to 0; nothing here checks its sign or range.
            get { return coolingDesign; }
            set { coolingDesign = value; }
        }

    }
    /// <summary>
    /// 自动布置对话框三种选择方式之一的参数（区域内布置） 
    /// </summary>
    public class LayAreaParameter
    {
        /// <summary>
        /// 行数
        /// </summary>
        private int rowCount;
        /// <summary>
        /// 列数
        /// </summary>
        private int colCount;
        /// <summary>
        /// 冷负荷比例
        /// </summary>
        private double ratio;
        /// <summary>
        /// 行内间距
        /// </summary>
        private double rowDistance;
        /// <summary>
        /// 列内间距
        /// </summary>
        private double colDistance;
        /// <summary>
        /// 行边间距
        /// </summary>
        private double rowDistanceSide;
        /// <summary>
        /// 列边间距
        /// </summary>
        private double colDistanceSide;
        /// <summary>
        /// 最小间距
        /// </summary>
        private double lessDistance;
        /// <summary>
        /// 间距限制1，68：3*8 10米*4.5米 5.8
        /// </summary>
        private int limitFlag = 1;
        /// <summary>
        /// 选区内搜索半径
        /// </summary>
        private double radius = 2;
        /// <summary>
        /// Apart from LimitFlag (1) and Radius (2), every number in this class starts at 0, and
        /// Danger starts as an empty string. No setter checks its value.
        /// </summary>
        private string danger = "";

        /// <summary>
        /// Not checked against RowDistance or ColDistance; keeping them consistent is left to the
        /// caller.
        /// </summary>
        public double LessDistance
        {
            get { return lessDistance; }
            set { lessDistance = value; }
        }
        /// <summary>
        /// 搜索半径
        /// </summary>
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        /// <summary>
        /// 危险
        /// </summary>
        public string Danger
        {
            get { return danger; }
            set { danger = value; }
        }


        /// <summary>
        /// 间距限制
        /// </summary>
        public int LimitFlag
        {
            // Defaults to 1, not 0.
            get { return limitFlag; }
            set { limitFlag = value; }
        }
        /// <summary>
        /// 行数
        /// </summary>
        public int RowCount
        {
            // Row and column counts are independent of the spacings; setting one does not
            // recompute the other.
            get { return rowCount; }
            set { rowCount = value; }
        }
        /// <summary>
        /// 列数
        /// </summary>
        public int ColCount
        {
            get { return colCount; }
            set { colCount = value; }
        }
        /// <summary>
        /// 比例
        /// </summary>
        public double Ratio
        {
            // Starts at 0, unlike LayAutoParameter.Ratio, which starts at 0.5.
            get { return ratio; }
            set { ratio = value; }
        }
        /// <summary>
        /// 行内间距
        /// </summary>
        public double RowDistance
        {
            get { return rowDistance; }
            set { rowDistance = value; }
        }
        /// <summary>
        ///列内间距
        /// </summary>
        public double ColDistance
        {
            get { return colDistance; }
            set { colDistance = value; }
        }
        /// <summary>
        /// 行边间距
        /// </summary>
        public double RowDistanceSide
        {
            get { return rowDistanceSide; }
            set { rowDistanceSide = value; }
        }
        /// <summary>
        /// 列边间距
        /// </summary>
        public double ColDistanceSide
        {
            get { return colDistanceSide; }
            set { colDistanceSide = value; }
        }
    }
    /// <summary>
    /// 自动布置对话框三种选择方式之一的参数（线内布置）
    /// </summary>
    public class LayLineParameter
    {
        /// <summary>
        /// 行数
        /// </summary>
        private int count;
        /// <summary>
        /// 负荷比例
        /// </summary>
        private double ratio;
        /// <summary>
        /// 间距
        /// </summary>
        private double distance;
        /// <summary>
        /// 边距
        /// </summary>
        private double distanceSide;
        /// <summary>
        /// 间距限制
        /// </summary>
        private int limitFlag=1;
        /// <summary>
        /// OneLine and LimitFlag both default to 1; every other value in this class starts at 0.
        /// </summary>
        private int oneline = 1;
        /// <summary>
        /// 单数
        /// </summary>
        public int LimitFlag
        {
            get { return limitFlag; }
            set { limitFlag = value; }
        }
        public int OneLine
        {
            get { return oneline; }
            set { oneline = value; }
        }
        /// <summary>
        /// 个数
        /// </summary>
        public int Count
        {
            // Count is stored independently of Distance and DistanceSide; nothing here derives one
            // from the other.
            get { return count; }
            set { count = value; }
        }
        /// <summary>
        /// 比例
        /// </summary>
        public double Ratio
        {
            get { return ratio; }
            set { ratio = value; }
        }
        /// <summary>
        /// 间距
        /// </summary>
        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }
        /// <summary>
        ///边距
        /// </summary>
        public double DistanceSide
        {
            get { return distanceSide; }
            set { distanceSide = value; }
        }
    }
    /// <summary>
    /// 自动布置对话框三种选择方式之一的参数（区域内自动布置）
    /// </summary>
    public class LayAutoParameter
    {
        /// <summary>
        /// 行数
        /// </summary>
        private int rowCount = 1;
        /// <summary>
        /// 列数
        /// </summary>
        private int colCount = 1;
        /// <summary>
        /// 总数
        /// </summary>
        private int allCount = 1;
        /// <summary>
        /// 比例
        /// </summary>
        private double ratio = 0.5;
        /// <summary>
        /// 行数属性
        /// </summary>
        public int RowCount
        {
            // All three counts default to 1 and Ratio to 0.5. AllCount is not derived: setting
            // RowCount to 2 and ColCount to 3 leaves AllCount at 1 until it is set to 6.
            get { return rowCount; }
            set { rowCount = value; }
        }
        /// <summary>
        /// 列属性
        /// </summary>
        public int ColCount
        {
            get { return colCount; }
            set { colCount = value; }
        }
        /// <summary>
        /// 总数属性
        /// </summary>
        public int AllCount
        {
            get { return allCount; }
            set { allCount = value; }
        }
        /// <summary>
        /// 比例属性
        /// </summary>
        public double Ratio
        {
            get { return ratio; }
            set { ratio = value; }
        }
    }
    /// <summary>
    ///  自动布置对话框三种选择方式之一的参数（区域内自动布置）
    /// </summary>
    public class LayMidParameter
    {
        /// <summary>
        /// 行数
        /// </summary>
        private int rowCount;
        /// <summary>
        /// 列数
        /// </summary>
        private int colCount;
        /// <summary>
        /// 左边距
        /// </summary>
        private double leftDistance;
        /// <summary>
        /// 右边距
        /// </summary>
        private double rightDistance;
        /// <summary>
        /// 上边距
        /// </summary>
        private double topDistance;
        /// <summary>
        /// 下边距
        /// </summary>
        private double bottomDistance;
        /// <summary>
        /// 行间距
        /// </summary>
        private double rowDistance;
        /// <summary>
        /// 列间距
        /// </summary>
        private double colDistance;
        /// <summary>
        /// 末端设备类型
        /// </summary>
        private int type;
        /// <summary>
        /// 类型
        /// </summary>
        public int Type
        {
            // Type is a plain int with no named values here; the default is 0.
            get { return type; }
            set { type = value; }
        }
        /// <summary>
        ///  行数
        /// </summary>
        public int RowCount
        {
            get { return rowCount; }
            set { rowCount = value; }
        }
        /// <summary>
        /// 列数
        /// </summary>
        public int ColCount
        {
            get { return colCount; }
            set { colCount = value; }
        }
        /// <summary>
        /// 左边距
        /// </summary>
        public double LeftDistance
        {
            // The four margins and two spacings are independent. Nothing checks that they fit the
            // area or are non-negative.
            get { return leftDistance; }
            set { leftDistance = value; }
        }
        /// <summary>
        /// 右边距
        /// </summary>
        public double RightDistance
        {
            get { return rightDistance; }
            set { rightDistance = value; }
        }
        /// <summary>
        /// 上边距
        /// </summary>
        public double TopDistance
        {
            get { return topDistance; }
            set { topDistance = value; }
        }
        /// <summary>
        /// 下边距
        /// </summary>
        public double BottomDistance
        {
            get { return bottomDistance; }
            set { bottomDistance = value; }
        }
        /// <summary>
        /// 行间距
        /// </summary>
        public double RowDistance
        {
            get { return rowDistance; }
            set { rowDistance = value; }
        }
        /// <summary>
        /// 列间距
        /// </summary>
        public double ColDistance
        {
            get { return colDistance; }
            set { colDistance = value; }
        }
    }
}

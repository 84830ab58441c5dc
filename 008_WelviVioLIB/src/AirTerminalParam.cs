namespace WelviVio.LIB
{
    /// <summary>
    /// 风口布置参数
    /// </summary>
   public class AirTerminalParam
    {
       /// <summary>
       /// 风口距离墙体的尺寸
       /// </summary>
        private double offSet;
        /// <summary>
        /// 风口风量
        /// </summary>
        private double flow;
        /// <summary>
        /// 风口速度
        /// </summary>
        private double speed;
        /// <summary>
        /// 风口压降损失
        /// </summary>
        private double drop;
        /// <summary>
        /// 风口旋转角度
        /// </summary>
        private double angle;
        /// <summary>
        /// 风口坐标搜索方式
        /// </summary>
        private bool tag;
         /// <summary>
         /// 风口距离墙体的尺寸
         /// </summary>
        public double OffSet
        {
            // Every number starts at 0 and Tag at false; no setter checks its value.
            get { return offSet; }
            set { offSet = value; }
        }
        /// <summary>
        /// 风口风量
        /// </summary>
        public double Flow
        {
            // Flow and Speed are stored separately. Nothing here derives one from the other, so
            // each has to be set on its own.
            get { return flow; }
            set { flow = value; }
        }
        /// <summary>
        /// 风口速度
        /// </summary>
        public double Speed
        {
            get { return speed; }
            set { speed = value; }
        }
        /// <summary>
        /// 风口压降损失
        /// </summary>
        public double Drop
        {
            get { return drop; }
            set { drop = value; }
        }
        /// <summary>
        /// 风口旋转角度
        /// </summary>
        public double Angle
        {
            get { return angle; }
            set { angle = value; }
        }
        /// <summary>
        /// 按鼠标点为起点选择
        /// </summary>
        public bool Tag
        {
            // false is the default search mode.
            get { return tag; }
            set { tag = value; }
        }
    }

     /// <summary>
     /// 散风口布置参数(含风口数据规格选择）
     /// </summary>
   public class AirTerminalParamNew
   {
       /// <summary>
       /// 风口距离墙体的尺寸
       /// </summary>
        private double offSet;
       /// <summary>
       /// 风口压降损失
       /// </summary>
        private double drop;
         /// <summary>
         ///风口半径
         /// </summary>
        private double terminalWidth;

        /// <summary>
        /// 风口距离墙体的尺寸
        /// </summary>
        public double OffSet
        {
            // Same defaults as AirTerminalParam, except TerminalType, which starts as "none".
            get { return offSet; }
            set { offSet = value; }
        }

        /// <summary>
        /// 风口压降损失
        /// </summary>
        public double Drop
        {
            get { return drop; }
            set { drop = value; }
        }

        /// <summary>
        ///  风口半径 /// </summary>
        public double TerminalWidth
        {
            // Width, height and diameter are all kept. Nothing here says which one applies, and
            // the unset ones stay 0.
            get { return terminalWidth; }
            set { terminalWidth = value; }
        }
        /// <summary>
        /// 风口高度 /// </summary>
        private double terminalHeight;

        /// <summary>
        /// 风口高度 /// </summary>
        public double TerminalHeight
        {
            get { return terminalHeight; }
            set { terminalHeight = value; }
        }
        /// <summary>
        /// 风口直径
        /// </summary>
        private double terminalDiameter;

        /// <summary>
        /// 风口直径 /// </summary>
        public double TerminalDiameter
        {
            get { return terminalDiameter; }
            set { terminalDiameter = value; }
        }

        /// <summary>
        /// 风口厚度
        /// </summary>
        private double terminalThick;

        /// <summary>
        /// 风口厚度 /// </summary>
        public double TerminalThick
        {
            get { return terminalThick; }
            set { terminalThick = value; }
        }

        /// <summary>
        /// 风舌宽度 /// </summary>
        private double throatWidth;

        /// <summary>
        /// 风舌宽度 /// </summary>
        public double ThroatWidth
        {
            // Throat sizes are separate from the terminal sizes and are not checked against them.
            get { return throatWidth; }
            set { throatWidth = value; }
        }

        /// <summary>
        /// 风舌高度 /// </summary>
        private double throatHeight;

        /// <summary>
        /// 风舌高度 /// </summary>
        public double ThroatHeight
        {
            get { return throatHeight; }
            set { throatHeight = value; }
        }


        /// <summary>
        /// 风舌直径 /// </summary>
        private double throatDiameter;

        /// <summary>
        /// 风舌直径 /// </summary>
        public double ThroatDiameter
        {
            get { return throatDiameter; }
            set { throatDiameter = value; }
        }
        /// <summary>
        /// 风口坐标搜索方式
        /// </summary>
        private bool tag;

        /// <summary>
        /// 风口坐标搜索方式
        /// </summary>
        public bool Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// 风口风量
        /// </summary>
        private double flow;

        /// <summary>
        /// 风口风量 /// </summary>
        public double Flow
        {
            get { return flow; }
            set { flow = value; }
        }

        /// <summary>
        /// 风口速度
        /// </summary>
        private double speed;

        /// <summary>
        /// 风口速度
        /// </summary>
        public double Speed
        {
            get { return speed; }
            set { speed = value; }
        }
        /// <summary>
        /// 风口旋转角度
        /// </summary>
        private double angle;

        /// <summary>
        /// 风口旋转角度 /// </summary>
        public double Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// 散风口类型
        /// </summary>
        private string terminalType = "none";
        /// <summary>
        /// Starts as "none" rather than null, so comparisons against it work before a type is
        /// chosen.
        /// </summary>
        public string TerminalType
        {
            get { return terminalType; }
            set { terminalType = value; }
        }
    }
}

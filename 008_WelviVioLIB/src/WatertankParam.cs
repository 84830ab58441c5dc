namespace WelviVio.LIB
{
    /// <summary>
    /// 水箱布置参数
    /// </summary>
    public class WatertankParam
    {
        /// <summary>
        /// 宽度
        /// </summary>
        private double width;
        /// <summary>
        /// 宽度
        /// </summary>
        public double Width
        {
            // All sizes start at 0; no setter checks its value.
            get { return width; }
            set { width = value; }
        }
        /// <summary>
        /// 长度
        /// </summary>
        private double length;
        /// <summary>
        /// 长度
        /// </summary>
        public double Length
        {
            get { return length; }
            set { length = value; }
        }
        /// <summary>
        /// 高度
        /// </summary>
        private double heigth;
        /// <summary>
        /// 高度
        /// </summary>
        public double Heigth
        {
            get { return heigth; }
            set { heigth = value; }
        }
        /// <summary>
        /// 水泵入水管
        /// </summary>
        private double inpipe;
        /// <summary>
        /// 水泵入水管
        /// </summary>
        public double Inpipe
        {
            // Pipe sizes are doubles here, while ListItemWaterTankPara holds them as strings.
            // Values taken from there need parsing, and a non-numeric entry fails at that step.
            get { return inpipe; }
            set { inpipe = value; }
        }
        /// <summary>
        /// 水泵出水管
        /// </summary>
        private double outpipe;
        /// <summary>
        /// 水泵出水管
        /// </summary>
        public double Outpipe
        {
            get { return outpipe; }
            set { outpipe = value; }
        }
        /// <summary>
        /// 溢流管
        /// </summary>
        private double overpipe;
        /// <summary>
        /// 溢流管
        /// </summary>
        public double Overpipe
        {
            get { return overpipe; }
            set { overpipe = value; }
        }
        /// <summary>
        /// 泄水管
        /// </summary>
        private double drainpipe;
        /// <summary>
        /// 泄水管
        /// </summary>
        public double Drainpipe
        {
            get { return drainpipe; }
            set { drainpipe = value; }
        }
        /// <summary>
        /// 边距
        /// </summary>
        private double offset;
        /// <summary>
        /// 边距
        /// </summary>
        public double Offset
        {
            // Offset is kept apart from the tank dimensions and is not added to them here.
            get { return offset; }
            set { offset = value; }
        }
    }
 
    
}

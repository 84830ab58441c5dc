/*
 * Holds the inputs for a duct air-speed lookup: a flow value, a section type code, and integer
 * width and height for a rectangular duct. It does no calculation, so whatever reads it gets the
 * values exactly as they were set.
 */
namespace WelviVio.LIB
{
    /// <summary>
    /// 根据风量求风速参数类
    /// </summary>
    public class CalcDuctSpeed
    {
        private double ductFlow;//输入
        private int secType;//输入
        //输入矩形管参数
        private int ductWidth;
        private int ductHeight;

        public double DuctFlow
        {
            get { return ductFlow; }
            set { ductFlow = value; }
        }
        public int SecType
        {
            get
            {
                return secType;
            }
            set
            {
                secType = value;
            }
        }

        /// <summary>
        /// Width and height are whole numbers, unlike the double flow.
        /// </summary>
        public int DuctWidth
        {
            get
            {
                return ductWidth;
            }
            set
            {
                ductWidth = value;
            }
        }

        public int DuctHeight
        {
            get
            {
                return ductHeight;
            }
            set
            {
                ductHeight = value;
            }
        }
           }
}

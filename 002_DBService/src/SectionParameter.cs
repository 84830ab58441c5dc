/*
 * Holds the dimensions of a rectangular or circular section, with DisplayName, Description and
 * Category attributes for property-grid display. The constructor chosen sets the section type, and
 * ToString formats the dimensions for that type.
 */
namespace DBService
{
    /// <summary>
    /// 截面参数
    /// </summary>
    public class SectionParameter
    {
        double p1;      //参数1：矩形截面为高度；圆形截面为半径
        double p2;      //参数2：矩形截面为宽度；圆形截面无意义
        SectionType sType;

        [System.ComponentModel.DisplayName("截面参数1")]
        [System.ComponentModel.Description("截面参数1。矩形截面此参数表示截面高度,圆形截面此参数表示截面半径")]
        [System.ComponentModel.Category("属性")]
        public double Parameter1
        {
            get { return p1; }
            set { p1 = value; }
        }

        [System.ComponentModel.Description("截面参数2。矩形截面此参数表示截面款度,圆形截面此参数无意义")]
        [System.ComponentModel.Category("属性")]
        [System.ComponentModel.DisplayName("截面参数2")]
        public double Parameter2
        {
            get { return p2; }
            set { p2 = value; }
        }

        [System.ComponentModel.Category("属性")]
        [System.ComponentModel.Description("截面类型")]
        [System.ComponentModel.DisplayName("截面类型")]
        public SectionType SectionType
        {
            get { return sType; }
            set { sType = value; }
        }

        /// <summary>
        /// The two-value form takes height first, then width, and marks the section as Rect.
        /// </summary>
        public SectionParameter(double param1, double param2)
        {
            p1 = param1;
            p2 = param2;
            sType = SectionType.Rect;
        }

        /// <summary>
        /// The circular form sets only p1, the radius; p2 keeps its default of 0.
        /// </summary>
        public SectionParameter(double param)
        {
            p1 = param;
            sType = SectionType.Arc;
        }

        /// <summary>
        /// 获取截面参数字符串
        /// </summary>
        /// <returns>截面参数字符串</returns>
        public override string ToString()
        {
            string str = "";
            // Every type other than Arc is formatted as a rectangle.
            if (sType == SectionType.Arc)
            {
                str = string.Format("{0}({1})", "圆形", p1.ToString());
            }
            else
            {
                // Rectangles print width before height: new SectionParameter(600, 300) gives
                // 矩形(300,600).
                str = string.Format("{0}({1},{2})", "矩形", p2.ToString(), p1.ToString());
            }
            return str;
        }
    }
}

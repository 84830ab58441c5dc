/*
 * Collects sprinkler layout settings as plain get/set values. These are an offset and radius;
 * spacing within rows, within columns, between pipes and between heads; a pipe-type selector, a
 * multiplier and a flow coefficient; a hazard string; and several on/off switches. No member
 * validates or derives anything, so each value reaches its reader exactly as it was stored.
 */
using System;

namespace WelviVio.LIB
{
    /// <summary>
    /// 自动喷淋参数类
    /// </summary>
    public  class SprinklersParam
    {
        /// <summary>
        /// 消火栓边距
        /// </summary>
        private double offSet;  //消火栓边距
        public double OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
        /// <summary>
        /// 消火栓保护半径
        /// </summary>
        private double radius;//消火栓保护半径
        /// <summary>
        /// 消火栓保护半径
        /// </summary>
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        /// <summary>
        /// An int selector that defaults to 0; this class gives no meaning to its values.
        /// </summary>
        private int pipeType;
        /// <summary>
        /// 层高与喷头工作压力转换选择
        /// </summary>
        public int PipeType
        {
            get { return pipeType; }
            set { pipeType = value; }
        }
        /// <summary>
        /// 综保倍数
        /// </summary>
        private int beishu = 50;

        /// <summary>
        /// 综保倍数
        /// </summary>
        public int BeiShu
        {
            // Starts at 50 until set; because it is an int, it cannot hold a fractional
            // multiplier.
            get { return beishu; }
            set { beishu = value; }
        }

        private double kratio;//管道流量系数
        /// <summary>
        /// 管道流量系数
        /// </summary>
        public double Kratio
        {
            get { return kratio; }
            set { kratio = value; }
        }
        /// <summary>
        /// Defaults to false, the case where valves are left out of the flow count.
        /// </summary>
        private bool tag;//计算流量是否包括阀门
        /// <summary>
        /// 计算流量是否包括阀门
        /// 如果不包括阀门，所选包括阀门一侧末端设备数量为0
        /// </summary>
        public bool Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        private bool range;//消火栓视口缩放比例
        /// <summary>
        /// 消火栓视口缩放比例
        /// </summary>
        public bool Range
        {
            get { return range; }
            set { range = value; }
        }
        /// <summary>
        /// Only a switch, false by default; the three-point method itself is not run in this class.
        /// </summary>
        private bool threePoint;//是否使用三点法求圆(喷淋布置时用到)
        /// <summary>
        /// 是否使用三点布置自动喷淋
        /// </summary>
        public bool ThreePoint
        {
            get { return threePoint; }
            set { threePoint = value; }
        }
        /// <summary>
        /// 危险等级
        /// </summary>
        private string danger = "";
        /// <summary>
        /// Danger and SymbolName start as empty strings and become null only if a caller assigns
        /// null.
        /// </summary>
        public string Danger
        {
            get { return danger; }
            set { danger = value; }
        }
        /// <summary>
        /// All four spacing values default to 0 and accept any double, including negatives.
        /// </summary>
        private double rowDistance;//喷淋行内间距
        /// <summary>
        /// 喷淋行内间距
        /// </summary>
        public double RowDistance
        {
            get { return rowDistance; }
            set { rowDistance = value; }
        }
        private double colDistance;//喷淋列内间距
        /// <summary>
        /// 喷淋列内间距
        /// </summary>
        public double ColDistance
        {
            get { return colDistance; }
            set { colDistance = value; }
        }
        private double pipeDistance;//两管路间距
        /// <summary>
        /// 两管路间距
        /// </summary>
        public double PipeDistance
        {
            get { return pipeDistance; }
            set { pipeDistance = value; }
        }
        private double sprinlkerDistance;//两喷头间距
        /// <summary>
        /// 两喷头间距
        /// </summary>
        public double SprinlkerDistance
        {
            get { return sprinlkerDistance; }
            set { sprinlkerDistance = value; }
        }
        /// <summary>
        /// 对话框列表中对应的ID
        /// </summary>
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private string symbolName = "";
        public string SymbolName
        {
            get { return symbolName; }
            set { symbolName = value; }
        }
    }
}

/*
 * Two settings holders for fire protection layout. FireHydrantParam carries a wall offset, a
 * protection radius, an on/off range flag, a list id and a symbol name. FireExtinguisherParam
 * carries the same kinds of values plus agent, model, level, placement mode, count, scale and a
 * label flag. Both are plain get/set containers with no checks: a dialog fills them and a layout
 * routine reads them back, and zero or negative radii and offsets pass through unchanged.
 */
using System;
namespace WelviVio.LIB
{
    /// <summary>
    /// 室内消火栓类
    /// </summary>
    public class FireHydrantParam
    {
        /// <summary>
        /// 消火栓边距
        /// </summary>
        private double offSet;  //消火栓边距
        /// <summary>
        /// The offset is stored as given; no range check is applied here.
        /// </summary>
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
        /// 消火栓视口缩放比例
        /// </summary>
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
        /// 对话框列表中对应的ID
        /// </summary>
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Starts as an empty string, so reading SymbolName before it is set gives "" rather than
        /// null.
        /// </summary>
        private string symbolName = "";
        public string SymbolName
        {
            get { return symbolName; }
            set { symbolName = value; }
        }
    }
    /// <summary>
    /// 名称：灭火器参数类
    /// 功能：灭火器边距、灭火器保护半径、灭火器视口缩放比例、数据库id、灭火器数量
    /// </summary>
    public class FireExtinguisherParam
    {
        private double offSet;  //灭火器边距
        private double radius;//灭火器保护半径
        private bool range;//灭火器视口缩放比例
        private int id;
        /// <summary>
        /// These defaults hold until a caller sets the values: count 0, scale 1.0, label drawing
        /// off, and empty strings for symbol, mode, model and level.
        /// </summary>
        private int count = 0;//灭火器一次性布置的数量
        private double scale = 1.0;
        private bool isLable = false;//是否绘制下标示
        private string symbolName = "";
        /// <summary>
        /// Agent has no initializer, so unlike the other string members it reads as null until it
        /// is set.
        /// </summary>
        private string agent;//灭火剂种类
        private string mode = "";
        private string xingHao = "";
        private string jiBie = "";
        
        /// <summary>
        /// 灭火器符号名称
        /// </summary>
        public string SymbolName
        {
            get { return symbolName; }
            set { symbolName = value; }
        }

         /// <summary>
        /// 灭火剂种类
        /// </summary>
        public string Agent
        {
            get { return agent; }
            set { agent = value; }
        }
        /// <summary>
        /// 灭火器型号
        /// </summary>
        public string XingHao //灭火器数据库中的序号
        {
            get { return xingHao; }
            set { xingHao = value; }
        }
        /// <summary>
        /// 灭火器级别
        /// </summary>
        public string JiBie //灭火器级别
        {
            get { return jiBie; }
            set { jiBie = value; }
        }
        
       /// <summary>
        /// 数据库id
       /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 灭火器符号布置方式（单个/多个插入）
        /// </summary>
         public string Mode
        {
            // Mode is a free string; no fixed set of values is enforced here.
            get { return mode; }
            set { mode = value; }
        }
         /// <summary>
         /// 灭火器一次性布置的数量
         /// </summary>
        public int Count
        {
            get { return count; }
            set { count = value; }
        }
        /// <summary>
        /// 比例
        /// </summary>
        public double Scale
        {
            // Scale is only stored and nothing in this class multiplies by it, so a value of 0 is
            // kept as is.
            get { return scale; }
            set { scale = value; }
        }
        /// <summary>
        /// 标记
        /// </summary>
        public bool IsLable
        {
            get { return isLable; }
            set { isLable = value; }
        }

        /// <summary>
        /// 灭火器边距
        /// </summary>
        public double OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
        /// <summary>
        /// 灭火器保护半径
        /// </summary>
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        /// <summary>
        /// 灭火器视口缩放比例
        /// </summary>
        public bool Range
        {
            get { return range; }
            set { range = value; }
        }
    }
}

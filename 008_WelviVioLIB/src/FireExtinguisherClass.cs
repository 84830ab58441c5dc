/*
 * Holds one extinguisher entry as five strings: fire class, agent, A and B levels, and model.
 * Levels are kept as text, so any comparison of them must parse them first.
 */
namespace WelviVio.LIB
{
    /// <summary>
    /// 名称：灭火器类
    /// 功能：用于存储灭火器的级别，适用火灾类型，型号，ABC类火灾最大保护面积（m2）和灭火剂
    /// </summary>
    public class FireExtinguisherClass
    {
        /// <summary>
        /// 名称：灭火器类
        /// 功能：用于存储灭火器的级别，适用火灾类型，型号，ABC类火灾最大保护面积（m2）和灭火剂
        /// </summary>
        public FireExtinguisherClass(string style, string agent, string levelA, string levelB, string model)
        {
            // The only constructor assigns its five arguments in the order style, agent, levelA,
            // levelB, model. Because all are strings, swapped arguments still compile and are
            // stored silently, and a null argument replaces the empty default.
            this.style = style;
            this.agent = agent;
            this.levelA = levelA;
            this.levelB = levelB;
            this.model = model;
           
        }
        string style="";
        string agent = "";
        string levelA = "";
        string levelB = "";
        string model = "";

        /// <summary>
        /// 适用火灾种类
        /// </summary>
        public string Style
        {
            get { return this.style; }
            set { this.style = value; }
        }
        /// <summary>
        /// 灭火剂名称
        /// </summary>
        public string Agent
        {
            get { return this.agent; }
            set { this.agent = value; }
        }
        /// <summary>
        /// 级别,灭火器可扑灭A类火灾的最少级别数
        /// </summary>
        public string LevelA
        {
            get { return this.levelA; }
            set { this.levelA = value; }
        }
        /// <summary>
        /// 级别,灭火器可扑灭B类火灾的最少级别数
        /// </summary>
        public string LevelB
        {
            get { return this.levelB; }
            set { this.levelB = value; }
        }
        /// <summary>
        /// 灭火器序号
        /// </summary>
        public string Model
        {
            get { return this.model; }
            set { this.model = value; }
        }
    }
}

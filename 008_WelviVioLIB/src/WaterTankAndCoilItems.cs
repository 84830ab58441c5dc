/*
 * Record types for water tank and fan coil selection lists. ListItemWaterTank and
 * ListItemWaterTankPara hold a tank entry and a tank specification as public string fields filled
 * by their constructors. EquipmentCoilParameterNew and EquipmentCoilParameter hold fan coil
 * specifications as string properties, most tagged with DisplayName captions that grid or property
 * views show in place of the property name. Numbers such as volume, air flow and capacity are kept
 * as text, so readers must parse them.
 */
namespace WelviVio.LIB
{
    /// <summary>
    /// Members are public fields, not properties, so any code can reassign them directly, and code
    /// that lists properties does not see them.
    /// </summary>
    public class ListItemWaterTank
    {

       public string id;
       public string name;
       public string family;
       public string image;
        /// <summary>
        /// Arguments run id, name, family, image, in the same order as the fields.
        /// </summary>
        public ListItemWaterTank(string id, string name, string family, string image)
        {
            this.id = id;
            this.name = name;
            this.family = family;
            this.image = image;

        }
    }
    
    public class ListItemWaterTankPara
    {
        public string id;
        public string specname;
        public string volume;
        public string height;
        public string width;
        public string length;
        public string pipein;
        public string pipeout;
        public string pipeoverflow;
        public string pipeblowoff;
        public string level;
        public string weight;
        /// <summary>
        /// Arguments run id, specname, volume, height, width, length, then the inlet, outlet,
        /// overflow and drain pipes, then weight. All are strings, so a shifted argument still
        /// compiles and lands in the wrong field.
        /// </summary>
        public ListItemWaterTankPara(string id, string specname, string volume, string height, string width, string length,
            string pipein, string pipeout, string pipeoverflow, string pipeblowoff, string weight)
        {
            // Fields are assigned in a different order from the arguments, which has no effect;
            // only the argument order matters to callers.
            this.id = id; ;
            this.specname = specname;
            this.volume = volume;
            this.length = length;
            this.height = height;
            this.width = width;
            this.pipein = pipein;
            this.pipeout = pipeout;
            this.pipeoverflow = pipeoverflow;
            this.pipeblowoff = pipeblowoff;

            this.weight = weight;

        }
    } 
    /// <summary>
    /// 设备盘管参数(新)，依次为：序号、规格名、族Id、结构形式、安装形式、接管形式
    /// </summary>
    public class EquipmentCoilParameterNew
    {
        /// <summary>
        /// All six fields are strings, including id, so any sort by Id compares text: "10" comes
        /// before "2".
        /// </summary>
        private string id;//序号
        private string name;//规格名
        private string familtId;//族Id
        private string structType;//结构形式
        private string installType;//安装形式
        private string connectType;//连接形式 



        /// <summary>
        /// 默认构造函数
        /// </summary>
        public EquipmentCoilParameterNew()
        {
            // The default id is the text "1", not an empty string; the other fields start empty.
            this.id = "1";
            this.name = "";
            this.familtId = "";
            this.structType = "";
            this.installType = "";
            this.connectType = "";

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">规格名</param>
        public EquipmentCoilParameterNew(string name)
        {
            // Same defaults as the parameterless constructor, with only the name supplied.
            this.id = "1";
            this.name = name;
            this.familtId = "";
            this.structType = "";
            this.installType = "";
            this.connectType = "";

        }
        /// <summary>
        /// 完全构造函数
        /// </summary>
        /// <param name="id">序号</param>
        /// <param name="name">规格名</param>
        /// <param name="familtId">族Id</param>
        /// <param name="structType">结构形式</param>
        /// <param name="installType">安装形式</param>
        /// <param name="connectType">接管形式</param>
        public EquipmentCoilParameterNew(string id, string name,string familtId,
            string structType, string installType, string connectType)
        {
            // Stores the arguments as given; a null argument stays null, unlike the empty defaults
            // of the shorter constructors.
            this.id = id;
            this.name = name;
            this.familtId = familtId;

            this.structType = structType;
            this.installType = installType;
            this.connectType = connectType;

        }

       /// <summary>
        /// 序号
        /// </summary>
        [System.ComponentModel.DisplayName("序号")]
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 风机盘管规格名
        /// </summary>
        [System.ComponentModel.DisplayName("规格名")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// 风机盘管规格编号
        /// </summary>
        [System.ComponentModel.DisplayName("ID")]
        public  string FamilyId
        {
            // FamilyId reads and writes the field familtId, which the familtId constructor
            // argument fills.
            get { return familtId; }
            set { familtId = value; }
        }
        /// <summary>
        /// 风机盘管结构形式
        /// </summary>
        [System.ComponentModel.DisplayName("结构形式")]
        public string StructType
        {
            get { return structType; }
            set { structType = value; }
        }
        /// <summary>
        /// 风机盘管安装类型
        /// </summary>
        [System.ComponentModel.DisplayName("安装形式")]
        public string InstallType
        {
            get { return installType; }
            set { installType = value; }
        }
         /// <summary>
        /// 风机盘管接管类型 
        /// </summary>
        [System.ComponentModel.DisplayName("接管形式")]
        public string ConnectType
        {
            get { return connectType; }
            set { connectType = value; }
        }

    }

    /// <summary>
    /// 设备盘管系列参数：依次为：规格名、风量、制冷量、制热量
    /// </summary>
    public class EquipmentCoilParameter
    {

        /// <summary>
        /// 序号
        /// </summary>
        private string id;//序号
        /// <summary>
        /// 风机盘管规格名
        /// </summary>
        private string name;//规格名
        /// <summary>
        /// 风机盘管风量 
        /// </summary>
        private string flow;//风量
        /// <summary>
        /// 风机盘管制冷量
        /// </summary>
        private string coolPower;//制冷量
        /// <summary>
        /// 风机盘管制热量
        /// </summary>
        private string hotPower;//制热量
        /// <summary>
        /// 风机盘管结构形式
        /// </summary>
        private string structType;//结构形式
        /// <summary>
        /// 风机盘管安装类型
        /// </summary>
        private string installType;//安装形式
        /// <summary>
        /// 风机盘管连接类型 
        /// </summary>
        private string connectType;//连接形式

        /// <summary>
        /// familyid and family are separate values: family is the parent family name passed to the
        /// full constructor, while familyid and image come only from the name constructor or their
        /// setters.
        /// </summary>
        private string familyid;
        private string family;//上层族名

        private string image;//图例

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public EquipmentCoilParameter()
        {
            // family is set to null here, and familyid and image are never assigned, so FamilyId,
            // Family and Image all read null after this constructor.
            this.id = "1";//序号
           this.name = "";//规格名
           this.flow="";//风量
           this.coolPower = "";//制冷量
           this.hotPower = "";//制热量
           this.structType = "";//结构形式
           this.installType = "";//安装形式
           this.connectType = "";//连接形式
           this.family = null ;

        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="name">规格名</param>
        public EquipmentCoilParameter(string name)
        {
            // Unlike the default constructor, this one sets every field, so no member is null
            // unless the name argument is.
            this.id = "1";//序号
            this.name = name;//规格名
            this.familyid = "";
            this.flow = "";//风量
            this.coolPower = "";//制冷量
            this.hotPower = "";//制热量
            this.structType = "";//结构形式
            this.installType = "";//安装形式
            this.connectType = "";//连接形式
            this.family = "";
            this.image = "";
        }
        /// <summary>
        /// 完全构造函数
        /// </summary>
        /// <param name="id">序号</param>
        /// <param name="name">规格名</param>
        /// <param name="flow">风量</param> 
        /// <param name="coolPower">制冷量</param>
        /// <param name="hotPower">制热量</param>
        /// <param name="structType">结构形式</param>
        /// <param name="installType">安装形式</param>
        /// <param name="connectType">接管形式</param>
        /// <param name="family">上层族名(图形名)</param>
        public EquipmentCoilParameter(string id,string name, string flow, string coolPower,
            string hotPower, string structType,
            string installType, string connectType,string family)
        {
           // Takes nine strings in the order id, name, flow, coolPower, hotPower, structType,
           // installType, connectType, family. familyid and image are not among them, so FamilyId
           // and Image read null until their setters run.
           this.id = id;//序号
           this.name = name;//规格名
           // flow, coolPower and hotPower are kept as text. Their captions name m³/h and w, but
           // nothing here checks that the text is numeric.
           this.flow=flow;//风量
	       this.coolPower = coolPower;//制冷量
	       this.hotPower = hotPower;//制热量
           this.structType = structType;//结构形式
	       this.installType = installType;//安装形式
           this.connectType = connectType;//连接形式
           this.family = family;//上层族名

        }

         /// <summary>
        /// 序号
        /// </summary>
        [System.ComponentModel.DisplayName("序号")]
        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 风机盘管规格名
        /// </summary>
        [System.ComponentModel.DisplayName("规格名")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// 风机盘管风量 
        /// </summary>
       [System.ComponentModel.DisplayName("风量(m³/h)")]
        public string Flow
        {
            get { return flow; }
            set { flow = value; }
        }
        /// <summary>
        /// 风机盘管制冷量
        /// </summary>
         [System.ComponentModel.DisplayName("制冷量(w)")]
        public string CoolPower
        {
            get { return coolPower; }
            set { coolPower = value; }
        }
        /// <summary>
        /// 风机盘管制热量
        /// </summary>
         [System.ComponentModel.DisplayName("制热量(w)")]
        public string HotPower
        {
            get { return hotPower; }
            set { hotPower = value; }
        }
        /// <summary>
        /// 风机盘管结构形式
        /// </summary>
        [System.ComponentModel.DisplayName("结构形式")]
        public string StructType
        {
            get { return structType; }
            set { structType = value; }
        }
        /// <summary>
        /// 风机盘管安装类型
        /// </summary>
        [System.ComponentModel.DisplayName("安装形式")]
        public string InstallType
        {
            get { return installType; }
            set { installType = value; }
        }
         /// <summary>
        /// 风机盘管接管类型 
        /// </summary>
        [System.ComponentModel.DisplayName("接管形式")]
        public string ConnectType
        {
            get { return connectType; }
            set { connectType = value; }
        }

        /// <summary>
        /// Family, Image and FamilyId have no DisplayName attribute, so views that read it show the
        /// property names for these three.
        /// </summary>
        public string Family
        {
            get { return family; }
            set { family = value; }
        }
        public  string Image
        {
            get { return image; }
            set { image = value; }
        }
        public string FamilyId
        {
            get { return familyid; }
            set { familyid = value; }
        }
    }

}

/*
 * Holds setting objects for equipment, pipe, duct, radiator, pump, fire and view options as plain
 * classes, each value in a private field behind a public get/set property. The only methods are
 * constructors. No property checks, converts or clamps its value, so whatever a caller assigns is
 * read back unchanged. Objects are linked in a few places: DuctFittingSet builds and holds two
 * Fitting objects, GroupPumpSelectionData inherits every pump filter from SinglePumpSelectionData,
 * and TwoPipeParam<T> pairs two values of one caller-chosen type. Every class has a public
 * parameterless constructor, written out or implicit, and the rest of its state comes from field
 * initializers.
 */
using System;
using System.Windows.Forms;
using System.Runtime.Serialization.Formatters.Binary;
using WelviVio.LIB;
using System.Xml.Serialization;

namespace WelviVio.LIB
{
    /// <summary>
    /// Coil placement options. The three type strings start as "" rather than null, so a fresh
    /// instance can be compared or shown without null checks. OffSet starts at 0 and Tag at false.
    /// </summary>
    public class EquipmentCoilParam
    {
        private string structType = "";
        private string installType = "";
        private string connectType = "";
        /// <summary>
        /// Name starts as "1" rather than "", so a new instance already has a non-empty name before
        /// any caller sets one.
        /// </summary>
        private string name = "1";
        private double offSet = 0.0d;
        private bool tag = false;
        public double OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
        public bool Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        public string StructType
        {
            get { return structType; }
            set { structType = value; }
        }
        public string InstallType
        {
            get { return installType; }
            set { installType = value; }
        }
        public string ConnectType
        {
            get { return connectType; }
            set { connectType = value; }
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
    /// <summary>
    /// Coil water settings. The three doubles have no initializer, so they read 0 until set.
    /// DefaultValve starts as "" rather than null.
    /// </summary>
    public class EquipmentCoilSetParam
    {
        private double supplyWater;

        public double SupplyWater
        {
            get { return supplyWater; }
            set { supplyWater = value; }
        }
        private double returnWater;

        public double ReturnWater
        {
            get { return returnWater; }
            set { returnWater = value; }
        }
        private double coolWater;

        public double CoolWater
        {
            get { return coolWater; }
            set { coolWater = value; }
        }
        private string defaultValve = "";

        public string DefaultValve
        {
            get { return defaultValve; }
            set { defaultValve = value; }
        }
    }

    /// <summary>
    /// 新风机组参数
    /// </summary>
    public class EquipmentCoilSetDetailParas
    {
         /// <summary>
        /// 风机盘管型号
        /// </summary>
        private string name = "";
        /// <summary>
        /// 长
        /// </summary>
        private double length = 0.0;
        /// <summary>
        /// 宽
        /// </summary>
        private double width = 0.0;
        /// <summary>
        /// 高
        /// </summary>
        private double high = 0.0;
        /// <summary>
        /// 冷量
        /// </summary>
        private double coolPower = 0.0;
        /// <summary>
        /// 热量
        /// </summary>
        private double hotPower = 0.0;
        /// <summary>
        /// 风量
        /// </summary>
        private double wind = 0.0;
        /// <summary>
        /// 水量
        /// </summary>
        private double water = 0.0;
        /// <summary>
        /// 进水管直径
        /// </summary>
        private double pipeInDim = 0.0;
        /// <summary>
        /// 出水管直径
        /// </summary>
        private double pipeOutDim = 0.0;
        /// <summary>
        /// 冷凝水管直径
        /// </summary>
        private double pipeCoolDim = 0.0;
        /// <summary>
        /// 送风道宽
        /// </summary>
        private double ductSupplyWidth = 0.0;
        /// <summary>
        /// 送风道高
        /// </summary>
        private double ductSupplyHigh = 0.0;
        /// <summary>
        /// 回风道宽
        /// </summary>
        private double ductReturnWidth = 0.0;
        /// <summary>
        /// 回风道高
        /// </summary>
        private double ductReturnHigh = 0.0;

        /// <summary>
        /// All fifteen fields start at 0.0 or "", so an instance read before it is filled reports
        /// zero sizes and an empty model. The setters store values as given, so a negative or zero
        /// dimension is kept, and any range rule is left to the code that fills or reads this
        /// object.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        public double Length
        {
            get { return length; }
            set { length = value; }
        }
        public double Width
        {
            get { return width; }
            set { width = value; }
        }
        public double High
        {
            get { return high; }
            set { high = value; }
        }
        public double CoolPower
        {
            get { return coolPower; }
            set { coolPower = value; }
        }
        public double HotPower
        {
            get { return hotPower; }
            set { hotPower = value; }
        }
        public double Wind
        {
            get { return wind; }
            set { wind = value; }
        }
        public double Water
        {
            get { return water; }
            set { water = value; }
        }
        /// <summary>
        /// The three pipe diameters are separate doubles, not tied to each other, so setting
        /// PipeInDim does not change PipeOutDim or PipeCoolDim.
        /// </summary>
        public double PipeInDim
        {
            get { return pipeInDim; }
            set { pipeInDim = value; }
        }
        public double PipeOutDim
        {
            get { return pipeOutDim; }
            set { pipeOutDim = value; }
        }
        public double PipeCoolDim
        {
            get { return pipeCoolDim; }
            set { pipeCoolDim = value; }
        }
        /// <summary>
        /// Supply and return ducts each keep their own width and height pair. For example, a 400 by
        /// 200 supply duct is stored as DuctSupplyWidth = 400 and DuctSupplyHigh = 200, while the
        /// return pair stays 0 until set on its own.
        /// </summary>
        public double DuctSupplyWidth
        {
            get { return ductSupplyWidth; }
            set { ductSupplyWidth = value; }
        }
        public double DuctSupplyHigh
        {
            get { return ductSupplyHigh; }
            set { ductSupplyHigh = value; }
        }
        public double DuctReturnWidth
        {
            get { return ductReturnWidth; }
            set { ductReturnWidth = value; }
        }
        public double DuctReturnHigh
        {
            get { return ductReturnHigh; }
            set { ductReturnHigh = value; }
        }
    }
    /// <summary>
    /// Keeps only the supply-water and default-valve pair of EquipmentCoilSetParam. The two classes
    /// share no base type, so adding a field to one does not add it to the other.
    /// </summary>
    public class PumpCoilSetParam
    {
        private double supplyWater;

        public double SupplyWater
        {
            get { return supplyWater; }
            set { supplyWater = value; }
        }
        private string defaultValve = "";

        public string DefaultValve
        {
            get { return defaultValve; }
            set { defaultValve = value; }
        }
    }
    /// <summary>
    /// All five values default to 0 or false. Ratio, DetailLevel and Angle are ints, so a
    /// fractional angle such as 30.5 cannot be held. ViewAngle and View3D are independent flags
    /// that nothing here keeps consistent.
    /// </summary>
    public class SystemViewSetParam
    {
        private int ratio;

        public int Ratio
        {
            get { return ratio; }
            set { ratio = value; }
        }
        private int detailLevel;

        public int DetailLevel
        {
            get { return detailLevel; }
            set { detailLevel = value; }
        }
        private int angle;

        public int Angle
        {
            get { return angle; }
            set { angle = value; }
        }
        private bool viewAngle;

        public bool ViewAngle
        {
            get { return viewAngle; }
            set { viewAngle = value; }
        }
        private bool view3D;

        public bool View3D
        {
            get { return view3D; }
            set { view3D = value; }
        }
    }
    /// <summary>
    /// Size and Width are ints that start at 0, with no lower or upper bound applied.
    /// </summary>
    public class AddTitleBlocksSetParam
    {
        private int size;

        public int Size
        {
            get { return size; }
            set { size = value; }
        }
        private int width;

        public int Width
        {
            get { return width; }
            set { width = value; }
        }
    }
    /// <summary>
    /// A single int setting, 0 until assigned.
    /// </summary>
    public class DesignNoteSetParam
    {
        private int major;

        public int Major
        {
            get { return major; }
            set { major = value; }
        }
    }
    /// <summary>
    /// Six fitting names, each starting as "" rather than null, so an unset slot reads as an empty
    /// string.
    /// </summary>
    public class Fitting
    {
        private string elbow = "";

        public string Elbow
        {
            get { return elbow; }
            set { elbow = value; }
        }
        private string tee = "";

        public string Tee
        {
            get { return tee; }
            set { tee = value; }
        }
        private string cross = "";

        public string Cross
        {
            get { return cross; }
            set { cross = value; }
        }
        //  分支
        private string takeOff = "";

        public string TakeOff
        {
            get { return takeOff; }
            set { takeOff = value; }
        }
        // 变径
        private string transition = "";

        public string Transition
        {
            get { return transition; }
            set { transition = value; }
        }

        /// <summary>
        /// The public name is TYDF in upper case while the field is lower case, so anything that
        /// finds the value by property name, such as reflection or XML element names, must use the
        /// TYDF spelling.
        /// </summary>
        private string tydf = "";

        public string TYDF
        {
            get { return tydf; }
            set { tydf = value; }
        }

    }
    /// <summary>
    /// Each new instance builds its own two Fitting objects in the field initializers, so
    /// RectFitting and RoundFitting are not null unless a caller assigns null. The setters store
    /// the reference they are given, so two sets assigned the same Fitting object share it, and a
    /// change made through one is seen through the other.
    /// </summary>
    public class DuctFittingSet
    {
        private Fitting rectFitting = new Fitting();

        public Fitting RectFitting
        {
            get { return rectFitting; }
            set { rectFitting = value; }
        }

        private Fitting roundFitting = new Fitting();

        public Fitting RoundFitting
        {
            get { return roundFitting; }
            set { roundFitting = value; }
        }
    }
    /// <summary>
    /// SymbolName and FamilyName start as "". Id has no initializer, so an instance not given an Id
    /// reports 0. OffSet starts at 0.
    /// </summary>
    public class EquipmentFanParam
    {
        private string symbolName = "";
        public string SymbolName
        {
            get { return symbolName; }
            set { symbolName = value; }
        }
        private string familyName = "";

        public string FamilyName
        {
            get { return familyName; }
            set { familyName = value; }
        }
        private int id;
        public int Id
        {
            get { return id; }
            set { id = value; }
        }
        private double offSet = 0.0d;
        public double OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
    }
    /// <summary>
    /// The same OffSet and Tag pair also appears in EquipmentCoilParam, RadiatorParam,
    /// SubCatchmentParam and PlumbingFixturesParam. None of these classes shares a base type, so
    /// each copy is changed on its own.
    /// </summary>
    public class EquipmentParam
    {
        private double offSet = 0.0d;
        private bool tag = false;
        public double OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
        public bool Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
    /// <summary>
    /// Adds DistanceToWall to the offset and tag pair. All three values default to 0 or false here,
    /// unlike the nonzero defaults in RadiatorAutoLayPara.
    /// </summary>
    public class RadiatorParam
    {
        private double offSet = 0.0d;
        private double distanceToWall = 0.0d;
        private bool tag = false;
        public double OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
        public double DistanceToWall
        {
            get { return distanceToWall; }
            set { distanceToWall = value; }
        }
        public bool Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
    /// <summary>
    /// SupplyName and ReturnName have no initializer, so they are null, not "", until set, and code
    /// reading them must allow for null. ConnStyle and the two lengths are ints that start at 0.
    /// </summary>
    public class ConnRadiatorSet
    {
        private int connStyle;
        private string supplyName;

        public string SupplyName
        {
            get { return supplyName; }
            set { supplyName = value; }
        }
        public int ConnStyle
        {
            get { return connStyle; }
            set { connStyle = value; }
        }
        private string returnName;

        public string ReturnName
        {
            get { return returnName; }
            set { returnName = value; }
        }
        private int supplyLength;
        private int returnLength;


        public int SupplyLength
        {
            get { return supplyLength; }
            set { supplyLength = value; }
        }


        public int ReturnLength
        {
            get { return returnLength; }
            set { returnLength = value; }
        }
    }
    /// <summary>
    /// A single double that is 0 until assigned.
    /// </summary>
    public class LayWindowParameter
    {
        private double distance;

        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }
    }
    /// <summary>
    /// Same offset and tag shape as EquipmentParam, kept as a separate type with its own defaults
    /// of 0 and false.
    /// </summary>
    public class SubCatchmentParam
    {
        private double offSet = 0.0d;
        private bool tag = false;
        public double OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
        public bool Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
    /// <summary>
    /// Three int distances that default to 0. Being ints, they keep whole values only, so a caller
    /// that computes 12.7 must round or truncate before assigning.
    /// </summary>
    public class FloorPipeConnParam
    {
        private int scDistance;
        private int fpDistance;
        private int btDistance;


        public int ScDistance
        {
            get { return scDistance; }
            set { scDistance = value; }
        }
        public int FpDistance
        {
            get { return fpDistance; }
            set { fpDistance = value; }
        }
        public int BtDistance
        {
            get { return btDistance; }
            set { btDistance = value; }
        }
    }
    /// <summary>
    /// Angle is stored exactly as given, with no wrapping, so 370 stays 370 rather than becoming
    /// 10.
    /// </summary>
    public class PlumbingFixturesParam
    {
        private double offSet = 0.0d;
        private bool tag = false;
        private double angle = 0.0d;
        public double OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
        public bool Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        public double Angle
        {
            get { return angle; }
            set { angle = value; }
        }
    }
    /// <summary>
    /// Two doubles sit beside two int fields. The class does not restrict the ints to any set of
    /// values, and all four start at 0, so the meaning of each int value is set by the code that
    /// reads it.
    /// </summary>
    public class ElevationAndSlopeParam
    {
        private double slope;
        private double elevation;
        private int iStartorEnd;
        private int iSlopeorElevation;
        public double Slope
        {
            get { return slope; }
            set { slope = value; }
        }
        public double Elevation
        {
            get { return elevation; }
            set { elevation = value; }
        }
        public int IStartorEnd
        {
            get { return iStartorEnd; }
            set { iStartorEnd = value; }
        }
        public int ISlopeorElevation
        {
            get { return iSlopeorElevation; }
            set { iSlopeorElevation = value; }
        }
    }
    /// <summary>
    /// Slope and StartElevation are independent doubles that default to 0. Nothing here derives one
    /// from the other.
    /// </summary>
    public class PipeSlopeParam
    {
        private double slope;
        private double startElevation;
        public double Slope
        {
            get { return slope; }
            set { slope = value; }
        }
        public double StartElevation
        {
            get { return startElevation; }
            set { startElevation = value; }
        }
    }
    /// <summary>
    /// Type is an int code and Distance a double. Both start at 0, and no mapping of Type values is
    /// defined in this class.
    /// </summary>
    public class ConnectionTypeParam
    {
        private int type;
        private double distance;

        public int Type
        {
            get { return type; }
            set { type = value; }
        }
        public double Distance
        {
            get { return distance; }
            set { distance = value; }
        }
    }
    /// <summary>
    /// Holds two values of the same type T, which default to null for a reference T and to
    /// default(T) for a value T. For example, in a new TwoPipeParam&lt;int&gt;, HYPipeFirst and
    /// HYPipeSecond both read 0. PipeType is typed object, so any value can be stored, a value type
    /// is boxed, and readers must cast it back to the type that was stored.
    /// </summary>
    public class TwoPipeParam<T>
    {
        private T hyPipeFirst;

        public T HYPipeFirst
        {
            get { return hyPipeFirst; }
            set { hyPipeFirst = value; }
        }
        private T hyPipeSecond;

        public T HYPipeSecond
        {
            get { return hyPipeSecond; }
            set { hyPipeSecond = value; }
        }
        private object pipeType;

        public object PipeType
        {
            get { return pipeType; }
            set { pipeType = value; }
        }
    }
    /// <summary>
    /// Field initializers run before every constructor body, so planeType is 1 and offSet is 0 on
    /// each path, and only the three-argument constructor replaces PlaneType. For example, new
    /// ListItemPlane(5, "x") gives PlaneId 5, PlaneName "x", PlaneType 1 and OffSet 0.
    /// </summary>
    public class ListItemPlane
    {
        private int planeId;
        private string planeName;
        private int planeType = 1;
        private double offSet = 0.0d;
        /// <summary>
        /// Sets planeName to "" explicitly, so an instance built this way has a non-null name.
        /// </summary>
        public ListItemPlane()
        {
            planeId = 0;
            planeName = "";
        }

        /// <summary>
        /// Stores name as passed, so a null argument leaves PlaneName null, unlike the
        /// parameterless constructor.
        /// </summary>
        public ListItemPlane(int id, string name)
        {
            planeId = id;
            planeName = name;
        }
        public ListItemPlane(int id, string name, int type)
        {
            planeId = id;
            planeName = name;
            planeType = type;
        }


        public int PlaneId
        {
            get { return planeId; }
            set { planeId = value; }
        }

        public string PlaneName
        {
            get { return planeName; }
            set { planeName = value; }
        }

        public int PlaneType
        {
            get { return planeType; }
            set { planeType = value; }
        }

        public double OffSet
        {
            get { return offSet; }
            set { offSet = value; }
        }
    }
    /// <summary>
    /// Pairs two elements of any type with a flag and a position. The parameterless constructor
    /// leaves both elements null, IsDouble false and Position 0.
    /// </summary>
    public class EquipmentCoilDouble
    {
        private object elemFirst;
        private object elemSecond;
        private bool isDouble;
        private double position;


        public EquipmentCoilDouble() { }
        /// <summary>
        /// Stores the four arguments without checks, so IsDouble can be true while elemSecond is
        /// null. Readers must test both before using the second element.
        /// </summary>
        public EquipmentCoilDouble(object elemFirst, object elemSecond,bool isDouble, double position)
        {
            this.elemFirst = elemFirst;
            this.elemSecond = elemSecond;
            this.isDouble = isDouble;
            this.position = position;
        }


        public object ElemFirst
        {
            get { return elemFirst; }
            set { elemFirst = value; }
        }
        public object ElemSecond
        {
            get { return elemSecond; }
            set { elemSecond = value; }
        }
        public bool IsDouble
        {
            get { return isDouble; }
            set { isDouble = value; }
        }
        public double Position
        {
            get { return position; }
            set { position = value; }
        }
    }
    /// <summary>
    /// The parameterless constructor leaves Style at 0 and both doubles at 0. The three-argument
    /// constructor copies its values in as given. Style is an int whose allowed values this class
    /// does not limit.
    /// </summary>
    public class SystemUpDownSetPara
    {
        private int style;
        private double upTo;
        private double upBy;


        public SystemUpDownSetPara() { }
        public SystemUpDownSetPara(int style, double upTo, double upBy)
        {
            this.style = style;
            this.upTo = upTo;
            this.upBy = upBy;
        }


        public int Style
        {
            get { return style; }
            set { style = value; }
        }
        public double UpTo
        {
            get { return upTo; }
            set { upTo = value; }
        }
        public double UpBy
        {
            get { return upBy; }
            set { upBy = value; }
        }
    }
    /// <summary>
    /// Pump search criteria. Six filter pairs, Factory, PumpType, StructType, InstallType,
    /// LunzhouPos and Use, each start as a true flag with the text "全部". The flag and its text are
    /// separate fields, so clearing the flag does not change the text.
    /// </summary>
    public class SinglePumpSelectionData
    {
        private bool bResistCorrede;
        private bool bPerfectSeal;
        private bool bFactory = true;
        private string strFactory = "全部";
        private bool bPumpType = true;
        private string strPumpType = "全部";
        private bool bStructType = true;
        private string strStructType = "全部";
        private bool bInstallType = true;
        private string strInstallType = "全部";
        private bool bLunzhouPos = true;
        private string strLunzhouPos = "全部";
        private bool bUse = true;
        private string strUse = "全部";
        private bool bSelfDraw;
        private double dMaxPressure;
        private double dHydrostatic;
        private bool bRangeMatch = true;
        /// <summary>
        /// Default ranges are Q 100 to 110, H 80 to 90 and E 70 to 85, each with a tolerance of 10.
        /// The setters do not keep min at or below max, so assigning DQmin = 120 while DQmax stays
        /// 110 leaves an inverted range.
        /// </summary>
        private double dQmin = 100;
        private double dQmax = 110;
        private double dHmin = 80;
        private double dHmax = 90;
        private double dEmin = 70;
        private double dEmax = 85;
        /// <summary>
        /// The unit texts "m" and "m3/h" are stored apart from the numbers, so changing a unit
        /// string does not rescale DHmin, DHmax, DQmin or DQmax.
        /// </summary>
        private string strPumpHunity = "m";
        private string strPumpQunity = "m3/h";
        private double dQTolerance = 10;
        private double dHTolerance = 10;
        private double dETolerance = 10;
        /// <summary>
        /// The fluid is given as text, with "清水" as the default, and DTemperature starts at 20, the
        /// same as the DMinTemp default.
        /// </summary>
        private string strFlowtype = "清水";
        private double dTemperature = 20;
        private bool bIsDrawAbility;
        private bool bPipeOpen = true;
        private bool bTestTemp;
        /// <summary>
        /// DMaxTemp defaults to 80 and DMinTemp to 20. As with the Q, H and E ranges, no setter
        /// checks their order.
        /// </summary>
        private double dMaxTemp = 80;
        private double dMinTemp = 20;
        private double dAirPressure = 0.101325;
        private double dDrawPipeLose;
        /// <summary>
        /// Defaults to 1.1, while DDrawPipeLose and DFitHeight have no initializer and start at 0.
        /// </summary>
        private double dDrawSafeCofficient = 1.1;
        private double dFitHeight;

        public bool BInstallType
        {
            get { return bInstallType; }
            set { bInstallType = value; }
        }
        public bool BIsDrawAbility
        {
            get { return bIsDrawAbility; }
            set { bIsDrawAbility = value; }
        }
        public bool BLunzhouPos
        {
            get { return bLunzhouPos; }
            set { bLunzhouPos = value; }
        }
        public bool BPerfectSeal
        {
            get { return bPerfectSeal; }
            set { bPerfectSeal = value; }
        }
        public bool BPipeOpen
        {
            get { return bPipeOpen; }
            set { bPipeOpen = value; }
        }
        public bool BPumpType
        {
            get { return bPumpType; }
            set { bPumpType = value; }
        }
        public bool BRangeMatch
        {
            get { return bRangeMatch; }
            set { bRangeMatch = value; }
        }
        public bool BResistCorrede
        {
            get { return bResistCorrede; }
            set { bResistCorrede = value; }
        }
        public bool BSelfDraw
        {
            get { return bSelfDraw; }
            set { bSelfDraw = value; }
        }
        public bool BStructType
        {
            get { return bStructType; }
            set { bStructType = value; }
        }
        public bool BTestTemp
        {
            get { return bTestTemp; }
            set { bTestTemp = value; }
        }
        public bool BUse
        {
            get { return bUse; }
            set { bUse = value; }
        }
        public double DAirPressure
        {
            get { return dAirPressure; }
            set { dAirPressure = value; }
        }
        public double DDrawPipeLose
        {
            get { return dDrawPipeLose; }
            set { dDrawPipeLose = value; }
        }
        public double DDrawSafeCofficient
        {
            get { return dDrawSafeCofficient; }
            set { dDrawSafeCofficient = value; }
        }
        public double DEmax
        {
            get { return dEmax; }
            set { dEmax = value; }
        }
        public double DEmin
        {
            get { return dEmin; }
            set { dEmin = value; }
        }
        public double DETolerance
        {
            get { return dETolerance; }
            set { dETolerance = value; }
        }
        public double DFitHeight
        {
            get { return dFitHeight; }
            set { dFitHeight = value; }
        }
        public double DHmax
        {
            get { return dHmax; }
            set { dHmax = value; }
        }
        public double DHmin
        {
            get { return dHmin; }
            set { dHmin = value; }
        }
        public double DHTolerance
        {
            get { return dHTolerance; }
            set { dHTolerance = value; }
        }
        public double DHydrostatic
        {
            get { return dHydrostatic; }
            set { dHydrostatic = value; }
        }
        public double DMaxPressure
        {
            get { return dMaxPressure; }
            set { dMaxPressure = value; }
        }
        public double DMaxTemp
        {
            get { return dMaxTemp; }
            set { dMaxTemp = value; }
        }
        public double DMinTemp
        {
            get { return dMinTemp; }
            set { dMinTemp = value; }
        }
        public double DQmax
        {
            get { return dQmax; }
            set { dQmax = value; }
        }
        public double DQmin
        {
            get { return dQmin; }
            set { dQmin = value; }
        }
        public double DQTolerance
        {
            get { return dQTolerance; }
            set { dQTolerance = value; }
        }
        public double DTemperature
        {
            get { return dTemperature; }
            set { dTemperature = value; }
        }
        public string StrFlowtype
        {
            get { return strFlowtype; }
            set { strFlowtype = value; }
        }
        public string StrInstallType
        {
            get { return strInstallType; }
            set { strInstallType = value; }
        }
        public string StrLunzhouPos
        {
            get { return strLunzhouPos; }
            set { strLunzhouPos = value; }
        }
        public string StrPumpHunity
        {
            get { return strPumpHunity; }
            set { strPumpHunity = value; }
        }
        public string StrPumpQunity
        {
            get { return strPumpQunity; }
            set { strPumpQunity = value; }
        }
        public string StrPumpType
        {
            get { return strPumpType; }
            set { strPumpType = value; }
        }
        public string StrStructType
        {
            get { return strStructType; }
            set { strStructType = value; }
        }
        public string StrUse
        {
            get { return strUse; }
            set { strUse = value; }
        }
        public bool BFactory
        {
            get { return bFactory; }
            set { bFactory = value; }
        }
        public string StrFactory
        {
            get { return strFactory; }
            set { strFactory = value; }
        }
    }
    /// <summary>
    /// Derives from SinglePumpSelectionData, so it carries every single-pump filter and default and
    /// can be passed wherever the base type is expected. It adds a parallel flag that defaults to
    /// true, a manual-count flag that defaults to false, and a pump count that defaults to 3.
    /// </summary>
    public class GroupPumpSelectionData : SinglePumpSelectionData
    {
        private bool bIsParallel = true;
        private bool bManPumpNum;
        private int nPumpNum = 3;
        public bool BIsParallel
        {
            get { return bIsParallel; }
            set { bIsParallel = value; }
        }
        public bool BManPumpNum
        {
            get { return bManPumpNum; }
            set { bManPumpNum = value; }
        }
        public int NPumpNum
        {
            get { return nPumpNum; }
            set { nPumpNum = value; }
        }
    }
    /// <summary>
    /// MainPipeOffset, ValveOffset, Diameter and Angle are kept as strings with a null default, so
    /// a value such as "15" stays text and any parsing is left to the reader. ConnStyle here is a
    /// bool, while ConnRadiatorSet.ConnStyle is an int.
    /// </summary>
    public class SupplyWaterConn
    {
        private bool beDraw;
        private bool connStyle;
        private bool waterMeter;
        private string mainPipeOffset;
        private string valveOffset;
        private string diameter;
        private string angle;
        private bool bLinkBathe;
        public bool BeDraw
        {
            get { return beDraw; }
            set { beDraw = value; }
        }
        public bool ConnStyle
        {
            get { return connStyle; }
            set { connStyle = value; }
        }
        public bool WaterMeter
        {
            get { return waterMeter; }
            set { waterMeter = value; }
        }
        public string MainPipeOffset
        {
            get { return mainPipeOffset; }
            set { mainPipeOffset = value; }
        }
        public string ValveOffset
        {
            get { return valveOffset; }
            set { valveOffset = value; }
        }
        public string Diameter
        {
            get { return diameter; }
            set { diameter = value; }
        }
        public string Angle
        {
            get { return angle; }
            set { angle = value; }
        }
        public bool BLinkBathe
        {
            get { return bLinkBathe; }
            set { bLinkBathe = value; }
        }
    }
    /// <summary>
    /// Eleven values, seven ints and four doubles, all starting at 0. The class applies no rule
    /// between them, such as DFlow against DMinFlow, so any such check belongs to its callers.
    /// </summary>
    public class HYFireData
    {
        private int iLength;
        private int iMaterial;
        private int iType;
        private int iDiameter;
        private double dMinFlow;
        private double dMinLength;
        private int iKnow;
        private double dFlow;
        private double dPressure;
        private double dRadius;
        private int iImport;

        public int ILength
        {
            get { return iLength; }
            set { iLength = value; }
        }

        public int IMaterial
        {
            get { return iMaterial; }
            set { iMaterial = value; }
        }

        public int IType
        {
            get { return iType; }
            set { iType = value; }
        }

        public int IDiameter
        {
            get { return iDiameter; }
            set { iDiameter = value; }
        }

        public double DMinFlow
        {
            get { return dMinFlow; }
            set { dMinFlow = value; }
        }

        public double DMinLength
        {
            get { return dMinLength; }
            set { dMinLength = value; }
        }

        public int IKnow
        {
            get { return iKnow; }
            set { iKnow = value; }
        }

        public double DFlow
        {
            get { return dFlow; }
            set { dFlow = value; }
        }

        public double DPressure
        {
            get { return dPressure; }
            set { dPressure = value; }
        }

        public double DRadius
        {
            get { return dRadius; }
            set { dRadius = value; }
        }

        public int IImport
        {
            get { return iImport; }
            set { iImport = value; }
        }
    }
    /// <summary>
    /// Unlike RadiatorParam, this class starts with nonzero placement values: Offset 0.17 and
    /// WallDistance 150. LayType is the string "0" rather than an int, so comparisons on it are
    /// text comparisons, while RotateType is an int that starts at 0.
    /// </summary>
    public class RadiatorAutoLayPara
    {
        private double offset = 0.17;
        private double wallDistance = 150;
        private string familyPath = "";
        private string familySymbol = "";
        private int rotateType = 0;
        private string installType = "";
        private string layType = "0";

        public double Offset
        {
            get { return offset; }
            set { offset = value; }
        }
        public double WallDistance
        {
            get { return wallDistance; }
            set { wallDistance = value; }
        }
        public string FamilyPath
        {
            get { return familyPath; }
            set { familyPath = value; }
        }
        public string FamilySymbol
        {
            get { return familySymbol; }
            set { familySymbol = value; }
        }
        public int RotateType
        {
            get { return rotateType; }
            set { rotateType = value; }
        }
        public string InstallType
        {
            get { return installType; }
            set { installType = value; }
        }
        public string LayType
        {
            get { return layType; }
            set { layType = value; }
        }
    }
    /// <summary>
    /// Three parallel groups, supply, return and sanitary, each hold a system name, a pipe name, an
    /// int diameter, a double offset and an int distance. The strings are null until set and the
    /// numbers are 0, and the groups are independent, so filling the supply group leaves the other
    /// two at their defaults.
    /// </summary>
    public class CoilTrackConn
    {
        private string supplySysName;
        private string supplyPipeName;
        private int supplyDiameter;
        private double supplyOffset;
        private int supplyDistance;
        private string returnSysName;
        private string returnPipeName;
        private int returnDiameter;
        private double returnOffset;
        private int returnDistance;
        private string sanitarySysName;
        private string sanitaryPipeName;
        private int sanitaryDiameter;
        private double sanitaryOffset;
        private int sanitaryDistance;
        public string SupplySysName
        {
            get { return supplySysName; }
            set { supplySysName = value; }
        }
        public string SupplyPipeName
        {
            get { return supplyPipeName; }
            set { supplyPipeName = value; }
        }
        public int SupplyDiameter
        {
            get { return supplyDiameter; }
            set { supplyDiameter = value; }
        }
        public double SupplyOffset
        {
            get { return supplyOffset; }
            set { supplyOffset = value; }
        }
        public int SupplyDistance
        {
            get { return supplyDistance; }
            set { supplyDistance = value; }
        }
        public string ReturnSysName
        {
            get { return returnSysName; }
            set { returnSysName = value; }
        }
        public string ReturnPipeName
        {
            get { return returnPipeName; }
            set { returnPipeName = value; }
        }
        public int ReturnDiameter
        {
            get { return returnDiameter; }
            set { returnDiameter = value; }
        }
        public double ReturnOffset
        {
            get { return returnOffset; }
            set { returnOffset = value; }
        }
        public int ReturnDistance
        {
            get { return returnDistance; }
            set { returnDistance = value; }
        }
        public string SanitarySysName
        {
            get { return sanitarySysName; }
            set { sanitarySysName = value; }
        }
        public string SanitaryPipeName
        {
            get { return sanitaryPipeName; }
            set { sanitaryPipeName = value; }
        }
        public int SanitaryDiameter
        {
            get { return sanitaryDiameter; }
            set { sanitaryDiameter = value; }
        }
        public double SanitaryOffset
        {
            get { return sanitaryOffset; }
            set { sanitaryOffset = value; }
        }
        public int SanitaryDistance
        {
            get { return sanitaryDistance; }
            set { sanitaryDistance = value; }
        }
    }
}

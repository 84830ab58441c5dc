/*
 * Declares the element kinds, a pair of duct and pipe system types, and the plumbing parameter
 * keys used by the add-in.
 */
namespace WelviVio.Revit
{
    //定义系统中支持的管线类型
    public enum ElementType
    {
        #region 枚举成员
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so inserting or reordering
        /// members changes any stored integer value.
        /// </summary>
        Duct,
        Pipe,
        FamilyInstance,
        FlexDuct,
        FlexPipe,
        Unknown,      //表示是未知的类型
        Equiment,     //表示是设备（流程图）
        AirTerminal,  //风口
        Sprinklers,   //喷头
        Wire,         //电气
        #endregion
    }

    /// <summary>
    /// Holds a duct system type and a pipe system type side by side; as a struct it is copied on
    /// assignment.
    /// </summary>
    public struct HYPipingSystemType
    {
        public Autodesk.Revit.DB.Mechanical.DuctSystemType ductSystemType;

        public Autodesk.Revit.DB.Plumbing.PipeSystemType pipeSystemType;
    }

    //定义给排水的参数类型
    public enum SanitaryPara
    {
        #region enum Member

        //-----首先定义与界面相关的参数
        SanitaryType,          //----设备类型，可以决定设定哪些参数
        HotPointVector,        //----热水位置系数
        ColdPointVector,       //----冷水位置系数
        PointOffset,           //----位置偏移量
        ColdOffset,            //----冷水偏移量  
        HotOffset,             //----热水偏移量
        Trap,                  //----是否有存水弯
        DrainEquivalent,       //----排水当量
        DrainFlow,             //----排水流量
        FeedEquivalent,        //----给水当量
        FeedFlow,              //----给水流量
        ColdAngle,             //----冷给水点的出口角度
        HotAngle,               //----热给水点的出口角度
        ShortName,              //----给排水图例缩写
        fieldNew                //当前添加的参数名（无需关注）
        #endregion
    }

}

/*
 * Helpers on the partial HYRevitTools class that turn Revit enum values and names into display
 * text or enum values, find a space type element in a document, measure a distance to a
 * point-based family instance, and pick MEP connectors off family instances and pipes. The methods
 * are static, share no state and can be called in any order; none starts a transaction or edits
 * the model. The lookups fall back to an empty string, the input text or an undefined
 * classification when nothing matches. The connector helpers that take an Element return null or
 * an empty list when it is not a family instance or has no connector data.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    /// <summary>
    /// 通用Revit工具集
    /// </summary>
    public partial class HYRevitTools
    {
        /// <summary>
        /// 获取空间类型名称
        /// </summary>
        /// <param name="spaceType"></param>
        /// <returns></returns>
        public static string GetSpaceTypeName(SpaceType spaceType, UIApplication uiApp)
        {
            // Starts empty, so a session language other than simplified Chinese or US English, and
            // any space type without its own case, both come back as an empty string and never as
            // null.
            string strSpaceTypeName = "";
            // The table is chosen by the language of the running Revit session, read from the
            // UIApplication, not by anything stored in the project: SpaceType.Lobby becomes 大厅 in
            // a simplified Chinese session and "Lobby" in a US English session, and the same model
            // can give different text on different machines.
            switch (uiApp.Application.Language)
            {
                // Braces scope this branch; the inner switch assigns one label per space type, and
                // the break after the inner switch is what leaves the outer language switch.
                case LanguageType.Chinese_Simplified:
                    {
                        // Each case maps one SpaceType value to one label. Most labels are a room
                        // use, then a dash, then the kind of building, mirroring an enum name of
                        // the form Use_Building.
                        switch (spaceType)
                        {
                            // Undefined yields the same empty string as an unlisted value, so an
                            // empty result doesn't say which of the two was passed.
                            case SpaceType.Undefined:
                                strSpaceTypeName = "";
                                break;
                            // The bare ActiveStorage value gets the plain room label; the next
                            // case shows the suffixed form built on the same text.
                            case SpaceType.ActiveStorage://活动区
                                strSpaceTypeName = "活动区";
                                break;
                            // ActiveStorageHospital gives 活动区 - 医院/保健中心, the ActiveStorage label
                            // plus the building suffix, so two values share the same leading text.
                            case SpaceType.ActiveStorageHospital://医院/保健中心
                                strSpaceTypeName = "活动区 - 医院/保健中心";
                                break;
                            // The label adds the baggage-area part that the enum name lacks. Enum
                            // ToString would give "AirTrainBus", so callers that need readable
                            // text must go through this method.
                            case SpaceType.AirTrainBus://飞机/火车/公共汽车 - 行李区
                                strSpaceTypeName = "飞机/火车/公共汽车 - 行李区";
                                break;
                            // Concourse alone becomes an airport concourse label; the building
                            // context comes from the text, not from the enum name.
                            case SpaceType.Concourse://机场 - 中央广场
                                strSpaceTypeName = "机场 - 中央广场";
                                break;
                            // The two atrium values share the 天井 prefix and differ only after the
                            // dash, so matching on the prefix alone cannot tell them apart.
                            case SpaceType.AtriumEveryAdditFloor://天井 - 其他每一层
                                strSpaceTypeName = "天井 - 其他每一层";
                                break;
                            case SpaceType.AtriumFirstThreeFloors://天井 - 前三层
                                strSpaceTypeName = "天井 - 前三层";
                                break;
                            // Seating group: every member from here to the Auditorium case starts
                            // with 观众席/坐席 and ends with the building kind, for example
                            // AudSeatArea_Gymnasium gives 观众席/坐席 - 体育馆.
                            case SpaceType.AudSeatArea_Penitentiary://观众席/坐席 - 监狱
                                strSpaceTypeName = "观众席/坐席 - 监狱";
                                break;
                            case SpaceType.AudSeatArea_ExerciseCenter://观众席/坐席 - 运动中心
                                strSpaceTypeName = "观众席/坐席 - 运动中心";
                                break;
                            case SpaceType.AudSeatArea_Gymnasium://观众席/坐席 - 体育馆
                                strSpaceTypeName = "观众席/坐席 - 体育馆";
                                break;
                            case SpaceType.AudSeatArea_SportsArena://观众席/坐席 - 体育场
                                strSpaceTypeName = "观众席/坐席 - 体育场";
                                break;
                            case SpaceType.AudSeatArea_ConventionCenter://观众席/坐席 - 会议中心
                                strSpaceTypeName = "观众席/坐席 - 会议中心";
                                break;
                            case SpaceType.AudSeatArea_MotionPictureTheatre://观众席/坐席 - 电影院
                                strSpaceTypeName = "观众席/坐席 - 电影院";
                                break;
                            case SpaceType.AudSeatArea_PerformingArtsTheatre://观众席/坐席 - 剧院
                                strSpaceTypeName = "观众席/坐席 - 剧院";
                                break;
                            case SpaceType.AudSeatArea_Religious://观众席/坐席 - 宗教
                                strSpaceTypeName = "观众席/坐席 - 宗教";
                                break;
                            case SpaceType.AudSeatArea_Police_FireStation://观众席/坐席 - 警察局/消防队
                                strSpaceTypeName = "观众席/坐席 - 警察局/消防队";
                                break;
                            // AudSeatAra_CourtHouse and AudiSeatArea_Auditorium close the seating
                            // group with the same pattern, giving the 法院 and 礼堂 suffixes.
                            case SpaceType.AudSeatAra_CourtHouse://观众席/坐席 - 法院
                                strSpaceTypeName = "观众席/坐席 - 法院";
                                break;
                            case SpaceType.AudiSeatArea_Auditorium://观众席/坐席 - 礼堂
                                strSpaceTypeName = "观众席/坐席 - 礼堂";
                                break;
                            // The two bank values get different labels; only the activity area
                            // carries the 办公室 suffix.
                            case SpaceType.BankCustomerArea://银行客户区
                                strSpaceTypeName = "银行客户区";
                                break;
                            case SpaceType.BankActivityArea_Office://银行业务活动区 - 办公室
                                strSpaceTypeName = "银行业务活动区 - 办公室";
                                break;
                            case SpaceType.BarberAndBeautyParlor://理发美容店
                                strSpaceTypeName = "理发美容店";
                                break;
                            case SpaceType.CardFileAndCataloguing_Library://卡片目录与编目 - 图书馆
                                strSpaceTypeName = "卡片目录与编目 - 图书馆";
                                break;
                            // The penitentiary classroom comes before the general one. Case order
                            // in a switch has no effect; each value reaches only its own case.
                            case SpaceType.Classroom_Lecture_Training_Penitentiary://教室/演讲室/培训室 - 监狱
                                strSpaceTypeName = "教室/演讲室/培训室 - 监狱";
                                break;
                            case SpaceType.Classroom_Lecture_Training://教室/演讲室/培训室
                                strSpaceTypeName = "教室/演讲室/培训室";
                                break;
                            // Both confinement values share 禁闭室 and are told apart only by the 监狱
                            // or 法院 suffix.
                            case SpaceType.ConfinementCells_Penitentiary://禁闭室 - 监狱
                                strSpaceTypeName = "禁闭室 - 监狱";
                                break;
                            case SpaceType.ConfinementCelles_Courthouse://禁闭室 - 法院
                                strSpaceTypeName = "禁闭室 - 法院";
                                break;
                            case SpaceType.ConferenceMeeting_Multipurpose://会议室/多功能厅
                                strSpaceTypeName = "会议室/多功能厅";
                                break;
                            // Corridor group: the bare value gives 走廊/过道, Corridor_Manufacturing
                            // adds the 制造厂 suffix, and the hospital variant uses a distinct
                            // waiting-corridor label.
                            case SpaceType.CorridorTransition://走廊/过道
                                strSpaceTypeName = "走廊/过道";
                                break;
                            case SpaceType.Corridor_Manufacturing://走廊/过道 - 制造厂
                                strSpaceTypeName = "走廊/过道 - 制造厂";
                                break;
                            case SpaceType.CorridorsWPatientWaitingExam_Hospital://候诊患者走廊 - 医院/保健中心
                                strSpaceTypeName = "候诊患者走廊 - 医院/保健中心";
                                break;
                            case SpaceType.CourtSportsArea_SportsArena://运动场地 - 体育场
                                strSpaceTypeName = "运动场地 - 体育场";
                                break;
                            case SpaceType.CourtRoom_Courthouse://法庭 - 法院
                                strSpaceTypeName = "法庭 - 法院";
                                break;
                            // Retail sales areas appear in several places in this table; all end
                            // with the 零售店 suffix whatever their position.
                            case SpaceType.DepartmentStoreSalesArea_Retail://百货公司销售区 - 零售店
                                strSpaceTypeName = "百货公司销售区 - 零售店";
                                break;
                            // Detailed_ManufacturingFacility gives 车间 - 制造厂. WorkshopWorkshop
                            // further down gives 车间 - 车间, so the two share a leading word but not
                            // the full label.
                            case SpaceType.Detailed_ManufacturingFacility://车间 - 制造厂
                                strSpaceTypeName = "车间 - 制造厂";
                                break;
                            // Dining group of eight values: DiningArea gives the bare 餐饮区 and each
                            // suffixed member appends its building kind, for example
                            // DiningArea_Motel gives 餐饮区 - 汽车旅馆.
                            case SpaceType.DiningArea://餐饮区
                                strSpaceTypeName = "餐饮区";
                                break;
                            case SpaceType.DiningArea_Hotel://餐饮区 - 旅馆
                                strSpaceTypeName = "餐饮区 - 旅馆";
                                break;
                            case SpaceType.DiningArea_FamilyDining://餐饮区 - 餐饮连锁店
                                strSpaceTypeName = "餐饮区 - 餐饮连锁店";
                                break;
                            case SpaceType.DiningArea_Lounge_LeisureDining://餐饮区 - 餐饮娱乐场所
                                strSpaceTypeName = "餐饮区 - 餐饮娱乐场所";
                                break;
                            case SpaceType.DiningArea_Motel://餐饮区 - 汽车旅馆
                                strSpaceTypeName = "餐饮区 - 汽车旅馆";
                                break;
                            case SpaceType.DiningArea_Transportation://餐饮区 - 运输部门
                                strSpaceTypeName = "餐饮区 - 运输部门";
                                break;
                            case SpaceType.DiningArea_Penitentiary://餐饮区 - 监狱
                                strSpaceTypeName = "餐饮区 - 监狱";
                                break;
                            case SpaceType.DiningAra_CivilServices://餐饮区 - 行政机构
                                strSpaceTypeName = "餐饮区 - 行政机构";
                                break;
                            // The two dormitory values share 宿舍 but differ in the room part,
                            // bedroom versus study hall; they are not suffix variants of one use.
                            case SpaceType.DormitoryBedroom://宿舍卧室
                                strSpaceTypeName = "宿舍卧室";
                                break;
                            case SpaceType.DormitoryStudyHall://宿舍自习室
                                strSpaceTypeName = "宿舍自习室";
                                break;
                            // Dressing-room group of five values: each label is 化妆室/衣帽室/换衣间
                            // followed by the building kind, from 体育馆 through 运动中心.
                            case SpaceType.Dressing_Locker_FittingRoom_Gymnasium://化妆室/衣帽室/换衣间 - 体育馆
                                strSpaceTypeName = "化妆室/衣帽室/换衣间 - 体育馆";
                                break;
                            case SpaceType.Dressing_Locker_FittingRoom_Courthouse://化妆室/衣帽室/换衣间 - 法院
                                strSpaceTypeName = "化妆室/衣帽室/换衣间 - 法院";
                                break;
                            case SpaceType.Dressing_Locker_FittingRoom_PerformingArtsTheatre://化妆室/衣帽室/换衣间 - 剧院
                                strSpaceTypeName = "化妆室/衣帽室/换衣间 - 剧院";
                                break;
                            case SpaceType.Dressing_Locker_FittingRoom_Auditorium://化妆室/衣帽室/换衣间 - 礼堂
                                strSpaceTypeName = "化妆室/衣帽室/换衣间 - 礼堂";
                                break;
                            case SpaceType.Dressing_Locker_FittingRoom_ExerciseCenter://化妆室/衣帽室/换衣间 - 运动中心
                                strSpaceTypeName = "化妆室/衣帽室/换衣间 - 运动中心";
                                break;
                            // ElectricalMechnical is used as the enum member stands and maps to
                            // 电气/机械.
                            case SpaceType.ElectricalMechnical://电气/机械
                                strSpaceTypeName = "电气/机械";
                                break;
                            case SpaceType.ElevatorLobbies://电梯间
                                strSpaceTypeName = "电梯间";
                                break;
                            case SpaceType.Emergency_Hospital://急救室 - 医院/保健中心
                                strSpaceTypeName = "急救室 - 医院/保健中心";
                                break;
                            // EquipmentRoom_ManufacturingFacility maps to 控制室 - 制造厂. The label
                            // text is what users see, so searching results for the enum's own
                            // words won't find it.
                            case SpaceType.EquipmentRoom_ManufacturingFacility://控制室 - 制造厂
                                strSpaceTypeName = "控制室 - 制造厂";
                                break;
                            case SpaceType.ExamTreatment_HospitalHealthcare://检查/治疗室 - 医院/保健中心
                                strSpaceTypeName = "检查/治疗室 - 医院/保健中心";
                                break;
                            // The two exercise-area values differ only in the building suffix,
                            // 运动中心 versus 体育馆.
                            case SpaceType.ExerciseArea_ExerciseCenter://运动区 - 运动中心
                                strSpaceTypeName = "运动区 - 运动中心";
                                break;
                            case SpaceType.ExerciseArea_Gymnasium://运动区 - 体育馆
                                strSpaceTypeName = "运动区 - 体育馆";
                                break;
                            case SpaceType.ExhibitSpace_ConventionCenter://展览区 - 会议中心
                                strSpaceTypeName = "展览区 - 会议中心";
                                break;
                            case SpaceType.FellowshipHall_ReligiousBuildings://教堂 - 宗教建筑
                                strSpaceTypeName = "教堂 - 宗教建筑";
                                break;
                            // Fine_Warehouse and MediumBulky_Warehouse further down both end in
                            // 仓库; the leading material word separates them.
                            case SpaceType.Fine_Warehouse://精细材质 - 仓库
                                strSpaceTypeName = "精细材质 - 仓库";
                                break;
                            case SpaceType.FineMerchandiseSalesArea_Retail://精品销售区 - 零售店
                                strSpaceTypeName = "精品销售区 - 零售店";
                                break;
                            case SpaceType.FireStationEngineRoom_Police_FireStation://消防队消防车库 - 警察局/消防队
                                strSpaceTypeName = "消防队消防车库 - 警察局/消防队";
                                break;
                            case SpaceType.FoodPreparation://食物准备室
                                strSpaceTypeName = "食物准备室";
                                break;
                            case SpaceType.GarageService_Repair_AutomotiveFacility://修理厂服务/维修间 - 汽车工厂
                                strSpaceTypeName = "修理厂服务/维修间 - 汽车工厂";
                                break;
                            case SpaceType.GeneralHighBay_ManufacturingFacility://普通高开间 - 制造厂
                                strSpaceTypeName = "普通高开间 - 制造厂";
                                break;
                            case SpaceType.GeneralLowBay_ManufacturingFacility://普通低开间 - 制造厂
                                strSpaceTypeName = "普通低开间 - 制造厂";
                                break;
                            case SpaceType.General_Exhibition_Museum://普通展览 - 博物馆
                                strSpaceTypeName = "普通展览 - 博物馆";
                                break;
                            // Three hospital values carry the 医院/保健中心 suffix twice over, once as
                            // the leading word and again after the dash.
                            case SpaceType.Hospital_Nursery_HospitalHealthcare://医院 - 婴儿室 - 医院/保健中心
                                strSpaceTypeName = "医院 - 婴儿室 - 医院/保健中心";
                                break;
                            case SpaceType.Hospital_MedicalSupplies_HospitalHealthcare://医院/医疗用品处 - 医院/保健中心 
                                strSpaceTypeName = "医院/医疗用品处 - 医院/保健中心 ";
                                break;
                            case SpaceType.Hospital_Radiology_HospitalHealthcare://医院/放射科 - 医院/保健中心
                                strSpaceTypeName = "医院/放射科 - 医院/保健中心";
                                break;
                            case SpaceType.HotelConferenceCenter_ConferenceMeeting://旅馆/会议中心 - 会议
                                strSpaceTypeName = "旅馆/会议中心 - 会议";
                                break;
                            // InactiveStorage gives the bare 非活动区.
                            // OfficeCommonActivityAreas_InactiveStorage reuses it as a suffix, and
                            // StairsInactive uses it too, so text containing 非活动区 can come from
                            // three values.
                            case SpaceType.InactiveStorage://非活动区
                                strSpaceTypeName = "非活动区";
                                break;
                            case SpaceType.JudgesChambers_Courthouse://审判席 - 法院
                                strSpaceTypeName = "审判席 - 法院";
                                break;
                            case SpaceType.Laboratory_Office://L实验室 - 办公室
                                strSpaceTypeName = "L实验室 - 办公室";
                                break;
                            case SpaceType.Laundry_IroningAndSorting://洗衣店 - 熨烫和整理
                                strSpaceTypeName = "洗衣店 - 熨烫和整理";
                                break;
                            case SpaceType.Laundry_Washing_HospitalHealthcare://洗衣店 - 洗衣 - 医院/保健中心
                                strSpaceTypeName = "洗衣店 - 洗衣 - 医院/保健中心";
                                break;
                            case SpaceType.Library_AudioVisual_LibraryAudioVisual://图书馆 - 视听室 - 图书馆视听室
                                strSpaceTypeName = "图书馆 - 视听室 - 图书馆视听室";
                                break;
                            // Living quarters: three values told apart by the 宿舍, 汽车旅馆 or 旅馆
                            // suffix.
                            case SpaceType.LivingQuarters_Dormitory://生活区 - 宿舍
                                strSpaceTypeName = "生活区 - 宿舍";
                                break;
                            case SpaceType.LivingQuarters_Motel://生活区 - 汽车旅馆
                                strSpaceTypeName = "生活区 - 汽车旅馆";
                                break;
                            case SpaceType.LivingQuarters_Hotel://生活区 - 旅馆
                                strSpaceTypeName = "生活区 - 旅馆";
                                break;
                            // Lobby group of seven values: Lobby gives the bare 大厅 and each
                            // suffixed member appends its building kind, for example
                            // Lobby_PostOffice gives 大厅 - 邮局.
                            case SpaceType.Lobby://大厅
                                strSpaceTypeName = "大厅";
                                break;
                            case SpaceType.Lobby_ReligiousBuildings://大厅 - 宗教建筑
                                strSpaceTypeName = "大厅 - 宗教建筑";
                                break;
                            case SpaceType.Lobby_MotionPictureTheatre://大厅 - 电影院
                                strSpaceTypeName = "大厅 - 电影院";
                                break;
                            case SpaceType.Lobby_Auditorium://大厅 - 礼堂
                                strSpaceTypeName = "大厅 - 礼堂";
                                break;
                            case SpaceType.Lobby_PerformingArtsTheatre://大厅 - 剧院
                                strSpaceTypeName = "大厅 - 剧院";
                                break;
                            case SpaceType.Lobby_PostOffice://大厅 - 邮局
                                strSpaceTypeName = "大厅 - 邮局";
                                break;
                            case SpaceType.Lobby_Hotel://大厅 - 旅馆
                                strSpaceTypeName = "大厅 - 旅馆";
                                break;
                            case SpaceType.LoungeRecreation://休闲娱乐场所
                                strSpaceTypeName = "休闲娱乐场所";
                                break;
                            // Mall, mass merchandising and merchandising sales areas each keep the
                            // 零售店 suffix and differ only in the leading description.
                            case SpaceType.MallConcourseSalesArea_Retail://购物商场销售区 - 零售店
                                strSpaceTypeName = "购物商场销售区 - 零售店";
                                break;
                            case SpaceType.MassMerchandisingSalesArea_Retail://大众促销区 - 零售店
                                strSpaceTypeName = "大众促销区 - 零售店";
                                break;
                            case SpaceType.MediumBulky_Warehouse://中型/大型材质 - 仓库
                                strSpaceTypeName = "中型/大型材质 - 仓库";
                                break;
                            case SpaceType.MerchandisingSalesArea_Retail://促销区 - 零售店
                                strSpaceTypeName = "促销区 - 零售店";
                                break;
                            case SpaceType.MuseumGallery_Storage://博物馆及画廊 - 仓库 - 博物馆及画廊 - 仓库
                                strSpaceTypeName = "博物馆及画廊 - 仓库 - 博物馆及画廊 - 仓库";
                                break;
                            case SpaceType.NurseStation_HospitalHealthcare://护士室 - 医院/保健中心
                                strSpaceTypeName = "护士室 - 医院/保健中心";
                                break;
                            // Enclosed and open-plan offices share 办公室 and differ only after the
                            // dash.
                            case SpaceType.Office_Enclosed://办公室 - 封闭
                                strSpaceTypeName = "办公室 - 封闭";
                                break;
                            case SpaceType.Office_OpenPlan://办公室 - 开放
                                strSpaceTypeName = "办公室 - 开放";
                                break;
                            case SpaceType.OfficeCommonActivityAreas_InactiveStorage://办公室公共活动区 - 非活动区
                                strSpaceTypeName = "办公室公共活动区 - 非活动区";
                                break;
                            case SpaceType.OperatingRoom_HospitalHealthcare://手术室 - 医院/保健中心
                                strSpaceTypeName = "手术室 - 医院/保健中心";
                                break;
                            case SpaceType.OtherTelevised_PlayingArea_SportsArena://其他电视播放区 - 体育场
                                strSpaceTypeName = "其他电视播放区 - 体育场";
                                break;
                            // The two parking values share 停车区 and end in 停车库; the middle part
                            // separates them.
                            case SpaceType.ParkingArea_Attendant_Only_ParkingGarage://停车区 - 仅出席人员 - 停车库
                                strSpaceTypeName = "停车区 - 仅出席人员 - 停车库";
                                break;
                            case SpaceType.ParkingArea_Pedestrian_ParkingGarage://停车区 - 行人 - 停车库
                                strSpaceTypeName = "停车区 - 行人 - 停车库";
                                break;
                            case SpaceType.PatientRoom_HospitalHealthcare://病房 - 医院/保健中心
                                strSpaceTypeName = "病房 - 医院/保健中心";
                                break;
                            case SpaceType.PersonalServicesSalesArea_Retail://个人服务销售区 - 零售店
                                strSpaceTypeName = "个人服务销售区 - 零售店";
                                break;
                            case SpaceType.Pharmacy_HospitalHealthcare://药房 - 医院/保健中心
                                strSpaceTypeName = "药房 - 医院/保健中心";
                                break;
                            case SpaceType.PhysicalTherapy_HospitalHealthcare://理疗室 - 医院/保健中心
                                strSpaceTypeName = "理疗室 - 医院/保健中心";
                                break;
                            // Playing_Area_Gymnasium gives 活动区 - 体育馆, which begins with the same
                            // word as the ActiveStorage label, so two unrelated values share that
                            // prefix in this table.
                            case SpaceType.Playing_Area_Gymnasium://活动区 - 体育馆
                                strSpaceTypeName = "活动区 - 体育馆";
                                break;
                            // Plenum has no building suffix and maps straight to a single label.
                            case SpaceType.Plenum://正压送风系统
                                strSpaceTypeName = "正压送风系统";
                                break;
                            case SpaceType.PoliceStationLaboratory_Police_FireStation://警察局实验室 - 警察局/消防队
                                strSpaceTypeName = "警察局实验室 - 警察局/消防队";
                                break;
                            case SpaceType.PublicAndStaffLounge_HospitalHealthcare://公共休息室和员工休息室 - 医院/保健中心
                                strSpaceTypeName = "公共休息室和员工休息室 - 医院/保健中心";
                                break;
                            case SpaceType.ReadingArea_Library://阅览区 - 图书馆
                                strSpaceTypeName = "阅览区 - 图书馆";
                                break;
                            // Reception group of three values, told apart only by the 运输部门, 汽车旅馆
                            // or 旅馆 suffix.
                            case SpaceType.ReceptionWaiting_Transportation://接待处/等待区 - 运输部门
                                strSpaceTypeName = "接待处/等待区 - 运输部门";
                                break;
                            case SpaceType.ReceptionWaiting_Motel://接待处/等待区 - 汽车旅馆
                                strSpaceTypeName = "接待处/等待区 - 汽车旅馆";
                                break;
                            case SpaceType.ReceptionWaiting_Hotel://接待处/等待区 - 旅馆
                                strSpaceTypeName = "接待处/等待区 - 旅馆";
                                break;
                            case SpaceType.Recovery_HospitalHealthcare://康复室 - 医院/保健中心
                                strSpaceTypeName = "康复室 - 医院/保健中心";
                                break;
                            case SpaceType.Restoration_Museum://修复室 - 博物馆
                                strSpaceTypeName = "修复室 - 博物馆";
                                break;
                            case SpaceType.Restrooms://公共卫生间
                                strSpaceTypeName = "公共卫生间";
                                break;
                            case SpaceType.RingSportsArea_SportsArena://环形体育场 - 体育场
                                strSpaceTypeName = "环形体育场 - 体育场";
                                break;
                            case SpaceType.SleepingQuarters_Police_FireStation://休息室 - 警察局/消防队
                                strSpaceTypeName = "休息室 - 警察局/消防队";
                                break;
                            case SpaceType.SortingArea_PostOffice://分拣区 - 邮局
                                strSpaceTypeName = "分拣区 - 邮局";
                                break;
                            case SpaceType.SpecialtyStoreSalesArea_Retail://特产商店销售区 - 零售店 
                                strSpaceTypeName = "特产商店销售区 - 零售店 ";
                                break;
                            case SpaceType.Stacks_Library://书库 - 图书馆
                                strSpaceTypeName = "书库 - 图书馆";
                                break;
                            // StairsInactive and Stairway both start with 楼梯; only the inactive
                            // one carries the 非活动区 suffix.
                            case SpaceType.StairsInactive://楼梯 - 非活动区
                                strSpaceTypeName = "楼梯 - 非活动区";
                                break;
                            case SpaceType.Stairway://楼梯
                                strSpaceTypeName = "楼梯";
                                break;
                            case SpaceType.SupermarketSalesArea_Retail://超市销售区 - 零售店
                                strSpaceTypeName = "超市销售区 - 零售店";
                                break;
                            case SpaceType.Terminal_TicketCounter_Transpotation://车站 - 售票处 - 运输部门
                                strSpaceTypeName = "车站 - 售票处 - 运输部门";
                                break;
                            // WorkshopWorkshop gives 车间 - 车间, the same word on both sides of the
                            // dash.
                            case SpaceType.WorkshopWorkshop://车间 - 车间
                                strSpaceTypeName = "车间 - 车间";
                                break;
                            case SpaceType.Worship_PulpitChoir_Religious://礼拜 - 牧师唱诗班席位 - 宗教
                                strSpaceTypeName = "礼拜 - 牧师唱诗班席位 - 宗教";
                                break;
                            // PatientCorridor gets an empty label, like Undefined and like any
                            // unlisted value, so it shows as blank text.
                            case SpaceType.PatientCorridor:
                                strSpaceTypeName = "";
                                break;
                            // Any SpaceType value not named above falls here and leaves the
                            // initial empty string in place.
                            default:
                                break;
                        }
                        // Leaves the outer language switch. C# allows no fall-through, so without
                        // this the Chinese branch would not compile into the English one.
                        break;
                    }
                // US English table: its cases follow the same order as the Chinese branch, so a
                // space type added to one table needs a matching case in the other to get text in
                // both languages.
                case LanguageType.English_USA:
                    // Same mapping rule as above with English text, for example
                    // AudSeatArea_Gymnasium gives "Audience/Seating Area - Gymnasium".
                    switch (spaceType)
                    {
                        // Undefined again gives an empty string, matching the Chinese branch and
                        // the default.
                        case SpaceType.Undefined:
                            strSpaceTypeName = "";
                            break;
                        case SpaceType.ActiveStorage:
                            strSpaceTypeName = "Active Storage";
                            break;
                        case SpaceType.ActiveStorageHospital:
                            strSpaceTypeName = "Active Storage - Hospital/Healthcare";
                            break;
                        // Like the Chinese label, the English text adds the baggage-area part:
                        // AirTrainBus gives "Air/Train/Bus - Baggage Area".
                        case SpaceType.AirTrainBus:
                            strSpaceTypeName = "Air/Train/Bus - Baggage Area";
                            break;
                        case SpaceType.Concourse:
                            strSpaceTypeName = "Airport - Concourse";
                            break;
                        case SpaceType.AtriumEveryAdditFloor:
                            strSpaceTypeName = "Atrium - Each Additional Floor";
                            break;
                        case SpaceType.AtriumFirstThreeFloors:
                            strSpaceTypeName = "Atrium - First Three Floors";
                            break;
                        // Seating group in English: every label starts with "Audience/Seating Area
                        // - " followed by the building kind.
                        case SpaceType.AudSeatArea_Penitentiary:
                            strSpaceTypeName = "Audience/Seating Area - Penitentiary";
                            break;
                        case SpaceType.AudSeatArea_ExerciseCenter:
                            strSpaceTypeName = "Audience/Seating Area - Exercise Center";
                            break;
                        case SpaceType.AudSeatArea_Gymnasium:
                            strSpaceTypeName = "Audience/Seating Area - Gymnasium";
                            break;
                        case SpaceType.AudSeatArea_SportsArena:
                            strSpaceTypeName = "Audience/Seating Area - Sports Arena";
                            break;
                        case SpaceType.AudSeatArea_ConventionCenter:
                            strSpaceTypeName = "Audience/Seating Area - Convention Center";
                            break;
                        case SpaceType.AudSeatArea_MotionPictureTheatre:
                            strSpaceTypeName = "Audience/Seating Area - Motion Picture Theatre";
                            break;
                        case SpaceType.AudSeatArea_PerformingArtsTheatre:
                            strSpaceTypeName = "Audience/Seating Area - Performing Arts Theatre";
                            break;
                        case SpaceType.AudSeatArea_Religious:
                            strSpaceTypeName = "Audience/Seating Area - Religious";
                            break;
                        case SpaceType.AudSeatArea_Police_FireStation:
                            strSpaceTypeName = "Audience/Seating Area - Police/Fire Stations";
                            break;
                        case SpaceType.AudSeatAra_CourtHouse:
                            strSpaceTypeName = "Audience/Seating Area - Court House";
                            break;
                        case SpaceType.AudiSeatArea_Auditorium:
                            strSpaceTypeName = "Audience/Seating Area - Auditorium";
                            break;
                        case SpaceType.BankCustomerArea:
                            strSpaceTypeName = "Bank Customer Area";
                            break;
                        case SpaceType.BankActivityArea_Office:
                            strSpaceTypeName = "Banking Activity Area - Office";
                            break;
                        case SpaceType.BarberAndBeautyParlor:
                            strSpaceTypeName = "Barber and Beauty Parlor";
                            break;
                        case SpaceType.CardFileAndCataloguing_Library:
                            strSpaceTypeName = "Card File and Cataloguing - Library";
                            break;
                        case SpaceType.Classroom_Lecture_Training_Penitentiary:
                            strSpaceTypeName = "Classroom/Lecture/Training - Penitentiary";
                            break;
                        case SpaceType.Classroom_Lecture_Training:
                            strSpaceTypeName = "Classroom/Lecture/Training";
                            break;
                        case SpaceType.ConfinementCells_Penitentiary:
                            strSpaceTypeName = "Confinement Cells - Penitentiary";
                            break;
                        case SpaceType.ConfinementCelles_Courthouse:
                            strSpaceTypeName = "Confinement Cells - Courthouse";
                            break;
                        case SpaceType.ConferenceMeeting_Multipurpose:
                            strSpaceTypeName = "Conference Meeting/Multipurpose";
                            break;
                        case SpaceType.CorridorTransition:
                            strSpaceTypeName = "Corridor/Transition";
                            break;
                        case SpaceType.Corridor_Manufacturing:
                            strSpaceTypeName = "Corridor/Transition - Manufacturing Facility";
                            break;
                        case SpaceType.CorridorsWPatientWaitingExam_Hospital:
                            strSpaceTypeName = "Corridors with Patient Waiting Exam - Hospital/Healthcare";
                            break;
                        case SpaceType.CourtSportsArea_SportsArena:
                            strSpaceTypeName = "Court Sports Area - Sports Arena";
                            break;
                        case SpaceType.CourtRoom_Courthouse:
                            strSpaceTypeName = "Courtroom - Courthouse";
                            break;
                        case SpaceType.DepartmentStoreSalesArea_Retail:
                            strSpaceTypeName = "Department Store Sales Area - Retail";
                            break;
                        case SpaceType.Detailed_ManufacturingFacility:
                            strSpaceTypeName = "Detailed - Manufacturing Facility";
                            break;
                        // Dining group in English: DiningArea gives "Dining Area" and suffixed
                        // members append " - " and the building kind, for example DiningArea_Hotel
                        // gives "Dining Area - Hotel".
                        case SpaceType.DiningArea:
                            strSpaceTypeName = "Dining Area";
                            break;
                        case SpaceType.DiningArea_Hotel:
                            strSpaceTypeName = "Dining Area - Hotel";
                            break;
                        case SpaceType.DiningArea_FamilyDining:
                            strSpaceTypeName = "Dining Area - Family Dining";
                            break;
                        case SpaceType.DiningArea_Lounge_LeisureDining:
                            strSpaceTypeName = "Dining Area - Lounge/Leisure Dining";
                            break;
                        case SpaceType.DiningArea_Motel:
                            strSpaceTypeName = "Dining Area - Motel";
                            break;
                        case SpaceType.DiningArea_Transportation:
                            strSpaceTypeName = "Dining Area - Transportation";
                            break;
                        case SpaceType.DiningArea_Penitentiary:
                            strSpaceTypeName = "Dining Area - Penitentiary";
                            break;
                        case SpaceType.DiningAra_CivilServices:
                            strSpaceTypeName = "Dining Area - Civil Services";
                            break;
                        case SpaceType.DormitoryBedroom:
                            strSpaceTypeName = "Dormitory Bedroom";
                            break;
                        case SpaceType.DormitoryStudyHall:
                            strSpaceTypeName = "Dormitory Study Hall";
                            break;
                        case SpaceType.Dressing_Locker_FittingRoom_Gymnasium:
                            strSpaceTypeName = "Dressing/Locker/Fitting Room - Gymnasium";
                            break;
                        case SpaceType.Dressing_Locker_FittingRoom_Courthouse:
                            strSpaceTypeName = "Dressing/Locker/Fitting Room - Courthouse";
                            break;
                        case SpaceType.Dressing_Locker_FittingRoom_PerformingArtsTheatre:
                            strSpaceTypeName = "Dressing/Locker/Fitting Room - Performing Arts Theatre";
                            break;
                        case SpaceType.Dressing_Locker_FittingRoom_Auditorium:
                            strSpaceTypeName = "Dressing/Locker/Fitting Room - Auditorium";
                            break;
                        case SpaceType.Dressing_Locker_FittingRoom_ExerciseCenter:
                            strSpaceTypeName = "Dressing/Locker/Fitting Room - Exercise Center";
                            break;
                        case SpaceType.ElectricalMechnical:
                            strSpaceTypeName = "Electrical/Mechanical";
                            break;
                        case SpaceType.ElevatorLobbies:
                            strSpaceTypeName = "Elevator Lobbies";
                            break;
                        case SpaceType.Emergency_Hospital:
                            strSpaceTypeName = "Emergency - Hospital/Healthcare";
                            break;
                        // The English label keeps "Equipment Room", while the Chinese table maps
                        // the same value to 控制室, so the two languages don't translate each other
                        // word for word.
                        case SpaceType.EquipmentRoom_ManufacturingFacility:
                            strSpaceTypeName = "Equipment Room - Manufacturing Facility";
                            break;
                        case SpaceType.ExamTreatment_HospitalHealthcare:
                            strSpaceTypeName = "Exam/Treatment - Hospital/Healthcare";
                            break;
                        case SpaceType.ExerciseArea_ExerciseCenter:
                            strSpaceTypeName = "Exercise Area - Exercise Center";
                            break;
                        case SpaceType.ExerciseArea_Gymnasium:
                            strSpaceTypeName = "Exercise Area - Gymnasium";
                            break;
                        case SpaceType.ExhibitSpace_ConventionCenter:
                            strSpaceTypeName = "Exhibit Space - Convention Center";
                            break;
                        case SpaceType.FellowshipHall_ReligiousBuildings:
                            strSpaceTypeName = "Fellowship Hall - Religious Buildings";
                            break;
                        case SpaceType.Fine_Warehouse:
                            strSpaceTypeName = "Fine Material - Warehouse";
                            break;
                        case SpaceType.FineMerchandiseSalesArea_Retail:
                            strSpaceTypeName = "Fine Merchandise Sales Area - Retail";
                            break;
                        case SpaceType.FireStationEngineRoom_Police_FireStation:
                            strSpaceTypeName = "Fire Station Engine Room - Police/Fire Station";
                            break;
                        case SpaceType.FoodPreparation:
                            strSpaceTypeName = "Food Preparation";
                            break;
                        case SpaceType.GarageService_Repair_AutomotiveFacility:
                            strSpaceTypeName = "Garage Service/Repair - Automotive Facility";
                            break;
                        case SpaceType.GeneralHighBay_ManufacturingFacility:
                            strSpaceTypeName = "General High Bay - Manufacturing Facility";
                            break;
                        case SpaceType.GeneralLowBay_ManufacturingFacility:
                            strSpaceTypeName = "General Low Bay - Manufacturing Facility";
                            break;
                        case SpaceType.General_Exhibition_Museum:
                            strSpaceTypeName = "General Exhibition - Museum";
                            break;
                        case SpaceType.Hospital_Nursery_HospitalHealthcare:
                            strSpaceTypeName = "Hospital - Nursery - Hospital/Healthcare";
                            break;
                        case SpaceType.Hospital_MedicalSupplies_HospitalHealthcare:
                            strSpaceTypeName = "Hospital/Medical Supplies - Hospital/Healthcare";
                            break;
                        case SpaceType.Hospital_Radiology_HospitalHealthcare:
                            strSpaceTypeName = "Hospital/Radiology - Hospital/Healthcare";
                            break;
                        case SpaceType.HotelConferenceCenter_ConferenceMeeting:
                            strSpaceTypeName = "Hotel/Conference Center - Conference/Meeting";
                            break;
                        // InactiveStorage gives "Inactive Storage"; StairsInactive further down
                        // gives "Stairs - Inactive", so the two don't share their full text.
                        case SpaceType.InactiveStorage:
                            strSpaceTypeName = "Inactive Storage";
                            break;
                        case SpaceType.JudgesChambers_Courthouse:
                            strSpaceTypeName = "Judges Chambers - Courthouse";
                            break;
                        case SpaceType.Laboratory_Office:
                            strSpaceTypeName = "Laboratory - Office";
                            break;
                        case SpaceType.Laundry_IroningAndSorting:
                            strSpaceTypeName = "Laundry - Ironing and Sorting";
                            break;
                        case SpaceType.Laundry_Washing_HospitalHealthcare:
                            strSpaceTypeName = "Laundry - Washing - Hospital/Healthcare";
                            break;
                        case SpaceType.Library_AudioVisual_LibraryAudioVisual:
                            strSpaceTypeName = "Library - Audio Visual - Library-Audio Visual";
                            break;
                        case SpaceType.LivingQuarters_Dormitory:
                            strSpaceTypeName = "Living Quarters - Dormitory";
                            break;
                        case SpaceType.LivingQuarters_Motel:
                            strSpaceTypeName = "Living Quarters - Motel";
                            break;
                        case SpaceType.LivingQuarters_Hotel:
                            strSpaceTypeName = "Living Quarters - Hotel";
                            break;
                        // Lobby group in English: seven values, the bare "Lobby" plus six suffixed
                        // forms such as "Lobby - Hotel".
                        case SpaceType.Lobby:
                            strSpaceTypeName = "Lobby";
                            break;
                        case SpaceType.Lobby_ReligiousBuildings:
                            strSpaceTypeName = "Lobby - Religious Buildings";
                            break;
                        case SpaceType.Lobby_MotionPictureTheatre:
                            strSpaceTypeName = "Lobby - Motion Picture Theatre";
                            break;
                        case SpaceType.Lobby_Auditorium:
                            strSpaceTypeName = "Lobby - Auditorium";
                            break;
                        case SpaceType.Lobby_PerformingArtsTheatre:
                            strSpaceTypeName = "Lobby - Performing Arts Theatre";
                            break;
                        case SpaceType.Lobby_PostOffice:
                            strSpaceTypeName = "Lobby - Post Office";
                            break;
                        case SpaceType.Lobby_Hotel:
                            strSpaceTypeName = "Lobby - Hotel";
                            break;
                        case SpaceType.LoungeRecreation:
                            strSpaceTypeName = "Lounge/Recreation";
                            break;
                        case SpaceType.MallConcourseSalesArea_Retail:
                            strSpaceTypeName = "Mall Concourse Sales Area - Retail";
                            break;
                        case SpaceType.MassMerchandisingSalesArea_Retail:
                            strSpaceTypeName = "Mass Merchandising Sales Area - Retail";
                            break;
                        case SpaceType.MediumBulky_Warehouse:
                            strSpaceTypeName = "Medium/Bulky Material - Warehouse";
                            break;
                        case SpaceType.MerchandisingSalesArea_Retail:
                            strSpaceTypeName = "Merchandising Sales Area - Retail";
                            break;
                        case SpaceType.MuseumGallery_Storage:
                            strSpaceTypeName = "Museum and Gallery - Storage - Museum and Gallery - Storage";
                            break;
                        case SpaceType.NurseStation_HospitalHealthcare:
                            strSpaceTypeName = "Nurse Station - Hospital/Healthcare";
                            break;
                        case SpaceType.Office_Enclosed:
                            strSpaceTypeName = "Office - Enclosed";
                            break;
                        case SpaceType.Office_OpenPlan:
                            strSpaceTypeName = "Office - Open Plan";
                            break;
                        case SpaceType.OfficeCommonActivityAreas_InactiveStorage:
                            strSpaceTypeName = "Office Common Activity Areas - Inactive Storage";
                            break;
                        case SpaceType.OperatingRoom_HospitalHealthcare:
                            strSpaceTypeName = "Operating Room - Hospital/Healthcare";
                            break;
                        case SpaceType.OtherTelevised_PlayingArea_SportsArena:
                            strSpaceTypeName = "Other Televised Playing Area - Sports Arena";
                            break;
                        // The English parking label keeps "Attendant only", where "only" is lower
                        // case; callers that compare text must match it exactly.
                        case SpaceType.ParkingArea_Attendant_Only_ParkingGarage:
                            strSpaceTypeName = "Parking Area - Attendant only - Parking Garage";
                            break;
                        case SpaceType.ParkingArea_Pedestrian_ParkingGarage:
                            strSpaceTypeName = "Parking Area - Pedestrian - Parking Garage";
                            break;
                        case SpaceType.PatientRoom_HospitalHealthcare:
                            strSpaceTypeName = "Patient Room - Hospital/Healthcare";
                            break;
                        case SpaceType.PersonalServicesSalesArea_Retail:
                            strSpaceTypeName = "Personal Services Sales Area - Retail";
                            break;
                        case SpaceType.Pharmacy_HospitalHealthcare:
                            strSpaceTypeName = "Pharmacy - Hospital/Healthcare";
                            break;
                        case SpaceType.PhysicalTherapy_HospitalHealthcare:
                            strSpaceTypeName = "Physical Therapy - Hospital/Healthcare";
                            break;
                        case SpaceType.Playing_Area_Gymnasium:
                            strSpaceTypeName = "Playing Area Gymnasium";
                            break;
                        case SpaceType.Plenum:
                            strSpaceTypeName = "Plenum";
                            break;
                        case SpaceType.PoliceStationLaboratory_Police_FireStation:
                            strSpaceTypeName = "Police Station Laboratory - Police/Fire Stations";
                            break;
                        case SpaceType.PublicAndStaffLounge_HospitalHealthcare:
                            strSpaceTypeName = "Public and Staff Lounge - Hospital/Healthcare";
                            break;
                        case SpaceType.ReadingArea_Library:
                            strSpaceTypeName = "Reading Area - Library";
                            break;
                        case SpaceType.ReceptionWaiting_Transportation:
                            strSpaceTypeName = "Reception/Waiting - Transportation";
                            break;
                        case SpaceType.ReceptionWaiting_Motel:
                            strSpaceTypeName = "Reception/Waiting - Motel";
                            break;
                        case SpaceType.ReceptionWaiting_Hotel:
                            strSpaceTypeName = "Reception/Waiting - Hotel";
                            break;
                        case SpaceType.Recovery_HospitalHealthcare:
                            strSpaceTypeName = "Recovery - Hospital/Healthcare";
                            break;
                        case SpaceType.Restoration_Museum:
                            strSpaceTypeName = "Restoration - Museum";
                            break;
                        case SpaceType.Restrooms:
                            strSpaceTypeName = "Restrooms";
                            break;
                        case SpaceType.RingSportsArea_SportsArena:
                            strSpaceTypeName = "Ring Sports Area - Sports Arena";
                            break;
                        case SpaceType.SleepingQuarters_Police_FireStation:
                            strSpaceTypeName = "Sleeping Quarters - Police/Fire Station";
                            break;
                        case SpaceType.SortingArea_PostOffice:
                            strSpaceTypeName = "Sorting Area - Post Office";
                            break;
                        case SpaceType.SpecialtyStoreSalesArea_Retail:
                            strSpaceTypeName = "Specialty Store Sales Area - Retail";
                            break;
                        case SpaceType.Stacks_Library:
                            strSpaceTypeName = "Stacks - Library";
                            break;
                        case SpaceType.StairsInactive:
                            strSpaceTypeName = "Stairs - Inactive";
                            break;
                        case SpaceType.Stairway:
                            strSpaceTypeName = "Stairway";
                            break;
                        case SpaceType.SupermarketSalesArea_Retail:
                            strSpaceTypeName = "Supermarket Sales Area - Retail";
                            break;
                        case SpaceType.Terminal_TicketCounter_Transpotation:
                            strSpaceTypeName = "Terminal - Ticket Counter - Transportation";
                            break;
                        case SpaceType.WorkshopWorkshop:
                            strSpaceTypeName = "Workshop - Workshop";
                            break;
                        case SpaceType.Worship_PulpitChoir_Religious:
                            strSpaceTypeName = "Worship - Pulpit Choir - Religious";
                            break;
                        // PatientCorridor is empty in English too, so both languages show it as
                        // blank text.
                        case SpaceType.PatientCorridor:
                            strSpaceTypeName = "";
                            break;
                        // Unlisted space types keep the empty string in the English table as well.
                        default:
                            break;
                    }
                    // Leaves the outer switch after the English table.
                    break;
                // Any other session language, for example Traditional Chinese or German, skips
                // both tables and returns an empty string for every space type.
                default:
                    break;
            }
            // Returns the label, or an empty string when no language table or case matched.
            return strSpaceTypeName;
        }
        /// <summary>
        /// 获取房间类型元素对象
        /// </summary>
        /// <param name="steName"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static Element GetSpaceTypeElment(string steName,Document doc)
        {
            // Errors from the collector or from reading element names go to the catch block below.
            try
            {
                // The collector searches the whole given document, not just one view.
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                // Narrows the search to HVAC load space type elements, so rooms, spaces or other
                // types with the same Name are never returned.
                collector.OfCategory(BuiltInCategory.OST_HVAC_Load_Space_Types);
                // Stays null when no element matches, which is what the method returns for an
                // empty or unknown name.
                Element ele = null;
                // Iterating the collector runs the category filter; elements come in the
                // collector's own order.
                foreach (Element item in collector)
                {
                    // String == is an exact, case-sensitive, ordinal match: "Lobby" finds an
                    // element named "Lobby" but not "lobby" or "Lobby ". A name from
                    // GetSpaceTypeName therefore matches only if the element's Name uses the same
                    // language and text.
                    if (item.Name == steName)
                    {
                        ele = item;
                        // Stops at the first match, so if two space type elements had the same
                        // name, the one the collector yields first is returned.
                        break;
                    }
                }
                // Null means no HVAC load space type in the document has exactly this name;
                // callers must check before use.
                return ele;
            }
            catch (Exception)
            {

                // Rethrows the same exception with its original stack trace, so callers see the
                // Revit error unchanged.
                throw;
            }
        }
        /// <summary>
        /// 英文管网系统名称转中文
        /// </summary>
        /// <param name="enName"></param>
        /// <returns></returns>
        public static string GetPipeSystemClassicCH(string enName)
        {
            // Filled by every branch, including the default, so it is never left empty by the
            // switch itself.
            string chName = "";
            // Exact, case-sensitive match on the English text with spaces, for example "Domestic
            // Cold Water". That spelling differs from the names GetMEPSystemClassificationByName
            // accepts, such as "DomesticColdWater", so the same input string does not work for
            // both.
            switch (enName)
            {
                // Each case turns one English pipe system name into its Chinese display text;
                // "Domestic Cold Water" gives 家用冷水.
                case "Domestic Cold Water":
                    chName = "家用冷水";
                    break;
                case "Domestic Hot Water":
                    chName = "家用热水";
                    break;
                case "Fire Protect Dry":
                    chName = "干式消防系统";
                    break;
                case "Fire Protect Other":
                    chName = "其他消防系统";
                    break;
                // The key includes the hyphen and capital A, "Fire Protect Pre-Action"; "Fire
                // Protect Preaction" would fall to the default and come back unchanged.
                case "Fire Protect Pre-Action":
                    chName = "预作用消防系统";
                    break;
                case "Fire Protect Wet":
                    chName = "湿式消防系统";
                    break;
                // "Fitting" and "Global" are accepted as well, so the method also serves names
                // that aren't piping systems in the strict sense.
                case "Fitting":
                    chName = "管件";
                    break;
                case "Global":
                    chName = "全局";
                    break;
                case "Other Pipe":
                    chName = "其他";
                    break;
                case "Return Hydronic":
                    chName = "循环回水";
                    break;
                case "Sanitary":
                    chName = "卫生设备";
                    break;
                case "Supply Hydronic":
                    chName = "循环供水";
                    break;
                // Only the full text "Undefined SystemType" maps to 未定义; a bare "Undefined" is not
                // listed and is returned as it is.
                case "Undefined SystemType":
                    chName = "未定义";
                    break;
                case "Vent":
                    chName = "通风孔";
                    break;
                // Unknown names pass through unchanged, so "Storm" comes back as "Storm". A null
                // input also lands here, since no case matches null, and null is returned.
                default:
                    chName = enName;
                    break;
            }
            // Returns Chinese text for listed names and the caller's own string otherwise.
            return chName;
        }
        /// <summary>
        /// 根据名称返回系统分配组件对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static MEPSystemClassification GetMEPSystemClassificationByName(string name)
        {
            // Starting from UndefinedSystemClassification means any input without its own case
            // still yields a valid enum value, never an exception.
            MEPSystemClassification MEPSystemClassification = MEPSystemClassification.UndefinedSystemClassification;
            // Exact, case-sensitive match on names written like the enum members, without spaces:
            // "SupplyAir" works, while "supplyair" and "Supply Air" both come back as
            // UndefinedSystemClassification.
            switch (name)
            {
                // The cases cover electrical and low-voltage classifications as well as duct and
                // pipe ones, so the method isn't limited to piping.
                case "CableTrayConduit":
                    MEPSystemClassification = MEPSystemClassification.CableTrayConduit;
                    break;
                case "Communication":
                    MEPSystemClassification = MEPSystemClassification.Communication;
                    break;
                case "CondensateDrain":
                    MEPSystemClassification = MEPSystemClassification.CondensateDrain;
                    break;
                case "Controls":
                    MEPSystemClassification = MEPSystemClassification.Controls;
                    break;
                case "DataCircuit":
                    MEPSystemClassification = MEPSystemClassification.DataCircuit;
                    break;
                case "DomesticColdWater":
                    MEPSystemClassification = MEPSystemClassification.DomesticColdWater;
                    break;
                case "DomesticHotWater":
                    MEPSystemClassification = MEPSystemClassification.DomesticHotWater;
                    break;
                case "ExhaustAir":
                    MEPSystemClassification = MEPSystemClassification.ExhaustAir;
                    break;
                case "FireAlarm":
                    MEPSystemClassification = MEPSystemClassification.FireAlarm;
                    break;
                case "FireProtectDry":
                    MEPSystemClassification = MEPSystemClassification.FireProtectDry;
                    break;
                case "FireProtectOther":
                    MEPSystemClassification = MEPSystemClassification.FireProtectOther;
                    break;
                // The key is "FireProtectPreaction" with a lower-case a, matching the enum member;
                // the hyphenated text used by GetPipeSystemClassicCH is not accepted here.
                case "FireProtectPreaction":
                    MEPSystemClassification = MEPSystemClassification.FireProtectPreaction;
                    break;
                case "FireProtectWet":
                    MEPSystemClassification = MEPSystemClassification.FireProtectWet;
                    break;
                case "Fitting":
                    MEPSystemClassification = MEPSystemClassification.Fitting;
                    break;
                case "Global":
                    MEPSystemClassification = MEPSystemClassification.Global;
                    break;
                case "NurseCall":
                    MEPSystemClassification = MEPSystemClassification.NurseCall;
                    break;
                case "OtherAir":
                    MEPSystemClassification = MEPSystemClassification.OtherAir;
                    break;
                case "OtherPipe":
                    MEPSystemClassification = MEPSystemClassification.OtherPipe;
                    break;
                case "PowerBalanced":
                    MEPSystemClassification = MEPSystemClassification.PowerBalanced;
                    break;
                case "PowerCircuit":
                    MEPSystemClassification = MEPSystemClassification.PowerCircuit;
                    break;
                case "PowerUnBalanced":
                    MEPSystemClassification = MEPSystemClassification.PowerUnBalanced;
                    break;
                case "Recirculation":
                    MEPSystemClassification = MEPSystemClassification.Recirculation;
                    break;
                case "ReturnAir":
                    MEPSystemClassification = MEPSystemClassification.ReturnAir;
                    break;
                case "ReturnHydronic":
                    MEPSystemClassification = MEPSystemClassification.ReturnHydronic;
                    break;
                case "Sanitary":
                    MEPSystemClassification = MEPSystemClassification.Sanitary;
                    break;
                case "Security":
                    MEPSystemClassification = MEPSystemClassification.Security;
                    break;
                case "Storm":
                    MEPSystemClassification = MEPSystemClassification.Storm;
                    break;
                case "SupplyAir":
                    MEPSystemClassification = MEPSystemClassification.SupplyAir;
                    break;
                case "SupplyHydronic":
                    MEPSystemClassification = MEPSystemClassification.SupplyHydronic;
                    break;
                case "SwitchTopology":
                    MEPSystemClassification = MEPSystemClassification.SwitchTopology;
                    break;
                case "Telephone":
                    MEPSystemClassification = MEPSystemClassification.Telephone;
                    break;
                // This explicit case gives the same result as the default below; it only makes the
                // undefined name a listed input.
                case "UndefinedSystemClassification":
                    MEPSystemClassification = MEPSystemClassification.UndefinedSystemClassification;
                    break;
                case "Vent":
                    MEPSystemClassification = MEPSystemClassification.Vent;
                    break;
                // Any other text, including null and the empty string, maps to
                // UndefinedSystemClassification, so a typo can't be told apart from an intended
                // undefined value by the result.
                default:
                    MEPSystemClassification = MEPSystemClassification.UndefinedSystemClassification;
                    break;
            }
            // Always returns a defined enum value; check for UndefinedSystemClassification to find
            // unmatched names.
            return MEPSystemClassification;
        }
        /// <summary>
        /// 获取点在族实例的位置
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static double GetPointToFamilyInstance(FamilyInstance fi, XYZ point)
        {
            double dis = (fi.Location as LocationPoint).Point.DistanceTo(point);
            return dis;
        }
        /// <summary>
        /// 获取族实例上的链接器
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Connector GetElementConnector(Element elem)
        {
            // Iterator is assigned only once the element has passed the MEP checks below.
            ConnectorSetIterator csi = null;
            // Null is the result for every case without a usable connector: not a family instance,
            // no MEP model, or an empty connector set.
            Connector conn = null;
            // Pipes, ducts and other MEP curves are not family instances, so they skip the block
            // and get null here even though they have connectors.
            if (elem is FamilyInstance)
            {
                // A family instance that has no MEP data returns null instead of throwing.
                MEPModel mepModel = (elem as FamilyInstance).MEPModel;
                // Both the MEP model and its connector manager are checked before use; for
                // example, a plain furniture instance with no MEP data returns null here.
                if (mepModel == null || mepModel.ConnectorManager == null)
                {
                    return conn;
                }
                // ForwardIterator walks the connector set once from the start; the order is the
                // set's own, not sorted by position, domain or direction.
                csi = mepModel.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {
                    // The as-cast turns any entry that isn't a Connector into null, which the
                    // check below skips.
                    Connector temp_conn = csi.Current as Connector;
                    if (temp_conn != null)
                    {
                        // Takes the first connector found with no filter, so on an element with
                        // several connectors the choice depends only on iteration order.
                        conn = temp_conn;
                        break;
                    }
                }
            }
            // Null or the first connector of the family instance.
            return conn;
        }

        /// <summary>
        /// Returns the first connector of a family instance whose domain equals the given one and
        /// whose flow direction is Out, or null, using the same guards as GetElementConnector.
        /// </summary>
        public static Connector GetElementOutConnector(Element elem,Domain domain)
        {
            ConnectorSetIterator csi = null;
            Connector conn = null;
            if (elem is FamilyInstance)
            {
                MEPModel mepModel = (elem as FamilyInstance).MEPModel;
                if (mepModel == null || mepModel.ConnectorManager == null)
                {
                    return conn;
                }
                csi = mepModel.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {
                    Connector temp_conn = csi.Current as Connector;
                    // Both conditions must hold. A connector in the right domain with
                    // Bidirectional or In direction is skipped, so an element with only
                    // bidirectional connectors returns null here even though it has connectors in
                    // that domain.
                    if (temp_conn != null&&domain== temp_conn.Domain && temp_conn.Direction == FlowDirectionType.Out)
                    {
                        conn = temp_conn;
                        // The first qualifying connector wins; a second Out connector in the same
                        // domain is never returned by this method.
                        break;
                    }
                }
            }
            return conn;
        }
        /// <summary>
        /// Mirror of GetElementOutConnector for inlets: the first connector in the given domain
        /// whose direction is In, or null.
        /// </summary>
        public static Connector GetElementInConnector(Element elem, Domain domain)
        {
            ConnectorSetIterator csi = null;
            Connector conn = null;
            if (elem is FamilyInstance)
            {
                MEPModel mepModel = (elem as FamilyInstance).MEPModel;
                if (mepModel == null || mepModel.ConnectorManager == null)
                {
                    return conn;
                }
                csi = mepModel.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {
                    Connector temp_conn = csi.Current as Connector;
                    // Same filter as the outlet search with In in place of Out; Bidirectional
                    // connectors never match, so they are not returned by either method.
                    if (temp_conn != null && domain == temp_conn.Domain && temp_conn.Direction == FlowDirectionType.In)
                    {
                        conn = temp_conn;
                        break;
                    }
                }
            }
            // Null when no In connector in the domain exists or the element has no MEP data.
            return conn;
        }
        /// <summary>
        /// 获取未连接的链接件
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static Connector GetElementUnConnector(Element elem)
        {
            // Follows the same guard sequence as the other single-connector helpers, with an extra
            // test on each connector.
            ConnectorSetIterator csi = null;
            Connector conn = null;
            if (elem is FamilyInstance)
            {
                MEPModel mepModel = (elem as FamilyInstance).MEPModel;
                if (mepModel == null || mepModel.ConnectorManager == null)
                {
                    return conn;
                }
                csi = mepModel.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {
                    Connector temp_conn = csi.Current as Connector;
                    if (temp_conn != null)
                    {
                        // Only an unconnected connector qualifies. On a tee with two of three ends
                        // connected, the one free end is returned; once all three are connected
                        // the result is null.
                        if (!(temp_conn.IsConnected))
                        {
                            conn = temp_conn;
                            // Stops at the first free connector; with several open ends, iteration
                            // order decides which one is returned.
                            break;
                        }
                    }
                }
            }
            // Null means either every connector is connected or the element has no connectors at
            // all; the return value doesn't separate those cases.
            return conn;
        }
        /// <summary>
        /// 获取族实例上的链接器集合
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        public static List<Connector> GetElementAllConnector(Element elem)
        {
            // Walks the whole connector set instead of stopping at a first match.
            ConnectorSetIterator csi = null;
            // The list exists before any check, so callers always get a list, never null, and can
            // test Count instead.
            List<Connector> Conns = new List<Connector>();
            if (elem is FamilyInstance)
            {
                MEPModel mepModel = (elem as FamilyInstance).MEPModel;
                // An instance without MEP data gives an empty list rather than null, unlike the
                // single-connector helpers.
                if (mepModel == null || mepModel.ConnectorManager == null)
                {
                    return Conns;
                }
                csi = mepModel.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {
                    Connector temp_conn = csi.Current as Connector;
                    if (temp_conn != null)
                    {
                        // Collects every connector regardless of domain, direction or connection
                        // state; the list size equals the number of connectors the iterator
                        // yields.
                        Conns.Add(temp_conn);
                    }
                }
            }
            // Empty for anything that isn't a family instance, including pipes;
            // GetPipeConnConnector covers pipes.
            return Conns;
        }
        /// <summary>
        /// 获取管段的连接器
        /// </summary>
        /// <param name="pipe"></param>
        /// <returns></returns>
        public static List<Connector> GetPipeConnConnector(Pipe pipe)
        {
            // Works on the Pipe's own connector manager, so no family instance or MEP model check
            // comes first; the pipe passed in must not be null.
            ConnectorSetIterator csi = null;
            // Starts empty and is returned even when the pipe has no connected ends.
            List<Connector> Conns = new List<Connector>();
                // A pipe's connectors are its ends, reached through the pipe itself, not through
                // an MEPModel.
                csi = pipe.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {
                Connector temp_conn = csi.Current as Connector;
                // Keeps only connected ends. A pipe joined at one end gives a list of one; joined
                // at both ends, two; a free-standing pipe, an empty list.
                if (temp_conn.IsConnected)
                {
                    Conns.Add(temp_conn);
                }
                }
            // The returned connectors are the pipe's own ends, not the connectors on the
            // neighbouring elements; reach those through each connector's links.
            return Conns;
        }

        /// <summary>
        /// 获取族实例上特定管道类型的链接器集合
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        public static List<Connector> GetElementConnector(FamilyInstance elem, Domain domain)
        {
            // This overload takes a FamilyInstance and a Domain; a call with just an Element
            // resolves to the single-connector version above.
            ConnectorSetIterator csi = null;
            // Returned as an empty list when the instance is null or has no connector in the
            // requested domain.
            List<Connector> Conns = new List<Connector>();
            // Only null is guarded here; the instance must carry MEP data, because MEPModel and
            // its ConnectorManager are read without the null checks the other helpers use.
            if (elem != null)
            {
                csi = elem.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {
                    Connector temp_conn = csi.Current as Connector;
                    // Keeps every connector in the given domain, whatever its direction or
                    // connection state. For an element with piping and duct connectors, passing
                    // Domain.DomainPiping returns only the piping ones.
                    if (temp_conn != null && temp_conn.Domain == domain)
                    {
                        Conns.Add(temp_conn);
                    }
                }
            }
            // All matching connectors in iteration order; unlike the single-connector helpers,
            // none is preferred over another.
            return Conns;
        }
    }
}

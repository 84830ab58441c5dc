// Stand-in for Revit's API MEP enums (Autodesk.Revit.DB, DB.Mechanical, DB.Plumbing,
// DB.Electrical) that the suite names; values are the stand-in's own. The piping and duct system
// types share their values with MEPSystemClassification.
namespace Autodesk.Revit.DB
{
    public enum Domain { DomainUndefined = 0, DomainHvac = 1, DomainPiping = 2, DomainElectrical = 3, DomainCableTrayConduit = 4 }

    public enum ConnectorType { Invalid = 0, End = 1, Curve = 2, Physical = 3, Reference = 4, Logical = 8 }

    public enum ConnectorProfileType { Invalid = -1, Round = 0, Rectangular = 1, Oval = 2 }

    public enum FlowDirectionType { Bidirectional = 0, In = 1, Out = 2 }

    public enum MEPSystemClassification
    {
        UndefinedSystemClassification = 0, SupplyAir = 1, ReturnAir = 2, ExhaustAir = 3, OtherAir = 4,
        SupplyHydronic = 5, ReturnHydronic = 6, Sanitary = 7, DomesticHotWater = 8, DomesticColdWater = 9, OtherPipe = 10,
        FireProtectWet = 11, FireProtectDry = 12, FireProtectPreaction = 13, FireProtectOther = 14, Vent = 15, Storm = 16,
        Recirculation = 17, CondensateDrain = 18, Fitting = 19, Global = 20,
        DataCircuit = 21, PowerCircuit = 22, PowerBalanced = 23, PowerUnBalanced = 24, Telephone = 25, Security = 26,
        FireAlarm = 27, NurseCall = 28, Controls = 29, Communication = 30, SwitchTopology = 31, CableTrayConduit = 32
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public enum PipeSystemType
    {
        UndefinedSystemType = 0, SupplyHydronic = 5, ReturnHydronic = 6, Sanitary = 7, DomesticHotWater = 8, DomesticColdWater = 9,
        OtherPipe = 10, FireProtectWet = 11, FireProtectDry = 12, FireProtectPreaction = 13, FireProtectOther = 14, Vent = 15,
        Storm = 16, Recirculation = 17, CondensateDrain = 18, Fitting = 19, Global = 20
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctSystemType { UndefinedSystemType = 0, SupplyAir = 1, ReturnAir = 2, ExhaustAir = 3, OtherAir = 4, Fitting = 19, Global = 20 }

    public enum SpaceType
    {
        Undefined = 0, ActiveStorage, ActiveStorageHospital, AirTrainBus, AtriumEveryAdditFloor,
        AtriumFirstThreeFloors, AudSeatAra_CourtHouse, AudSeatArea_ConventionCenter, AudSeatArea_ExerciseCenter,
        AudSeatArea_Gymnasium, AudSeatArea_MotionPictureTheatre, AudSeatArea_Penitentiary,
        AudSeatArea_PerformingArtsTheatre, AudSeatArea_Police_FireStation, AudSeatArea_Religious,
        AudSeatArea_SportsArena, AudiSeatArea_Auditorium, BankActivityArea_Office, BankCustomerArea,
        BarberAndBeautyParlor, CardFileAndCataloguing_Library, Classroom_Lecture_Training,
        Classroom_Lecture_Training_Penitentiary, Concourse, ConferenceMeeting_Multipurpose,
        ConfinementCelles_Courthouse, ConfinementCells_Penitentiary, CorridorTransition, Corridor_Manufacturing,
        CorridorsWPatientWaitingExam_Hospital, CourtRoom_Courthouse, CourtSportsArea_SportsArena,
        DepartmentStoreSalesArea_Retail, Detailed_ManufacturingFacility, DiningAra_CivilServices, DiningArea,
        DiningArea_FamilyDining, DiningArea_Hotel, DiningArea_Lounge_LeisureDining, DiningArea_Motel,
        DiningArea_Penitentiary, DiningArea_Transportation, DormitoryBedroom, DormitoryStudyHall,
        Dressing_Locker_FittingRoom_Auditorium, Dressing_Locker_FittingRoom_Courthouse,
        Dressing_Locker_FittingRoom_ExerciseCenter, Dressing_Locker_FittingRoom_Gymnasium,
        Dressing_Locker_FittingRoom_PerformingArtsTheatre, ElectricalMechnical, ElevatorLobbies, Emergency_Hospital,
        EquipmentRoom_ManufacturingFacility, ExamTreatment_HospitalHealthcare, ExerciseArea_ExerciseCenter,
        ExerciseArea_Gymnasium, ExhibitSpace_ConventionCenter, FellowshipHall_ReligiousBuildings,
        FineMerchandiseSalesArea_Retail, Fine_Warehouse, FireStationEngineRoom_Police_FireStation, FoodPreparation,
        GarageService_Repair_AutomotiveFacility, GeneralHighBay_ManufacturingFacility,
        GeneralLowBay_ManufacturingFacility, General_Exhibition_Museum, Hospital_MedicalSupplies_HospitalHealthcare,
        Hospital_Nursery_HospitalHealthcare, Hospital_Radiology_HospitalHealthcare,
        HotelConferenceCenter_ConferenceMeeting, InactiveStorage, JudgesChambers_Courthouse, Laboratory_Office,
        Laundry_IroningAndSorting, Laundry_Washing_HospitalHealthcare, Library_AudioVisual_LibraryAudioVisual,
        LivingQuarters_Dormitory, LivingQuarters_Hotel, LivingQuarters_Motel, Lobby, Lobby_Auditorium, Lobby_Hotel,
        Lobby_MotionPictureTheatre, Lobby_PerformingArtsTheatre, Lobby_PostOffice, Lobby_ReligiousBuildings,
        LoungeRecreation, MallConcourseSalesArea_Retail, MassMerchandisingSalesArea_Retail, MediumBulky_Warehouse,
        MerchandisingSalesArea_Retail, MuseumGallery_Storage, NurseStation_HospitalHealthcare,
        OfficeCommonActivityAreas_InactiveStorage, Office_Enclosed, Office_OpenPlan,
        OperatingRoom_HospitalHealthcare, OtherTelevised_PlayingArea_SportsArena,
        ParkingArea_Attendant_Only_ParkingGarage, ParkingArea_Pedestrian_ParkingGarage, PatientCorridor,
        PatientRoom_HospitalHealthcare, PersonalServicesSalesArea_Retail, Pharmacy_HospitalHealthcare,
        PhysicalTherapy_HospitalHealthcare, Playing_Area_Gymnasium, Plenum,
        PoliceStationLaboratory_Police_FireStation, PublicAndStaffLounge_HospitalHealthcare, ReadingArea_Library,
        ReceptionWaiting_Hotel, ReceptionWaiting_Motel, ReceptionWaiting_Transportation,
        Recovery_HospitalHealthcare, Restoration_Museum, Restrooms, RingSportsArea_SportsArena,
        SleepingQuarters_Police_FireStation, SortingArea_PostOffice, SpecialtyStoreSalesArea_Retail, Stacks_Library,
        StairsInactive, Stairway, SupermarketSalesArea_Retail, Terminal_TicketCounter_Transpotation,
        WorkshopWorkshop, Worship_PulpitChoir_Religious
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    public enum ElectricalSystemType { UndefinedSystemType = 0, Data = 21, PowerCircuit = 22, PowerBalanced = 23, PowerUnBalanced = 24, Telephone = 25, Security = 26, FireAlarm = 27, NurseCall = 28, Controls = 29, Communication = 30 }

    public enum WiringType { Arc = 0, Chamfer = 1 }
}

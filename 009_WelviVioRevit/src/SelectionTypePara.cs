/*
 * Carries the settings that RevitAPIUIOperate.SelectionCheck reads. These are the two categories
 * used to sort preselected elements into piping and equipment, and three filter-and-prompt pairs
 * for the pick it may start (piping only, equipment only, or both). The only constructor assigns
 * all eight fields, so the field initializers are always replaced. All properties stay settable
 * afterwards.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace WelviVio.Revit
{
    public class SelectionTypePara
    {
        /// <summary>
        /// These defaults are replaced by the constructor. Whatever is passed there, including null
        /// filters or tips, is what SelectionCheck uses.
        /// </summary>
        private BuiltInCategory equipmentCategory = BuiltInCategory.OST_MechanicalEquipment;
        private BuiltInCategory pipingCategory = BuiltInCategory.OST_DuctCurves;
        /// <summary>
        /// Passed to the pick call as its ISelectionFilter. It decides which elements the user may
        /// pick when piping is still missing after the preselection is checked.
        /// </summary>
        private ISelectionFilter pipingFilter;
        private ISelectionFilter equipmentFilter;
        private ISelectionFilter pipingAndEquipmentFilter;
        private string pipingTip = "选择水管";
        private string equipmentTip = "请选择设备";
        private string pipingAndEquipmentTip = "请选择水管和设备";
        public SelectionTypePara(BuiltInCategory pipingCategory, BuiltInCategory equipmentCategory,
            ISelectionFilter pipingFilter, ISelectionFilter equipmentFilter, ISelectionFilter pipingAndEquipmentFilter,
            string pipingTip, string equipmentTip, string pipingAndEquipmentTip)
        {
            this.pipingCategory = pipingCategory;
            this.equipmentCategory = equipmentCategory;
            this.pipingFilter = pipingFilter;
            this.equipmentFilter = equipmentFilter;
            this.pipingAndEquipmentFilter = pipingAndEquipmentFilter;
            this.pipingTip = pipingTip;
            this.equipmentTip = equipmentTip;
            this.pipingAndEquipmentTip = pipingAndEquipmentTip;
        }
        public ISelectionFilter PipingFilter
        {
            get { return this.pipingFilter;  }
            set { this.pipingFilter = value;  }
        }
        public ISelectionFilter EquipmentFilter
        {
            get
            {
                return this.equipmentFilter;
            }
            set
            {
                this.equipmentFilter = value;
            }
        }
        public ISelectionFilter PipingAndEquipmentFilter
        {
            get { return this.pipingAndEquipmentFilter; }
            set { this.pipingAndEquipmentFilter = value; }
        }
        public string PipingTip
        {
            get { return this.pipingTip; }
            set { this.pipingTip = value; }
        }
        public string EquipmentTip
        {
            get { return this.equipmentTip; }
            set { this.equipmentTip = value; }
        }
        public string PipingAndEquipmentTip
        {
            get { return this.pipingAndEquipmentTip; }
            set { this.pipingAndEquipmentTip = value; }
        }
        /// <summary>
        /// Compared as an integer against each preselected element's Category.Id.IntegerValue to
        /// classify that element as piping.
        /// </summary>
        public BuiltInCategory PipingCategory
        {
        get{return this.pipingCategory;}
            set { this.pipingCategory=value; }
        }
        public BuiltInCategory EquipmentCategory
        {
            get { return this.equipmentCategory; }
            set { this.equipmentCategory = value; }
        }
    }
}

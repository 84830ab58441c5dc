/*
 * Carries one lamp entry shown in the ListBox: its ID, name, RCR_RI type, edit state, use-factor
 * entries and a DataTable. SaveLampTableData inserts a Lamp row from EditId, LampName and RCR_RI
 * for each entry. It rewrites the entry's UseFactor rows from UtilizationList only when IsEdit is
 * Edit or Add, and sets IsEdit to None after the commit. GetListBoxIndex finds an entry by
 * LampName.
 */
using System.Collections.Generic;
using System.Data;

namespace LampUseFactorManager
{
    public class DataListLamp
    {
        private int editId;
        private string lampName;
        private string rCR_RI;
        private EditType isEdit;
        private List<DataUtilizationStruct> utilizationList;
        private DataTable dataView;

        public int EditId
        {
            get { return editId; }
            set { editId = value; }
        }
        
      
        public string LampName
        {
            get { return lampName; }
            set { lampName = value; }
        }

      
        public string RCR_RI
        {
            get { return rCR_RI; }
            set { rCR_RI = value; }
        }

      
        public EditType IsEdit
        {
            get { return isEdit; }
            set { isEdit = value; }
        }


        public List<DataUtilizationStruct> UtilizationList
        {
            get { return utilizationList; }
            set { utilizationList = value; }
        }

        public DataTable DataView
        {
            get
            {
                return dataView;
            }
            set
            {
                dataView = value;
            }
        }

        /// <summary>
        /// The list and the table are kept as the same references the caller passed, so later
        /// changes the caller makes to them show through this object.
        /// </summary>
        public DataListLamp(int id,string lampName, string rcr_ri, List<DataUtilizationStruct> list, EditType isChanges,DataTable dv)
        {
            this.EditId = id;
            this.LampName = lampName;
            this.RCR_RI = rcr_ri;
            this.UtilizationList = list;
            this.IsEdit = isChanges;
            this.DataView = dv;
        }
    }
}

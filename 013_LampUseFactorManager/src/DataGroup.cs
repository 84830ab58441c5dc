/*
 * Holds one ceiling, wall and floor reflectance combination read from the UseFactor table as
 * strings, optionally with an RCR_RI value and its use factor. DataPublicMethod builds these from
 * query rows, and SaveLampTableData writes CeiRef, WallRef and GroupRef back to the CeilingRef,
 * WallRef and FloorRef columns.
 */
namespace LampUseFactorManager
{
    public class DataGroup
    {   
        private  string ceiRef;
        private  string groupRef;    
        private  string wallRef;   
        private  string rcr_ri;
        private  string value;

        public  string CeiRef
        {
            get { return ceiRef; }
            set { ceiRef = value; }
        }

        public  string GroupRef
        {
            get { return groupRef; }
            set { groupRef = value; }
        }

        public  string WallRef
        {
            get { return wallRef; }
            set { wallRef = value; }
        }

        public  string Rcr_ri
        {
            get { return rcr_ri; }
            set { rcr_ri = value; }
        }

        public  string Value
        {
            get { return value; }
            set { this.value = value; }
        }
        /// <summary>
        /// Takes wall before group, the reverse of the five-argument constructor, and leaves Rcr_ri
        /// and Value null.
        /// </summary>
        public DataGroup(string cei, string wall, string group)
        {
            this.CeiRef = cei;
            this.GroupRef = group;
            this.WallRef = wall;
        }

        /// <summary>
        /// Takes group before wall, so GetFactorTable passes FloorRef second to land it in
        /// GroupRef.
        /// </summary>
        public DataGroup(string cei, string group, string wall, string rcr_ri, string value)
        {
            this.CeiRef = cei;
            this.GroupRef = group;
            this.WallRef = wall;
            this.Rcr_ri = rcr_ri;
            this.Value = value;
        }

        public override string ToString()
        {
            return ceiRef + '\n' + wallRef + '\n' + groupRef ;
        }
    }
}

/*
 * Carries three pairs of Revit ElementIds as one object: a system id and a pipe type id for each
 * of supply, return and sanitary.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    public class HYConnSetId
    {
        /// <summary>
        /// No field has an initializer. Each id is therefore null, not ElementId.InvalidElementId,
        /// until assigned, and readers need a null check.
        /// </summary>
        ElementId supplySysId;
        public ElementId SupplySysId
        {
            get { return supplySysId; }
            set { supplySysId = value; }
        }
        ElementId supplyPipeTypeId;
        public ElementId SupplyPipeTypeId
        {
            get { return supplyPipeTypeId; }
            set { supplyPipeTypeId = value; }
        }
        ElementId returnSysId;
        public ElementId ReturnSysId
        {
            get { return returnSysId; }
            set { returnSysId = value; }
        }
        ElementId returnPipeTypeId;
        public ElementId ReturnPipeTypeId
        {
            get { return returnPipeTypeId; }
            set { returnPipeTypeId = value; }
        }
        ElementId sanitarySysId;
        public ElementId SanitarySysId
        {
            get { return sanitarySysId; }
            set { sanitarySysId = value; }
        }
        ElementId sanitaryPipeTypeId;
        public ElementId SanitaryPipeTypeId
        {
            get { return sanitaryPipeTypeId; }
            set { sanitaryPipeTypeId = value; }
        }
    }
}

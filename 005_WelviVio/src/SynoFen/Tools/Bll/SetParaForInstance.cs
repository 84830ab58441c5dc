/*
 * Sets an instance's height from a value multiplied by 1000 and read as millimetres. It tries the
 * elevation parameter first and falls back to sill height.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WelviVio.SynoFen.Tools.Bll
{
    public class SetParaForInstance
    {
        /// <summary>
        /// Example: offset 0.9 becomes 900 mm, which CovertToAPI converts to internal units before
        /// the write.
        /// </summary>
        public static void SetOffsetForInstance(Element elem, double offset, Document doc)
        {
            Parameter para = null;
            Parameter para2 = null;
            double offset2 = 0;
            if (elem.GetParameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM) != null)
            {
                para2 = elem.GetParameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);
            }
            else
            {
                // Without an elevation parameter, the level is set to the active view's GenLevel
                // when both exist.
                Parameter p = elem.GetParameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                if (p != null && doc.ActiveView.GenLevel != null)
                {
                    p.Set(doc.ActiveView.GenLevel.Id);
                }
            }

            if (para2 != null)
            {
                para2.Set(UnitConvert.CovertToAPI(offset * 1000, DisplayUnitType.DUT_MILLIMETERS));
                offset2 = para2.AsDouble();
            }
            // Falls back to sill height when there is no elevation parameter or the value read
            // back differs exactly from the one written, such as when the write was not accepted.
            if (para2 == null || offset2 != UnitConvert.CovertToAPI(offset * 1000, DisplayUnitType.DUT_MILLIMETERS))
            {
                if (elem.GetParameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM) != null)
                {
                    para = elem.GetParameter(BuiltInParameter.INSTANCE_SILL_HEIGHT_PARAM);
                }
                if (para != null)
                {
                    para.Set(UnitConvert.CovertToAPI(offset * 1000, DisplayUnitType.DUT_MILLIMETERS));
                }
            }
        }
    }
}

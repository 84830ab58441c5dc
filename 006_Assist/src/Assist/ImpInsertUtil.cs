/*
 * Tags one element in the active view inside a subtransaction, rolling back and ignoring any
 * failure.
 */
namespace Assist
{
    public static class ImpInsertUtil
    {
        public static void TagInsert(Autodesk.Revit.UI.UIDocument m_uiDoc, Autodesk.Revit.DB.Element elem)
        {
            // A SubTransaction needs a transaction already open on the document.
            Autodesk.Revit.DB.SubTransaction subtran = new Autodesk.Revit.DB.SubTransaction(m_uiDoc.Document);
            subtran.Start();
            try
            {
                var box = elem.get_BoundingBox(m_uiDoc.ActiveView);
                // The tag is placed at the centre of the element's bounding box in the active
                // view, without a leader.
                var tagPt = new Autodesk.Revit.DB.XYZ((box.Min.X + box.Max.X) / 2, (box.Min.Y + box.Max.Y) / 2, (box.Min.Z + box.Max.Z) / 2);
                m_uiDoc.Document.Create.NewTag(m_uiDoc.ActiveView, elem, false, Autodesk.Revit.DB.TagMode.TM_ADDBY_CATEGORY, Autodesk.Revit.DB.TagOrientation.Horizontal, tagPt);
                subtran.Commit();
            }
            catch
            {
                subtran.RollBack();
            }


        }
    }
}

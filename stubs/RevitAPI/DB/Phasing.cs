// Stand-in for Revit's API phasing of elements (Element.CreatedPhaseId, IsPhaseCreatedValid).
// Model elements (of a model category; not types, views or view-specific elements) have phases.
// A stand-in document has one phase unless it holds Phase elements, so an element with no
// recorded phase was created in that one.
namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        public ElementId CreatedPhaseId { get { return GetData("CreatedPhaseId", ElementId.InvalidElementId); } }

        public bool IsPhaseCreatedValid(ElementId createdPhaseId)
        {
            bool phased = !(this is ElementType) && !(this is View) && !ViewSpecific && Category != null && Category.CategoryType == CategoryType.Model;
            return phased && (createdPhaseId == ElementId.InvalidElementId || m_document.GetElement(createdPhaseId) is Phase);
        }
    }
}

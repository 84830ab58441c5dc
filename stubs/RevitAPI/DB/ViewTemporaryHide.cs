// Stand-in for Revit's API temporary hiding in a view (View.HideCategoriesTemporary): the
// hidden categories stay in the view's data and the view no longer shows their elements.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class View
    {
        internal List<ElementId> TemporaryHiddenCategories { get { return GetData("TemporaryHiddenCategories", new List<ElementId>()); } }

        public void HideCategoriesTemporary(ICollection<ElementId> elementIds)
        {
            SetData("TemporaryHiddenCategories", TemporaryHiddenCategories.Union(elementIds).ToList());
        }
    }
}

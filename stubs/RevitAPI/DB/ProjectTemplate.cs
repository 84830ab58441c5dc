// Stand-in for Revit's default project template: what a new project holds before anything is
// drawn (view family types, two levels with their floor plans, the first plan active).
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        internal static Document NewFromDefaultTemplate(ApplicationServices.Application app)
        {
            var doc = new Document(app, false);
            doc.m_loading = true;
            try
            {
                var plan = ViewFamilyType.Create(doc, ViewFamily.FloorPlan, "楼层平面");
                ViewFamilyType.Create(doc, ViewFamily.CeilingPlan, "天花板平面");
                ViewFamilyType.Create(doc, ViewFamily.ThreeDimensional, "三维视图");
                ViewFamilyType.Create(doc, ViewFamily.Section, "剖面");
                ViewFamilyType.Create(doc, ViewFamily.Elevation, "立面");
                foreach (var elevation in new[] { 0.0, 4000 / 304.8 })
                    ViewPlan.Create(doc, plan.Id, Level.Create(doc, elevation).Id);
                doc.SetActiveView(doc.AllElements().OfType<ViewPlan>().First());
                doc.IsModified = false;
            }
            finally { doc.m_loading = false; }
            return doc;
        }
    }
}

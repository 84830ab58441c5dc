/*
 * Shows a family type's geometry in a Revit PreviewControl hosted in a WinForms ElementHost.
 * InitPreviewControl opens the type's family as its own document and hands it to Update3DView.
 * Update3DView picks a printable view in that document and replaces any preview already in the
 * host, disposing the old control.
 */
using Assist;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Windows.Forms.Integration;
using System.Linq;

namespace WelviVio.EZu.Tools.Bll
{
    public class Family3DViewHelper
    {
        private void Update3DView(Autodesk.Revit.DB.Document subdoc, ElementHost elementHost)
        {
            PreviewControl control = elementHost.Child as PreviewControl;
            // With no family document the old preview is disposed and taken off the host.
            if (subdoc == null)
            {
                if (control != null)
                {
                    control.Dispose();
                    control = null;
                    elementHost.Child = null;
                }
                return;
            }
            // 取得所有可打印的view
            var filter = new FilteredElementCollector(subdoc);
            filter.OfClass(typeof(View));
            // li is a deferred query, so each loop below runs the collector again; the cast to
            // View never gives null because the collector is limited to View elements.
            var li = from elem in filter.Cast<Element>()
                     let f = elem as View
                     where f.CanBePrinted
                     select elem as View;
            // The view is chosen in three fallback steps: the printable 3D view named {3D}, then
            // any printable 3D view, then any printable floor plan.
            View view = null;
            foreach (View v in li)
            {
                if ((v.ViewType == ViewType.ThreeD) && (v.Name == "{3D}"))
                {
                    view = v;
                    break;
                }
            }
            if (view == null)
            {
                foreach (View v in li)
                {
                    if (v.ViewType == ViewType.ThreeD)
                    {
                        view = v;
                        break;
                    }
                }
            }
            if (view == null)
            {
                foreach (View v in li)
                {
                    if (v.ViewType == ViewType.FloorPlan)
                    {
                        view = v;
                        break;
                    }
                }
            }
            // A family document with none of these views leaves the host empty, the same as a null
            // document.
            if (view == null)
            {
                if (control != null)
                {
                    control.Dispose();
                    control = null;
                    elementHost.Child = null;
                }
                return;
            }
            // The old control is disposed before the new one is set, so the host never holds two
            // previews.
            if (control != null)
            {
                control.Dispose();
            }
            elementHost.Child = new PreviewControl(subdoc, view.Id);
        }
        public void InitPreviewControl(Document doc, FamilySymbol fs, ElementHost elementHost)
        {
            // EditFamily opens the family as a separate document. It stays open while its preview
            // is shown (the host's Tag), and closes once the next preview has replaced it.
            Document subdoc = doc.EditFamily(fs.Family);
            Document shown = elementHost.Tag as Document;
            Update3DView(subdoc, elementHost);
            elementHost.Tag = subdoc;
            if (shown != null) shown.Close(false);
        }
    }
}

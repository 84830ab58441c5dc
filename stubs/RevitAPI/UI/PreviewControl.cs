// Stand-in for Revit's API preview control (Autodesk.Revit.UI.PreviewControl), a WPF element that
// shows a view of a document. WPF is not run here: it only keeps the view it shows.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class PreviewControl : System.Windows.UIElement, System.IDisposable
    {
        public PreviewControl(Document document, ElementId viewId)
        {
            ViewId = viewId;
        }

        public ElementId ViewId { get; private set; }

        public void Dispose() { }
    }
}

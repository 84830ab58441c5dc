// Stand-in for Revit's API preview control (Autodesk.Revit.UI.PreviewControl): the WPF control
// that shows a view of a document. Mono has no WPF; the control keeps its document and view
// and draws nothing.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class PreviewControl : System.Windows.Controls.Control, System.IDisposable
    {
        public PreviewControl(Document dbDocument, ElementId viewId) { UIView = new UIView((View)dbDocument.GetElement(viewId)); }
        public UIView UIView { get; private set; }
        public void Dispose() { }
    }
}

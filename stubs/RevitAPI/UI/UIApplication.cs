// Stand-in for Revit's API user interface objects (Autodesk.Revit.UI): the command and
// application interfaces, the UI application and document, and the posted commands. The host
// program (stubs/RevitHost) makes these objects, runs commands and carries out posted ones.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; JournalData = new Dictionary<string, string>(); }
        public UIApplication Application { get; private set; }
        public IDictionary<string, string> JournalData { get; set; }
        public View View { get { var ui = Application.ActiveUIDocument; return ui == null ? null : ui.ActiveView; } }
    }

    public partial class UIApplication
    {
        public UIApplication(ApplicationServices.Application application) { Application = application; }

        public ApplicationServices.Application Application { get; private set; }
        private UIDocument m_active;
        public UIDocument ActiveUIDocument
        {
            get { return m_active; }
            set { m_active = value; if (value != null) value.Application = this; }
        }
        public IntPtr MainWindowHandle { get; set; }
        /// <summary>
        /// The extents are fixed at 1600 by 900 from the origin, whereas Revit gives the actual
        /// drawing area on screen.
        /// </summary>
        public Rectangle DrawingAreaExtents { get { return new Rectangle(0, 0, 1600, 900); } }
        /// <summary>
        /// This is always false here, whereas Revit reports whether the user is signed in.
        /// </summary>
        public static bool IsLoggedIn { get { return false; } }

        /// <summary>The applications that the host started (filled by the host).</summary>
        public static readonly List<IExternalApplication> StartedApplications = new List<IExternalApplication>();
        public ExternalApplicationArray LoadedApplications { get { return new ExternalApplicationArray(StartedApplications); } }

        /// <summary>Commands posted to run after the current one; the host carries them out.</summary>
        public static readonly Queue<RevitCommandId> PostedCommands = new Queue<RevitCommandId>();

        public void PostCommand(RevitCommandId commandId) { PostedCommands.Enqueue(commandId); }
        /// <summary>
        /// Only null is refused here, whereas Revit also answers false for a command that cannot be
        /// posted at that moment.
        /// </summary>
        public bool CanPostCommand(RevitCommandId commandId) { return commandId != null; }

        public UIDocument OpenAndActivateDocument(string fileName)
        {
            var doc = Application.OpenDocumentFile(fileName);
            ActiveUIDocument = new UIDocument(doc);
            return ActiveUIDocument;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) { return RibbonRegistry.GetPanels(tabName); }
        public List<RibbonPanel> GetRibbonPanels() { return RibbonRegistry.GetPanels(RibbonRegistry.AddInsTab); }

        public event EventHandler<IdlingEventArgs> Idling
        {
            add { UIControlledApplication.IdlingHandlers.Add(value); }
            remove { UIControlledApplication.IdlingHandlers.Remove(value); }
        }

        public event EventHandler<Events.DialogBoxShowingEventArgs> DialogBoxShowing;
        public event EventHandler<Events.ViewActivatedEventArgs> ViewActivated;
    }

    public partial class UIControlledApplication
    {
        public UIControlledApplication(ApplicationServices.Application application)
        {
            m_app = application;
            ControlledApplication = new ApplicationServices.ControlledApplication(application);
        }

        private readonly ApplicationServices.Application m_app;
        internal static readonly List<EventHandler<IdlingEventArgs>> IdlingHandlers = new List<EventHandler<IdlingEventArgs>>();

        public ApplicationServices.ControlledApplication ControlledApplication { get; private set; }
        public IntPtr MainWindowHandle { get; set; }
        public ExternalApplicationArray LoadedApplications { get { return new ExternalApplicationArray(UIApplication.StartedApplications); } }

        public event EventHandler<IdlingEventArgs> Idling
        {
            add { IdlingHandlers.Add(value); }
            remove { IdlingHandlers.Remove(value); }
        }

        public event EventHandler<Events.ViewActivatedEventArgs> ViewActivated;
        public event EventHandler<Events.DialogBoxShowingEventArgs> DialogBoxShowing;

        /// <summary>Raises Idling once for every handler (the host calls this when it is idle).</summary>
        public static void RaiseIdling(UIApplication sender)
        {
            foreach (var h in IdlingHandlers.ToList()) h(sender, new IdlingEventArgs());
        }

        public void CreateRibbonTab(string tabName) { RibbonRegistry.CreateTab(tabName); }
        public RibbonPanel CreateRibbonPanel(string tabName, string panelName) { return RibbonRegistry.CreatePanel(tabName, panelName); }
        public RibbonPanel CreateRibbonPanel(string panelName) { return RibbonRegistry.CreatePanel(RibbonRegistry.AddInsTab, panelName); }
        public List<RibbonPanel> GetRibbonPanels(string tabName) { return RibbonRegistry.GetPanels(tabName); }
        public List<RibbonPanel> GetRibbonPanels() { return RibbonRegistry.GetPanels(RibbonRegistry.AddInsTab); }
    }

    public partial class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(this);
        }

        public Document Document { get; private set; }
        public Selection.Selection Selection { get; private set; }
        public UIApplication Application { get; internal set; }

        /// <summary>Places the symbol at each picked point until the picks run out (Esc): then OperationCanceledException.</summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
        {
            while (true)
            {
                var point = Selection.PickPoint();
                using (var t = new Transaction(Document, "Place"))
                {
                    t.Start();
                    Document.Create.NewFamilyInstance(point, familySymbol, DB.Structure.StructuralType.NonStructural);
                    t.Commit();
                }
            }
        }

        /// <summary>The active view: the one set last, else the first plan, else the first view of the document.</summary>
        public View ActiveView
        {
            get { return Document.ActiveView; }
            set
            {
                if (value == null) throw new Exceptions.ArgumentNullException("view");
                Document.SetActiveView(value);
            }
        }

        /// <summary>
        /// This gives the active view as it is, even when that view is not graphical, where Revit
        /// would give the last graphical view instead.
        /// </summary>
        public View ActiveGraphicalView { get { return ActiveView; } }

        /// <summary>
        /// This does nothing, since no view is drawn here.
        /// </summary>
        public void RefreshActiveView() { }

        /// <summary>
        /// Nothing is zoomed: the ids are only recorded in ShownElements, replacing those of the
        /// last call.
        /// </summary>
        public void ShowElements(ElementId elementId) { ShownElements = new List<ElementId> { elementId }; }
        public void ShowElements(ICollection<ElementId> elementIds) { ShownElements = elementIds.ToList(); }
        public void ShowElements(Element element) { ShownElements = new List<ElementId> { element.Id }; }
        public void ShowElements(ElementSet elements) { ShownElements = elements.Select(e => e.Id).ToList(); }
        /// <summary>The elements that were last zoomed to.</summary>
        public IList<ElementId> ShownElements { get; private set; } = new List<ElementId>();

        /// <summary>
        /// Only the active view is listed, where Revit lists every open view.
        /// </summary>
        public IList<UIView> GetOpenUIViews() { var v = ActiveView; return v == null ? new List<UIView>() : new List<UIView> { new UIView(v) }; }
    }

    public class UIView
    {
        internal UIView(View view) { ViewId = view.Id; }
        public ElementId ViewId { get; private set; }
        /// <summary>
        /// The corners are fixed whatever the view, and the zoom methods below do nothing.
        /// </summary>
        public IList<XYZ> GetZoomCorners() { return new List<XYZ> { new XYZ(-100, -100, 0), new XYZ(100, 100, 0) }; }
        public void ZoomAndCenterRectangle(XYZ corner1, XYZ corner2) { }
        public void ZoomToFit() { }
        public void Zoom(double zoomFactor) { }
        public System.Drawing.Rectangle GetWindowRectangle() { return new System.Drawing.Rectangle(0, 0, 1600, 900); }
    }

    public enum PostableCommand { Save = 1, SaveAs = 2, Undo = 3, Redo = 4, Close = 5, TypeProperties = 6, Properties = 7 }

    public class RevitCommandId
    {
        private RevitCommandId(string name, int id) { Name = name; Id = id; }
        public string Name { get; private set; }
        public int Id { get; private set; }
        public bool CanHaveBinding { get { return true; } }
        public bool HasBinding { get { return false; } }

        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) { return new RevitCommandId("ID_" + postableCommand.ToString().ToUpperInvariant(), (int)postableCommand); }
        /// <summary>
        /// Any name gives an id here, with Id -1, whereas Revit gives null for a name it does not
        /// know.
        /// </summary>
        public static RevitCommandId LookupCommandId(string name) { return new RevitCommandId(name, -1); }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>The stand-in keeps the active view with the document and saves it in the file.</summary>
        internal void SetActiveView(View view) { ActiveViewId = view.Id; }

        internal ElementId ActiveViewId = ElementId.InvalidElementId;

        public View ActiveView
        {
            get
            {
                var v = GetElement(ActiveViewId) as View;
                if (v != null) return v;
                var views = AllElements().OfType<View>().Where(x => !x.IsTemplate).ToList();
                return views.OfType<ViewPlan>().FirstOrDefault() ?? views.FirstOrDefault();
            }
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class IdlingEventArgs : EventArgs
    {
        /// <summary>
        /// This does nothing, whereas Revit raises Idling again without waiting for user activity.
        /// </summary>
        public void SetRaiseWithoutDelay() { }
    }

    public class DialogBoxShowingEventArgs : EventArgs
    {
        public string DialogId { get; internal set; }
        /// <summary>
        /// This always gives true and does not keep the result code, unlike Revit, which dismisses
        /// the dialog with that code.
        /// </summary>
        public bool OverrideResult(int resultCode) { return true; }
    }

    public class ViewActivatedEventArgs : EventArgs
    {
        public View CurrentActiveView { get; internal set; }
        public View PreviousActiveView { get; internal set; }
        public Document Document { get; internal set; }
    }
}

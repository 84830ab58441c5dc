// Stand-in for Revit's API external events (Autodesk.Revit.UI.ExternalEvent): a raised event is
// queued, and the host runs its handler with the UI application when it is idle.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public enum ExternalEventRequest { Accepted = 0, Pending = 1, Denied = 2, TimedOut = 3 }

    public class ExternalEvent : System.IDisposable
    {
        private static readonly List<ExternalEvent> s_pending = new List<ExternalEvent>();
        private readonly IExternalEventHandler m_handler;

        private ExternalEvent(IExternalEventHandler handler) { m_handler = handler; }

        public static ExternalEvent Create(IExternalEventHandler handler) { return new ExternalEvent(handler); }

        public bool IsPending { get { return s_pending.Contains(this); } }

        public ExternalEventRequest Raise()
        {
            if (s_pending.Contains(this)) return ExternalEventRequest.Pending;
            s_pending.Add(this);
            return ExternalEventRequest.Accepted;
        }

        /// <summary>Runs the handlers of the raised events (the host calls this when idle).</summary>
        public static int RunPending(UIApplication app)
        {
            var events = s_pending.ToArray();
            s_pending.Clear();
            foreach (var e in events) e.m_handler.Execute(app);
            return events.Length;
        }

        public void Dispose() { s_pending.Remove(this); }
    }
}

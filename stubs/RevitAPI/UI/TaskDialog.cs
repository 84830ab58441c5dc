// Stand-in for Revit's API task dialog (Autodesk.Revit.UI.TaskDialog): it prints its text.
// The answer comes from TaskDialog.Answers (filled by the host or a test), else the first of
// Ok, Yes, the first command link, Close.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogResult { None = 0, Ok = 1, Cancel = 2, Retry = 4, Yes = 6, No = 7, Close = 8, CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    public enum TaskDialogCommandLinkId { CommandLink1 = 1001, CommandLink2 = 1002, CommandLink3 = 1003, CommandLink4 = 1004 }

    public enum TaskDialogIcon { TaskDialogIconNone = 0, TaskDialogIconWarning = 1, TaskDialogIconError = 2, TaskDialogIconInformation = 3, TaskDialogIconShield = 4 }

    public class TaskDialog : IDisposable
    {
        /// <summary>The answers to give, in order.</summary>
        public static readonly Queue<TaskDialogResult> Answers = new Queue<TaskDialogResult>();

        private readonly List<TaskDialogCommandLinkId> m_links = new List<TaskDialogCommandLinkId>();

        public TaskDialog(string title) { Title = title; }

        public string Title { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }
        public string ExpandedContent { get; set; }
        public string FooterText { get; set; }
        public string VerificationText { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public TaskDialogResult DefaultButton { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public bool AllowCancellation { get; set; }
        public bool TitleAutoPrefix { get; set; }
        /// <summary>
        /// This always gives false here, since nothing can tick the verification box, whereas Revit
        /// reports whether the user ticked it.
        /// </summary>
        public bool WasVerificationChecked() { return false; }

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent) { m_links.Add(id); Console.WriteLine("[TaskDialog]   " + id + ": " + mainContent); }
        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent, string supportingContent) { AddCommandLink(id, mainContent); }

        /// <summary>
        /// No window opens, and DefaultButton, the icon and AllowCancellation have no effect. The
        /// result comes from Answers or the fallback order, where Revit would wait for the user's
        /// click.
        /// </summary>
        public TaskDialogResult Show()
        {
            Console.WriteLine("[TaskDialog] " + Title + ": " + MainInstruction + (string.IsNullOrEmpty(MainContent) ? "" : " " + MainContent));
            TaskDialogResult result;
            if (Answers.Count > 0) result = Answers.Dequeue();
            else if ((CommonButtons & TaskDialogCommonButtons.Ok) != 0) result = TaskDialogResult.Ok;
            else if ((CommonButtons & TaskDialogCommonButtons.Yes) != 0) result = TaskDialogResult.Yes;
            else if (m_links.Count > 0) result = (TaskDialogResult)m_links[0];
            else result = TaskDialogResult.Close;
            Console.WriteLine("[TaskDialog] -> " + result);
            return result;
        }

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            return new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = TaskDialogCommonButtons.Close }.Show();
        }

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons)
        {
            return new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = buttons }.Show();
        }

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons, TaskDialogResult defaultButton)
        {
            return new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = buttons, DefaultButton = defaultButton }.Show();
        }

        public void Dispose() { }
    }
}

// Stand-in for Autodesk Revit's RevitAPIUI.dll (not Autodesk's code): task dialogs, written to the console and closed at once.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public enum TaskDialogIcon
    {
        TaskDialogIconNone,
        TaskDialogIconWarning,
        TaskDialogIconError,
        TaskDialogIconInformation
    }

    [Flags]
    public enum TaskDialogCommonButtons
    {
        None = 0,
        Ok = 1,
        Yes = 2,
        No = 4,
        Cancel = 8,
        Close = 32
    }

    public enum TaskDialogCommandLinkId
    {
        CommandLink1 = 1001,
        CommandLink2,
        CommandLink3,
        CommandLink4
    }

    public enum TaskDialogResult
    {
        None = 0,
        Ok = 1,
        Cancel = 2,
        Yes = 6,
        No = 7,
        Close = 8,
        CommandLink1 = 1001,
        CommandLink2,
        CommandLink3,
        CommandLink4
    }

    public class TaskDialog
    {
        private readonly List<KeyValuePair<TaskDialogCommandLinkId, string>> commandLinks = new List<KeyValuePair<TaskDialogCommandLinkId, string>>();

        public TaskDialog(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public string MainInstruction { get; set; }
        public string MainContent { get; set; }

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent)
        {
            commandLinks.Add(new KeyValuePair<TaskDialogCommandLinkId, string>(id, mainContent));
        }

        public static TaskDialogResult Show(string title, string mainInstruction) => new TaskDialog(title) { MainInstruction = mainInstruction }.Show();

        // Writes the dialog to Console.Out and answers as if the user closed it.
        public TaskDialogResult Show()
        {
            Console.Out.WriteLine($"[TaskDialog] {Title}: {MainInstruction}");
            if (!string.IsNullOrEmpty(MainContent))
            {
                Console.Out.WriteLine("    " + MainContent);
            }
            foreach (var link in commandLinks)
            {
                Console.Out.WriteLine($"    [{link.Key}] {link.Value}");
            }
            // MainIcon, CommonButtons and the command links play no part in this answer, while
            // Revit shows the dialog and returns the button or link the user chose.
            return TaskDialogResult.Close;
        }
    }
}

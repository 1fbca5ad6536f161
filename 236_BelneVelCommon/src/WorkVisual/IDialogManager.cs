using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace BelneVel.Common.WorkVisual
{
    /// <summary>
    /// Shows questions, messages and dialogs on top of the application window.
    /// </summary>
    public interface IDialogManager
    {
        Answer AskQuestion(string question, params Answer[] answers);

        Answer AskQuestion(Window owner, string question, string title, params Answer[] answers);

        Answer ShowMessage(Window owner, string question, string title, MessageType type, params Answer[] answers);

        bool? ShowDialog(FileDialog dialogToShow);

        void ShowDialog(Control controlToShow, string title);
    }
}

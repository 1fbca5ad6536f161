using BelneVel.Krl2.Contracts;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Provides information about an selected source in an editor, e.g. about an selected folder
    /// in the IDE, or a selected text in Notepad.
    /// </summary>
    public interface ISelectionInfo
    {
        /// <summary>
        /// Gets the selected <see cref="IKrlFold"/>, the value can be <see langword="null"/> if no
        /// fold is associated with the selection, i.e. when no single fold is selected.
        /// </summary>
        IKrlFold InvolvedFold { get; }

        /// <summary>
        /// Gets the <see cref="IKrlStatement">statements</see>, the selection.
        /// E.g. value can be <c>null</c> if not <see cref="InvolvedFold"/>.<see cref="IKrlFold.IsKrlModule"/>
        /// is <c>true</c>.
        /// </summary>
        IKrlStatement[] InvolvedStatements { get; }

        /// <summary>
        /// Gets the selected text by the user in the source code editor.
        /// </summary>
        string InvolvedText { get; }

        /// <summary>
        /// Gets a value indicating whether or not the object do not contain relevant information or
        /// an active selection.
        /// </summary>
        bool IsEmpty();
    }
}

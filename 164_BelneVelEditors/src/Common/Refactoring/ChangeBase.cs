using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Refactoring
{
    /// <summary>
    /// A single text edit aimed at one file. The editor overload wraps the edit in
    /// BeginUpdate/EndUpdate so it counts as one undo step.
    /// </summary>
    public abstract class ChangeBase
    {
        public static ChangeBase GetEmpty(string path)
        {
            return new EmptyChange(path);
        }

        public abstract void Perform(TextDocument document);

        protected ChangeBase(string filePath)
        {
            FilePath = filePath;
        }

        public int Column { get; protected set; }
        public string FilePath { get; protected set; }

        /// <summary>
        /// Returns information about the involved lines in the refactoring change unit,i.e. it states the lines required and to be
        /// changed that might differ from line information that is usually requested.
        /// </summary>
        public LineSpan? InvolvedLines { get; set; }

        public int Line { get; protected set; }

        public virtual void Perform(LandaliaTextEditor editor)
        {
            try
            {
                // EndUpdate in the finally block keeps update calls balanced even when Perform
                // throws. Otherwise the document would remain in update mode.
                editor.Document.BeginUpdate();
                this.Perform(editor.Document);
            }
            finally
            {
                editor.Document.EndUpdate();
            }
        }
    }
}

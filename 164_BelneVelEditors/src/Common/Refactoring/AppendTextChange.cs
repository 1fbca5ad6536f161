/*
 * Appends text directly after the content of one document line, as one kind of refactoring change.
 */
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Refactoring
{
    public class AppendTextChange : ChangeBase
    {
        public AppendTextChange(string filePath, int line, string textToAppend)
            :base(filePath)
        {
            Line = line;
            TextToAppend = textToAppend;
        }

        public string TextToAppend { get; private set; }

        public override void Perform(TextDocument document)
        {
            // Document lines are numbered from 1, so a zero or negative line does nothing, and so
            // does a null or empty text.
            if (Line <= 0 || string.IsNullOrEmpty(TextToAppend))
            {
                return;
            }

            DocumentLine line = document.GetLineByNumber(Line);
            // EndOffset is before the line break, so the text joins the line's content rather than
            // starting a new line.
            document.Insert(line.EndOffset, TextToAppend);
        }
    }
}

/*
 * Carries a block of text to be pasted into a file and inserts it through the editor's paste
 * routine; the document-level Perform makes no edit.
 */
namespace BelneVel.Editors.Common.Refactoring
{
    using ICSharpCode.AvalonEdit.Document;

    public class PasteTextChange : ChangeBase
    {
        internal string Text { get; private set; }

        public PasteTextChange(string filePath, string text)
            : base(filePath)
        {
            this.Text = text;
        }
    
        public override void Perform(LandaliaTextEditor editor)
        {
            LandaliaTextEditor.PasteText(editor.TextArea, this.Text, false, false);
        }

        public override void Perform(TextDocument document)
        {
        }
    }
}

/*
 * Represents a refactoring change that comments out the given 1-based line numbers of a file's
 * document.
 */
using System.Linq;
using BelneVel.Editors.Common.Refactoring;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Krl.Refactoring
{
    public class CommentChange : ChangeBase
    {
        public CommentChange(string filePath, params int[] linesToComment)
            : base(filePath)
        {
            this.LinesToComment = linesToComment;
            if (linesToComment.Any())
            {
                this.Line = linesToComment.First();
                this.InvolvedLines = new LineSpan(linesToComment.Min(), linesToComment.Max());
            }
        }

        public int[] LinesToComment { get; set; }

        public override void Perform(TextDocument document)
        {
            // The property has a public setter and may be replaced with null or an empty array, so
            // Perform does nothing in that case.
            if (LinesToComment == null || LinesToComment.Length == 0)
            {
                return;
            }

            var commenter = new CodeCommenter(CommentMode.BeginOfText);
            // BeginUpdate and EndUpdate wrap all per-line edits so the document treats them as one
            // grouped update.
            document.BeginUpdate();
            foreach (var lineNumber in LinesToComment)
            {
                DocumentLine line = document.GetLineByNumber(lineNumber);
                commenter.CommentLine(document, line);
            }

            document.EndUpdate();
        }
    }
}

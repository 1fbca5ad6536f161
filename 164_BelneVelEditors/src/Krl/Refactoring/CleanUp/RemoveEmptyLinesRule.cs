/*
 * Produces one single-line removal change for each line of the editor's document that contains
 * nothing but spaces and tabs.
 */
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using BelneVel.Editors.Common.Refactoring;
using BelneVel.Editors.Properties;

namespace BelneVel.Editors.Krl.Refactoring.CleanUp
{
    using Resources = BelneVel.Editors.Properties.Resources;
    public class RemoveEmptyLinesRule:ICleanupRule
    {
        private const int allowedEmptyLines = 0;

        public string DisplayName => Resources.RemoveEmptyLines;

        public bool Enabled { get; set; }

        public IList<ChangeBase> GetChanges(KrlEditor editor)
        {
            var changes = new List<ChangeBase>();
            var document = editor.Document;
            
            IList<int> lineNumbersToRemove = new List<int>();
            int emptyLineCount = 0;
            foreach (var line in document.Lines)
            {
                // Only spaces and tabs are trimmed, so a line holding any other character is kept.
                if (string.IsNullOrEmpty(document.GetText(line).Trim(' ', '\t')))
                {
                    emptyLineCount ++;

                    if (emptyLineCount > 0)
                    {
                        lineNumbersToRemove.Add(line.LineNumber);
                    }
                }
                else
                {
                    emptyLineCount = 0;
                }
            }
            // Changes are listed from the bottom of the document up, so applying them in order
            // removes later lines first and keeps the numbers of earlier queued lines valid.
            foreach (var lineNumber in System.Linq.Enumerable.Reverse(lineNumbersToRemove))
            {
                changes.Add(new RemoveLinesChange(editor.FilePath, lineNumber, lineNumber));
            }
            return changes;
        }
    }
}

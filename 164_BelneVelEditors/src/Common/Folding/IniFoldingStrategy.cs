/*
 * Builds one folding per INI section. Each line that matches a bracketed header opens a section. A
 * section runs to the end of the last non-blank line before the next header, or to the end of the
 * document for the final section. Lines before the first header are not folded. Fold names are the
 * header text with spaces and brackets trimmed, padded with one space on each side.
 * firstErrorOffset is always -1.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace BelneVel.Editors.Common.Folding
{
    public class IniFoldingStrategy : LandaliaFoldingStrategy
    {
        //=================================================================
        // private felder

        // body
        private readonly Regex sectionRegex = new Regex(@"^\s*\[.*\]\s*", RegexOptions.Compiled);

        //=================================================================
        // public funktionen (LandaliaFoldingStrategy)

        public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            // init the folding start and name
            int? startOffset = null;
            string foldName = null;
            firstErrorOffset = -1;

            // init the folding list
            var foldings = new List<NewFolding>();

            // process all lines
            foreach (DocumentLine line in document.Lines)
            {
                // get the text of the current line
                var text = document.GetText(line);

                // check if the current line is a section
                bool isSection = sectionRegex.IsMatch(text);
                if (isSection)
                {
                    if (startOffset == null)
                    {
                        startOffset = line.Offset;
                        foldName = GetFoldingText(text);
                    }
                    else
                    {
                        // Closes the open section before starting the new one. The end is moved
                        // back past blank lines, so blank lines between sections stay outside both
                        // folds.
                        var fold = new NewFolding(startOffset.Value, GetTheEndOffset(document, line.PreviousLine))
                        { Name = foldName };
                        foldings.Add(fold);
                        startOffset = line.Offset;
                        foldName = GetFoldingText(text);
                    }
                }

                // check the last folding
                if (line.NextLine == null && startOffset != null && line.EndOffset > startOffset.Value)
                {
                    var fold = new NewFolding(startOffset.Value, line.EndOffset) { Name = foldName };
                    foldings.Add(fold);
                }
            }

            // Sorts the result by ascending StartOffset.
            foldings.Sort(
                (a, b) =>
                {
                    return a.StartOffset.CompareTo(b.StartOffset);
                });

            return foldings;
        }

        //=================================================================
        // private funktionen

        private static string GetFoldingText(string text)
        {
            // "[Main]" becomes " Main ". Tabs are not trimmed, so "\t[Main]" becomes " \t[Main ".
            return string.Format(" {0} ", text.Trim(' ', '[', ']'));
        }

        private int GetTheEndOffset(TextDocument document, DocumentLine line)
        {
            // A line holding only spaces and tabs counts as blank.
            var text = document.GetText(line).Trim(' ', '\t'); ;
            if (!string.IsNullOrEmpty(text))
            {
                return line.EndOffset;
            }

            // can be with recursion
            return GetTheEndOffset(document, line.PreviousLine);
        }
    }
}

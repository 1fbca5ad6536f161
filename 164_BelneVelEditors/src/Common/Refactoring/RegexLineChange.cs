/*
 * Rewrites a single line of a document by replacing every match of a regular expression on that
 * line with a fixed string.
 */
using System;
using System.Text.RegularExpressions;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Refactoring
{
    public class RegexLineChange : ChangeBase
    {
        public RegexLineChange(string filePath, int line, Regex replaceRegex, string newValue)
            : base(filePath)
        {
            this.ReplaceRegex = replaceRegex;
            this.NewValue = newValue;

            Line = line;
            // The change involves exactly one line, so its span starts and ends at the same line
            // number.
            InvolvedLines = new LineSpan(line, line);
        }

        protected string NewValue { get; private set; }

        protected Regex ReplaceRegex { get; private set; }

        public override void Perform(TextDocument document)
        {
            var line = document.GetLineByNumber(Line);
            var current = document.GetText(line);
            // Because the evaluator returns NewValue as-is, substitution tokens such as "$1" in it
            // are inserted literally, not expanded.
            var freplace = ReplaceRegex.Replace(current, m => NewValue);
            document.Replace(line, freplace);
        }
    }
}

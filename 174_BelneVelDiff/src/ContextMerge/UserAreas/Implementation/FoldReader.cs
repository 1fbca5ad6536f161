/*
 * Locates a named fold in KRL text and returns its line range and text, searching the top-level
 * folds first and then inside each of them. Nested folds are found by building a fold model over a
 * slice of lines, so their positions are relative to that slice. GetFoldScope therefore moves the
 * fold into full-text lines by searching the whole text for the fold's first line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Diff.ContextMerge.UserAreas.Interfaces;
using BelneVel.Editors.Krl.Folding;

namespace BelneVel.Diff.ContextMerge.UserAreas.Implementation
{
    public class FoldReader : IFoldReader
    {
        public FoldScope GetFoldScope(string text, string foldName)
        {
            // Converting CRLF to LF first keeps existing CRLF from turning into CR CR LF, so mixed
            // line endings all become CRLF for the later Environment.NewLine splits.
            text = text.Replace("\r\n", "\n").Replace("\n", "\r\n");
            var fold = GetFold(text, foldName);

            if (fold == null) { return null; }

            var startLine = GetStartLineNumber(text, fold.Text);
            var endLine = (fold.Endline + startLine) - fold.Line ?? 0;

            var lines = GetSubSet(text.Split(new [] { Environment.NewLine }, StringSplitOptions.None), startLine - 1, endLine);

            return new FoldScope(startLine, endLine, foldName, string.Join(Environment.NewLine, lines));
        }

        private static Fold GetFold(string text, string foldName)
        {
            var foldModel = new FoldModel(text);
            // Matching ignores case; SingleOrDefault throws if two top-level folds share the name.
            var fold = foldModel.TopLevelFolds.SingleOrDefault(f => string.Equals(f.DisplayText, foldName, StringComparison.InvariantCultureIgnoreCase));

            if (fold != null)
            {
                return fold;
            }

            var lines = text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            // The search is depth-first: each top-level fold's lines become a new text whose folds
            // are searched the same way, and the first match wins.
            foreach (var topLevelFold in foldModel.TopLevelFolds)
            {
                var subLines = GetSubSet(lines, topLevelFold.Line, topLevelFold.Endline);
                var subFold = GetFold(string.Join(Environment.NewLine, subLines), foldName);

                if (subFold != null)
                {
                    return subFold;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the 1-based number of the first line exactly equal to the given text, or -1 if
        /// no line matches.
        /// </summary>
        private static int GetStartLineNumber(string text, string line)
        {
            var lines = text.Split(new [] { Environment.NewLine }, StringSplitOptions.None);

            for (var i = 0; i < lines.Length; i++)
            {
                if (string.Equals(lines[i], line))
                {
                    return i + 1;
                }
            }

            return -1;
        }

        /// <summary>
        /// A null bound gives an empty set, and a count of zero or less takes no lines.
        /// </summary>
        private static IEnumerable<string> GetSubSet(IEnumerable<string> input, int? start, int? end)
        {
            return start != null && end != null
                ?
                input.Skip(start.Value)
                     .Take(end.Value - start.Value)
                :
                new string[0];
        }
    }
}

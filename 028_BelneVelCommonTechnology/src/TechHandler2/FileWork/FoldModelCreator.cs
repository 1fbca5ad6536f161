/*
 * Builds a FoldModel by appending each source line after the previously added one, so folds open
 * and close in the tree as start and end markers are met. Each line is then stamped with its
 * zero-based position. One overload reads a code reader's text in one block and splits it, the
 * other reads a temporary store line by line.
 */
using System.Text.RegularExpressions;
using System;

namespace BelneVel.Common.Technology.TechHandler2.FileWork
{
    using BelneVel.Common.ApplicationServices.CodeEdit;

    internal class FoldModelCreator
    {
        public static readonly Regex RegexEndfold = new Regex(@"^\s*;\s*;?\s*ENDFOLD\b", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Compiled);

        public static readonly Regex RegexFoldModelFold = new Regex(@"^\s*;\s*;?\s*FOLD\b", RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Compiled);

      
        public static FoldModel Parse(ICodeRead file)
        {
            FoldModel foldModel = new FoldModel();
            FoldModelTextLine lastParsedLine = null;
            int lines;
            using (new MiniProfiler("FoldModelParseLineCount"))
            {
                lines = file.LineCount;
            }
                var codeTextLines = file.GetLines(0, lines).SplitLines();
            var lineNumber =0;
                foreach (var l in codeTextLines)
                {
                    // Block mode skips the per-line shift of following numbers and the recursive
                    // cache clear; the explicit number set next replaces the lazily derived one.
                    lastParsedLine = foldModel.InsertLine(lastParsedLine, l, true);
                    lastParsedLine.LineNumber = lineNumber++;
                }
      

            return foldModel;
        }

        public static FoldModel Parse(TemporaryFileStore file)
        {
            FoldModel foldModel = new FoldModel();
            FoldModelTextLine lastParsedLine = null;
            int lines = file.LineCount;


            for (int i=0; i<lines; i++)
            {
                var line = file.GetLine(i);
                lastParsedLine = foldModel.InsertLine(lastParsedLine, line, true);
                // The loop index is the line's zero-based position, so the first line gets 0 and
                // the last gets LineCount - 1.
                lastParsedLine.LineNumber = i;
            }

            return foldModel;
        }
    }
}

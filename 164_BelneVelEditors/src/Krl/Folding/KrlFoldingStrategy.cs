using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;
using BelneVel.Editors.Common.Folding;

namespace BelneVel.Editors.Krl.Folding
{
    /// <summary>
    /// Folds of a KRL file: every ;FOLD ... ;ENDFOLD block (titled with the fold's text, hidden folds
    /// closed) and, in source files when <see cref="FoldFunctions"/> is set, every routine from its
    /// DEF/DEFFCT line to its END/ENDFCT line.
    /// </summary>
    public class KrlFoldingStrategy : LandaliaFoldingStrategy
    {
        /// <summary>
        /// Fold routines too (not in data files).
        /// </summary>
        public bool FoldFunctions { get; set; } = true;

        /// <summary>
        /// Let a fold start at the first character of its line that is not white space, so the
        /// line's indentation stays visible when it is closed.
        /// </summary>
        public bool IndentFolds { get; set; } = true;

        /// <summary>
        /// New folds start closed.
        /// </summary>
        public bool FoldsClosedByDefault { get; set; }

        /// <summary>
        /// The file is a .dat file: it has no routines to fold.
        /// </summary>
        public bool IsDatFile { get; set; }

        public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            firstErrorOffset = -1;
            var foldings = new List<NewFolding>();
            var model = new FoldModel(document);
            foreach (Fold fold in model.TopLevelFolds)
            {
                this.AddFold(document, fold, foldings, ref firstErrorOffset);
            }

            if (this.FoldFunctions && !this.IsDatFile)
            {
                this.AddRoutines(document, foldings);
            }

            return foldings.OrderBy(f => f.StartOffset).ThenByDescending(f => f.EndOffset).ToList();
        }

        private void AddFold(TextDocument document, Fold fold, List<NewFolding> foldings, ref int firstErrorOffset)
        {
            if (fold.HasError)
            {
                if (fold.StartDocumentLine != null && (firstErrorOffset < 0 || fold.StartDocumentLine.Offset < firstErrorOffset))
                {
                    firstErrorOffset = fold.StartDocumentLine.Offset;
                }
            }
            else
            {
                int start = this.GetStartOffset(document, fold.StartDocumentLine);
                int end = fold.EndDocumentLine.EndOffset;
                if (end > start)
                {
                    foldings.Add(new NewFolding(start, end)
                    {
                        Name = fold.DisplayText,
                        DefaultClosed = this.FoldsClosedByDefault || fold.Hidden,
                    });
                }
            }

            foreach (Fold child in fold.Folds)
            {
                this.AddFold(document, child, foldings, ref firstErrorOffset);
            }
        }

        private void AddRoutines(TextDocument document, List<NewFolding> foldings)
        {
            DocumentLine defLine = null;
            foreach (DocumentLine line in document.Lines)
            {
                string text = document.GetText(line);
                if (KrlRegularExpressions.IsDefStatement(text))
                {
                    defLine = line;
                }
                else if (defLine != null && KrlRegularExpressions.IsEndStatement(text))
                {
                    int start = this.GetStartOffset(document, defLine);
                    if (line.EndOffset > start)
                    {
                        foldings.Add(new NewFolding(start, line.EndOffset)
                        {
                            Name = document.GetText(defLine).Trim(),
                            DefaultClosed = this.FoldsClosedByDefault,
                        });
                    }

                    defLine = null;
                }
            }
        }

        private int GetStartOffset(TextDocument document, DocumentLine line)
        {
            return this.IndentFolds ? TextUtilities.GetLeadingWhitespace(document, line).EndOffset : line.Offset;
        }
    }
}

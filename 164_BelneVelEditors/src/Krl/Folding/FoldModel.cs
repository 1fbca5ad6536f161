/*
 * Scans a KRL document line by line to build the fold tree and to find the attribute, DEF and END
 * lines. Refresh keeps a stack of open folds, so each ";FOLD" becomes a child of the innermost
 * open fold and each ";ENDFOLD" closes it. The constructor runs Refresh once, so Refresh has to be
 * called again after the document changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using ICSharpCode.AvalonEdit.Document;
using JetBrains.Annotations;

namespace BelneVel.Editors.Krl.Folding
{
    public class FoldModel
    {
        /// <summary>
        /// Lines starting with '&amp;' after optional whitespace, recorded as attribute lines only
        /// before the DEF line.
        /// </summary>
        private static readonly Regex AttributeRegex = new Regex(@"^\s*&\w+.*", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// The \b keeps "ENDIF" or "ENDLOOP" from matching, so only END, ENDDAT or ENDFCT as a
        /// whole word counts.
        /// </summary>
        private static readonly Regex DefEndRegex = new Regex(@"^\s*(ENDDAT|ENDFCT|END)\b(\s+.*)?", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// DEF, DEFDAT or DEFFCT needs whitespace after it.
        /// </summary>
        private static readonly Regex DefRegex = new Regex(@"^\s*(DEFDAT|DEFFCT|DEF)\s+", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private static readonly Regex EndfoldRegex = new Regex(@"^\s*;\s*ENDFOLD\b", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private static readonly Regex FoldRegex = new Regex(@"^\s*;\s*FOLD\b", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        private readonly TextDocument document;
        private List<Fold> children = new List<Fold>();

        public FoldModel([NotNull] TextDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException(nameof(document));
            }
            this.document = document;
            this.Refresh();
        }

        public FoldModel(string text) : this(new TextDocument(text))
        {
        }

        public DocumentLine DefEndLine { get; set; }

        public DocumentLine DefLine { get; set; }

        public DocumentLine LastAttributeLine { get; private set; }

        public ReadOnlyCollection<Fold> TopLevelFolds => new ReadOnlyCollection<Fold>(this.children);

        public void Refresh()
        {
            // Holds the open folds, innermost on top. Only the children list is rebuilt here.
            var currentFolds = new Stack<Fold>();
            this.children = new List<Fold>();

            foreach (var line in this.document.Lines)
            {
                var text = this.document.GetText(line);

                // FOLD and ENDFOLD are tested first in the else-if chain, so a fold marker line is
                // never taken as an attribute, DEF or END line.
                if (FoldRegex.IsMatch(text))
                {
                    var fold = new Fold(this.document, line);

                    if (!currentFolds.Any())
                    {
                        this.children.Add(fold);
                    }
                    else
                    {
                        var top = currentFolds.Peek();
                        top.AddFold(fold);
                    }

                    currentFolds.Push(fold);
                }
                else if (EndfoldRegex.IsMatch(text))
                {
                    // An ENDFOLD with no open fold is ignored. Folds still open at the end keep a
                    // null EndDocumentLine.
                    if (currentFolds.Any())
                    {
                        var fold = currentFolds.Pop();
                        fold.EndDocumentLine = line;
                    }
                }
                else if (this.DefLine == null && AttributeRegex.IsMatch(text))
                {
                    this.LastAttributeLine = line;
                }
                else if (this.DefLine == null && DefRegex.IsMatch(text))
                {
                    this.DefLine = line;
                }
                else if (this.DefEndLine == null && DefEndRegex.IsMatch(text))
                {
                    this.DefEndLine = line;
                }
            }
        }
    }
}

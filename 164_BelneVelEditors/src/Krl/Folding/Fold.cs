/*
 * Models one KRL fold in an AvalonEdit document: the start line holding ";FOLD", the end line set
 * later by FoldModel when the matching ENDFOLD is found, the parent and the nested folds linked
 * through AddFold. The title, the attribute flags and the parameter offset are all read from the
 * start line's text, and the title and flags are cached on first read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Krl.Folding
{
    public class Fold
    {
        private readonly TextDocument document;

        private readonly Regex foldText = new Regex(@"\s*;FOLD\s*(?<Text>[^;]+);?.*", RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        private readonly IList<Fold> folds = new List<Fold>();

        private FoldAttribute? attributes;

        private string displayText;

        public Fold(TextDocument document, DocumentLine startDocumentLine)
        {
            this.document = document;
            this.StartDocumentLine = startDocumentLine;
        }

        public string DisplayText
        {
            get
            {
                if (this.displayText != null)
                {
                    return this.displayText;
                }

                // The pattern needs at least one non-';' character after FOLD: for "  ;FOLD PTP P1
                // Vel=100 %;%{PE}" the title is "PTP P1 Vel=100 %".
                var titleTextMatch = this.foldText.Match(this.Text);
                if (titleTextMatch.Success)
                {
                    this.displayText = titleTextMatch.Groups["Text"].Value;
                    return this.displayText;
                }

                // Fallback when the pattern fails, e.g. ";FOLD;rest" becomes ";rest"; a ';' at
                // index 0 is kept because only an index above 0 cuts the text.
                this.displayText = this.Text.Replace(";FOLD", string.Empty).TrimStart(' ', '\t');
                var indexOfComment = this.displayText.IndexOf(';');
                if (indexOfComment > 0)
                {
                    this.displayText = this.displayText.Remove(indexOfComment);
                }

                return this.displayText;
            }
        }

        public DocumentLine EndDocumentLine { get; internal set; }

        public int? Endline => this.EndDocumentLine?.LineNumber;

        public bool Expert => (this.GetAttributes() & FoldAttribute.Expert) == FoldAttribute.Expert;

        /// <summary>
        /// A new wrapper is made on each read, but it shows the live list, so folds added later
        /// still appear.
        /// </summary>
        public ReadOnlyCollection<Fold> Folds => new ReadOnlyCollection<Fold>(this.folds);

        /// <summary>
        /// A fold whose ENDFOLD never came keeps a null EndDocumentLine and reports an error.
        /// </summary>
        public bool HasError => this.StartDocumentLine == null || this.EndDocumentLine == null;

        public bool Hidden => (this.GetAttributes() & FoldAttribute.Hidden) == FoldAttribute.Hidden;

        public int? Line => this.StartDocumentLine?.LineNumber;

        public int ParameterStartOffset
        {
            get
            {
                // Returns the absolute document offset of the second ';' on the start line: for
                // ";FOLD PTP;%{PE}" that is the line offset plus 9. With fewer than two, it
                // returns the line's end offset.
                var indexOf = this.Text.IndexOf(";", System.StringComparison.InvariantCulture);
                if (indexOf >= 0)
                {
                    var secondIndexOf = this.Text.IndexOf(";", indexOf + 1, System.StringComparison.InvariantCulture);
                    if (secondIndexOf >= 0)
                    {
                        return this.StartDocumentLine.Offset + secondIndexOf;
                    }
                }

                return this.StartDocumentLine.EndOffset;
            }
        }

        public Fold Parent { get; internal set; }

        public DocumentLine StartDocumentLine { get; internal set; }

        public string Text => this.document.GetText(this.StartDocumentLine);

        internal void AddFold(Fold childFold)
        {
            // Sets the back link before adding, so every child in folds points to this fold as
            // Parent.
            childFold.Parent = this;
            this.folds.Add(childFold);
        }

        private FoldAttribute GetAttributes()
        {
            if (!this.attributes.HasValue)
            {
                this.attributes = FoldAttributes.Parse(this.Text);
            }

            return this.attributes.Value;
        }
    }
}

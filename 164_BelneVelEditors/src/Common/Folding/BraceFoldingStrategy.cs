using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace BelneVel.Editors.Common.Folding
{
    /// <summary>
    /// Folding strategy that folds MASTER FILE structures.
    /// </summary>
    public class BraceFoldingStrategy : LandaliaFoldingStrategy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BraceFoldingStrategy"/> class.
        /// </summary>
        public BraceFoldingStrategy()
        {
            this.OpeningBrace = '{';
            this.ClosingBrace = '}';
        }

        /// <summary>
        /// Gets or sets the closing brace character.
        /// </summary>
        public char ClosingBrace { get; set; }

        /// <summary>
        /// Gets or sets the opening brace character.
        /// </summary>
        public char OpeningBrace { get; set; }

        /// <summary>
        /// Create <see cref="T:ICSharpCode.AvalonEdit.Folding.NewFolding" />s for the specified document and updates them.
        /// </summary>
        /// <param name="document">The document for which folding should be created.</param>
        /// <param name="firstErrorOffset">The first error offset.</param>
        /// <returns>
        /// Newly detected folds.
        /// </returns>
        public override IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            // -1 tells the folding manager that there is no parse error.
            firstErrorOffset = -1;
            return this.CreateNewFoldings(document);
        }

        /// <summary>
        /// Create <see cref="T:ICSharpCode.AvalonEdit.Folding.NewFolding" />s for the specified document and updates them.
        /// </summary>
        /// <param name="document">The document for which folding should be created.</param>
        /// <returns>
        /// Newly detected folds.
        /// </returns>
        public IEnumerable<NewFolding> CreateNewFoldings(ITextSource document)
        {
            var newFoldings = new List<NewFolding>();

            // The stack pairs each closing brace with the latest unmatched opening brace, so
            // nested blocks fold separately. Openings still unmatched at the end fold nothing.
            // Braces inside strings or comments count too.
            var startOffsets = new Stack<int>();
            int lastNewLineOffset = 0;
            char openingBrace = this.OpeningBrace;
            char closingBrace = this.ClosingBrace;
            for (var i = 0; i < document.TextLength; i++)
            {
                char c = document.GetCharAt(i);

                if (c == openingBrace)
                {
                    startOffsets.Push(i);
                    continue;
                }

                // A closing brace with no open brace pending is ignored.
                if (c == closingBrace && startOffsets.Count > 0)
                {
                    // A line break lies between the braces only if it came after the opening
                    // brace. Example: for "{\n}" the brace is at 0 and lastNewLineOffset is 2, so
                    // 0 < 2 folds offsets 0 to 3; for "{}", 0 < 0 gives no fold.
                    var startOffset = startOffsets.Pop();

                    // don't fold if opening and closing brace are on the same line
                    if (startOffset < lastNewLineOffset)
                    {
                        newFoldings.Add(new NewFolding(startOffset, i + 1));
                    }

                    continue;
                }

                if (c == '\n' || c == '\r')
                {
                    // For "\r\n" this is set twice and ends up after the '\n'.
                    lastNewLineOffset = i + 1;
                }
            }

            // Inner blocks close first and are therefore added first. Sorting by start offset
            // gives the order the AvalonEdit FoldingManager expects.
            newFoldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
            return newFoldings;
        }

        /// <summary>
        /// Updates the folding manager with new foldings.
        /// </summary>
        /// <param name="manager">The folding manager.</param>
        /// <param name="document">The document that was changed.</param>
        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            int firstErrorOffset;
            IEnumerable<NewFolding> newFoldings = this.CreateNewFoldings(document, out firstErrorOffset);
            // This overload takes AvalonEdit's FoldingManager; the inherited one takes a
            // LandaliaFoldingManager.
            manager.UpdateFoldings(newFoldings, firstErrorOffset);
        }
    }
}

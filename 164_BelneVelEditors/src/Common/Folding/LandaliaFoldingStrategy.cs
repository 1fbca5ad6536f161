using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace BelneVel.Editors.Common.Folding
{
    /// <summary>
    /// Base class for calculating foldings.
    /// </summary>
    public abstract class LandaliaFoldingStrategy
    {
        /// <summary>
        /// Create <see cref="T:ICSharpCode.AvalonEdit.Folding.NewFolding" />s for the specified document and updates them.
        /// </summary>
        /// <param name="document">The document for which folding should be created.</param>
        /// <param name="firstErrorOffset">The first error offset.</param>
        /// <returns>
        /// Newly detected folds.
        /// </returns>
        public abstract IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset);

        /// <summary>
        /// Updates the folding manager with new foldings.
        /// </summary>
        /// <param name="manager">The folding manager.</param>
        /// <param name="document">The document that was changed.</param>
        public void UpdateFoldings(LandaliaFoldingManager manager, TextDocument document)
        {
            // Derived strategies compute the folds and an error offset, and both are handed to the
            // manager unchanged. BraceFoldingStrategy always reports -1, meaning no error.
            int firstErrorOffset;
            IEnumerable<NewFolding> newFoldings = this.CreateNewFoldings(document, out firstErrorOffset);
            manager.UpdateFoldings(newFoldings, firstErrorOffset);
        }
    }
}

/*
 * Takes a text snapshot when the transaction is created and writes it back over the whole document
 * when the transaction closes without committing. Each child transaction takes its own snapshot of
 * the same document, so a rolled-back child restores the text as it stood when the child began.
 */
using System;

using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Document;

namespace BelneVel.Krl2.DataModel
{
    internal class DocumentTransaction : Transaction
    {
        private readonly ITextSource snapshot;

        public DocumentTransaction([NotNull] TextDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
            snapshot = Document.CreateSnapshot();
        }

        internal TextDocument Document { get; set; }

        protected override void OnClose(bool commitChanges)
        {
            if (!commitChanges)
            {
                // Restores by replacing the entire text, not by undoing individual edits.
                Document.Text = snapshot.Text;
            }
        }

        protected override Transaction CreateChildTransaction()
        {
            return new DocumentTransaction(Document);
        }
    }
}

// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>One change of a <see cref="TextDocument"/>: text removed and inserted at an offset.</summary>
    public class DocumentChangeEventArgs : EventArgs
    {
        public DocumentChangeEventArgs(int offset, string removedText, string insertedText)
        {
            this.Offset = offset;
            this.RemovedText = removedText ?? string.Empty;
            this.InsertedText = insertedText ?? string.Empty;
        }

        public int Offset { get; }

        public string RemovedText { get; }

        public string InsertedText { get; }

        public int RemovalLength => this.RemovedText.Length;

        public int InsertionLength => this.InsertedText.Length;

        /// <summary>The offset that <paramref name="offset"/> has after this change.</summary>
        public int GetNewOffset(int offset, AnchorMovementType movementType = AnchorMovementType.Default)
        {
            if (offset >= this.Offset && offset <= this.Offset + this.RemovalLength)
            {
                if (movementType == AnchorMovementType.BeforeInsertion)
                    return this.Offset;
                return this.Offset + this.InsertionLength;
            }
            if (offset > this.Offset)
                return offset + this.InsertionLength - this.RemovalLength;
            return offset;
        }

        /// <summary>The change that undoes this one.</summary>
        public DocumentChangeEventArgs Invert() => new DocumentChangeEventArgs(this.Offset, this.InsertedText, this.RemovedText);
    }
}

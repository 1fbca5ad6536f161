// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A position in a <see cref="TextDocument"/> that moves with the text around it.</summary>
    public sealed class TextAnchor
    {
        internal TextAnchor(TextDocument document, int offset)
        {
            this.Document = document;
            this.Offset = offset;
        }

        public event EventHandler Deleted;

        public TextDocument Document { get; }

        public int Offset { get; internal set; }

        public AnchorMovementType MovementType { get; set; }

        /// <summary>When false, the anchor is deleted once the text around it is removed.</summary>
        public bool SurviveDeletion { get; set; }

        public bool IsDeleted { get; private set; }

        public int Line => this.Document.GetLineByOffset(this.Offset).LineNumber;

        public int Column => this.Offset - this.Document.GetLineByOffset(this.Offset).Offset + 1;

        public TextLocation Location => this.Document.GetLocation(this.Offset);

        internal void Update(DocumentChangeEventArgs change)
        {
            if (this.IsDeleted)
                return;
            if (change.RemovalLength > 0 && !this.SurviveDeletion && this.Offset > change.Offset && this.Offset < change.Offset + change.RemovalLength)
            {
                this.IsDeleted = true;
                this.Deleted?.Invoke(this, EventArgs.Empty);
                return;
            }
            AnchorMovementType movement = this.MovementType;
            if (movement == AnchorMovementType.Default)
                movement = AnchorMovementType.BeforeInsertion;
            if (this.Offset == change.Offset + change.RemovalLength && change.RemovalLength > 0 && this.Offset > change.Offset)
                this.Offset = change.Offset + change.InsertionLength;
            else
                this.Offset = change.GetNewOffset(this.Offset, movement);
        }

        public override string ToString() => "[TextAnchor Offset=" + this.Offset + "]";
    }
}

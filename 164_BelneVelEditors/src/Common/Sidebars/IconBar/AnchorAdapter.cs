/*
 * Presents an editor text anchor through the sidebar's ITextAnchor interface by forwarding every
 * member to the wrapped anchor.
 */
using System;
using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Sidebars.IconBar
{
    /// <summary>
    /// A sidebar element's anchor over a text anchor of the document: moves with the text and is
    /// deleted with it.
    /// </summary>
    internal class AnchorAdapter : ITextAnchor
    {
        private readonly TextAnchor anchor;

        public AnchorAdapter(TextAnchor anchor)
        {
            this.anchor = anchor ?? throw new ArgumentNullException(nameof(anchor));
        }

        public event EventHandler Deleted
        {
            // Handlers are attached directly to the wrapped anchor, so removal must use the same
            // delegate.
            add { this.anchor.Deleted += value; }
            remove { this.anchor.Deleted -= value; }
        }

        public int Column => this.anchor.Column;

        public bool IsDeleted => this.anchor.IsDeleted;

        public int Line => this.anchor.Line;

        /// <summary>
        /// A new Location is built on each read from the anchor's current line and column.
        /// </summary>
        public Location Location => new Location(this.anchor.Line, this.anchor.Column);

        public AnchorMovementType MovementType
        {
            // The cast between the two enum types relies on their members having the same numeric
            // values.
            get { return (AnchorMovementType)this.anchor.MovementType; }
            set { this.anchor.MovementType = (ICSharpCode.AvalonEdit.Document.AnchorMovementType)value; }
        }

        public int Offset => this.anchor.Offset;

        public bool SurviveDeletion
        {
            get { return this.anchor.SurviveDeletion; }
            set { this.anchor.SurviveDeletion = value; }
        }
    }
}

using ICSharpCode.AvalonEdit.Document;

namespace BelneVel.Editors.Common.Folding
{
    /// <summary>
    /// A fold of the editor, held by a <see cref="LandaliaFoldingManager"/> and moved with the
    /// document's changes: its range, title and folded state.
    /// </summary>
    public class LandaliaFoldingSection : TextSegment
    {
        private bool isFolded;

        private string title;

        public LandaliaFoldingSection(LandaliaFoldingManager manager, int startOffset, int endOffset)
        {
            this.Manager = manager;
            this.StartOffset = startOffset;
            this.Length = endOffset - startOffset;
        }

        /// <summary>
        /// The manager holding the fold.
        /// </summary>
        public LandaliaFoldingManager Manager { get; }

        /// <summary>
        /// Gets or sets whether the fold is closed; changing it redraws the view.
        /// </summary>
        public bool IsFolded
        {
            get
            {
                return this.isFolded;
            }

            set
            {
                if (this.isFolded == value)
                {
                    return;
                }

                this.isFolded = value;
                this.Manager?.Redraw();
            }
        }

        /// <summary>
        /// Text shown for the closed fold.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
                this.Manager?.Redraw();
            }
        }

        /// <summary>
        /// The text the fold covers.
        /// </summary>
        public string TextContent => this.Manager?.Document == null ? string.Empty : this.Manager.Document.GetText(this.StartOffset, this.Length);

        /// <summary>
        /// Data the fold's creator attaches.
        /// </summary>
        public object Tag { get; set; }
    }
}

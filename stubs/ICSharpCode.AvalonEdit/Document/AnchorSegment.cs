// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A segment between two anchors, so it follows the text it covers.</summary>
    public sealed class AnchorSegment : ISegment
    {
        private readonly TextAnchor start;
        private readonly TextAnchor end;

        public AnchorSegment(TextAnchor start, TextAnchor end)
        {
            this.start = start ?? throw new ArgumentNullException(nameof(start));
            this.end = end ?? throw new ArgumentNullException(nameof(end));
        }

        public AnchorSegment(TextDocument document, ISegment segment)
            : this(document, segment.Offset, segment.Length)
        {
        }

        public AnchorSegment(TextDocument document, int offset, int length)
        {
            this.start = document.CreateAnchor(offset);
            this.start.SurviveDeletion = true;
            this.start.MovementType = AnchorMovementType.AfterInsertion;
            this.end = document.CreateAnchor(offset + length);
            this.end.SurviveDeletion = true;
            this.end.MovementType = AnchorMovementType.BeforeInsertion;
        }

        public int Offset => this.start.Offset;

        public int Length => Math.Max(0, this.end.Offset - this.start.Offset);

        public int EndOffset => Math.Max(this.start.Offset, this.end.Offset);

        public override string ToString() => "[AnchorSegment Offset=" + this.Offset + " Length=" + this.Length + "]";
    }
}

// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>A segment that a <see cref="TextSegmentCollection{T}"/> keeps in step with its document.</summary>
    public class TextSegment : ISegment
    {
        private int startOffset;
        private int length;

        public int StartOffset
        {
            get => this.startOffset;
            set
            {
                this.startOffset = value;
                this.OnSegmentChanged();
            }
        }

        public int EndOffset
        {
            get => this.startOffset + this.length;
            set
            {
                this.length = value < this.startOffset ? 0 : value - this.startOffset;
                this.OnSegmentChanged();
            }
        }

        public int Length
        {
            get => this.length;
            set
            {
                this.length = value < 0 ? 0 : value;
                this.OnSegmentChanged();
            }
        }

        internal object Owner { get; set; }

        int ISegment.Offset => this.startOffset;

        /// <summary>Called when the offsets were set (not when the collection moves the segment).</summary>
        protected virtual void OnSegmentChanged()
        {
        }

        internal void Move(int newStart, int newEnd)
        {
            this.startOffset = newStart;
            this.length = newEnd < newStart ? 0 : newEnd - newStart;
        }

        public override string ToString() => "[" + this.GetType().Name + " Offset=" + this.startOffset + " Length=" + this.length + "]";
    }
}

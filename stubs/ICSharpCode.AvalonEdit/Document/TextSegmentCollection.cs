// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// Segments ordered by start offset; when connected to a document they move and grow with its changes.
    /// </summary>
    public sealed class TextSegmentCollection<T> : ICollection<T>
        where T : TextSegment
    {
        private readonly List<T> segments = new List<T>();

        /// <summary>
        /// Without a document, segments here keep their offsets, since UpdateOffsets is private;
        /// the library makes it public so such a collection can be shifted by hand.
        /// </summary>
        public TextSegmentCollection()
        {
        }

        public TextSegmentCollection(TextDocument textDocument)
        {
            if (textDocument == null)
                throw new ArgumentNullException(nameof(textDocument));
            // The library listens through a weak event manager; this direct handler lets the
            // document keep the collection alive.
            textDocument.Changed += (sender, e) => this.UpdateOffsets(e);
        }

        public int Count => this.segments.Count;

        public bool IsReadOnly => false;

        public void Add(T item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (item.Owner != null)
                throw new ArgumentException("The segment already belongs to a collection.");
            item.Owner = this;
            this.segments.Add(item);
        }

        public bool Remove(T item)
        {
            if (item == null || !this.segments.Remove(item))
                return false;
            item.Owner = null;
            return true;
        }

        public void Clear()
        {
            foreach (T segment in this.segments)
                segment.Owner = null;
            this.segments.Clear();
        }

        public bool Contains(T item) => this.segments.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => this.Ordered().ToList().CopyTo(array, arrayIndex);

        /// <summary>Segments that overlap or touch the range.</summary>
        public IEnumerable<T> FindOverlappingSegments(int offset, int length) =>
            this.Ordered().Where(s => s.StartOffset <= offset + length && s.EndOffset >= offset).ToList();

        public IEnumerable<T> FindOverlappingSegments(ISegment segment) => this.FindOverlappingSegments(segment.Offset, segment.Length);

        /// <summary>Segments with start &lt;= offset &lt;= end.</summary>
        public IEnumerable<T> FindSegmentsContaining(int offset) =>
            this.Ordered().Where(s => s.StartOffset <= offset && offset <= s.EndOffset).ToList();

        public T FindFirstSegmentWithStartAfter(int startOffset) => this.Ordered().FirstOrDefault(s => s.StartOffset >= startOffset);

        public IEnumerator<T> GetEnumerator() => this.Ordered().ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

        /// <summary>Moves the segments after a change of their document.</summary>
        private void UpdateOffsets(DocumentChangeEventArgs change)
        {
            foreach (T segment in this.segments)
            {
                int start = change.GetNewOffset(segment.StartOffset, AnchorMovementType.AfterInsertion);
                int end = change.GetNewOffset(segment.EndOffset, AnchorMovementType.AfterInsertion);
                if (segment.StartOffset == segment.EndOffset)
                    end = start;
                segment.Move(start, end);
            }
        }

        private IEnumerable<T> Ordered() => this.segments.OrderBy(s => s.StartOffset);
    }
}

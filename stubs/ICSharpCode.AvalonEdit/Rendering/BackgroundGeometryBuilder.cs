// Stand-in for the AvalonEdit text editor library (not served as a package): only the members this code calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    /// <summary>Builds the background geometry of segments: one rectangle per line a segment covers.</summary>
    public sealed class BackgroundGeometryBuilder
    {
        private readonly List<Rect> rects = new List<Rect>();

        public double CornerRadius { get; set; }

        /// <summary>
        /// Stored but never read here, nor is BorderThickness; AvalonEdit's builder uses both when
        /// it builds the geometry.
        /// </summary>
        public bool AlignToWholePixels { get; set; }

        public double BorderThickness { get; set; }

        public void AddSegment(TextView textView, ISegment segment)
        {
            if (textView == null)
                throw new ArgumentNullException(nameof(textView));
            this.rects.AddRange(GetRectsForSegment(textView, segment));
        }

        /// <summary>The geometry of the added segments, or null when nothing was added.</summary>
        public Geometry CreateGeometry()
        {
            if (this.rects.Count == 0)
                return null;
            var group = new GeometryGroup();
            foreach (Rect rect in this.rects)
                group.Children.Add(new RectangleGeometry(rect, this.CornerRadius, this.CornerRadius));
            return group;
        }

        public static IEnumerable<Rect> GetRectsForSegment(TextView textView, ISegment segment, bool extendToFullWidthAtLineEnd = false)
        {
            TextDocument document = textView?.Document;
            if (document == null || segment == null)
                yield break;
            int start = Math.Max(0, Math.Min(segment.Offset, document.TextLength));
            int end = Math.Max(start, Math.Min(segment.EndOffset, document.TextLength));
            DocumentLine line = document.GetLineByOffset(start);
            // Walks every document line in the range, collapsed ones included, on a fixed
            // character grid; AvalonEdit measures the text of the visual lines shown.
            while (line != null && line.Offset <= end)
            {
                int from = Math.Max(start, line.Offset) - line.Offset;
                int to = Math.Min(end, line.EndOffset) - line.Offset;
                double top = (line.LineNumber - 1) * textView.DefaultLineHeight - textView.VerticalOffset;
                double right = extendToFullWidthAtLineEnd && end > line.EndOffset ? Math.Max(textView.ActualWidth, to * textView.WideSpaceWidth) : to * textView.WideSpaceWidth;
                yield return new Rect(from * textView.WideSpaceWidth - textView.HorizontalOffset, top, Math.Max(0, right - from * textView.WideSpaceWidth), textView.DefaultLineHeight);
                line = line.NextLine;
            }
        }
    }
}

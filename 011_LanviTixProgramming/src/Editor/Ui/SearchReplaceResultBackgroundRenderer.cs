/*
 * Highlights search results in the editor's selection layer. A caller fills CurrentResults, and on
 * each draw the renderer outlines and fills every listed result that touches the visible text
 * range. It uses a shared brush and a pen built from that brush; MarkerBrush replaces both
 * together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Search;

namespace LanviTix.Programming.Editor.Ui
{
    internal class SearchReplaceResultBackgroundRenderer : IBackgroundRenderer
    {
        /// <summary>
        /// The list instance is fixed, so callers update highlights by clearing and adding to it
        /// rather than by replacing it.
        /// </summary>
        public List<ISearchResult> CurrentResults { get; } = new List<ISearchResult>();

        private Brush markerBrush;
        private Pen markerPen;

        public SearchReplaceResultBackgroundRenderer()
        {
            markerBrush = Brushes.LightGreen;
            markerPen = new Pen(markerBrush, 1f);
        }

        public KnownLayer Layer => KnownLayer.Selection;

        /// <inheritdoc/>
        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            if (CurrentResults == null || !textView.VisualLinesValid)
            {
                return;
            }

            var visualLines = textView.VisualLines;
            if (visualLines.Count == 0)
            {
                return;
            }

            // The visible range runs from the offset of the first document line of the first
            // visual line to the end offset of the last document line of the last visual line.
            // This also covers any lines folded inside them.
            var viewStart = visualLines.First().FirstDocumentLine.Offset;
            var viewEnd = visualLines.Last().LastDocumentLine.EndOffset;

            // A result is drawn when its start or its end offset lies inside the visible range,
            // both bounds inclusive. For example, with a view of 100 to 500, a result from 90 to
            // 120 is drawn because its end lies inside.
            foreach (var result in CurrentResults.Where(r =>
                (viewStart <= r.Offset && r.Offset <= viewEnd) ||
                (viewStart <= r.EndOffset && r.EndOffset <= viewEnd)))
            {

                // Each result gets its own geometry, snapped to whole pixels with square corners.
                // A null geometry, returned when nothing of the segment can be built, is skipped.
                var geoBuilder = new BackgroundGeometryBuilder();
                geoBuilder.AlignToWholePixels = true;
                geoBuilder.CornerRadius = 0;
                geoBuilder.AddSegment(textView, result);
                var geometry = geoBuilder.CreateGeometry();
                if (geometry != null)
                {
                    drawingContext.DrawGeometry(markerBrush, markerPen, geometry);
                }
            }
        }

        /// <summary>
        /// Gets/Sets the background brush used for the current search highlighting.
        /// </summary>
        public Brush MarkerBrush
        {
            get { return markerBrush; }
            set
            {
                markerBrush = value;
                // The pen is rebuilt with a width of 1 so the outline always uses the same brush
                // as the fill.
                markerPen = new Pen(markerBrush, 1);
            }
        }
    }
}

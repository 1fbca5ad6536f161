/*
 * Paints colored background rectangles behind the text of an AvalonEdit text view, one set per
 * segment. UpdateSegments swaps in a new segment array under a lock and asks the attached view to
 * redraw the background layer. Draw then passes each segment to RenderSegment, which recursively
 * paints nested inner segments over their parent. AddToTextView should run before segments are
 * drawn, because full-line bands and icons read the stored view's width rather than the view
 * passed to Draw.
 */
namespace BelneVel.Editors.Controls
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media;
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Rendering;

    using BelneVel.Editors.Merge;

    /// <summary>
    /// Provides the on screen drawing of the <see cref="ColoredSegment"/>.
    /// </summary>
    public class ColoredSegmentsRenderer : IBackgroundRenderer, ITextViewConnect
    {
        /// <summary>
        /// Synchronization object.
        /// </summary>
        readonly object nodeChangeLock = new object();

        /// <summary>
        /// This flag deactivates icons since the control is shrinked.
        /// </summary>
        bool drawIcons = true;

        /// <summary>
        /// Gets the segments to print.
        /// </summary>
        public ColoredSegment[] Segments
        {
            // Null until UpdateSegments first runs; it is replaced as a whole array and never
            // modified in place.
            get; private set;
        }

        /// <summary>
        /// Gets the text view.
        /// </summary>
        TextView TextView
        {
            // Set by AddToTextView and cleared by RemoveFromTextView; it is used for redraw
            // requests and for the width in RenderSegment.
            get;
            set;
        }

        /// <summary>
        /// Interface method of <see cref="IBackgroundRenderer" />.
        /// </summary>
        /// <param name="textView">The text view to use.</param>
        /// <param name="drawingContext">The drawing context to use.</param>
        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            // Nothing is drawn before UpdateSegments has supplied segments.
            if (this.Segments == null)
            {
                return;
            }

            foreach (ColoredSegment segment in this.Segments)
            {
                // Passing true fills each rectangle with white first, so the segment's brush shows
                // over white instead of over whatever was drawn earlier in the layer.
                this.RenderSegment(textView, drawingContext, segment, true);
            }
        }

        /// <summary>
        /// Updates the currently printed node.
        /// </summary>
        /// <param name="segments">The segments to draw.</param>
        public void UpdateSegments(IEnumerable<ColoredSegment> segments)
        {
            lock (this.nodeChangeLock)
            {
                // ToArray snapshots the sequence, so later changes to the caller's collection
                // don't reach Draw; an empty sequence yields an empty array and draws nothing.
                this.Segments = segments.ToArray();
            }

            // Without an attached view the segments are still stored, but no redraw is requested.
            this.TextView?.InvalidateLayer(this.Layer);
        }

        /// <summary>
        /// Adds the specified text view to this rendering.
        /// </summary>
        /// <param name="textView">The text view.</param>
        public void AddToTextView(TextView textView)
        {
            this.TextView = textView;
        }

        /// <summary>
        /// Removes the specified text view from this rendering.
        /// </summary>
        /// <param name="textView">The text view.</param>
        public void RemoveFromTextView(TextView textView)
        {
            // The field is cleared whichever view is passed.
            this.TextView = null;
        }

        /// <summary>
        /// Gets the layer for the rendering.
        /// </summary>
        public KnownLayer Layer
        {
            get
            {
                // The background layer lies beneath the text, so the rectangles appear behind the
                // characters.
                return KnownLayer.Background;
            }
        }

        void RenderSegment(
                    TextView textView,
                    DrawingContext drawingContext,
                    ColoredSegment segment,
                    bool drawWhite = false)
        {
            // Each returned rectangle covers the part of the segment on one visual line.
            var rects = BackgroundGeometryBuilder.GetRectsForSegment(
                                                    textView,
                                                    new TextSegment
                                                    {
                                                        StartOffset = segment.StartOffset,
                                                        Length = segment.Length
                                                    });

            foreach (var item in rects)
            {
                if (segment.FullLine)
                {
                    // A full-line segment also gets a band from x = 0 across the whole view width,
                    // at the text rectangle's height.
                    var newRect = new Rect(0, item.Y, this.TextView.ActualWidth, item.Height);
                    drawingContext.DrawRectangle(segment.SegmentBackground, null, newRect);
                }

                if (drawWhite)
                {
                    // This runs after the full-line band, so the white covers only the text
                    // rectangle, which is then painted again with the segment brush.
                    drawingContext.DrawRectangle(Brushes.White, null, item);
                }

                drawingContext.DrawRectangle(segment.SegmentBackground, null, item);
                if (this.drawIcons && segment.Change != null)
                {
                    // The icon sits 16 units in from the right edge at the rectangle's top. For a
                    // width of 400 it is at (384, Y), and the circle of radius 8 is centered at
                    // (389, Y + 9).
                    Point iconPosition = new Point(this.TextView.ActualWidth - 16, item.Y);
                    drawingContext.DrawEllipse(
                                        segment.SegmentBackground,
                                        new Pen(Brushes.White, 1),
                                        new Point(iconPosition.X + 5, iconPosition.Y + 9),
                                        8,
                                        8);
                    Typeface fontTypeface = new Typeface(
                                                    new FontFamily("OCR A Extended"),
                                                    FontStyles.Normal,
                                                    FontWeights.Light,
                                                    FontStretches.Normal);
                    // The Change text is drawn in white at size 16 using the current UI culture.
                    // It is drawn once per rectangle, so a segment spanning three lines shows
                    // three icons.
                    drawingContext.DrawText(
                                new FormattedText(
                                    segment.Change,
                                    Thread.CurrentThread.CurrentUICulture,
                                    FlowDirection.LeftToRight,
                                    fontTypeface,
                                    16,
                                    Brushes.White),
                                iconPosition);
                }
            }

            if (segment.InnerSegments != null)
            {
                foreach (ColoredSegment innerSegments in segment.InnerSegments)
                {
                    // Inner segments are drawn after their parent, each with its own white
                    // underlay, so they paint over it at any nesting depth.
                    this.RenderSegment(textView, drawingContext, innerSegments, true);
                }
            }
        }
    }
}

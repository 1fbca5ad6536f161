/*
 * Stores text markers in a segment collection tied to the editor document and renders them in two
 * ways: Draw paints background fills and squiggly or dotted underlines on the background layer,
 * while ColorizeLine recolors the text itself for transparent and red-bold markers as lines are
 * built. Each add and remove path raises MarkerAdded or MarkerRemoved and asks the editor's
 * context-actions renderer to update. Adding and removing also invalidate the view so it repaints.
 * The constructor registers the instance as the text view's ITextMarkerService so other components
 * can find it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

using BelneVel.Editors.Common.Contracts;

namespace BelneVel.Editors.Common
{
    public class TextMarkerBackroundRenderer : DocumentColorizingTransformer, IBackgroundRenderer, ITextMarkerService
    {
        private readonly LandaliaTextEditor landaliaTextEditor;

        /// <summary>
        /// Created against the document, so AvalonEdit shifts each marker's offsets as the text is
        /// edited.
        /// </summary>
        private TextSegmentCollection<TextMarker> markers;

        /// <summary>
        /// Opacity applied to text under transparent-text markers, both to a marker's own
        /// foreground and to the existing text brush.
        /// </summary>
        double transparentTextOpacity = 0.5;

        public TextMarkerBackroundRenderer(LandaliaTextEditor landaliaTextEditor)
        {
            this.landaliaTextEditor = landaliaTextEditor;
            this.Markers = new TextSegmentCollection<TextMarker>(landaliaTextEditor.Document);
            landaliaTextEditor.TextArea.TextView.Services.AddService(typeof(ITextMarkerService), this);
        }
        

        /// <summary>
        /// The background layer means Draw runs behind the text.
        /// </summary>
        public KnownLayer Layer
        {
            get
            {
                return KnownLayer.Background;
            }
        }

        public event EventHandler<TextMarkerEventArgs> MarkerAdded;

        public event EventHandler<TextMarkerEventArgs> MarkerRemoved;

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            if (textView == null) throw new ArgumentNullException("textView");
            if (drawingContext == null) throw new ArgumentNullException("drawingContext");
            // Nothing is drawn while the visual lines are invalid or before a collection exists.
            if (markers == null || !textView.VisualLinesValid)
                return;

            ReadOnlyCollection<VisualLine> visualLines = textView.VisualLines;
            if (visualLines.Count == 0)
                return;

            // Only markers overlapping the visible span, from the first visible line's start to
            // the end of the last visible line, are looked up.
            int viewStart = visualLines.First().FirstDocumentLine.Offset;
            int viewEnd = visualLines.Last().LastDocumentLine.Offset + visualLines.Last().LastDocumentLine.Length;

            foreach (TextMarker marker in markers.FindOverlappingSegments(viewStart, viewEnd - viewStart))
            {
                if (marker.Background != null)
                {
                    // A new builder per marker keeps each fill separate; a corner radius of 2 and
                    // pixel alignment give crisp rounded boxes.
                    BackgroundGeometryBuilder geoBuilder = new BackgroundGeometryBuilder();

                    geoBuilder.AlignToWholePixels = true;
                    geoBuilder.CornerRadius = 2;
                    geoBuilder.AddSegment(textView, marker);

                    Geometry geometry = geoBuilder.CreateGeometry();

                    if (geometry != null)
                    {
                        var color = marker.Background.GetValueOrDefault();
                        SolidColorBrush brush = new SolidColorBrush(color);
                        brush.Freeze();
                        drawingContext.DrawGeometry(brush, null, geometry);
                    }
                }

                // Text-coloring types and None get no underline here; ColorizeLine handles the two
                // text-coloring types.
                if (marker.MarkerType != TextMarkerType.TransparentText &&
                    marker.MarkerType != TextMarkerType.RedBoldText &&
                    marker.MarkerType != TextMarkerType.None)
                {
                    // There is one rectangle per visual line the marker covers, so a marker
                    // spanning several lines gets an underline along the bottom edge of each
                    // piece.
                    foreach (Rect r in BackgroundGeometryBuilder.GetRectsForSegment(textView, marker, false))
                    {
                        Point startPoint = r.BottomLeft;
                        Point endPoint = r.BottomRight;

                        Pen usedPen = new Pen(new SolidColorBrush(marker.Color), marker.Thickness);
                        usedPen.Freeze();

                        switch (marker.MarkerType)
                        {
                            case TextMarkerType.SquigglyUnderline:
                                double offset = 2.5;

                                // Points are 2.5 apart, with at least 4: a 20-unit-wide rectangle
                                // gives 20 / 2.5 + 1 = 9 points, while a 5-unit one would give 3,
                                // which is raised to 4.
                                int count = Math.Max((int)((endPoint.X - startPoint.X) / offset) + 1, 4);

                                StreamGeometry geometry = new StreamGeometry();

                                using (StreamGeometryContext ctx = geometry.Open())
                                {
                                    ctx.BeginFigure(startPoint, false, false);
                                    ctx.PolyLineTo(CreatePoints(startPoint, offset, count).ToArray(), true, false);
                                }

                                geometry.Freeze();

                                drawingContext.DrawGeometry(Brushes.Transparent, usedPen, geometry);
                                break;

                            case TextMarkerType.DottedUnderlined:

                                // WPF dash lengths scale with pen width, so with a 2-unit pen the
                                // pattern is 2 units of dot and then 6 of gap, with rounded caps.
                                Pen underlinePen = new Pen(new SolidColorBrush(marker.Color), 2);
                                underlinePen.DashStyle = new DashStyle(new List<double> { 1, 3 }, 0);
                                underlinePen.DashCap = PenLineCap.Round;

                                startPoint.Y -= 2;
                                endPoint.Y -= 2;

                                drawingContext.DrawLine(underlinePen, startPoint, endPoint);
                                break;
                        }
                    }
                }
            }
        }

        public void AddMarker(TextMarker marker)
        {

            if (marker != null)
            {
                Markers.Add(marker);
                OnMarkerAdded(marker);
                // Invalidating the background layer repaints fills and underlines; text-coloring
                // markers also need a full Redraw so lines are rebuilt and ColorizeLine runs.
                Invalidate(KnownLayer.Background, marker.MarkerType == TextMarkerType.TransparentText || marker.MarkerType == TextMarkerType.RedBoldText);

                landaliaTextEditor.ContextActionsRenderer.Update();
            }
        }

        public void ClearAllMarkers()
        {
            // Off the UI thread, the call re-enters itself through a blocking Dispatcher.Invoke,
            // where CheckAccess then passes.
            if (landaliaTextEditor.Dispatcher.CheckAccess())
            {
                ClearAllMarkersSyncronized();
            }
            else
            {
                landaliaTextEditor.Dispatcher.Invoke(ClearAllMarkers);
            }
        }

        public MarkerRemovement PrepareRemove(string id)
        {
            // Matching markers are captured now; markers added later with the same id are not
            // included.
            List<TextMarker> markers = Markers.Where(marker => marker.Id == id).ToList();

            return new MarkerRemovement(this, markers);
        }

        public TextMarker GetMarker(int line, int column)
        {
            int offset = landaliaTextEditor.Document.GetOffset(line, column);

            return GetMarker(offset);
        }

        public TextMarker GetMarker(int offset)
        {
            foreach (TextMarker textMarker in Markers)
            {
                int startOffset = textMarker.Offset;
                if (textMarker.Length < 0)
                {
                    startOffset += textMarker.Length;
                }

                int endOffset = textMarker.Offset + Math.Abs(textMarker.Length);
                // Both ends are inclusive and the first match in collection order wins: a marker
                // at 5 with length 3 matches offsets 5 through 8.
                if (startOffset <= offset && endOffset >= offset)
                {
                    return textMarker;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same inclusive test as GetMarker, but collects every marker that contains the
        /// offset.
        /// </summary>
        public IList<TextMarker> GetMarkers(int offset)
        {
            List<TextMarker> list = new List<TextMarker>();
            foreach (TextMarker textMarker in Markers)
            {
                int startOffset = textMarker.Offset;
                if (textMarker.Length < 0)
                {
                    startOffset += textMarker.Length;
                }

                int endOffset = textMarker.Offset + Math.Abs(textMarker.Length);
                if (startOffset <= offset && endOffset >= offset)
                {
                    list.Add(textMarker);
                }
            }

            return list;
        }

        public void RemoveMarkers(int startOffset, int endOffset)
        {
            // Markers are selected by start offset only, inclusive at both ends; a marker that
            // starts before startOffset stays even if it overlaps the range.
            List<TextMarker> markersToRemove = Markers.Where(textMarker => textMarker.Offset >= startOffset && textMarker.Offset <= endOffset).ToList();
            foreach (TextMarker marker in markersToRemove)
            {
                Markers.Remove(marker);
            }

            // MarkerRemoved is raised even when no marker matched, with an empty list.
            OnMarkerRemoved(markersToRemove);
            Invalidate(KnownLayer.Background, markersToRemove.Any(m => m.MarkerType == TextMarkerType.TransparentText || m.MarkerType == TextMarkerType.RedBoldText));

            landaliaTextEditor.ContextActionsRenderer.Update();
        }

        public TextMarker GetNextMarker(int offset)
        {
            TextMarker nextTextMarker = null;
            foreach (TextMarker textMarker in Markers)
            {
                if (textMarker.Offset > offset)
                {
                    // Picks the smallest start strictly after offset; because the test is
                    // greater-or-equal, the marker enumerated last wins among equal starts.
                    if (nextTextMarker == null || nextTextMarker.Offset >= textMarker.Offset)
                    {
                        nextTextMarker = textMarker;
                    }
                }
            }

            return nextTextMarker;
        }

        public TextMarker GetPreviousMarker(int offset)
        {
            TextMarker previousTextMarker = null;
            foreach (TextMarker textMarker in Markers)
            {
                if (textMarker.Offset < offset)
                {
                    // Mirrors GetNextMarker: the largest start strictly before offset, with ties
                    // going to the marker enumerated last.
                    if (previousTextMarker == null || previousTextMarker.Offset <= textMarker.Offset)
                    {
                        previousTextMarker = textMarker;
                    }
                }
            }

            return previousTextMarker;
        }

        public void RemoveMarkers(string id)
        {
            List<TextMarker> markers = Markers.Where(marker => marker.Id == id).ToList();

            RemoveMarkers(markers);
        }

        public TextSegmentCollection<TextMarker> Markers
        {
            get { return markers; }
            set { markers = value; }
        }

        /// <summary>
        /// Unlike the range overload, this always forces a full redraw and also queues each visible
        /// line for redraw.
        /// </summary>
        public void RemoveMarkers(IList<TextMarker> markersToRemove)
        {
            foreach (TextMarker marker in markersToRemove)
            {
                Markers.Remove(marker);
            }

            OnMarkerRemoved(markersToRemove);
            Invalidate(KnownLayer.Background, true);
            Update();

            landaliaTextEditor.ContextActionsRenderer.Update();
        }

        protected override void ColorizeLine(DocumentLine line)
        {
            if (markers == null)
            {
                return;
            }
            int lineStart = line.Offset;
            int lineEnd = lineStart + line.Length;
            // Only markers that recolor text are handled here; the other types are drawn in Draw.
            var markersOnLine = markers
                .FindOverlappingSegments(lineStart, line.Length)
                .Where(m => m.MarkerType == TextMarkerType.TransparentText || 
                            m.MarkerType == TextMarkerType.RedBoldText);
            foreach (TextMarker marker in markersOnLine)
            {
                // This is the painting code
                Brush foregroundBrush = null;
                double opacity = 1;
                // A marker's own foreground color is used at transparentTextOpacity; without one,
                // the existing text brush is faded instead, through the opacity value below.
                if (marker.Foreground != null)
                {
                    var color = marker.Foreground.GetValueOrDefault();
                    foregroundBrush = new SolidColorBrush(color);
                    foregroundBrush.Opacity = transparentTextOpacity;
                    foregroundBrush.Freeze();
                }
                else
                {
                    opacity = transparentTextOpacity;
                }
                // Red-bold replaces any foreground brush, so such markers always draw in full red
                // and bold, even without a Foreground color.
                if (marker.MarkerType == TextMarkerType.RedBoldText)
                {
                    foregroundBrush = Brushes.Red;
                }
                // The marker range is clipped to this line: a marker spanning 40 to 60 on a line
                // covering 50 to 80 is applied to 50 to 60.
                ChangeLinePart(
                    Math.Max(marker.StartOffset, lineStart), // startOffset
                    Math.Min(marker.EndOffset, lineEnd), // endOffset
                    (VisualLineElement element) =>
                    {
                        if (foregroundBrush != null)
                        {
                            element.TextRunProperties.SetForegroundBrush(foregroundBrush);
                            if (marker.MarkerType == TextMarkerType.RedBoldText)
                            {
                                Typeface tf = element.TextRunProperties.Typeface;
                                element.TextRunProperties.SetTypeface(new Typeface(tf.FontFamily, FontStyles.Normal, FontWeights.Bold, tf.Stretch)
                                    );
                            }
                        }
                        else if (opacity < 1)
                        {
                            Brush currentForeground = element.TextRunProperties.ForegroundBrush;
                            // Changing a clone leaves the original brush's opacity untouched;
                            // Freeze makes the clone immutable.
                            var clone = currentForeground.Clone();
                            clone.Opacity = opacity;
                            clone.Freeze();
                            element.TextRunProperties.SetForegroundBrush(clone);
                        }
                    }
                );
            }
        }

        private static IEnumerable<Point> CreatePoints(Point start, double offset, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Odd indices are raised by offset, so the points alternate between the baseline
                // and offset above it, which forms the zigzag.
                yield return new Point(start.X + i * offset, start.Y - ((i + 1) % 2 == 0 ? offset : 0));
            }
        }

        /// <summary>
        /// Reached only on the UI thread through ClearAllMarkers; the markers are copied before
        /// clearing so the event can report them.
        /// </summary>
        void ClearAllMarkersSyncronized()
        {
            List<TextMarker> removedMarkers = Markers.ToList();
            Markers.Clear();
            OnMarkerRemoved(removedMarkers);

            landaliaTextEditor.ContextActionsRenderer.Update();
        }

        /// <summary>
        /// InvalidateLayer repaints only the background drawing; redraw also rebuilds the visual
        /// lines so colorizing changes appear.
        /// </summary>
        private void Invalidate(KnownLayer knownLayer, bool redraw = false)
        {
            landaliaTextEditor.TextArea.TextView.InvalidateLayer(knownLayer);

            if (redraw)
            {
                landaliaTextEditor.TextArea.TextView.Redraw();
            }
        }

        private void OnMarkerAdded(TextMarker addedMarkers)
        {
            // Wraps the single marker in a list; RemovedMarkers stays the default empty list.
            MarkerAdded?.Invoke(this, new TextMarkerEventArgs() { AddedMarkers = new List<TextMarker> { addedMarkers } });
        }

        private void OnMarkerRemoved(IList<TextMarker> removedMarkers)
        {
            MarkerRemoved?.Invoke(this, new TextMarkerEventArgs() { RemovedMarkers = removedMarkers });
        }

        private void Update()
        {
            // Each visible line is queued for redraw at Normal priority; nothing happens when the
            // visual lines are invalid.
            if (landaliaTextEditor.TextArea.TextView.VisualLinesValid)
            {
                foreach (VisualLine line in landaliaTextEditor.TextArea.TextView.VisualLines)
                {
                    landaliaTextEditor.TextArea.TextView.Redraw(line, System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
        }
    }
}

/*
 * Paints the debugger's line highlights into the text view's background layer from the state held
 * by a DebuggerPositionElement. Each Draw fills a rounded rectangle for the run line, the advance
 * line and every call stack line. It may then add a small state badge with a label to the right,
 * chosen by the element's InterpreterState through a lookup table built once in the constructor.
 * The rectangle covers the trimmed text of the line or, in full line mode, the whole line or a
 * folded section that contains it. Suspend and Resume gate all drawing without removing the
 * renderer from the text view.
 */
namespace BelneVel.Editors.Common.Debugging
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Rendering;
    using Folding;
    using JetBrains.Annotations;
    using Properties;

    /// <summary>
    ///     Renders the current debugger position.
    /// </summary>
    public class DebuggerPositionRenderer : IBackgroundRenderer, ITextViewConnect
    {
        /// <summary>
        /// Maps each InterpreterState to whether and how a badge is drawn; a state missing from the
        /// map draws no badge.
        /// </summary>
        private readonly Dictionary<InterpreterState, InterpreterRenderingInfo> interpreterRendering;
        private LandaliaFoldingManager foldingManager;

        #region Construction

        /// <summary>
        ///     Initializes a new instance of the <see cref="DebuggerPositionRenderer" /> class.
        /// </summary>
        /// <param name="debuggerPositionElement">The current debugger position item</param>
        /// <exception cref="ArgumentNullException" />
        public DebuggerPositionRenderer([NotNull] DebuggerPositionElement debuggerPositionElement) {
            PositionElement = debuggerPositionElement ?? throw new ArgumentNullException(nameof(debuggerPositionElement));
            BorderPen = new Pen(Brushes.DarkGray, 0.5);
            BorderPen.Freeze();

            // A thicker border in the advance colour marks a line that is both the run line and
            // the advance line.
            MixedBorderPen = new Pen(DebuggerBrushes.AdvanceRunPointerBrush, 1.5);
            MixedBorderPen.Freeze();

            FullLineMode = false;

            interpreterRendering = InitializeInterpreterRendering();
        }

        #endregion Construction

        #region Overrides

        /// <inheritdoc />
        public void Draw(TextView textView, DrawingContext drawingContext) {
            if (IsSuspended)
                return;

            if (PositionElement.Line.Equals(PositionElement.AdvanceLine))
            {
                if (PositionElement.Line > 0)
                    DrawLine(textView, drawingContext, PositionElement.Line, DebuggerBrushes.ProgramRunPointerBrush, MixedBorderPen);
            }
            else
            {
                if (PositionElement.Line > 0)
                    DrawLine(textView, drawingContext, PositionElement.Line, DebuggerBrushes.ProgramRunPointerBrush, BorderPen);

                if (PositionElement.AdvanceLine > 0)
                    DrawLine(textView, drawingContext, PositionElement.AdvanceLine, DebuggerBrushes.AdvanceRunPointerBrush, BorderPen);
            }

            // Call stack lines are drawn after the pointers, so where they overlap the inactive
            // fill covers them. Only interrupt entries pass flash as true.
            foreach (var callStackItem in PositionElement.Callstack)
                if (callStackItem.Line > 0)
                    DrawLine(textView, drawingContext, callStackItem.Line, DebuggerBrushes.InactiveBackgroundBrush, BorderPen,
                        callStackItem.Interrupt);
        }

        /// <inheritdoc />
        public KnownLayer Layer => KnownLayer.Background;

        #endregion Overrides

        #region Properties

        public Pen BorderPen { get; }

        /// <summary>
        ///     Gets or sets a value indicating whether the renderer renders the current run position over the whole rendered line,
        ///     e.g. If a single line spans on two display rows, both rows will be part of the segment
        ///     indicating the run position. Also, line folds that obscurre the current run position line will
        ///     be unfolded.
        /// </summary>
        public bool FullLineMode { get; set; }

        public bool IsActive { get; set; }

        public bool IsSuspended { get; private set; }

        public Pen MixedBorderPen { get; }

        public DebuggerPositionElement PositionElement { get; }

        #endregion Properties

        #region ITextViewConnect

        /// <inheritdoc />
        public void AddToTextView(TextView textView) {
            // Stays null if the text view has no LandaliaFoldingManager service; full line mode
            // then ignores folds.
            foldingManager = (LandaliaFoldingManager)textView.Services.GetService(typeof(LandaliaFoldingManager));
        }

        /// <inheritdoc />
        public void RemoveFromTextView(TextView textView) {
            foldingManager = null;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Suspension only makes Draw return early; the renderer stays installed and keeps its
        /// settings.
        /// </summary>
        public void Resume() {
            IsSuspended = false;
        }

        public void Suspend() {
            IsSuspended = true;
        }

        #endregion Public methods

        #region Static methods

        private static void DrawInterpreterState(DrawingContext drawingContext, bool flash,
            InterpreterRenderingInfo info, Rect rect) {

            // Must be a visible visual line
            if (rect.Location.Y <= 0)
                return;

            // Places a 7 by 7 badge 5 units right of the highlight, centred vertically. For
            // example, a rect at X 0, width 200, Y 40 and height 17 gives a badge at 205, 45.
            var x = rect.Location.X + rect.Width + 5;
            var y = rect.Location.Y + ((rect.Height - 7) / 2);

            var interruptCircleRect = new Rect(
                new Point(x, y),
                new Size(7, 7));

            // A state with Render true draws its coloured square and label. Other states draw only
            // the flash icon and an Interrupt label, and only for interrupted call stack lines.
            if (info.Render)
            {
                drawingContext.DrawRectangle(info.Brush, info.Pen, interruptCircleRect);

                var typeface = new Typeface(new FontFamily("Areal"), 
                    FontStyles.Italic, 
                    FontWeights.Light, 
                    FontStretches.Normal);

                // The label starts 11 units right of the badge's left edge, leaving a 4-unit gap
                // after its 7-unit width, and 1 unit above its top.
                drawingContext.DrawText(new FormattedText(info.Text, System.Threading.Thread.CurrentThread.CurrentUICulture,
                    FlowDirection.LeftToRight, typeface, 9d, DebuggerBrushes.DebuggerInfoTextBrush),
                    new Point(interruptCircleRect.X + 11, interruptCircleRect.Y - 1));
            }
            else
            {
                if (flash)
                {
                    drawingContext.DrawImage(DebuggerIcons.Flash, interruptCircleRect);
                    var typeface = new Typeface(new FontFamily("Areal"), 
                        FontStyles.Italic, 
                        FontWeights.Light,
                    FontStretches.Normal);

                    drawingContext.DrawText(new FormattedText("Interrupt", System.Threading.Thread.CurrentThread.CurrentUICulture,
                        FlowDirection.LeftToRight, typeface, 9d, DebuggerBrushes.DebuggerInfoTextBrush),
                        new Point(interruptCircleRect.X + 11, interruptCircleRect.Y - 1));
                }
            }
        }

        /// <summary>
        /// Active, Free and Unknown get no badge. End, Reset and Stop each get their own fill, a
        /// 1-unit border in their border brush and a localized label.
        /// </summary>
        private Dictionary<InterpreterState, InterpreterRenderingInfo> InitializeInterpreterRendering() {
            return new Dictionary<InterpreterState, InterpreterRenderingInfo>
            {
                {InterpreterState.Active, new InterpreterRenderingInfo(false)},
                {
                    InterpreterState.End, new InterpreterRenderingInfo(true, DebuggerBrushes.InterpreterStateEndBrush,
                        new Pen(DebuggerBrushes.InterpreterStateEndBorderBrush, 1d))
                    {
                        Text = Resources.InterpreterStateEnd
                    }
                },
                {InterpreterState.Free, new InterpreterRenderingInfo(false)},
                {
                    InterpreterState.Reset, new InterpreterRenderingInfo(true, DebuggerBrushes.InterpreterStateResetBrush,
                        new Pen(DebuggerBrushes.InterpreterStateResetBorderBrush, 1d))
                    {
                        Text = Resources.InterpreterStateReset
                    }
                },
                {
                    InterpreterState.Stop, new InterpreterRenderingInfo(true, DebuggerBrushes.InterpreterStateStopBrush,
                        new Pen(DebuggerBrushes.InterpreterStateStopBorderBrush, 1d))
                    {
                        Text = Resources.InterpreterStateStopped
                    }
                },
                {InterpreterState.Unknown, new InterpreterRenderingInfo(false)},
            };
        }

        private void DrawLine(TextView textView, DrawingContext drawingContext, Int32 lineToRender, Brush brush, Pen borderPen, bool flash = false) {
            // A null segment means nothing is drawn for that line. It comes from a line past the
            // end, a blank or whitespace-only line, or a caught AvalonEdit error.
            var segmentToDraw = GetSegmentToDraw(textView.Document, lineToRender);

            if (segmentToDraw == null)
                return;

            // Only the first rectangle is used, so a wrapped line highlights its first visual row.
            // With no rectangle, FirstOrDefault yields a zero-sized rect at the origin, which is
            // then widened by 2. Its badge is skipped because Y is 0.
            var rect = BackgroundGeometryBuilder.GetRectsForSegment(textView, segmentToDraw).FirstOrDefault();
            rect = new Rect(rect.Location, new Size(rect.Width + 2, rect.Height));
            drawingContext.DrawRoundedRectangle(brush, borderPen, rect, 1d, 1d);

            // The badge is drawn for every highlighted line, so a state with Render true labels
            // the run, advance and each call stack line alike.
            if (interpreterRendering.TryGetValue(PositionElement.InterpreterState, out var info))
                DrawInterpreterState(drawingContext, flash, info, rect);
        }

        private TextSegment GetFullLineSegment(TextDocument document, Int32 lineToRender) {
            // A line number past the end yields null instead of throwing.
            if (document.LineCount < lineToRender)
                return null;

            var currentLine = document.GetLineByNumber(lineToRender);

            if (foldingManager != null) {
                LandaliaFoldingSection foldingToUnfold = null;

                // Walks the containing foldings in reverse order and keeps the last folded one
                // seen, which is the first folded one in the manager's order. Its whole span then
                // replaces the line.
                foreach (var folding in foldingManager.GetFoldingsContaining(currentLine.Offset).Reverse())
                {
                    if (folding.IsFolded)
                        foldingToUnfold = folding;
                }

                if (foldingToUnfold != null)
                    return new TextSegment
                    {
                        StartOffset = foldingToUnfold.StartOffset,
                        EndOffset = foldingToUnfold.EndOffset
                    };
            }

            // No fold here, take the whole line as segment
            return new TextSegment
            {
                StartOffset = currentLine.Offset,
                EndOffset = currentLine.EndOffset
            };
        }

        /// <summary>
        /// Only ArgumentOutOfRangeException is caught and turned into null; other exceptions
        /// propagate out of Draw.
        /// </summary>
        private TextSegment GetSegmentToDraw(TextDocument document, Int32 lineToRender) {
            try 
            {
                if (FullLineMode)
                    return GetFullLineSegment(document, lineToRender);

                return GetSegmentWithoutWhitespaces(document, lineToRender);
            }
            catch (ArgumentOutOfRangeException)
            {
                // in very rare cases, AvalonEdit fails internally
                return null;
            }
        }

        private TextSegment GetSegmentWithoutWhitespaces(TextDocument document, Int32 lineToRender) {
            if (document.LineCount < lineToRender) {
                return null;
            }

            var line = document.GetLineByNumber(lineToRender);
            // Trims leading and trailing whitespace. For example, the line "  MOV X" at offset 100
            // gives start 102 and end 107.
            var start = TextUtilities.GetWhitespaceAfter(document, line.Offset).EndOffset;
            var end = TextUtilities.GetWhitespaceBefore(document, line.EndOffset).Offset;

            // An empty or whitespace-only line gives start >= end and returns null, so it is never
            // highlighted.
            if (start >= end)
                return null;

            return new TextSegment()
            {
                StartOffset = start,
                EndOffset = end
            };
        }

        #endregion Static methods

        #region Nested types

        /// <summary>
        /// Describes one interpreter state's badge. The one-argument constructor serves states with
        /// Render false, whose Brush and Pen stay null and are not read by DrawInterpreterState.
        /// </summary>
        internal class InterpreterRenderingInfo
        {
            private string text;

            public InterpreterRenderingInfo(Boolean render) {
                Render = render;
            }

            public InterpreterRenderingInfo(bool render, [NotNull] Brush brush, [NotNull] Pen pen)
            {
                Brush = brush ?? throw new ArgumentNullException(nameof(brush));
                Pen = pen ?? throw new ArgumentNullException(nameof(pen));
                Render = render;
            }

            internal Brush Brush { get; set; }

            internal Pen Pen { get; set; }

            internal Boolean Render { get; set; }

            /// <summary>
            /// Never returns null, so FormattedText always receives a string even when no label was
            /// set.
            /// </summary>
            internal String Text {
                get { return text ?? string.Empty; }
                set { text = value; }
            }
        }

        #endregion Nested types
    }
}

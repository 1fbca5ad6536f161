/*
 * Tracks where a debugged program is: the current run line, an optional advance line and a call
 * stack. It shows them as a sidebar arrow and, once attached, through a DebuggerPositionRenderer
 * that it installs as a background renderer. Move records the line and works out whether it lies
 * above, inside or below the visible lines, so the arrow is either drawn beside its line or pinned
 * to the top or bottom edge through ProvidePosition. Attach must run before Update, and before
 * IsActive or FullLineMode can reach a renderer; Detach undoes its steps. Scrolling calls Move
 * again so the edge state stays current.
 */
namespace BelneVel.Editors.Common.Debugging
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using ICSharpCode.AvalonEdit.Rendering;
    using Sidebars;
    using Sidebars.IconBar;
    using Properties;

    public class DebuggerPositionElement : IPositionBasedSidebarElement, ISidebarElement, ISidebarElementSource, ISidebarElementToolTip
    {
        private readonly IList<CallStackItem> callStack = new List<CallStackItem>();
        private readonly LandaliaTextEditor editor;
        private bool fullLineMode;
        private bool isAboveVisibleLines;
        private bool isActive;
        private bool isBelowVisibleLines;
        private DebuggerPositionRenderer lineRenderer;
        private TextView textView;

        public DebuggerPositionElement(LandaliaTextEditor editor) {
            this.editor = editor;
            Line = 1;
            IsActive = true;
        }

        /// <summary>
        /// True only while the run line lies outside the visible lines, which is exactly when
        /// ProvidePosition can return a rectangle.
        /// </summary>
        public bool RenderAtPosition => isAboveVisibleLines || isBelowVisibleLines;

        #region IPositionBasedSidebarElement implementation

        /// <inheritdoc />
        public Rect ProvidePosition(Size renderSize, int imageSize) {
            // Pins the square icon to the top edge when the line is above the view, or to the
            // bottom edge when below. For example, height 300 and imageSize 16 give Y 284.
            if (isAboveVisibleLines) {
                return new Rect(0, 0, imageSize, imageSize);
            }
            if (isBelowVisibleLines) {
                return new Rect(0, renderSize.Height - imageSize, imageSize, imageSize);
            }
            throw new InvalidOperationException("This must not happen ! ! !");
        }

        #endregion

        #region ISidebarElement implementation

        public event EventHandler Changed;

        public int Column => 1;

        public ImageSource Image {
            get {
                if (isAboveVisibleLines) {
                    return DebuggerIcons.ArrowUpYellow;
                }
                if (isBelowVisibleLines) {
                    return DebuggerIcons.ArrowDownYellow;
                }
                // When the run line and the advance line coincide, one mixed arrow stands for
                // both.
                if (Line.Equals(AdvanceLine)) {
                    return PointArrived ? DebuggerIcons.ArrowRightMixed : DebuggerIcons.ArrowRightMixedBuckled;
                }
                return PointArrived ? DebuggerIcons.ArrowRightYellow : DebuggerIcons.ArrowRightBuckled;
            }
        }

        public int Line { get; private set; }

        public bool RenderWhenHiddenByFold => true;

        public ISidebar Sidebar { get; set; }

        public int ZOrder => int.MaxValue;

        public void Remove() {
            Sidebar?.Remove(this);
        }

        #endregion

        #region ISidebarElementSource implemenation

        public IEnumerable<ISidebarElement> GetChildren() {
            // Only a positive advance line produces a child, and Attach sets it to -1. New child
            // elements are created on each enumeration.
            if (AdvanceLine > 0)
                yield return new AdvanceRunPointerElement(AdvanceLine);

            foreach (var callStackItem in callStack)
                yield return new CallStackElement(callStackItem.Line);
        }

        public bool IsRendered => true;

        #endregion

        #region ISidebarElementToolTip implementation

        public object GetToolTip() {
            // A line of 0 or below, or one that differs from the advance line, falls back to the
            // plain program pointer text.
            if (Line > 0) {
                if (Line.Equals(AdvanceLine))
                    return Resources.ProgramAndAdvanceRunPointer;
            }

            return Resources.ProgramPointer;
        }

        #endregion

        public int AdvanceLine { get; set; }

        #region Callstack

        public IList<CallStackItem> Callstack => callStack;

        #endregion Callstack

        public LandaliaTextEditor Editor => editor;

        public bool FullLineMode {
            get { return fullLineMode; }

            set {
                fullLineMode = value;
                if (lineRenderer != null)
                    lineRenderer.FullLineMode = value;
            }
        }

        public bool IsActive {
            get { return isActive; }

            set {
                isActive = value;
                // The background layer is invalidated so the renderer's new state is painted
                // without waiting for another change.
                if (lineRenderer != null) {
                    lineRenderer.IsActive = value;
                    Editor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
                }
            }
        }

        public InterpreterState InterpreterState { get; set; }

        public bool IsAttached { get; set; }

        public bool PointArrived { get; set; }

        public TextView TextView => textView ?? (textView = Editor.TextArea.TextView);

        #region Public methods

        public void Attach() {
            if (IsAttached)
                return;

            // Resets both lines to -1, so the renderer draws no highlight until real lines are
            // assigned.
            Line = -1;
            AdvanceLine = -1;
            lineRenderer = new DebuggerPositionRenderer(this) { FullLineMode = FullLineMode };
            // Index 0 places this renderer before every background renderer already present, so it
            // paints first.
            Editor.TextArea.TextView.BackgroundRenderers.Insert(0, lineRenderer);
            Editor.Sidebar.Add(this);
            Editor.TextArea.TextView.ScrollOffsetChanged += OnTextViewScrollOffsetChanged;
            IsAttached = true;
        }

        public void Detach() {
            if (IsAttached) {
                if (Editor.Sidebar != null)
                    Editor.Sidebar.Remove(this);
                Editor.TextArea.TextView.BackgroundRenderers.Remove(lineRenderer);
                Editor.TextArea.TextView.ScrollOffsetChanged -= OnTextViewScrollOffsetChanged;
                lineRenderer = null;
            }
            IsAttached = false;
        }

        public void Move(int line) {
            if (Editor == null)
                throw new InvalidOperationException(
                    "No attached editor available ! Use the Attach(LandaliaTextEditor editor) method to attach the CurrentLineElement to an editor");
            Line = line;
            // A line below 1 clears both edge flags and returns without raising Changed.
            if (Line < 1) {
                isAboveVisibleLines = false;
                isBelowVisibleLines = false;
                return;
            }

            if (TextView.VisualLinesValid && textView.VisualLines.Count > 0) {
                if (TextView.VisualLines[0].LastDocumentLine.LineNumber > line) {
                    isAboveVisibleLines = true;
                    isBelowVisibleLines = false;
                }
                else if (TextView.VisualLines[textView.VisualLines.Count - 1].FirstDocumentLine.LineNumber < line) {
                    isBelowVisibleLines = true;
                    isAboveVisibleLines = false;
                }
                else {
                    isBelowVisibleLines = false;
                    isAboveVisibleLines = false;
                }
            }
            RaiseChanged();
        }

        public void Update() {
            // Resumes the renderer just for the invalidation, then restores its previous suspended
            // state. lineRenderer must already exist, which requires Attach.
            var currentlyIsSuspended = lineRenderer.IsSuspended;
            lineRenderer.Resume();
            TextView.InvalidateLayer(KnownLayer.Background);
            if (currentlyIsSuspended)
                lineRenderer.Suspend();
        }

        #endregion

        #region Event invocator

        protected virtual void RaiseChanged() {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Re-evaluates the edge state for the unchanged line after each scroll.
        /// </summary>
        private void OnTextViewScrollOffsetChanged(object sender, EventArgs e) {
            Move(Line);
        }

        #endregion
    }
}

/*
 * Extends the line number margin so it also draws sidebar icons and lets the user click, drag and
 * open menus or tooltips on them. On each render, the sidebar elements are flattened and grouped
 * by line. One icon set is drawn per visual line, and line numbers are drawn only for lines that
 * got no icon and are not in ExternalRenderedLines. Mouse handling maps a pointer position to a
 * document line, picks the element with the highest ZOrder on that line, and forwards input to it.
 * A drag begins on left mouse down over a draggable element and ends in a Drop on mouse up. The
 * displayed numbers are shifted down by a cached module attribute count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using ICSharpCode.AvalonEdit.Utils;
using BelneVel.Editors.Common;
using BelneVel.Editors.Common.Sidebars;
using BelneVel.Editors.Common.Sidebars.IconBar;

namespace LanviTix.Programming.Editor.Ui
{
    internal class SimIconBarLineNumberMargin : LineNumberMargin
    {
        /// <summary>
        /// Lines listed here are treated as already drawn by someone else, so no line number is
        /// printed for them. Any change to the collection triggers a repaint.
        /// </summary>
        private readonly ObservableCollection<int> externalRenderedLines;

        /// <summary>
        /// This brush is used to mark the caret line while the editor does not have keyboard focus.
        /// </summary>
        private readonly SolidColorBrush unfocusedHighlightBrush;

        /// <summary>
        /// The drag fields are set by StartDragDrop and cleared by CancelDragDrop. dragStarted only
        /// turns true once the pointer has moved far enough vertically.
        /// </summary>
        private double dragDropCurrentPoint;
        private double dragDropStartPoint;
        private bool dragStarted;

        private ISidebarElement dragedElement;
        private Size pixelSize;

        /// <summary>
        /// Null means the count must be recomputed. It is cleared whenever the text, the document
        /// or the text view changes.
        /// </summary>
        private int? moduleAttributeCount;

        public SimIconBarLineNumberMargin(LandaliaTextEditor landaliaTextEditor, Sidebar sidebar)
        {
            TextEditor = landaliaTextEditor;
            Sidebar = sidebar;
            pixelSize = PixelSnapHelpers.GetPixelSize(this);

            externalRenderedLines = new ObservableCollection<int>();
            externalRenderedLines.CollectionChanged += this.OnExternalRenderedLinesChanged;

            // Throws if the resource is missing or is not a Color, because of the unboxing cast.
            var staticResource = (Color)TextEditor.FindResource("ThemeIdP1Color");
            this.unfocusedHighlightBrush = new SolidColorBrush(staticResource)
            {
                Opacity = .2
            };                        
        }

        public LandaliaTextEditor TextEditor { get; }

        protected override Size MeasureOverride(Size availableSize)
        {
            var size = base.MeasureOverride(availableSize);
            // The margin is never narrower than 18 pixels, even when the line numbers need less
            // width.
            return new Size(Math.Max(size.Width, 18), size.Height);
        }

        public ISidebarElement ClickedElement { get; private set; }

        public int ClickedLine { get; private set; }

        public Sidebar Sidebar { get; }

        public IList<int> ExternalRenderedLines
        {
            get { return externalRenderedLines; }
        }

        /// <inheritdoc />
        protected override void OnRender(DrawingContext drawingContext)
        {
            var textView = TextView;
            var renderSize = RenderSize;
            if (textView == null || !textView.VisualLinesValid)
            {
                return;
            }

            // A copy is used because RenderSidebarElements adds lines to it. Adding those lines to
            // the observable collection itself would raise CollectionChanged and request another
            // repaint from inside rendering.
            var renderedLines = new List<int>(externalRenderedLines);

            this.RenderSidebarElements(drawingContext, renderSize, textView, renderedLines);
            var caretPositionLine = TextEditor.TextArea.Caret.Line;
            var textEditorHasKeyboardFocus = TextEditor.IsKeyboardFocusWithin;

            foreach (var visualLine in textView.VisualLines)
            {
                var line = visualLine.FirstDocumentLine.LineNumber;

                // A line that received an icon, or that was marked externally, shows no number.
                if (renderedLines.Contains(line))
                {
                    continue;
                }

                var tf = TextFormatterFactory.CreateFormattedText(
                    this,
                    this.GetLineNumberText(line),
                    this.typeface,
                    this.emSize,
                    (Brush)GetValue(Control.ForegroundProperty));

                // The Y position comes from the top of the line's first text line, converted from
                // document space into margin space by subtracting the vertical scroll offset.
                var visualPosition = visualLine.GetTextLineVisualYPosition(visualLine.TextLines[0], VisualYPosition.TextTop);

                if (!textEditorHasKeyboardFocus && caretPositionLine == line)
                {
                    drawingContext.DrawRectangle(unfocusedHighlightBrush, null, new Rect(0, visualPosition - textView.VerticalOffset, renderSize.Width + 2, 17));
                }

                // The number is right-aligned against the margin's right edge.
                drawingContext.DrawText(tf, new Point(renderSize.Width - tf.Width, visualPosition - textView.VerticalOffset));
            }
        }

        /// <summary>
        /// Returns 0 when there is no text view or no visual line under the pointer. Document lines
        /// start at 1, so callers treat 0 as meaning no line.
        /// </summary>
        protected int GetLineFromMousePosition(MouseEventArgs e)
        {
            var textView = TextView;
            if (textView == null)
            {
                return 0;
            }
            var pos = e.GetPosition(textView);
            // The pointer Y is relative to the viewport, so the scroll offset is added to get the
            // visual top used by GetVisualLineFromVisualTop.
            double visualTop = pos.Y + textView.ScrollOffset.Y;
            return GetLineFromMousePosition(textView, visualTop);
        }
        
        protected int GetLineFromMousePosition()
        {
            var textView = TextView;
            if (textView == null)
            {
                return  0;
            }

            var mousePos = Mouse.GetPosition(textView);
            var vp = mousePos.Y + textView.ScrollOffset.Y;
            return GetLineFromMousePosition(textView, vp);
        }

        protected int GetLineFromMousePosition(TextView textView, double visualTop)
        {
            var visualLine = textView.GetVisualLineFromVisualTop(visualTop);
            if (visualLine == null)
            {
                return 0;
            }
            // Over a folded section this gives the first document line of the fold.
            return visualLine.FirstDocumentLine.LineNumber;
        }

        /// <inheritdoc />
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            // Every point counts as a hit, so empty areas of the margin still receive mouse
            // events.
            return new PointHitTestResult(this, hitTestParameters.HitPoint);
        }

        /// <inheritdoc />
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            // Losing capture, for example to another window, abandons any drag in progress.
            CancelDragDrop();
            base.OnLostMouseCapture(e);
        }

        /// <inheritdoc />
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // ClickedElement and ClickedLine are only meaningful while MouseDownInternal runs, for
            // example inside ShowContextMenuOverride. They are reset to null and -1 right after it
            // returns.
            this.MouseDownInternal(e);
            this.ClickedElement = null;
            this.ClickedLine = -1;
        }

        /// <inheritdoc />
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragedElement != null)
            {
                dragDropCurrentPoint = e.GetPosition(this).Y;
                // For example, with a start of 40 and a current Y of 45, the drag begins only if 5
                // exceeds the system minimum vertical drag distance. Until then a release counts
                // as a click and does not drop.
                if (Math.Abs(dragDropCurrentPoint - dragDropStartPoint) > SystemParameters.MinimumVerticalDragDistance)
                {
                    dragStarted = true;
                }
                InvalidateVisual();
            }
        }

        protected virtual void OnMouseLeftButtonUpOverride(MouseButtonEventArgs e)
        {

        }

        /// <inheritdoc />
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            base.OnMouseUp(e);
            var line = GetLineFromMousePosition(e);

            // A pending drag always ends here. The element receives Drop only if the drag actually
            // started and the release is over a line; otherwise the release falls through to click
            // handling.
            if (!e.Handled && dragedElement != null)
            {
                if (dragStarted && line != 0)
                {
                    if (dragedElement is ISidebarElementInputHandler textEditorUIElement)
                    {
                        textEditorUIElement.Drop(line);
                        e.Handled = true;
                    }
                }

                CancelDragDrop();
            }

            // The topmost element on the released line may consume the release. If it does not,
            // and the left button was released, the overridable left-button hook runs.
            if (!e.Handled && line != 0)
            {
                var clickOnSidebarElement = GetElementFromLine(line);
                if (clickOnSidebarElement != null)
                {
                    if (clickOnSidebarElement is ISidebarElementInputHandler textEditorUIElement)
                    {
                        textEditorUIElement.MouseUp(e);
                        if (e.Handled)
                        {
                            return;
                        }
                    } 
                }

                if (e.ChangedButton == MouseButton.Left && TextView != null)
                {
                    OnMouseLeftButtonUpOverride(e);
                }
            }
        }

        /// <inheritdoc />
        protected override void OnDocumentChanged(TextDocument oldDocument, TextDocument newDocument)
        {
            base.OnDocumentChanged(oldDocument, newDocument);
            if (oldDocument != null)
            {
                oldDocument.TextChanged -= OnTextChanged;
            }

            // The attribute count depends on the document's text, so the cached value is discarded
            // when the document is swapped.
            moduleAttributeCount = null;

            if (newDocument != null)
            {
                newDocument.TextChanged += OnTextChanged;
            }
        }

        /// <inheritdoc />
        protected override void OnTextViewChanged(TextView oldTextView, TextView newTextView)
        {
            // Handlers are detached from the old view before the base switches views and attached
            // to the new one afterwards. This keeps redraw requests tied to the current view only.
            if (oldTextView != null)
            {
                oldTextView.VisualLinesChanged -= OnRedrawRequested;
                Sidebar.RedrawRequested -= OnRedrawRequested;
            }

            base.OnTextViewChanged(oldTextView, newTextView);

            if (newTextView != null)
            {
                newTextView.VisualLinesChanged += OnRedrawRequested;
                Sidebar.RedrawRequested += OnRedrawRequested;
            }

            moduleAttributeCount = null;
            InvalidateVisual();
        }

        /// <inheritdoc />
        protected override void OnToolTipOpening(ToolTipEventArgs e)
        {
            var line = GetLineFromMousePosition();
            var element = GetElementFromLine(line);
            // When the element under the pointer has no tooltip, the event is marked handled so
            // that no tooltip opens.
            if (element is ISidebarElementToolTip toolTipElement)
            {
                ToolTip = toolTipElement.GetToolTip();
            }
            else
            {
                e.Handled = true;
            }
        }

        protected virtual void ShowContextMenuOverride(MouseButtonEventArgs e, ISidebarElement element)
        {
        }

        protected virtual void ShowContextMenuOverride(MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Queues a source element's children for later processing. It returns true for a source
        /// whose IsRendered is false, meaning only its children are drawn and not the source
        /// itself.
        /// </summary>
        private static bool CheckForMultiElement(ISidebarElement element, Queue<ISidebarElement> sortingQueue)
        {
            if (element is ISidebarElementSource elementSource)
            {
                foreach (var child in elementSource.GetChildren())
                {
                    sortingQueue.Enqueue(child);
                }

                if (!elementSource.IsRendered)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A visual line spanning more than one document line has a fold collapsed inside it.
        /// </summary>
        private static bool HasFoldedLines(VisualLine line)
        {
            return
                line.FirstDocumentLine.LineNumber != line.LastDocumentLine.LineNumber;
        }

        private string GetLineNumberText(int lineNumber)
        {
            var lineNumberText = lineNumber - this.GetModuleAttributeCount();
            if (lineNumberText <= 0)
            {
                return string.Empty;
            }

            return lineNumberText.ToString(CultureInfo.CurrentCulture);
        }

        private int GetModuleAttributeCount()
        {
            if (!this.moduleAttributeCount.HasValue)
            {
                // With no text view the cache stays null, so the count is read as 0 and recomputed
                // on the next call.
                this.moduleAttributeCount = this.TextView?.GetKrlModuleAttributeCount();
            }

            return this.moduleAttributeCount.GetValueOrDefault();
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            this.moduleAttributeCount = null;
        }

        private void OnExternalRenderedLinesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            InvalidateVisual();
        }

        private void RenderSidebarElements(DrawingContext drawingContext, Size renderSize, TextView textView, IList<int> alreadyRenderedLines)
        {
            // Each line maps to its elements sorted by ZOrder. A second map keeps, per line, the
            // highest-ZOrder element that must still be shown when that line is folded away.
            var sidebarElements = new Dictionary<int, SortedList<decimal, ISidebarElement>>();
            var allwaysVisibleElements = new Dictionary<int, ISidebarElement>();

            // Elements are processed breadth-first, so children of source elements are handled
            // after the top-level elements.
            var sortingQueue = new Queue<ISidebarElement>(Sidebar.Elements);

            while (sortingQueue.Count > 0)
            {
                var element = sortingQueue.Dequeue();

                if (element is IPositionBasedSidebarElement positionBasedElement && positionBasedElement.RenderAtPosition)
                {
                    // Position-based elements are drawn where they ask to be, at the margin's
                    // horizontal center, and take no part in line grouping.
                    drawingContext.DrawImage(GetImage(element), Center(positionBasedElement.ProvidePosition(renderSize, 16)));
                    continue;
                }

                if (CheckForMultiElement(element, sortingQueue))
                {
                    continue;
                }

                if (!sidebarElements.TryGetValue(element.Line, out var elementSortingList))
                {
                    var elements = new SortedList<decimal, ISidebarElement>(new ZOrderComparer())
                    {
                        { element.ZOrder, element }
                    };

                    sidebarElements[element.Line] = elements;
                }
                else
                {
                    sidebarElements[element.Line].Add(element.ZOrder, element);
                }

                
                if (element.RenderWhenHiddenByFold)
                {
                    if (!allwaysVisibleElements.TryGetValue(element.Line, out var alwaysVisibleElement) || element.ZOrder > alwaysVisibleElement.ZOrder)
                    {
                        allwaysVisibleElements[element.Line] = element;
                    }
                }
            }

            foreach (var line in textView.VisualLines)
            {
                foreach (var element in GetElementsForLine(sidebarElements, allwaysVisibleElements, line)) 
                {
                    // Icons are centered vertically on the middle of the visual line's first text
                    // line.
                    var visualPosition = line.GetTextLineVisualYPosition(line.TextLines[0], VisualYPosition.LineMiddle) - textView.VerticalOffset;
                    // While being dragged, the element is drawn half transparent at its original
                    // line.
                    var drag = Equals(this.dragedElement, element) && this.dragStarted;
                    DrawElement(drawingContext, element, visualPosition, drag);
                    // Recording the line here is what stops OnRender from printing a number under
                    // the icon.
                    alreadyRenderedLines.Add(line.FirstDocumentLine.LineNumber);
                }
            }


            if (this.dragedElement != null && this.dragStarted)
            {
                // A second, opaque copy follows the pointer at its current Y during the drag.
                DrawElement(drawingContext, this.dragedElement, this.dragDropCurrentPoint);
            }
        }

        /// <summary>
        /// Only the horizontal position is pixel-snapped, to a 16-pixel box centered in the margin.
        /// </summary>
        private Rect Center(Rect rect)
        {
            // Only the horizontal position is snapped; the vertical position is the rectangle's
            // top as given by the element.
            return new Rect(PixelSnapHelpers.Round(this.RenderSize.Width / 2 - 8, this.pixelSize.Width),
                    rect.Y, 16, 16);
        }

        private void CancelDragDrop()
        {
            if (dragedElement != null)
            {
                // The fields are cleared before ReleaseMouseCapture. That call raises
                // OnLostMouseCapture, which calls this method again, and the second call then
                // finds no drag and does nothing.
                dragedElement = null;
                dragStarted = false;

                if (TextView?.Services.GetService(typeof(TextArea)) is TextArea textArea)
                {
                    textArea.PreviewKeyDown -= this.TextAreaPreviewKeyDown;
                }

                ReleaseMouseCapture();
                InvalidateVisual();
            }
        }

        private void DrawElement(DrawingContext drawingContext, ISidebarElement element, double y, bool withOpacity = false)
        {
            if (withOpacity)
            {
                drawingContext.PushOpacity(.5);
            }

            // The 16-by-16 box is centered on the margin's middle and on y, and both coordinates
            // are snapped to device pixels.
            var rect = new Rect(
                    PixelSnapHelpers.Round(this.RenderSize.Width / 2 - 8, this.pixelSize.Width),
                    PixelSnapHelpers.Round(y - 8, this.pixelSize.Height),
                    16, 16);
            drawingContext.DrawImage(GetImage(element), rect);

            if (withOpacity)
            {
                drawingContext.Pop();
            }
        }

        /// <summary>
        /// Unlike rendering, this search also considers source elements themselves, whether or not
        /// they are rendered. Among elements on the line it returns the one with the highest
        /// ZOrder, keeping the earliest on ties. It returns null if no element is on the line.
        /// </summary>
        private ISidebarElement GetElementFromLine(int line)
        {
            ISidebarElement returnElement = null;
            var sortingQueue = new Queue<ISidebarElement>(Sidebar.Elements);

            while (sortingQueue.Count > 0)
            {
                var element = sortingQueue.Dequeue();

                if (element is ISidebarElementSource elementSource)
                {
                    foreach (var child in elementSource.GetChildren())
                    {
                        sortingQueue.Enqueue(child);
                    }
                }

                if (element.Line == line)
                {
                    if (returnElement == null || element.ZOrder > returnElement.ZOrder)
                    {
                        returnElement = element;
                    }
                }
            }

            return returnElement;
        }

        private IEnumerable<ISidebarElement> GetElementsForLine(Dictionary<int, SortedList<decimal, ISidebarElement>> sidebarElements, Dictionary<int, ISidebarElement> allwaysVisibleElements, VisualLine line)
        {
            var line1 = line.FirstDocumentLine.LineNumber;

            // For a folded visual line, the always-visible elements are yielded for each line from
            // the first document line up to the line before its last document line. After that
            // come all elements of the first line in ZOrder.
            if (HasFoldedLines(line) && allwaysVisibleElements.Count > 0)
            {
                for (int i = line1; i < line.LastDocumentLine.LineNumber; i++)
                {
                    if (allwaysVisibleElements.TryGetValue(i, out var element))
                    {
                        yield return element;
                    }
                }
            }

            if (sidebarElements.TryGetValue(line1, out var value))
            {
                foreach (var element in value.Values)
                {
                    yield return element;
                }
            }
        }

        private ImageSource GetImage(ISidebarElement element)
        {
            return element.Image;
        }

        private void MouseDownInternal(MouseButtonEventArgs e)
        {
            // Any earlier drag is dropped before a new press is processed, and the base handler
            // then gets the first chance to handle the event.
            CancelDragDrop();

            base.OnMouseDown(e);

            if (e.Handled)
            {
                return;
            }

            var line = GetLineFromMousePosition(e);

            // Presses that land below the last line, or with no view, are ignored.
            if (line <= 0)
            {
                return;
            }

            ClickedLine = line;

            var clickOnElement = GetElementFromLine(line);

            if (clickOnElement != null)
            {
                ClickedElement = clickOnElement;

                // An element that does not implement the input handler interface gets no MouseDown
                // call, cannot be dragged, and falls back to the margin's own context menu hook.
                var textEditorUIElement = clickOnElement as ISidebarElementInputHandler;
                if (textEditorUIElement != null)
                {
                    textEditorUIElement.MouseDown(e);

                    if (e.Handled)
                    {
                        return;
                    }
                }

                if (e.ChangedButton == MouseButton.Left)
                {
                    // A drag starts only if the element allows it and mouse capture succeeds.
                    // Capture keeps move and up events coming to this margin even when the pointer
                    // leaves it.
                    if (textEditorUIElement?.AllowDrag == true && CaptureMouse())
                    {
                        StartDragDrop(clickOnElement, e);
                        e.Handled = true;
                        return;
                    }
                }
                else
                {
                    if (textEditorUIElement?.HasContextMenu == true)
                    {
                        textEditorUIElement.ShowContextMenu(e);
                    }
                    else
                    {
                        ShowContextMenuOverride(e, clickOnElement);
                    }

                    if (e.Handled)
                    {
                        return;
                    }
                }
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                ShowContextMenuOverride(e);
                if (e.Handled)
                {
                    return;
                }
            }

            // Left presses not handled earlier are still marked handled here, so they do not
            // propagate further.
            if (e.ChangedButton == MouseButton.Left)
            {
                e.Handled = true;
            }
        }

        private void OnRedrawRequested(object sender, EventArgs e)
        {
            // Repaint is skipped while visual lines are invalid; OnRender would bail out in that
            // state anyway.
            if (TextView != null && TextView.VisualLinesValid)
            {
                InvalidateVisual();
            }
        }

        private void StartDragDrop(ISidebarElement bm, MouseEventArgs e)
        {
            dragedElement = bm;
            dragDropStartPoint = dragDropCurrentPoint = e.GetPosition(this).Y;

            if (TextView?.Services.GetService(typeof(TextArea)) is TextArea textArea)
            {
                // While dragging, any key in the text area cancels the drag.
                textArea.PreviewKeyDown += this.TextAreaPreviewKeyDown;
            }
        }

        private void TextAreaPreviewKeyDown(object sender, KeyEventArgs e)
        {
            CancelDragDrop();

            if (e.Key == Key.Escape)
            {
                // Escape is also marked handled, so that it acts only as a drag cancel. Other keys
                // still reach the text area.
                e.Handled = true;
            }
        } 
    }
}

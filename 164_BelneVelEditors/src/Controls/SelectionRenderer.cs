/*
 * Draws the shared selection on one merge editor. The selected element is read from the text
 * view's shared selection service and mapped to this editor's node. An element with inner elements
 * gets a full-width box around the node's line, and any other element gets a box around just the
 * node's text span. Drawing happens in the Selection layer.
 */
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using JetBrains.Annotations;
using BelneVel.Editors.Merge;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace BelneVel.Editors.Controls
{
    internal class SelectionRenderer : IBackgroundRenderer
    {
        private readonly MergeEditor editor;

        public KnownLayer Layer { get; } = KnownLayer.Selection;

        public SelectionRenderer(MergeEditor editor)
        {
            this.editor = editor;
        }

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            var element = (textView.Services.GetService(typeof (ISharedSelection)) as ISharedSelection)?.SelectedElement;
            if (element == null)
            {
                return;
            }

            var node = editor.GetNode(element);
            // Nothing is drawn when this side has no node for the element or the node turns off
            // selection rendering.
            if (node == null || !node.RenderSelection)
            {
                return;
            }

            var lineSelected = HasInnerElemens(element);
            ISegment textSegment;
            textSegment = lineSelected ? textView.Document.GetLineByNumber(node.Line) : CreateSegment(textView.Document, node);

            var rects = BackgroundGeometryBuilder.GetRectsForSegment(textView, textSegment);
            foreach (var rect in rects)
            {
                // Spans the whole view width from x = 0 and is used only when a whole line is
                // selected.
                var backgroundRect = new Rect(0, rect.Y, textView.ActualWidth, rect.Height);
                var pen = new Pen(new SolidColorBrush(Colors.Blue), 2);
                if (lineSelected)
                {
                    drawingContext.DrawRectangle(null, pen, backgroundRect);
                }
                else
                {
                    drawingContext.DrawRectangle(null, pen, rect);
                }
            }
        }

        private ISegment CreateSegment(TextDocument document, IMergeNode node)
        {
            // The node's line and column must map to a valid offset, and the span takes the node's
            // length.
            var startOffset = document.GetOffset(node.Line, node.Column);
            var textSegment = new TextSegment();
            textSegment.StartOffset = startOffset;
            textSegment.Length = node.Length;
            return textSegment;
        }

        private bool HasInnerElemens(IMergeElement element)
        {
            return element.InnerElements != null && element.InnerElements.Any();
        }
    }
}

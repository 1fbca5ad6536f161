/*
 * Keeps the caret position visible in an AvalonEdit editor while keyboard focus is elsewhere. It
 * paints a 2-pixel-wide, half-transparent bar at the caret on the background layer. AttachTo
 * creates an instance and registers it with the editor's text view. Each focus change invalidates
 * that layer, so the bar is drawn or left out on the next render. Remove detaches both the handler
 * and the renderer.
 */
namespace LanviTix.Programming.Editor.Ui.Renderer
{
    using System.Windows;
    using System.Windows.Media;
    using ICSharpCode.AvalonEdit;
    using ICSharpCode.AvalonEdit.Document;
    using ICSharpCode.AvalonEdit.Rendering;

    public class UnfocusedCaretHighlightRenderer : IBackgroundRenderer
    {
        private readonly TextEditor textEditor;

        private readonly Brush brush;

        private UnfocusedCaretHighlightRenderer(TextEditor textEditor)
        {
            this.textEditor = textEditor;
            textEditor.IsKeyboardFocusWithinChanged += OnIsKeyboardFocusWithinChanged;
            // FindResource throws when the key cannot be found, and the cast requires the resource
            // to be a Color.
            var theme = (Color)textEditor.FindResource("ThemeIdP1Color");
            brush = new SolidColorBrush(theme) { Opacity = 0.5d };
        }

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            // Drawing nothing while focus is inside the editor leaves the normal caret as the only
            // marker.
            if (textEditor.Document == null || textEditor.IsKeyboardFocusWithin)
                return;

            textView.EnsureVisualLines();

            // A one-character segment starting at the caret, used only to find the caret's
            // on-screen location.
            var segment = new TextSegment
            {
                StartOffset = textEditor.TextArea.Caret.Offset,
                EndOffset = textEditor.TextArea.Caret.Offset + 1,
                Length = 1
            };

            foreach (Rect r in BackgroundGeometryBuilder.GetRectsForSegment(textView, segment, extendToFullWidthAtLineEnd: false))
            {
                // Only the rectangle's location and height are used, so the drawn bar is 2 pixels
                // wide whatever the character's width.
                drawingContext.DrawRectangle(brush, null, new Rect(r.Location, new Size(2, r.Height)));
            }
        }

        public KnownLayer Layer
        {
            get { return KnownLayer.Background; }
        }

        public static void AttachTo(TextEditor textEditor)
        {
            var renderer = new UnfocusedCaretHighlightRenderer(textEditor);
            textEditor.TextArea.TextView.BackgroundRenderers.Add(renderer);
        }

        public void Remove()
        {
            textEditor.IsKeyboardFocusWithinChanged -= OnIsKeyboardFocusWithinChanged;
            textEditor.TextArea.TextView.BackgroundRenderers.Remove(this);
        }

        private void OnIsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            textEditor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
        }
    }
}

/*
 * Shows a search/replace panel floating over an editor text area by making it the only visual
 * child of an adorner on that area. The panel is laid out over the adorner's full size.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Editing;

namespace LanviTix.Programming.Editor.Ui
{
    internal class SearchReplacePanelAdorner : Adorner
    {
        private readonly SearchReplacePanel panel;

        public SearchReplacePanelAdorner(TextArea textArea, SearchReplacePanel panel) : base(textArea)
        {
            this.panel = panel;
            // The panel must be registered as a visual child to be rendered and hit-tested.
            // VisualChildrenCount and GetVisualChild then report it as index 0.
            AddVisualChild(panel);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index)
        {
            if (index != 0)
            {
                throw new System.ArgumentOutOfRangeException();
            }

            return panel;
        }

        /// <summary>
        /// The panel is arranged at the origin with the whole final size, and the adorner reports
        /// the panel's resulting actual size as its own.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            panel.Arrange(new Rect(new Point(0, 0), finalSize));
            return new Size(panel.ActualWidth, panel.ActualHeight);
        }
    }
}

/*
 * Draws a square marker for every folding of the manager at the height of the folding's first
 * line, with a vertical bar added when the folding is folded. Marker positions come from line
 * numbers times DefaultLineHeight minus the scroll offset. The same calculation, inverted, maps a
 * click back to a line. A click toggles the first folding starting on that line and redraws the
 * margin. Hover highlighting is decided while rendering, from the current mouse position.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;

namespace BelneVel.Editors.Common.Folding
{
    /// <summary>
    /// The margin that shows a marker (+ folded, - open) at the first line of each folding of the
    /// <see cref="LandaliaFoldingManager"/>; a click on a marker folds or opens its section.
    /// </summary>
    public class LandaliaFoldingMargin : AbstractMargin
    {
        /// <summary>
        /// Edge length of the square marker in device-independent units.
        /// </summary>
        private const double MarkerSize = 9;

        public LandaliaFoldingMargin(LandaliaFoldingManager manager)
        {
            this.Manager = manager;
        }

        public LandaliaFoldingManager Manager { get; }

        public Brush FoldingMarkerBrush { get; set; } = Brushes.Gray;

        public Brush FoldingMarkerBackgroundBrush { get; set; } = Brushes.White;

        public Brush SelectedFoldingMarkerBrush { get; set; } = Brushes.Black;

        public Brush SelectedFoldingMarkerBackgroundBrush { get; set; } = Brushes.LightGray;

        /// <summary>
        /// The marker sits at x = 2, so 2 units are left on each side; the height is 0 because the
        /// margin takes its height from the layout.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize) => new Size(MarkerSize + 4, 0);

        protected override void OnRender(DrawingContext drawingContext)
        {
            var textView = this.TextView;
            // Without valid visual lines the scroll offset and line heights may be stale, so
            // nothing is drawn.
            if (textView == null || this.Manager?.Document == null || !textView.VisualLinesValid)
            {
                return;
            }

            foreach (var section in this.Manager.AllFoldings)
            {
                var line = this.Manager.Document.GetLineByOffset(section.StartOffset);
                double top = ((line.LineNumber - 1) * textView.DefaultLineHeight) - textView.VerticalOffset + ((textView.DefaultLineHeight - MarkerSize) / 2);
                var box = new Rect(2, top, MarkerSize, MarkerSize);
                // The highlight is only recomputed when the margin renders again.
                bool selected = this.IsMouseOver && box.Contains(Mouse.GetPosition(this));
                var pen = new Pen(selected ? this.SelectedFoldingMarkerBrush : this.FoldingMarkerBrush, 1);
                drawingContext.DrawRectangle(selected ? this.SelectedFoldingMarkerBackgroundBrush : this.FoldingMarkerBackgroundBrush, pen, box);
                double middle = box.Top + (MarkerSize / 2);
                // The horizontal stroke is always drawn, giving "-"; the vertical stroke below
                // turns it into "+" for folded sections.
                drawingContext.DrawLine(pen, new Point(box.Left + 2, middle), new Point(box.Right - 2, middle));
                if (section.IsFolded)
                {
                    double center = box.Left + (MarkerSize / 2);
                    drawingContext.DrawLine(pen, new Point(center, box.Top + 2), new Point(center, box.Bottom - 2));
                }
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            var textView = this.TextView;
            if (textView == null || this.Manager?.Document == null)
            {
                return;
            }

            int lineNumber = (int)((e.GetPosition(this).Y + textView.VerticalOffset) / textView.DefaultLineHeight) + 1;
            // Clicks below the last line or above the first map to no line and are ignored.
            if (lineNumber < 1 || lineNumber > this.Manager.Document.LineCount)
            {
                return;
            }

            var line = this.Manager.Document.GetLineByNumber(lineNumber);
            // Only a folding that starts within the clicked line, including its end offset, is
            // toggled; if several start there, the first one in AllFoldings wins.
            var section = this.Manager.AllFoldings.FirstOrDefault(s => s.StartOffset >= line.Offset && s.StartOffset <= line.EndOffset);
            if (section != null)
            {
                section.IsFolded = !section.IsFolded;
                // Forces an immediate repaint so the marker shows the new state; the event is
                // marked handled so the click goes no further.
                this.InvalidateVisual();
                e.Handled = true;
            }
        }
    }
}

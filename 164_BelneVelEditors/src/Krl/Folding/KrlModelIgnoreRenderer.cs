/*
 * Shades lines that set the KrlModelIgnore parameter to TRUE, as a renderer on the text view's
 * background layer so it sits under the text. It walks the visible lines from the top. For a line
 * whose trimmed text starts with '&' and whose regex Value group equals TRUE in any case, it draws
 * a translucent orange rounded box behind that line.
 */
using System.Windows;
using System.Windows.Media;

using ICSharpCode.AvalonEdit.Rendering;
using System;
using ICSharpCode.AvalonEdit.Document;
using System.Text.RegularExpressions;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.Folding
{
    public class KrlModelIgnoreRenderer : IBackgroundRenderer
    {
        private const double Thickness = 2;
        private readonly Pen borderPen;
        private readonly Brush backgroundBrush;

        public KrlModelIgnoreRenderer()
        {
            this.backgroundBrush = new SolidColorBrush(Colors.DarkOrange) { Opacity = 0.3 };
            // The border pen shares the fill brush, so the two-unit outline is the same
            // translucent orange as the fill.
            this.borderPen = new Pen(this.backgroundBrush, Thickness) { DashCap = PenLineCap.Flat };
        }

        public KnownLayer Layer => KnownLayer.Background;

        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            // Visual lines can't be used until layout has produced them, so nothing is drawn
            // before that.
            if (!textView.VisualLinesValid)
            {
                return;
            }

            foreach (VisualLine line in textView.VisualLines)
            {
                var lineDocument = line.FirstDocumentLine;
                string lineText = textView.Document.GetText(lineDocument).TrimStart();
                if (!lineText.StartsWith("&"))
                {
                    return;
                }

                Match m = KrlModelIgnoreParameter.KrlModelIgnoreRegex.Match(lineText);
                if (m.Success && string.Equals(m.Groups["Value"].Value, "TRUE", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var r in BackgroundGeometryBuilder.GetRectsForSegment(textView, lineDocument, true))
                    {
                        // The box width is the view width plus the horizontal scroll offset, not
                        // the width of the segment's text; the corner radii are 3 and 1.
                        drawingContext.DrawRoundedRectangle(
                            backgroundBrush,
                            borderPen,
                            new Rect(r.Location, new Size(textView.ActualWidth + textView.ScrollOffset.X, r.Height)),
                            3,
                            1);
                    }
                }
            }
        }
    }
}

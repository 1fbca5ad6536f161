namespace BelneVel.BrisaLio
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using Syncfusion.Windows.Forms;

    /// <summary>
    ///     Helper class providing useful functions to work with graphics.
    /// </summary>
    internal static class RenderingHelper
    {
        /// <summary>
        ///     Draws a given <paramref name="image" /> in the center of <paramref name="bounds" />.
        /// </summary>
        /// <param name="g">The graphics to draw the image.</param>
        /// <param name="bounds">The bounding rectangle to draw the image.</param>
        /// <param name="image">The image to draw.</param>
        /// <param name="param">The draw param providing extended environment infos.</param>
        public static void DrawImage(Graphics g, RectangleF bounds, Image image, DrawParams param)
        {
            float left = bounds.Left;
            float top = bounds.Top;
            // Centering happens only along an axis where the image is smaller; a larger image is
            // anchored at the top-left edge and overflows.
            if (image.Height < bounds.Height)
            {
                // Example: bounds 40 high at top 10 and an image 16 high give top = 10 + (40 - 16)
                // / 2 = 22.
                top = bounds.Top + (bounds.Height - image.Height) / 2;
            }

            if (image.Width < bounds.Width)
            {
                left = bounds.Left + (bounds.Width - image.Width) / 2;
            }

            if (param.Enabled)
            {
                g.DrawImage(image, new PointF(left, top));
            }
            else
            {
                // The disabled rendering takes integer coordinates, so fractional positions are
                // truncated.
                ControlPaint.DrawImageDisabled(g, image, (int)left, (int)top, param.ControlBackColor);
            }
        }

        /// <summary>
        ///     Draws a triangle with down pointing edge.
        /// </summary>
        /// <param name="g">The graphics to draw the triangle.</param>
        /// <param name="bounds">The bounding rectangle to draw the triangle.</param>
        /// <param name="brush">The brush to paint inside the triangle.</param>
        /// <param name="pen">The pen to paint the edges.</param>
        public static void DrawInvertedTriangle(Graphics g, RectangleF bounds, Brush brush, Pen pen)
        {
            var path = new GraphicsPath();
            // Corners are the top-left, the top-right and the bottom middle, which gives a
            // downward-pointing apex.
            var triangleCorners = new[]
                                      {
                                          new PointF(bounds.X, bounds.Y), new PointF(bounds.Right, bounds.Y),
                                          new PointF(bounds.X + bounds.Width / 2, bounds.Bottom)
                                      };
            path.AddLines(triangleCorners);
            // Closing the figure adds the third edge back to the first corner, so the outline is
            // complete.
            path.CloseAllFigures();

            // Filling the region and then stroking the path keeps the outline drawn over the
            // filled edge.
            var region = new Region(path);
            g.FillRegion(brush, region);
            g.DrawPath(pen, path);
        }

        /// <summary>
        ///     Draws a <paramref name="str" /> within <paramref name="bounds" />.
        /// </summary>
        /// <param name="g">The graphics to draw the text.</param>
        /// <param name="str">The string to draw.</param>
        /// <param name="textColor">The text color.</param>
        /// <param name="textFont">The font to use.</param>
        /// <param name="pt">The point to draw the string.</param>
        /// <param name="param">The draw param providing extended environment infos.</param>
        public static void DrawText(Graphics g, string str, Color textColor, Font textFont, PointF pt, DrawParams param)
        {
            // With Show, a single ampersand is drawn as an underline under the next character
            // instead of as a literal ampersand.
            var stringFormat = new StringFormat { HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show };

            Brush brush = new SolidBrush(textColor);
            if (param.Enabled)
            {
                g.DrawString(str, textFont, brush, pt, stringFormat);
            }
            else
            {
                // The measured size gives the disabled text a rectangle the same size as the
                // enabled text at that point.
                SizeF size = g.MeasureString(str, textFont, pt, stringFormat);
                ControlPaint.DrawStringDisabled(
                    g, 
                    str, 
                    textFont, 
                    param.ControlBackColor, 
                    new RectangleF(pt, size), 
                    stringFormat);
            }

            // Only the brush created here is disposed; the StringFormat is not disposed.
            brush.Dispose();
        }

        /// <summary>
        ///     Draws a triangle with up pointing edge.
        /// </summary>
        /// <param name="g">The graphics to draw the triangle.</param>
        /// <param name="bounds">The bounding rectangle to draw the triangle.</param>
        /// <param name="brush">The brush to paint inside the triangle.</param>
        /// <param name="pen">The pen to paint the edges.</param>
        public static void DrawTriangle(Graphics g, RectangleF bounds, Brush brush, Pen pen)
        {
            var path = new GraphicsPath();
            // Corners are the top middle, the bottom-left and the bottom-right, giving an
            // upward-pointing apex.
            var triangleCorners = new[]
                                      {
                                          new PointF(bounds.X + bounds.Width / 2, bounds.Y),
                                          new PointF(bounds.X, bounds.Bottom), new PointF(bounds.Right, bounds.Bottom)
                                      };
            path.AddLines(triangleCorners);
            path.CloseAllFigures();

            var region = new Region(path);
            g.FillRegion(brush, region);
            g.DrawPath(pen, path);
        }
    }
}

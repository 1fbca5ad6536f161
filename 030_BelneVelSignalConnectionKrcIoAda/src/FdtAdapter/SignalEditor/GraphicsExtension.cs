namespace BelneVel.SignalConnection.KrcIoAdapter.FdtAdapter.SignalEditor
{
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Extension methodes for the graphics instance with offset information.
    /// </summary>
    public static class GraphicsExtension
    {
        /// <summary>
        /// Draws the ellipse offset.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="control">The user control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="pen">The pen.</param>
        /// <param name="r">The rectangle.</param>
        public static void DrawEllipseOffset(this Graphics g, UserControl control, Point offset, Pen pen, Rectangle r)
        {
            // The control parameter is unused by every method here. Drawing shifts by minus
            // offset, turning content coordinates into view coordinates.
            var newRect = new Rectangle(r.X - offset.X, r.Y - offset.Y, r.Width, r.Height);
            g.DrawEllipse(pen, newRect);
        }

        /// <summary>
        /// Draws the line offset.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="control">The user control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="pen">The pen.</param>
        /// <param name="p1">The p1.</param>
        /// <param name="p2">The p2.</param>
        public static void DrawLineOffset(this Graphics g, UserControl control, Point offset, Pen pen, Point p1, Point p2)
        {
            Point point1 = p1.MinusPoint(offset);
            Point point2 = p2.MinusPoint(offset);
            g.DrawLine(pen, point1, point2);
        }

        /// <summary>
        /// Draws the lines offset.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="control">The user control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="pen">The pen.</param>
        /// <param name="points">The points.</param>
        public static void DrawLinesOffset(this Graphics g, UserControl control, Point offset, Pen pen, PointF[] points)
        {
            // Point converts implicitly to PointF, so the same offset applies to both integer and
            // float shapes.
            PointF[] newPoints = points.Select(p => p.MinusPoint((PointF)offset)).ToArray();
            g.DrawLines(pen, newPoints);
        }

        /// <summary>
        /// Draws the polygon offset.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="control">The user control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="pen">The pen.</param>
        /// <param name="points">The points.</param>
        public static void DrawPolygonOffset(this Graphics g, UserControl control, Point offset, Pen pen, PointF[] points)
        {
            PointF[] newPoints = points.Select(p => p.MinusPoint((PointF)offset)).ToArray();
            g.DrawPolygon(pen, newPoints);
        }

        /// <summary>
        /// Draws the rectangle offset.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="control">The user control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="pen">The pen.</param>
        /// <param name="r">The rectangle.</param>
        public static void DrawRectangleOffset(this Graphics g, UserControl control, Point offset, Pen pen, Rectangle r)
        {
            var newRect = new Rectangle(r.X - offset.X, r.Y - offset.Y, r.Width, r.Height);
            g.DrawRectangle(pen, newRect);
        }

        /// <summary>
        /// Draws the string offset.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="control">The user control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="s">The string.</param>
        /// <param name="font">The font.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="point">The point.</param>
        public static void DrawStringOffset(this Graphics g, UserControl control, Point offset, string s, Font font, Brush brush, PointF point)
        {
            PointF newPoint = point.MinusPoint((PointF)offset);
            g.DrawString(s, font, brush, newPoint.X, newPoint.Y);
        }

        /// <summary>
        /// Fills the ellipse offset.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="control">The user control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="r">The rectangle.</param>
        public static void FillEllipseOffset(this Graphics g, UserControl control, Point offset, Brush brush, Rectangle r)
        {
            var newRect = new Rectangle(r.X - offset.X, r.Y - offset.Y, r.Width, r.Height);
            g.FillEllipse(brush, newRect);
        }

        /// <summary>
        /// Fills the polygon offset.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="control">The user control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="points">The points.</param>
        public static void FillPolygonOffset(this Graphics g, UserControl control, Point offset, Brush brush, PointF[] points)
        {
            PointF[] newPoints = points.Select(p => p.MinusPoint((PointF)offset)).ToArray();
            g.FillPolygon(brush, newPoints);
        }

        /// <summary>
        /// Fills the rectangle offset.
        /// </summary>
        /// <param name="g">The graphics.</param>
        /// <param name="control">The user control.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="brush">The brush.</param>
        /// <param name="r">The rectangle.</param>
        public static void FillRectangleOffset(this Graphics g, UserControl control, Point offset, Brush brush, Rectangle r)
        {
            var newRect = new Rectangle(r.X - offset.X, r.Y - offset.Y, r.Width, r.Height);
            g.FillRectangle(brush, newRect);
        }
    }
}

/*
 * Draws a pie wedge sized to the smaller side of the shape. The wedge runs clockwise from twelve
 * o'clock over WedgeAngle degrees. Changing the angle re-renders the shape.
 */
namespace BelneVel.Controls.Brand
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// A pie wedge filling the shape's area, starting at twelve o'clock and running clockwise over
    /// <see cref="WedgeAngle"/> degrees. Used as the progress pie of OrangeIntelligenz.
    /// </summary>
    public class PiePiece : Shape
    {
        public static readonly DependencyProperty WedgeAngleProperty = DependencyProperty.Register(
            nameof(WedgeAngle), typeof(double), typeof(PiePiece), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public double WedgeAngle
        {
            get { return (double)GetValue(WedgeAngleProperty); }
            set { SetValue(WedgeAngleProperty, value); }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double radius = Math.Min(RenderSize.Width, RenderSize.Height) / 2;
                var center = new Point(radius, radius);
                // Clamped to 0..359.99 degrees, because at 360 the arc's start and end points
                // coincide and the arc would vanish.
                double angle = Math.Max(0, Math.Min(WedgeAngle, 359.99)) * Math.PI / 180;
                // Sine gives x and negative cosine gives y, so 0 degrees points straight up; for
                // 90 degrees in a 100x100 box, the end is (100, 50).
                var end = new Point(center.X + radius * Math.Sin(angle), center.Y - radius * Math.Cos(angle));

                var figure = new PathFigure { StartPoint = center, IsClosed = true };
                figure.Segments.Add(new LineSegment(new Point(center.X, center.Y - radius), true));
                // The large-arc flag is set past 180 degrees, so a 270 degree wedge takes the long
                // way from the top to the end point.
                figure.Segments.Add(new ArcSegment(end, new Size(radius, radius), 0, angle > Math.PI, SweepDirection.Clockwise, true));
                var geometry = new PathGeometry();
                geometry.Figures.Add(figure);
                return geometry;
            }
        }
    }
}

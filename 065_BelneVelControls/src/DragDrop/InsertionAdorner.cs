/*
 * Draws a drop marker over an item container in its adorner layer. For an onto-item drop it draws
 * a padded rectangle; otherwise it draws a line along the leading or trailing edge with a filled
 * triangle at each end. The constructor registers the adorner with the layer and Detach removes
 * it. The owner sets Position and calls InvalidateVisual to redraw. It is not hit-test visible, so
 * it does not intercept mouse or drag events over the item.
 */
namespace BelneVel.Controls.DragDrop
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    public class InsertionAdorner : Adorner
    {
        #region Static Fields

        /// <summary>
        /// Static and shared by every instance; setting BorderBrush on one adorner changes the
        /// stroke of all of them.
        /// </summary>
        private static readonly Pen pen;

        /// <summary>
        /// A frozen triangle with its tip at (5, 0) and its base from (0, -5) to (0, 5), so before
        /// rotation it points along +X; freezing lets all instances share it.
        /// </summary>
        private static readonly PathGeometry triangle;

        #endregion

        #region Fields

        private readonly AdornerLayer adornerLayer;
        private readonly bool isSeparatorHorizontal;

        #endregion

        #region Constructors and Destructors

        static InsertionAdorner()
        {
            pen = new Pen { Brush = Brushes.Orange, Thickness = 2 };

            var lineSegment1 = new LineSegment(new Point(0, -5), false);
            lineSegment1.Freeze();
            var lineSegment2 = new LineSegment(new Point(0, 5), false);
            lineSegment2.Freeze();

            var figure = new PathFigure { StartPoint = new Point(5, 0) };
            figure.Segments.Add(lineSegment1);
            figure.Segments.Add(lineSegment2);
            figure.Freeze();
            triangle = new PathGeometry();
            triangle.Figures.Add(figure);
            triangle.Freeze();
        }

        public InsertionAdorner(
            FrameworkElement adornedElement,
            AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            BackgroundBrush = Brushes.Transparent;
            BorderBrush = Brushes.Orange;
            Padding = new Thickness();
            // Items stacked vertically need a horizontal separator line between them, and
            // horizontally arranged items need a vertical one.
            isSeparatorHorizontal = DragDropManager.ComputeOrientation(adornedElement) == Orientation.Vertical;
            this.adornerLayer = adornerLayer;
            IsHitTestVisible = false;
            // Adding itself here means constructing the adorner is enough to show it.
            this.adornerLayer.Add(this);
        }

        #endregion

        #region Properties

        public Brush BackgroundBrush { get; set; }

        /// <summary>
        /// Reads and writes the shared static pen, not per-instance state.
        /// </summary>
        public Brush BorderBrush
        {
            get
            {
                return pen.Brush;
            }

            set
            {
                pen.Brush = value;
            }
        }

        public Thickness Padding { get; set; }

        public PositionOnTarget Position { get; set; }

        #endregion

        #region Public Methods and Operators

        public void Detach()
        {
            adornerLayer.Remove(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// For a 100 by 30 element with padding 4 on every side, the rectangle is (4, 4, 92, 22).
        /// If the padding exceeds the element size, the computed width or height is negative and
        /// the Rect constructor throws.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            if (Position == PositionOnTarget.OntoItem)
            {
                var rect = new Rect(
                    Padding.Left,
                    Padding.Top,
                    AdornedElement.RenderSize.Width - Padding.Right - Padding.Left,
                    AdornedElement.RenderSize.Height - Padding.Top - Padding.Bottom);

                drawingContext.DrawRectangle(
                    BackgroundBrush,
                    pen,
                    rect);

                return;
            }

            Point startPoint;
            Point endPoint;
            CalculateStartAndEndPoint(out startPoint, out endPoint);

            drawingContext.DrawLine(pen, startPoint, endPoint);

            // Rotating the triangle by 0 and 180 on a horizontal line, or by 90 and -90 on a
            // vertical one, turns each tip inward along the line, because positive angles rotate
            // clockwise with y pointing down.
            if (isSeparatorHorizontal)
            {
                DrawTriangle(drawingContext, startPoint, 0);
                DrawTriangle(drawingContext, endPoint, 180);
            }
            else
            {
                DrawTriangle(drawingContext, startPoint, 90);
                DrawTriangle(drawingContext, endPoint, -90);
            }
        }

        /// <summary>
        /// Any position other than AfterItem draws on the leading edge, top or left. AfterItem
        /// moves the line to the trailing edge; for a 200 by 30 element with a horizontal
        /// separator, that is (0, 30) to (200, 30).
        /// </summary>
        private void CalculateStartAndEndPoint(out Point startPoint, out Point endPoint)
        {
            startPoint = new Point();
            endPoint = new Point();

            var width = AdornedElement.RenderSize.Width;
            var height = AdornedElement.RenderSize.Height;

            if (isSeparatorHorizontal)
            {
                endPoint.X = width;
                if (Position == PositionOnTarget.AfterItem)
                {
                    startPoint.Y = height;
                    endPoint.Y = height;
                }
            }
            else
            {
                endPoint.Y = height;
                if (Position == PositionOnTarget.AfterItem)
                {
                    startPoint.X = width;
                    endPoint.X = width;
                }
            }
        }

        /// <summary>
        /// The translation is pushed before the rotation, so the triangle turns about its own
        /// origin and is then placed at the given point; the two Pop calls must match the two
        /// pushes.
        /// </summary>
        private void DrawTriangle(DrawingContext drawingContext, Point origin, double angle)
        {
            drawingContext.PushTransform(new TranslateTransform(origin.X, origin.Y));
            drawingContext.PushTransform(new RotateTransform(angle));

            drawingContext.DrawGeometry(pen.Brush, null, triangle);

            drawingContext.Pop();
            drawingContext.Pop();
        }

        #endregion
    }
}

/*
 * Draws a small dark gray triangle near the right edge of the adorned element to show a sort
 * direction: it points up for ascending and down for descending. The constructors only record the
 * direction, the property name and the vertical placement. OnRender reads these values every time
 * the element is drawn, and GetAdornerYOffset turns the placement into a vertical position. The
 * stored property name lets a caller tell which sorted property an existing arrow stands for.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;

namespace BelneVel.Controls.Adorners
{
    public class SortAdorner : Adorner
    {
        /// <summary>
        /// Triangle 10 units wide and 5 tall with its apex at the top, built once and shared by
        /// every instance.
        /// </summary>
        private static Geometry ascGeometry =
    Geometry.Parse("M 0,5 L 10,5 L 5,0 Z");

        /// <summary>
        /// Same 10 by 5 triangle with its apex at the bottom.
        /// </summary>
        private static Geometry descGeometry =
            Geometry.Parse("M 0,0 L 10,0 L 5,5 Z");

        /// <summary>
        /// Uses centred vertical placement when no mode is given.
        /// </summary>
        public SortAdorner(UIElement element, ListSortDirection dir, string propertyName)
            : this(element, dir, propertyName, AdornerPlacementMode.Center)
        {
        }

        public SortAdorner(UIElement element, ListSortDirection dir, string propertyName, AdornerPlacementMode placementMode)
            : base(element)
        {
            Direction = dir;
            PropertyName = propertyName;
            PlacementMode = placementMode;
        }

        public ListSortDirection Direction
        {
            get;
            private set;
        }

        public AdornerPlacementMode PlacementMode
        {
            get;
            private set;
        }

        public string PropertyName
        {
            get;
            private set;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // Elements narrower than 20 get no arrow, because the triangle is placed 15 units in
            // from the right edge.
            if (AdornedElement.RenderSize.Width < 20)
            {
                return;
            }

            // Moves the origin so the triangle spans x from width-15 to width-5, for example 85 to
            // 95 on a header 100 wide.
            drawingContext.PushTransform(
                new TranslateTransform(
                    AdornedElement.RenderSize.Width - 15,
                    GetAdornerYOffset()));

            drawingContext.DrawGeometry(
                Brushes.DarkGray,
                null,
                Direction == ListSortDirection.Ascending ? ascGeometry : descGeometry);

            drawingContext.Pop();
        }

        private double GetAdornerYOffset()
        {
            double offset = 0;
            // Subtracts the triangle's 5-unit height. For a height of 25 the viewable height is
            // 20, so Top gives 5, Center 10 and Bottom 15. Any other mode leaves 0, which puts the
            // triangle at the top edge.
            double viewableHeight = AdornedElement.RenderSize.Height - 5;

            switch (PlacementMode)
            {
                case AdornerPlacementMode.Top:
                    offset = viewableHeight/4;
                    break;
                case AdornerPlacementMode.Center:
                    offset = viewableHeight/2;
                    break;
                case AdornerPlacementMode.Bottom:
                    offset = viewableHeight - (viewableHeight/4);
                    break;
            }

            return offset;
        }
    }
}

/*
 * Panel that lays out its children as a staircase. Each child keeps its desired size and is
 * shifted right and down by one more horizontal and vertical indent than the child before it; both
 * indents default to 10. Measuring and arranging walk the children in the same order, so the
 * offsets match.
 */
namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public class DiagonalPanel : Panel
    {
        public static readonly DependencyProperty VerticalIndentProperty =

            DependencyProperty.Register("VerticalIndent", typeof(double), typeof(DiagonalPanel), new PropertyMetadata(10.0));

        public static readonly DependencyProperty HorizontalIndentProperty =

            DependencyProperty.Register("HorizontalIndent", typeof(double), typeof(DiagonalPanel), new PropertyMetadata(10.0));

        public double VerticalIndent
        {
            get
            {
                return (double)GetValue(VerticalIndentProperty);
            }
            set
            {
                SetValue(VerticalIndentProperty, value);
            }
        }

        public double HorizontalIndent
        {
            get
            {
                return (double)GetValue(HorizontalIndentProperty);
            }
            set
            {
                SetValue(HorizontalIndentProperty, value);
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            var resultSize = new Size();
            double resultHeight = 0;
            int count = 0;

            // Children are measured with unbounded space, so each reports its natural size
            // whatever the panel's limits are; arrange then uses that desired size unchanged.
            availableSize.Height = Double.PositiveInfinity;
            availableSize.Width = Double.PositiveInfinity;

            foreach (UIElement element in Children.OfType<UIElement>().Where(child => child != null))
            {
                element.Measure(availableSize);

                // The panel must cover each child's offset plus its size: a third child (count 2)
                // that is 50 wide, with an indent of 10, needs a width of 70.
                resultSize.Width = Math.Max(resultSize.Width, element.DesiredSize.Width + (count * HorizontalIndent));
                resultSize.Height = Math.Max(resultSize.Height, element.DesiredSize.Height + (count * VerticalIndent));
                count++;
            }

            return resultSize;
        }

        protected sealed override Size ArrangeOverride(Size arrangeSize)
        {
            int count = 0;

            foreach (UIElement element in Children.OfType<UIElement>().Where(child => child != null))
            {
                var childRect = new Rect
                {
                    X = count * HorizontalIndent,
                    Y = count * VerticalIndent,
                    Width = element.DesiredSize.Width,
                    Height = element.DesiredSize.Height
                };

                element.Arrange(childRect);
                count++;
            }

            // Returns the given size, not the extent of the children, so children can reach past
            // it.
            return arrangeSize;
        }
    }
}

/*
 * Draws a dragged item as a 70 % opaque ContentPresenter on an adorner layer and moves it by an
 * offset that the drag code sets. The adorner adds itself to the layer when constructed and stays
 * there until Detach removes it. SetPosition stores the offset and asks the layer to update, which
 * makes the layer read GetDesiredTransform again.
 */
namespace BelneVel.Controls.DragDrop
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Half transparent preview of the dragged data that follows the mouse on the source control's
    /// adorner layer.
    /// </summary>
    public class DraggingAdorner : Adorner
    {
        private readonly AdornerLayer adornerLayer;
        private readonly ContentPresenter contentPresenter;
        private double left;
        private double top;

        public DraggingAdorner(object data, DataTemplate dataTemplate, FrameworkElement adornedElement, AdornerLayer adornerLayer)
            : base(adornedElement)
        {
            this.adornerLayer = adornerLayer;
            contentPresenter = new ContentPresenter { Content = data, ContentTemplate = dataTemplate, Opacity = 0.7 };
            // The preview must not take the drag events from the controls below it.
            IsHitTestVisible = false;
            AddVisualChild(contentPresenter);
            this.adornerLayer.Add(this);
        }

        /// <summary>
        /// The ContentPresenter is the only visual child, so the count is fixed at one and
        /// GetVisualChild ignores the index.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        public void Detach()
        {
            adornerLayer.Remove(this);
        }

        public void SetPosition(double left, double top)
        {
            this.left = left;
            this.top = top;
            // Without this call the layer would not ask for the new transform, and the preview
            // would stay where it was.
            adornerLayer.Update(AdornedElement);
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            // The base transform is applied first and the offset after it, so left and top are
            // measured from the adorned element.
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(left, top));
            return result;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            contentPresenter.Measure(constraint);
            return contentPresenter.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return contentPresenter;
        }
    }
}

/*
 * Marks an invalid element with a red rounded border around it and an error icon to its right,
 * whose tooltip is bound to the validation member's Error text. IsValid is bound to the member's
 * IsValid through the adorner's DataContext. Each change to IsValid clears or adds the two
 * visuals, which are shown only while IsValid is false and the adorned element is visible. Layout
 * takes the element's size from its explicit, desired or actual size, whichever is positive first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using BelneVel.MadaConfiguration.ViewModel;

namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    public class ParameterValidationAdorner : Adorner
    {
        private readonly FrameworkElement targetElement;
        private readonly Image image;
        private readonly VisualCollection visualChildren;
        private Border border;

        public bool IsValid
        {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }

        /// <summary>
        /// Defaults to true, so no visuals exist until the binding delivers false.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty =
            DependencyProperty.Register("IsValid", typeof(bool), typeof(ParameterValidationAdorner), new UIPropertyMetadata(true, OnIsValidChanged));

        private static void OnIsValidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var sender = d as ParameterValidationAdorner;
            if (sender == null)
                return;

            // Removes the visuals when the value becomes valid, or when the element is hidden at
            // the moment of the change; a change of visibility alone does not run this handler.
            if (sender.IsValid || !sender.AdornedElement.IsVisible)
            {
                sender.visualChildren.Clear();
            }

            // The count check ensures the image and border are added at most once.
            if (!sender.IsValid && sender.AdornedElement.IsVisible && sender.visualChildren.Count == 0)
            {
                sender.visualChildren.Add(sender.image);
                sender.visualChildren.Add(sender.border);
            }
        }
        
        public ParameterValidationAdorner(UIElement targetElement, IValidationContextMember validationContextMember)
            : base(targetElement)
        {
            this.targetElement = targetElement as FrameworkElement;
            ValidationContextMember = validationContextMember;
            visualChildren = new VisualCollection(this);
            border = new Border()
                         {
                             BorderThickness = new Thickness(1),
                             BorderBrush = Brushes.Red,
                             CornerRadius = new CornerRadius(2)
                         };
            image = new Image()
                        {
                            Source = new System.Windows.Media.Imaging.BitmapImage(
                                new System.Uri(
                                    "pack://application:,,,/BelneVel.MadaConfiguration.WorkVisual;component/View/Resources/Error.ico")),
                            Width = 18,
                            Height = 18
                        };
            // Binding paths resolve against the validation member set as DataContext below, so the
            // tooltip shows its Error text and IsValid follows its IsValid.
            image.SetBinding(ToolTipProperty, "Error");
            DataContext = validationContextMember;
            SetBinding(IsValidProperty, "IsValid");
        }

        public IValidationContextMember ValidationContextMember { get; set; }

        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double height, width;
            
            if (CoumputeHeightAndWidth(out height, out width))
            {
                // Example: a 100 by 24 element puts the 20 by 20 icon at (105, 2), 5 pixels to the
                // right of the element, and the border at (-2, -2) sized 104 by 28, 2 pixels
                // outside each edge.
                image.Arrange(new Rect(width + 5, (height / 2) - 10, 20, 20));
                border.Arrange(new Rect(-2, -2, width + 4, height+4));
            }

            return finalSize;
        }

        /// <summary>
        /// Tries explicit Width and Height first. When they are unset they are NaN, which fails the
        /// &gt; 0 test, so DesiredSize and then ActualWidth and ActualHeight are tried. Returns
        /// false, and nothing is arranged, when no pair is positive or the target is not a
        /// FrameworkElement.
        /// </summary>
        private bool CoumputeHeightAndWidth(out double height, out double width)
        {
            if(targetElement == null)
            {
                height = width = 0;
                return false;
            }
            width = targetElement.Width;
            height = targetElement.Height;
            if (width > 0 && height > 0)
            {
                return true;
            }

            width = targetElement.DesiredSize.Width;
            height = targetElement.DesiredSize.Height;
            if (width > 0 && height > 0)
            {
                return true;
            }

            width = targetElement.ActualWidth;
            height = targetElement.ActualHeight;
            if (width > 0 && height > 0)
            {
                return true;
            }
            return false;
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }

    }
}

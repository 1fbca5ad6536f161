/*
 * Draws a small access-rights control to the left of an adorned element, centred vertically on it.
 * The adorner keeps the control as its only visual child and removes it while the adorner is
 * hidden. When the adorner becomes visible again, the control is added back and layout is measured
 * again. The visibility watch is attached while the adorner is loaded and detached when it is
 * unloaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using BelneVel.MadaConfiguration.ViewModel;
using System.ComponentModel;

namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    public class AccessRightsAdorner : Adorner
    {
        private readonly FrameworkElement targetElement;
        private readonly Control accessRightsControl;
        private readonly VisualCollection visualChildren;

        public AccessRightsAdorner(UIElement targetElement, PropertyViewModel propertyViewModel)
            : base(targetElement)
        {
            this.targetElement = targetElement as FrameworkElement;
            PropertyViewModel = propertyViewModel;
            visualChildren = new VisualCollection(this);
            accessRightsControl = new AccessRightsControl(propertyViewModel.PropertyOwner)
                                     {
                                         Width = 22,
                                         Height = 22
                                     };

            // The descriptor observes the adorner's own IsVisible property; subscribing only
            // between Loaded and Unloaded keeps the descriptor from holding the handler while the
            // adorner is out of the tree.
            var property = DependencyPropertyDescriptor.FromProperty(IsVisibleProperty, typeof (UIElement));
            Loaded += (s, e) =>
                          {
                              property.AddValueChanged(this, OnTheVisibilityChanged);
                              // Runs the handler once right away so the children match the current
                              // visibility, because no change event reports the state the adorner
                              // already has at load time.
                              OnTheVisibilityChanged(this, System.EventArgs.Empty);
                          };
            Unloaded += (s, e) => property.RemoveValueChanged(this, OnTheVisibilityChanged);

            visualChildren.Add(accessRightsControl);
        }

        public PropertyViewModel PropertyViewModel { get; set; }

        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double height = 20;
            // Uses the element's height only when it is at least 20. For example, a 30-high
            // element gives the control a top of 5, while a 12-high element is treated as 20 and
            // gives a top of 0.
            if (targetElement != null && targetElement.ActualHeight >= 20)
            {
                height = targetElement.ActualHeight;
            }
            // The rectangle starts at x = -20, so the 20-wide control sits just outside the
            // element's left edge.
            accessRightsControl.Arrange(new Rect(-20, (height/2) - 10, 20, 20));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }

        private void OnTheVisibilityChanged(object sender, System.EventArgs e)
        {
            // The control is cleared while the element is hidden and added back once it is shown
            // again.
            if (!AdornedElement.IsVisible)
                visualChildren.Clear();
            else if (visualChildren.Count == 0)
            {
                visualChildren.Add(accessRightsControl);
                InvalidateMeasure();
            }
        }
    }
}

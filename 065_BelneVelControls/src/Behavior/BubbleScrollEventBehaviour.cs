/*
 * Re-routes mouse wheel input on the associated element so that it bubbles up from that element,
 * instead of being used by whatever lies under the pointer.
 */
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;
using System.Windows;
using System.Windows.Input;

namespace BelneVel.Controls.Behavior
{
    public class BubbleScrollEventBehaviour : Behavior<UIElement>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
            base.OnDetaching();
        }

        private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Handling the preview also suppresses the paired MouseWheel event, so only the copy
            // raised below reaches handlers.
            e.Handled = true;

            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
            eventArg.RoutedEvent = UIElement.MouseWheelEvent;

            AssociatedObject.RaiseEvent(eventArg);
        }
    }
}

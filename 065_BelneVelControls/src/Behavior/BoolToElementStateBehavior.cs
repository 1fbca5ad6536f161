/*
 * Switches the associated element between two named visual states by a boolean: it uses TrueState
 * when Value is true and FalseState otherwise. A change to any of the three properties, and the
 * element's Loaded event, all lead to Refresh. That way a state chosen before the element has
 * loaded is applied again once it loads. Nothing happens until both state names are non-empty and
 * an element is attached.
 */
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;
using System.Windows;

namespace BelneVel.Controls.Behavior
{
    public class BoolToElementStateBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// All three properties share one change callback that re-evaluates the state, so setting
        /// the names and the value in any order ends in the same state.
        /// </summary>
        public static readonly DependencyProperty FalseStateProperty =
           DependencyProperty.Register("FalseState", typeof(string), typeof(BoolToElementStateBehavior)
           , new PropertyMetadata(null, (d, e) => ((BoolToElementStateBehavior)d).Refresh()));

        public static readonly DependencyProperty TrueStateProperty =
            DependencyProperty.Register("TrueState", typeof(string), typeof(BoolToElementStateBehavior),
            new PropertyMetadata(null, (d, e) => ((BoolToElementStateBehavior)d).Refresh()));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(bool), typeof(BoolToElementStateBehavior),
            new PropertyMetadata(false, (d, e) => ((BoolToElementStateBehavior)d).Refresh()));

        public string FalseState
        {
            get { return (string)GetValue(FalseStateProperty); }
            set { SetValue(FalseStateProperty, value); }
        }

        public string TrueState
        {
            get { return (string)GetValue(TrueStateProperty); }
            set { SetValue(TrueStateProperty, value); }
        }

        public bool Value
        {
            get { return (bool)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            if (AssociatedObject != null)
            {
                // Loaded is subscribed here and removed in OnDetaching, so the handler lives only
                // while the behavior is attached.
                AssociatedObject.Loaded += OnAssociatedObjectLoaded;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (AssociatedObject != null)
            {
                AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
            }
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        private void Refresh()
        {
            // If either state name is null or empty, the call is skipped entirely rather than
            // moving to a half-defined state.
            if (!string.IsNullOrEmpty(TrueState)
                && !string.IsNullOrEmpty(FalseState) && AssociatedObject != null)
            {
                // GoToElementState looks up the state on the element itself, not on a control
                // template, and plays transitions.
                VisualStateManager.GoToElementState(AssociatedObject, Value ? TrueState : FalseState, true);
            }
        }
    }
}

namespace BelneVel.CoreUtil.Windows.Interactivity
{
    using System.Windows;

    using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

    /// <summary>
    /// Holds the behaviors attached to an object.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        /// <summary>
        /// The behaviors of <paramref name="obj"/>, created on first use.
        /// </summary>
        public static BehaviorCollection GetBehaviorCollection(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection(obj);
                obj.SetValue(BehaviorsProperty, behaviors);
            }

            return behaviors;
        }
    }
}

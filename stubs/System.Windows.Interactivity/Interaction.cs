// Stand-in for the Blend SDK's System.Windows.Interactivity (not served as a package): only the members this code calls.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// Holds the behaviors attached to an object (attached property <c>Interaction.Behaviors</c>).
    /// </summary>
    public static partial class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        /// <summary>
        /// The behaviors of <paramref name="obj"/>, created on first use.
        /// </summary>
        public static BehaviorCollection GetBehaviors(DependencyObject obj)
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

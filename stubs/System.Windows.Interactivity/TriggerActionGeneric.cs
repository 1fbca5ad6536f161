// Stand-in for the Blend SDK's System.Windows.Interactivity (not served as a package): only the members this code calls.
namespace System.Windows.Interactivity
{
    /// <summary>An action attached to an object of type T.</summary>
    public abstract class TriggerAction<T> : TriggerAction
        where T : DependencyObject
    {
        protected TriggerAction()
            : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}

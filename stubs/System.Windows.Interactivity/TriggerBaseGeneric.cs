// Stand-in for the Blend SDK's System.Windows.Interactivity (not served as a package): only the members this code calls.
namespace System.Windows.Interactivity
{
    /// <summary>A trigger attached to an object of type T.</summary>
    public abstract class TriggerBase<T> : TriggerBase
        where T : DependencyObject
    {
        protected TriggerBase()
            : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}

// Stand-in for the Blend SDK's System.Windows.Interactivity (not served as a package): only the members this code calls.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// Behavior attached to an object of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : Behavior
        where T : DependencyObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}

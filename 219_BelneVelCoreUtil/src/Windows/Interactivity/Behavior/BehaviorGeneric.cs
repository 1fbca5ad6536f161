namespace BelneVel.CoreUtil.Windows.Interactivity.Behavior
{
    using System.Windows;

    /// <summary>
    /// A behavior for objects of type <typeparamref name="T"/>.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior()
            : base(typeof(T))
        {
        }

        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}

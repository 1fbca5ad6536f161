namespace LanviTix.Properties.Behaviors
{
    using System.Windows;

    /// <summary>
    /// Represents a class that extends the capabilities of System.Windows.DependencyObject instances.
    /// </summary>
    /// <typeparam name="T">The type of the object to extend, which must inherit from System.Windows.DependencyObject.</typeparam>
    internal class Behavior<T> : Behavior where T : DependencyObject
    {
        /// <summary>
        /// Initializes a new instance of the Behavior&lt;T&gt; class.
        /// </summary>
        protected Behavior()
            : base(typeof(T))
        {
        }

        /// <summary>
        /// Gets the instance that this behavior is attached to.
        /// </summary>
        protected T AssociatedObject
        {
            get
            {
                // The base constructor receives typeof(T), and this cast returns the attached
                // object as that type.
                return (T)base.AssociatedObject;
            }
        }
    }
}

/*
 * Stores one named value and notifies subscribers only when the value actually changes.
 */
namespace Syritia.UIFramework.Implementation
{
    /// <summary>
    /// A named value; setting another value raises <see cref="ValueChanged"/>.
    /// </summary>
    internal class Context : IContext
    {
        private object value;

        public Context(string name)
        {
            this.Name = name;
        }

        public event ContextValueChangedEventHandler ValueChanged;

        public string Name { get; }

        public object Value
        {
            get
            {
                return this.value;
            }

            set
            {
                // object.Equals compares by value and handles null, so assigning an equal boxed 5,
                // or null twice, raises nothing.
                if (Equals(this.value, value))
                {
                    return;
                }

                this.value = value;
                // Raised after the store, so handlers read the new value.
                this.ValueChanged?.Invoke(this, new ContextValueChangedEventArgs(this));
            }
        }
    }
}

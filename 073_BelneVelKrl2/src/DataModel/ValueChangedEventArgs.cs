using System;

namespace BelneVel.Krl2.DataModel
{
    /// <summary>Defines the arguments containing information about the change of a value in a <see cref="KrlT3DataModelBase"/>.</summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>Initializes a new instance of the <see cref="ValueChangedEventArgs"/> class.</summary>
        /// <param name="componentName">The name of the component for which the value changed.</param>
        /// <param name="newValue">The new value.</param>
        public ValueChangedEventArgs(string componentName, object newValue)
        {
            // NewValue may be null, but a component name is always required.
            ComponentName = componentName ?? throw new ArgumentNullException(nameof(componentName));
            NewValue = newValue;
        }

        /// <summary>Gets the name of the component the change belongs to.</summary>
        /// <value>The name of the component for which the value changed.</value>
        public string ComponentName { get; }

        /// <summary>Gets the new value of the component.</summary>
        /// <value>The new value.</value>
        public object NewValue { get; }
    }
}

using System;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Event data related to property change monitoring of <see cref="T:LanviTix.ProgrammingCore.PropertyMonitor" />.
    /// </summary>
    public class PropertyEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new event data instance.
        /// </summary>
        /// <param name="propertyContainer">Owner of the changed property.</param>
        /// <param name="property">Assotiated property.</param>
        /// <param name="changeType">The type of change.</param>
        /// <param name="oldValue">The <see cref="P:LanviTix.ProgrammingCore.PropertyEventArgs.Property" /> value prior to the change.</param>
        public PropertyEventArgs(IPropertyContainer propertyContainer, IProperty property, PropertyChangeType changeType, object oldValue)
        {
            // No argument is checked. Property can be null for disposed objects, as documented
            // below.
            PropertyContainer = propertyContainer;
            Property = property;
            ChangeType = changeType;
            OldValue = oldValue;
        }

        /// <summary>
        /// Returns the container of <see cref="P:LanviTix.ProgrammingCore.PropertyEventArgs.Property" />.
        /// </summary>
        public IPropertyContainer PropertyContainer { get; }

        /// <summary>
        /// Returns the changed property.
        /// </summary>
        /// <remarks>This can be null in case of disposed objects.</remarks>
        public IProperty Property { get; }

        /// <summary>
        /// Returns the type of change.
        /// </summary>
        public PropertyChangeType ChangeType { get; }

        /// <summary>
        /// Returns the value of the <see cref="P:LanviTix.ProgrammingCore.PropertyEventArgs.Property" /> prior to the change.
        /// </summary>
        public object OldValue { get; }

        /// <summary>
        /// Returns a string representation of the current event data.
        /// </summary>
        /// <returns>A string that represents the current event data</returns>
        public override string ToString()
        {
            // Only value changes carry an old value. For Added, Removed and Renamed, OldValue is
            // null and omitted. Property?.Value is read when ToString runs, so it can differ from
            // the value at the time the event was raised.
            if (ChangeType == PropertyChangeType.ValueChanged)
                return $"Property: {Property?.Name}, ChangeType: {ChangeType}, OldValue: {OldValue}, NewValue: {Property?.Value}";

            return $"Property: {Property?.Name}, ChangeType: {ChangeType}";
        }
    }
}

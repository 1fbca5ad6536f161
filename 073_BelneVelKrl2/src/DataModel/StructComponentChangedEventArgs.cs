/*
 * Event data naming which struct component and property changed; the two-argument constructor
 * leaves ComponentType, OldValue and NewValue null, while the full one also records the type and
 * both values.
 */
using System;

namespace BelneVel.Krl2.DataModel
{
    public class StructComponentChangedEventArgs : EventArgs
    {
        public StructComponentChangedEventArgs(string componentName, string propertyName)
        {
            ComponentName = componentName;
            PropertyName = propertyName;
        }

        /// <summary>
        /// Unlike the shorter constructor, this one throws on a null component name or type;
        /// propertyName and either value may still be null.
        /// </summary>
        public StructComponentChangedEventArgs(string componentName, string propertyName, Type componentType, object oldValue, object newValue)
        {
            ComponentName = componentName ?? throw new ArgumentNullException(nameof(componentName));
            PropertyName = propertyName;
            ComponentType = componentType ?? throw new ArgumentNullException(nameof(componentType));
            OldValue = oldValue;
            NewValue = newValue;
        }

        public string ComponentName { get; }

        public string PropertyName { get; }

        public Type ComponentType { get; }

        public object OldValue { get; }

        public object NewValue { get; }
    }
}

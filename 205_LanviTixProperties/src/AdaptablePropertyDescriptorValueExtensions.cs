using System;

namespace LanviTix.Properties
{
    /// <summary>
    /// The value-changed callback that receives the new value (the kLib planner settings, 209, pass one).
    /// </summary>
    public static class AdaptablePropertyDescriptorValueExtensions
    {
        /// <summary>Calls <paramref name="callback"/> with the new value each time the value changes.</summary>
        /// <returns>This descriptor.</returns>
        public static T OnPropertyValueChanged<T>(this T property, Action<object> callback) where T : AdaptablePropertyDescriptor
        {
            if (callback != null)
            {
                property.AddValueChangedCallback(() => callback(property.Value));
            }

            return property;
        }
    }
}

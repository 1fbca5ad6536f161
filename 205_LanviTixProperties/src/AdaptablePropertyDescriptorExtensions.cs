/*
 * Lets a descriptor be configured in one chained expression: each method sets one member of the
 * descriptor it is called on and returns that same instance. Because the methods are generic over
 * the descriptor type, a chain started on a subclass keeps the subclass type, so the subclass's
 * own members stay reachable after any call. Calling one on a null reference throws
 * NullReferenceException at the first member access.
 */
using System;

namespace LanviTix.Properties
{
    /// <summary>
    /// Fluent setters of an <see cref="AdaptablePropertyDescriptor"/>; each returns the same descriptor.
    /// </summary>
    public static class AdaptablePropertyDescriptorExtensions
    {
        public static T WithDisplayName<T>(this T property, string displayName) where T : AdaptablePropertyDescriptor
        {
            property.DisplayName = displayName;
            return property;
        }

        public static T WithCategory<T>(this T property, string category) where T : AdaptablePropertyDescriptor
        {
            property.Category = category;
            return property;
        }

        public static T WithGroup<T>(this T property, string group) where T : AdaptablePropertyDescriptor
        {
            property.Group = group;
            return property;
        }

        public static T WithDescription<T>(this T property, string description) where T : AdaptablePropertyDescriptor
        {
            property.Description = description;
            return property;
        }

        public static T WithVisibility<T>(this T property, bool isVisible) where T : AdaptablePropertyDescriptor
        {
            property.IsVisible = isVisible;
            return property;
        }

        /// <summary>
        /// isReadOnly defaults to true, so SetReadOnly() alone locks the property; SetIsReadOnly
        /// does the same but requires the value.
        /// </summary>
        public static T SetReadOnly<T>(this T property, bool isReadOnly = true) where T : AdaptablePropertyDescriptor
        {
            property.IsReadOnly = isReadOnly;
            return property;
        }

        /// <summary>Hides the property in the property box.</summary>
        public static T SetHidden<T>(this T property) where T : AdaptablePropertyDescriptor
        {
            // Same as WithVisibility(false), and SetVisible is the WithVisibility(true)
            // counterpart; the last visibility call in a chain wins.
            property.IsVisible = false;
            return property;
        }

        /// <summary>Calls <paramref name="callback"/> each time the value changes.</summary>
        /// <returns>This descriptor.</returns>
        public static T OnPropertyValueChanged<T>(this T property, Action callback) where T : AdaptablePropertyDescriptor
        {
            // The callback is handed to the descriptor itself; this method does not check for null
            // or duplicates.
            property.AddValueChangedCallback(callback);
            return property;
        }

        /// <summary>Makes the property read-only or editable (as <see cref="SetReadOnly{T}"/>).</summary>
        public static T SetIsReadOnly<T>(this T property, bool isReadOnly) where T : AdaptablePropertyDescriptor
        {
            property.IsReadOnly = isReadOnly;
            return property;
        }

        /// <summary>Shows the property.</summary>
        public static T SetVisible<T>(this T property) where T : AdaptablePropertyDescriptor
        {
            property.IsVisible = true;
            return property;
        }

        /// <summary>Attaches the object to the property (<see cref="AdaptablePropertyDescriptor.Tag"/>).</summary>
        public static T WithTag<T>(this T property, object tag) where T : AdaptablePropertyDescriptor
        {
            // Tag can be any object; the descriptor stores it for callers, and none of these
            // methods read it.
            property.Tag = tag;
            return property;
        }
    }
}

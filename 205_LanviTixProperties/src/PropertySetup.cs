using System;
using LanviTix.Properties.Validation;
using TelveVo.Create3D;
using GenericExtendedValidationRule = LanviTix.Properties.Validation.GenericExtendedValidationRule;

namespace LanviTix.Properties
{
    /// <summary>
    /// Provides some extension functions to setup a <see cref="PropertyDescriptor"/>.
    /// </summary>
    public static class PropertySetup
    {
        /// <summary>
        /// Creates a new instance of a <paramref name="T"/> <see cref="PropertyDescriptor{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="name">Name of the property.</param>
        public static PropertyDescriptor<T> For<T>(string name)
        {
            // Same as passing default(T) explicitly, for example 0 for int or null for a reference
            // type.
            return new PropertyDescriptor<T>(name)
            {
                Value = default(T)
            };
        }

        /// <summary>
        /// Creates a new instance of a <paramref name="T"/> <see cref="PropertyDescriptor{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="name">Name of the property.</param>
        /// <param name="value">Value of the property</param>
        public static PropertyDescriptor<T> For<T>(string name, T value)
        {
            return new PropertyDescriptor<T>(name)
            {
                Value = value
            };
        }

        /// <summary>
        /// Creates a new instance of a <paramref name="propertyType"/> <see cref="PropertyDescriptor"/>.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="value">Value of the property</param>
        /// <param name="propertyType">Type of the property.</param>
        public static PropertyDescriptor For(string name, object value, Type propertyType)
        {
            // Stores the value on the descriptor itself, so edits change the descriptor rather
            // than an outside object.
            return new PropertyDescriptor(name, propertyType)
            {
                Value = value
            };
        }

        /// <summary>
        /// Creates a new instance of a read-only <paramref name="propertyType"/> <see cref="PropertyDescriptor"/>.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="getValue">Returns the value of the property.</param>
        /// <param name="propertyType">Type of the property.</param>
        public static PropertyDescriptor For(string name, Func<object> getValue, Type propertyType)
        {
            // Without a setter the descriptor is marked read-only so the grid offers no editor
            // input.
            return new PropertyDescriptor(name, propertyType)
            {
                GetValue = getValue,
                IsReadOnly = true
            };
        }

        /// <summary>
        /// Creates a new instance of a read-only <paramref name="T"/> <see cref="PropertyDescriptor{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="name">Name of the property.</param>
        /// <param name="getValue">Returns the value of the property.</param>
        public static PropertyDescriptor<T> For<T>(string name, Func<T> getValue)
        {
            return new PropertyDescriptor<T>(name)
            {
                GetValue = getValue,
                IsReadOnly = true
            };
        }

        /// <summary>
        /// Creates a new instance of a <paramref name="propertyType"/> <see cref="PropertyDescriptor"/>.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="getValue">Returns the value of the property.</param>
        /// <param name="setValue">Sets the value of the property.</param>
        /// <param name="propertyType">Type of the property.</param>
        public static PropertyDescriptor For(string name, Func<object> getValue, Action<object> setValue, Type propertyType)
        {
            // Getter and setter route reads and writes to the caller's storage; the descriptor
            // holds no value of its own.
            return new PropertyDescriptor(name, propertyType)
            {
                GetValue = getValue,
                SetValue = setValue
            };
        }

        /// <summary>
        /// Creates a new instance of a <paramref name="T"/> <see cref="PropertyDescriptor{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="name">Name of the property.</param>
        /// <param name="getValue">Returns the value of the property.</param>
        /// <param name="setValue">Sets the value of the property.</param>
        public static PropertyDescriptor<T> For<T>(string name, Func<T> getValue, Action<T> setValue)
        {
            return new PropertyDescriptor<T>(name)
            {
                GetValue = getValue,
                SetValue = setValue
            };
        }

        /// <summary>
        /// Creates a new instance of a <see cref="SimPropertyDescriptor"/> for a <see cref="IProperty"/>.
        /// </summary>
        public static SimPropertyDescriptor For(IProperty property)
        {
            // Metadata, validation and change tracking come from the wrapped simulator property.
            return new SimPropertyDescriptor(property);
        }

        /// <summary>
        /// Creates a new <see cref="PropertyDescriptor{T}"/> that is displayed as a separator.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        public static PropertyDescriptor<object> Separator(string name)
        {
            // The no-op setter keeps the separator writable without side effects; the name doubles
            // as its display text.
            return For<object>(name, () => null, _ => { }).WithDisplayName(name).UseSeparator();
        }

        /// <summary>
        /// Creates a new read-only <see cref="PropertyDescriptor{T}"/> that is displayed as a button.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="displayName">Name of the property, displayed in the UX.</param>
        /// <param name="onClick">Action</param>
        public static PropertyDescriptor<object> Button(string name, string displayName, Action onClick)
        {
            // The getter always returns null; the click action carries the behaviour, so no value
            // is ever written.
            return For<object>(name, () => null).WithDisplayName(displayName).UseButton(onClick);
        }

    }
}

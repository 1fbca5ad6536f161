using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore.CodeGenerators
{
    /// <summary>
    ///     Base class for <see cref="ICodeGenerationContextWithUserData" /> classes.
    /// </summary>
    internal class CodeGenerationContextBase : ICodeGenerationContextWithUserData
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CodeGenerationContextBase" /> class.
        /// </summary>
        /// <param name="userData">The user data.</param>
        /// <exception cref="ArgumentNullException">userData is <see langword="null" /></exception>
        internal CodeGenerationContextBase([NotNull] IDictionary<string, object> userData)
        {
            // All contexts built from the same dictionary read and write the same user data.
            this.UserData = userData ?? throw new ArgumentNullException(nameof(userData));
        }

        /// <summary>
        ///     Sets the value for the specified user data.
        /// </summary>
        /// <typeparam name="T">The type of the user data.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public ICodeGenerationContextWithUserData SetValue<T>(string name, T value)
        {
            // Dictionary.Add throws on a duplicate name, so a value cannot be overwritten once it
            // is set.
            this.UserData.Add(name, value);
            return this;
        }

        /// <summary>
        ///     Sets the value for the specified user data by assuming the type name as the name.
        /// </summary>
        /// <typeparam name="T">The type of the user data.</typeparam>
        /// <param name="value">The value.</param>
        public ICodeGenerationContextWithUserData SetValue<T>(T value)
        {
            // The key is the full name of the static type argument, not of the runtime type. For
            // example, SetValue<object>(x) stores x under "System.Object".
            return this.SetValue(typeof(T).FullName, value);
        }

        /// <summary>
        ///     Tries to acquire a value that was set by <see cref="SetValue{T}(string,T)" />.
        /// </summary>
        /// <typeparam name="T">The type of the user data.</typeparam>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <returns><see langword="true" /> if a value was found with the specified name; otherwise <see langword="false" /></returns>
        public bool TryGetValue<T>(string name, out T value)
        {
            // A value of the wrong type reports false and default(T), exactly like a missing
            // value.
            if (this.UserData.TryGetValue(name, out object result) && result is T typedValue)
            {
                value = typedValue;
                return true;
            }

            value = default(T);
            return false;
        }

        /// <summary>
        ///     Tries to acquire a value that was set by <see cref="SetValue{T}(string,T)" /> using the type name as the name.
        /// </summary>
        /// <typeparam name="T">A type that might be the name of a value</typeparam>
        /// <param name="value">The value if found; otherwise the default value.</param>
        /// <returns><see langword="true" /> if a value was found; otherwise <see langword="false" />.</returns>
        public bool TryGetValue<T>(out T value)
        {
            return this.TryGetValue(typeof(T).FullName, out value);
        }

        /// <summary>
        ///     Gets the value for the specified user data.
        /// </summary>
        /// <typeparam name="T">The type of the user data.</typeparam>
        /// <param name="name">The name.</param>
        /// <returns>The value if one was found.</returns>
        /// <exception cref="ArgumentOutOfRangeException">A value with name <paramref name="name" /> could not be found or is not of type <typeparamref name="T" /></exception>
        public T GetValue<T>(string name)
        {
            // A missing value and a value of the wrong type both throw the same
            // ArgumentOutOfRangeException.
            if (this.UserData.TryGetValue(name, out object result) && result is T typedValue)
            {
                return typedValue;
            }

            throw new ArgumentOutOfRangeException(nameof(name), "A value with name " + name + " could not be found or is not of type " + typeof(T).FullName + ".");
        }

        /// <summary>
        ///     Gets the value for by using the type name as the name.
        /// </summary>
        /// <typeparam name="T">The type of the user data.</typeparam>
        /// <returns>The user data.</returns>
        /// <exception cref="ArgumentOutOfRangeException">A value named after the full name of <typeparamref name="T" /> could not be found or is not of type <typeparamref name="T" /></exception>
        public T GetValue<T>()
        {
            return this.GetValue<T>(typeof(T).FullName);
        }

        /// <summary>
        ///     Gets the user data.
        /// </summary>
        protected IDictionary<string, object> UserData { get; }
    }
}

/*
 * Serves as an IParameterValidationContext that holds no parameters. Every lookup returns null or
 * default(T), every query and every set returns false, the parameter list is empty, and adding or
 * removing a parameter throws NotSupportedException. A single shared instance is exposed through
 * Instance. The events are declared and have protected raise helpers, but no member of this class
 * calls those helpers, so the events fire only if a derived class raises them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Dummy <see cref="IParameterValidationContext"/>.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NoValidationContext : IParameterValidationContext
    {
        /// <summary>
        /// These are field-like events, so handlers attached to the shared Instance stay referenced
        /// until they are removed.
        /// </summary>
        public event EventHandler<AttributeChangedEventArgs> AttributeChanged;
        public event EventHandler<ParameterEventArgs> ParameterAdded;
        public event EventHandler<ParameterChangedEventArgs> ParameterChanged;
        public event EventHandler<ParameterEventArgs> ParameterRemoved;

        /// <inheritdoc />
        public string NameSeparator => ".";

        /// <inheritdoc />
        public bool EnableRaisingEvents { get; set; }

        /// <inheritdoc />
        public IEnumerable<ICommandParameter> Parameters => Enumerable.Empty<ICommandParameter>();

        /// <inheritdoc />
        public ICommandParameter GetParameter(string name)
        {
            // Returns null for any name, so callers must handle a missing parameter.
            return null;
        }

        /// <inheritdoc />
        public ICommandParameter GetParameter(string name, bool allowCreateGroups)
        {
            return null;
        }

        /// <inheritdoc />
        public T GetParameterValue<T>(string name)
        {
            // Returns default(T): null for reference types, zero or false for value types.
            return default(T);
        }

        /// <inheritdoc />
        public T GetParameterValue<T>(string name, Func<ICommandParameter, T> defaultValue)
        {
            // The defaultValue callback is never invoked, because there is no parameter to pass
            // it, so the result is always default(T).
            return default(T);
        }

        /// <inheritdoc />
        public bool SetParameterValue<T>(string name, T value, bool ignoreMissingParameter)
        {
            // Reports failure instead of throwing, even when ignoreMissingParameter is false.
            return false;
        }

        /// <inheritdoc />
        public bool SetParameterValue<T>(string name, T value)
        {
            return false;
        }

        /// <inheritdoc />
        public bool CanAddParameter()
        {
            // Returns false to match AddParameter and RemoveParameter, which both throw.
            return false;
        }

        /// <inheritdoc />
        public bool CanRemoveParameter()
        {
            return false;
        }

        /// <inheritdoc />
        public bool CanRemoveParameter(string name)
        {
            return false;
        }

        /// <inheritdoc />
        public bool ContainsParameter(string name)
        {
            return false;
        }

        /// <inheritdoc />
        public void AddParameter(ICommandParameter parameter)
        {
            // Throws for any argument, null included, because this context keeps no parameters.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public void RemoveParameter(string name)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public void RemoveParameter(ICommandParameter parameter)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
         
        public static IParameterValidationContext Instance { get; } = new NoValidationContext();

        /// <summary>
        /// Raises the <see cref="AttributeChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void RaiseAttributeChanged(AttributeChangedEventArgs e)
        {
            // The null-conditional invoke does nothing when there are no subscribers.
            AttributeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ParameterAdded"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void RaiseParameterAdded(ParameterEventArgs e)
        {
            ParameterAdded?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ParameterChanged"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void RaiseParameterChanged(ParameterChangedEventArgs e)
        {
            ParameterChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="ParameterRemoved"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void RaiseParameterRemoved(ParameterEventArgs e)
        {
            ParameterRemoved?.Invoke(this, e);
        }
    }
}

/*
 * Builds a command parameter bound to a KRL variable. Shared settings (persistence, required flag,
 * category, group, display name, visibility, value) are forwarded to FluentCommandParameter.
 * Variable-specific settings (variable name, modifiers, module path, whether a variable is
 * required) are written straight onto the VariableCommandParameter held in Parameter. The same
 * object goes to the base constructor and is stored, so writes from both routes affect one
 * parameter. Every method returns this instance so calls can be chained with the typed return.
 */
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore
{
    /// <inheritdoc />
    public class FluentVariableCommandParameter<T> : FluentCommandParameter
    {
        /// <summary>
        /// Kept with its concrete type so the variable-only setters can write its variable
        /// properties directly.
        /// </summary>
        public VariableCommandParameter Parameter { get; }

        public FluentVariableCommandParameter([NotNull] VariableCommandParameter parameter, [NotNull] IParameterBuilder builder)
            : base(parameter, builder)
        {
            Parameter = parameter;
        }
        
        /// <inheritdoc />
        public new FluentVariableCommandParameter<T> IsPersistent(bool value)
        {
            base.IsPersistent(value);
            return this;
        }

        /// <inheritdoc />
        public new FluentVariableCommandParameter<T> Required(bool value)
        {
            base.Required(value);
            return this;
        }

        /// <inheritdoc cref="VariableCommandParameter.VariableRequired" />
        public FluentVariableCommandParameter<T> VariableRequired(bool value)
        {
            // Written directly on the stored parameter rather than routed through the base like
            // the shared settings.
            Parameter.VariableRequired = value;
            return this;
        }

        /// <inheritdoc />
        public new FluentVariableCommandParameter<T> WithCategory(string categoryName)
        {
            base.WithCategory(categoryName);
            return this;
        }

        /// <inheritdoc />
        public new FluentVariableCommandParameter<T> WithDisplayName(string displayName)
        {
            base.WithDisplayName(displayName);
            return this;
        }

        /// <inheritdoc />
        public new FluentVariableCommandParameter<T> WithGroup(string groupName)
        {
            base.WithGroup(groupName);
            return this;
        }

        /// <inheritdoc />
        public new FluentVariableCommandParameter<T> WithGroup(string groupName, ISharedAction action)
        {
            // Like the struct variant, passes an empty array of extra shared actions to the
            // three-argument overload.
            WithGroup(groupName, action, new ISharedAction[0]);
            return this;
        }

        /// <inheritdoc cref="VariableCommandParameter.VariableModifiers" />
        public FluentVariableCommandParameter<T> WithModifiers(VariableModifiers modifiers)
        {
            Parameter.VariableModifiers = modifiers;
            return this;
        }

        /// <inheritdoc cref="VariableCommandParameter.ModulePath" />
        public FluentVariableCommandParameter<T> WithModulePath(string modulePath)
        {
            Parameter.ModulePath = modulePath;
            return this;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public FluentVariableCommandParameter<T> WithValue(T value)
        {
            // Restricts the value to T at compile time, then forwards it to the base for storage.
            base.WithValue(value);
            return this;
        }

        /// <inheritdoc cref="VariableCommandParameter.VariableName" />
        public FluentVariableCommandParameter<T> WithVariableName(string variableName)
        {
            Parameter.VariableName = variableName;
            return this;
        }

        /// <inheritdoc />
        public new FluentVariableCommandParameter<T> WithVisibility(bool value)
        {
            base.WithVisibility(value);
            return this;
        }
    }
}

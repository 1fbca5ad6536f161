/*
 * Gives a fluent builder for a command parameter whose value is typed as T. Each setter forwards
 * to the shared FluentCommandParameter logic and returns this same instance, so calls chain
 * without losing the generic type, and WithValue accepts only T.
 */
using System;

using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore
{
    /// <inheritdoc />
    public class FluentStructCommandParameter<T> : FluentCommandParameter
    {
        public FluentStructCommandParameter([NotNull] CommandParameter parameter, [NotNull] IParameterBuilder builder)
            : base(parameter, builder)
        {
        }

        /// <summary>
        /// The `new` modifier hides the base method; called through a base-typed reference, the
        /// base version runs and the typed chain is lost.
        /// </summary>
        public new FluentStructCommandParameter<T> IsPersistent(bool value)
        {
            base.IsPersistent(value);
            return this;
        }

        public new FluentStructCommandParameter<T> WithGroup(string groupName)
        {
            base.WithGroup(groupName);
            return this;
        }

        public new FluentStructCommandParameter<T> WithGroup(string groupName, ISharedAction action)
        {
            // Passes an empty array of extra shared actions to the three-argument overload, so
            // only the single given action is supplied.
            WithGroup(groupName, action, Array.Empty<ISharedAction>());
            return this;
        }

        public new FluentStructCommandParameter<T> Required(bool value)
        {
            base.Required(value);
            return this;
        }

        public FluentStructCommandParameter<T> WithValue(T value)
        {
            base.WithValue(value);
            return this;
        }

        public new FluentStructCommandParameter<T> WithVisibility(bool value)
        {
            base.WithVisibility(value);
            return this;
        }

        public new FluentStructCommandParameter<T> WithDisplayName(string displayName)
        {
            base.WithDisplayName(displayName);
            return this;
        }
    }
}

/*
 * Configures a boolean command parameter that holds its own value. It exposes persistence, the
 * required flag, allowed values with optional descriptions, category, display name, group, KRL
 * parameter binding, value and visibility. Each method forwards to FluentCommandParameter and
 * returns this type, so a chain started here keeps the boolean overloads until Done hands back the
 * builder.
 */
using System;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    public class FluentBooleanCommandParameter : FluentCommandParameter
    {
        public FluentBooleanCommandParameter(
            [NotNull] CommandParameter parameter,
            [NotNull] IParameterBuilder builder)
            : base(parameter, builder)
        {
        }

        public new FluentBooleanCommandParameter IsPersistent(bool value)
        {
            // Throws InvalidOperationException through the base when the parameter has no
            // IPersistent attribute.
            base.IsPersistent(value);
            return this;
        }

        public new FluentBooleanCommandParameter Required(bool value)
        {
            base.Required(value);
            return this;
        }

        public new FluentBooleanCommandParameter Required()
        {
            // Calls the hiding Required(bool), so the typed return is kept.
            return Required(true);
        }

        public new FluentBooleanCommandParameter WithAllowedValue(
            bool value,
            string displayName,
            string description)
        {
            // Throws InvalidOperationException in the base when checkable values were already set.
            // The first call creates the allowed-values attribute and later calls add to it.
            base.WithAllowedValue(value, displayName, description);
            return this;
        }

        public new FluentBooleanCommandParameter WithAllowedValue(bool value, string displayName)
        {
            base.WithAllowedValue(value, displayName);
            return this;
        }

        public new FluentBooleanCommandParameter WithCategory(string categoryName)
        {
            base.WithCategory(categoryName);
            return this;
        }

        [Obsolete("Use the overload with the IDisplayNameResolver interface.")]
        public new FluentBooleanCommandParameter WithDisplayName(Func<string> displayNameResolver)
        {
            // The base invokes the resolver once, right here, and stores only the resulting
            // string, so later changes in what the resolver returns are not picked up.
            base.WithDisplayName(displayNameResolver);
            return this;
        }

        public new FluentBooleanCommandParameter WithDisplayName(string displayName)
        {
            base.WithDisplayName(displayName);
            return this;
        }

        public new FluentBooleanCommandParameter WithGroup(string groupName)
        {
            base.WithGroup(groupName);
            return this;
        }

        public new FluentBooleanCommandParameter WithGroup(
            string groupName,
            ISharedAction action)
        {
            base.WithGroup(groupName, action);
            return this;
        }

        public new FluentBooleanCommandParameter WithKrlParameter(IKrlParameterLogic parameterLogic)
        {
            base.WithKrlParameter(parameterLogic);
            return this;
        }

        public new FluentBooleanCommandParameter WithKrlParameterName(string parameterName, int order)
        {
            base.WithKrlParameterName(parameterName, order);
            return this;
        }

        public FluentBooleanCommandParameter WithValue(bool value)
        {
            // Stores the boxed value in Parameter.Value only. Unlike the reference builders, no
            // DefaultValue attribute is added.
            base.WithValue(value);
            return this;
        }

        public new FluentBooleanCommandParameter WithVisibility(bool value)
        {
            // Throws InvalidOperationException through the base when the parameter has no
            // IVisibility attribute.
            base.WithVisibility(value);
            return this;
        }
    }
}

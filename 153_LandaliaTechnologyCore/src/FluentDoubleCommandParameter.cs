/*
 * Configures a double-valued command parameter that holds its own value, adding a numeric range
 * and a unit on top of the common settings. Each method forwards to FluentCommandParameter and
 * returns this type, so chains keep the double overloads. Doubles are boxed before they reach the
 * base, which handles them as objects.
 */
using System;
using System.Linq;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    public class FluentDoubleCommandParameter : FluentCommandParameter
    {
        public FluentDoubleCommandParameter(
            [NotNull] CommandParameter parameter,
            [NotNull] IParameterBuilder builder)
            : base(parameter, builder)
        {
        }

        public new FluentDoubleCommandParameter IsPersistent(bool value)
        {
            // Throws InvalidOperationException through the base when the parameter has no
            // IPersistent attribute.
            base.IsPersistent(value);
            return this;
        }

        public new FluentDoubleCommandParameter Required(bool value)
        {
            base.Required(value);
            return this;
        }

        public new FluentDoubleCommandParameter Required()
        {
            // Calls the hiding Required(bool), so the chain stays typed.
            return this.Required(true);
        }

        public new FluentDoubleCommandParameter WithAllowedValue(double value, string displayName)
        {
            base.WithAllowedValue(value, displayName);
            return this;
        }

        public new FluentDoubleCommandParameter WithAllowedValues([NotNull] params double[] allowedValues)
        {
            // A null array becomes an empty one, so the call adds nothing instead of throwing.
            // Each double is boxed and named by its ToString text; for example, two doubles give
            // two allowed values, one per element.
            base.WithAllowedValues((allowedValues ?? new double[0]).Cast<object>().ToArray());
            return this;
        }

        [Obsolete("Use the overload with the IDisplayNameResolver interface.")]
        public new FluentDoubleCommandParameter WithDisplayName(Func<string> displayNameResolver)
        {
            // The base calls the resolver once, immediately, and keeps only the string it returns.
            base.WithDisplayName(displayNameResolver);
            return this;
        }

        public new FluentDoubleCommandParameter WithDisplayName(IDisplayNameResolver displayNameResolver)
        {
            base.WithDisplayName(displayNameResolver);
            return this;
        }

        public new FluentDoubleCommandParameter WithDisplayName(string displayName)
        {
            base.WithDisplayName(displayName);
            return this;
        }

        public new FluentDoubleCommandParameter WithGroup(string groupName)
        {
            base.WithGroup(groupName);
            return this;
        }

        public new FluentDoubleCommandParameter WithGroup(string groupName, ISharedAction action)
        {
            base.WithGroup(groupName, action);
            return this;
        }

        public new FluentDoubleCommandParameter WithKrlParameter(IKrlParameterLogic parameterLogic)
        {
            base.WithKrlParameter(parameterLogic);
            return this;
        }

        public new FluentDoubleCommandParameter WithKrlParameterName(string parameterName, int order)
        {
            base.WithKrlParameterName(parameterName, order);
            return this;
        }

        public FluentDoubleCommandParameter WithRange(double minimum, double maximum)
        {
            // Adds a new ValueRange attribute on each call, with the bounds passed in the order
            // given.
            this.WithAttribute(new ValueRange(minimum, maximum));
            return this;
        }

        public new FluentDoubleCommandParameter WithUnit(string unit)
        {
            // The base adds a new Unit attribute on each call.
            base.WithUnit(unit);
            return this;
        }

        public FluentDoubleCommandParameter WithValue(double value)
        {
            // Only sets Parameter.Value; no DefaultValue attribute is added.
            base.WithValue(value);
            return this;
        }

        public new FluentDoubleCommandParameter WithVisibility(bool value)
        {
            // Throws InvalidOperationException through the base when the parameter has no
            // IVisibility attribute.
            base.WithVisibility(value);
            return this;
        }
    }
}

/*
 * Configures a boolean parameter that references a value rather than holding its own. Callers
 * decide how the value is read and written, either as a component of a KRL structure or through
 * custom getter and setter delegates, and add allowed values, display, group and KRL parameter
 * settings. Each method forwards to FluentCommandParameterReference and returns this type, so
 * chaining keeps the bool-typed overloads. Getter and Setter are plain properties on the
 * referenced parameter, so whichever of ForComponent, WithGetter or WithSetter runs last decides
 * that accessor.
 */
using System;
using System.Linq;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    public class FluentBoolReferenceParameter : FluentCommandParameterReference
    {
        public FluentBoolReferenceParameter(
            [NotNull] CommandParameterReference parameter,
            [NotNull] IParameterBuilder builder)
            : base(parameter, builder)
        {
        }

        public new FluentBoolReferenceParameter ForComponent(string componentName)
        {
            base.ForComponent(componentName);
            return this;
        }

        public new FluentBoolReferenceParameter IsPersistent(bool value)
        {
            // The base constructor already set persistence to false; passing true here turns it
            // back on.
            base.IsPersistent(value);
            return this;
        }

        public new FluentBoolReferenceParameter Required(bool value)
        {
            base.Required(value);
            return this;
        }

        public new FluentBoolReferenceParameter Required()
        {
            // Resolves to the hiding Required(bool) above, so the chain stays typed as
            // FluentBoolReferenceParameter.
            return Required(true);
        }

        public new FluentBoolReferenceParameter WithAllowedValue(bool value, string displayName)
        {
            base.WithAllowedValue(value, displayName);
            return this;
        }

        public new FluentBoolReferenceParameter WithAllowedValues([NotNull] params bool[] allowedValues)
        {
            // A null array is turned into an empty one, so this overload adds nothing instead of
            // reaching the base null check. Each bool is boxed and gets its ToString text, "True"
            // or "False", as its display name.
            base.WithAllowedValues((allowedValues ?? new bool[0]).Cast<object>().ToArray());
            return this;
        }

        public new FluentBoolReferenceParameter WithDisplayName(string displayName)
        {
            base.WithDisplayName(displayName);
            return this;
        }

        public new FluentBoolReferenceParameter WithDisplayName(IDisplayNameResolver displayNameResolver)
        {
            base.WithDisplayName(displayNameResolver);
            return this;
        }

        public FluentBoolReferenceParameter WithGetter(Func<ICommandParameter, bool> getter)
        {
            // Replaces any getter installed earlier, including the one ForComponent sets.
            this.Parameter.Getter = parameter => getter(parameter);
            return this;
        }

        public FluentBoolReferenceParameter WithGetter<T>(Func<T, bool> componentSelector)
            where T : BelneVel.Krl2.DataModel.IKrlStruct
        {
            // GetValue<T> runs on every read, not now, so the parameter's value only has to be of
            // type T when the getter is called.
            this.Parameter.Getter = parameter => componentSelector(parameter.GetValue<T>());
            return this;
        }

        public new FluentBoolReferenceParameter WithGroup(string groupName)
        {
            base.WithGroup(groupName);
            return this;
        }

        public new FluentBoolReferenceParameter WithKrlParameter(IKrlParameterLogic parameterLogic)
        {
            base.WithKrlParameter(parameterLogic);
            return this;
        }

        public new FluentBoolReferenceParameter WithKrlParameterName(string parameterName, int order)
        {
            base.WithKrlParameterName(parameterName, order);
            return this;
        }

        public FluentBoolReferenceParameter WithSetter<T>(Action<T, bool?> setter)
            where T : BelneVel.Krl2.DataModel.IKrlStruct
        {
            // The incoming value is unboxed to bool?, which succeeds for null or a boxed bool and
            // throws InvalidCastException for any other type. The structure is fetched through
            // GetValue<T> on every write.
            this.Parameter.Setter = (parameter, value) => setter(parameter.GetValue<T>(), (bool?)value);
            return this;
        }

        public FluentBoolReferenceParameter WithSetter(Action<ICommandParameter, bool?> setter)
        {
            // Same unboxing rule as the generic overload: null or a boxed bool only.
            this.Parameter.Setter = (parameter, value) => setter(parameter, (bool?)value);
            return this;
        }

        /// <summary>
        /// Not marked new, because it takes a bool rather than the base's object. The base stores
        /// the value and also records it as a DefaultValue attribute.
        /// </summary>
        public FluentBoolReferenceParameter WithValue(bool value)
        {
            base.WithValue(value);
            return this;
        }

        public new FluentBoolReferenceParameter WithVisibility(bool value)
        {
            base.WithVisibility(value);
            return this;
        }
    }
}

/*
 * Base of the fluent builders for parameters that reference data instead of holding their own. It
 * wraps a CommandParameterReference whose Getter and Setter delegates decide where reads and
 * writes go. As in FluentCommandParameter, each method adds or edits an attribute and returns this
 * builder for chaining, and Done hands back the IParameterBuilder. Construction turns persistence
 * off, so the wrapped parameter must already carry an IPersistent attribute. ForComponent ties the
 * reference to a named component of a KRL structure held in a parameter's value, and GetStructure
 * checks the value's type at access time.
 */
using System;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.DataModel;

namespace Landalia.TechnologyCore
{
    public abstract class FluentCommandParameterReference
    {
        protected FluentCommandParameterReference(
            [NotNull] CommandParameterReference parameter,
            [NotNull] IParameterBuilder builder)
        {
            this.Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));

            this.Builder = builder ?? throw new ArgumentNullException(nameof(builder));

            // Reference parameters start out not persistent. IsPersistent throws if the parameter
            // lacks an IPersistent attribute, so construction fails for such a parameter.
            this.IsPersistent(false);
        }

        public CommandParameterReference Parameter { get; }

        protected IParameterBuilder Builder { get; }

        public IParameterBuilder Done()
        {
            return this.Builder;
        }


        /// <summary>
        /// This method is public. Each call adds a fresh ParameterGroupDescription holding only the
        /// group name, instead of reusing an existing one as FluentCommandParameter.WithGroup does.
        /// </summary>
        public FluentCommandParameterReference WithGroup(string groupName)
        {
            return this.WithAttribute(new ParameterGroupDescription { GroupName = groupName });
        }

        protected FluentCommandParameterReference ForComponent(string componentName)
        {
            // Both delegates capture componentName and look up the structure only when they run.
            // The parameter passed in at access time must hold an IKrlStruct then, not now. For
            // example, with componentName "X", a read returns structure["X"] and a write assigns
            // structure["X"].
            this.Parameter.Getter = parameter => GetStructure(parameter)[componentName];
            this.Parameter.Setter = (parameter, value) => GetStructure(parameter)[componentName] = value;

            return this;
        }

        protected FluentCommandParameterReference IsPersistent(bool value)
        {
            IPersistent persistentAttribute;

            if (this.Parameter.TryGetAttribute(out persistentAttribute))
            {
                persistentAttribute.IsPersistent = value;
                return this;
            }

            throw new InvalidOperationException("No IPersistent found");
        }

        protected FluentCommandParameterReference Required(bool value)
        {
            this.Parameter.SetIsRequired(value);
            return this;
        }

        protected FluentCommandParameterReference WithAllowedValue(
            object value,
            string displayName)
        {
            AllowedValues allowedValuesAttribute;

            // The allowed-values attribute is created on first use and reused afterwards. This
            // version makes no check against checkable values and takes no description.
            if (!this.Parameter.TryGetAttribute(out allowedValuesAttribute))
            {
                allowedValuesAttribute = new AllowedValues();
                this.Parameter.AddAttribute(allowedValuesAttribute);
            }

            allowedValuesAttribute.Add(new PossibleValue(displayName, value));

            return this;
        }

        protected FluentCommandParameterReference WithAllowedValues(
            [NotNull] params object[] allowedValues)
        {
            if (allowedValues == null)
            {
                throw new ArgumentNullException(nameof(allowedValues));
            }

            foreach (var value in allowedValues)
            {
                // Each element's display name is its ToString text, or null for a null element.
                this.WithAllowedValue(value, value?.ToString());
            }

            return this;
        }

        protected FluentCommandParameterReference WithAttribute<T>(T attribute)
            where T : class, IParameterAttribute
        {
            // Adds the attribute without looking for an existing one of the same kind.
            this.Parameter.AddAttribute(attribute);
            return this;
        }

        protected FluentCommandParameterReference WithDisplayName(IDisplayNameResolver displayNameResolver)
        {
            if (displayNameResolver == null)
            {
                throw new ArgumentNullException(nameof(displayNameResolver));
            }

            return this.WithAttribute(new DisplayNameAttribute(displayNameResolver));
        }

        protected FluentCommandParameterReference WithDisplayName(string displayName)
        {
            return this.WithAttribute(new DisplayNameAttribute(displayName));
        }

        protected FluentCommandParameterReference WithKrlParameter(IKrlParameterLogic parameterLogic)
        {
            if (parameterLogic == null)
            {
                throw new ArgumentNullException(nameof(parameterLogic));
            }

            return this.WithAttribute(new KrlParameter(parameterLogic));
        }

        protected FluentCommandParameterReference WithKrlParameterName(string parameterName, int order)
        {
            var parameterLogic = new DefaultLogic { ParameterName = parameterName, Order = order };
            // Routes through WithKrlParameter, so the default logic takes the same attribute path.
            return this.WithKrlParameter(parameterLogic);
        }

        protected FluentCommandParameterReference WithUniqueNameBehaviour(
            [NotNull] IVariableCommandParameter referencedParameter,
            string namePattern)
        {
            if (namePattern == null)
            {
                throw new ArgumentNullException(nameof(namePattern));
            }

            IUniqueVariableNameBehaviour uniqueVariableNameBehaviour;
            // Only one unique-name pattern is accepted per referenced parameter. A second one
            // throws and names both parameters involved.
            if (referencedParameter.TryGetAttribute(out uniqueVariableNameBehaviour))
            {
                throw new InvalidOperationException(
                    $"For the parameter {referencedParameter.Name} another unique name pattern was specified by the parameter {uniqueVariableNameBehaviour.Parameter.Name}.");
            }

            // One shared attribute instance is attached to both the referenced parameter and this
            // one.
            uniqueVariableNameBehaviour = new UniqueVariableNameBehaviourAttribute(referencedParameter, namePattern);
            referencedParameter.AddAttribute(uniqueVariableNameBehaviour);
            this.Parameter.AddAttribute(uniqueVariableNameBehaviour);

            return this;
        }

        protected FluentCommandParameterReference WithUnit(string unit)
        {
            return this.WithAttribute(new Unit(unit));
        }

        protected FluentCommandParameterReference WithValidation<T>(Func<T, IParameterValidationContext, string> validate)
        {
            return this.WithAttribute(new Validation<T>(validate));
        }

        protected FluentCommandParameterReference WithValue(object value)
        {
            this.Parameter.Value = value;
            // Besides setting the current value, the same value is recorded in a DefaultValue
            // attribute.
            this.WithAttribute(new DefaultValue(value));

            return this;
        }

        protected FluentCommandParameterReference WithVisibility(bool value)
        {
            IVisibility visibilityAttribute;

            // Only edits an existing IVisibility attribute and throws if none is present.
            if (this.Parameter.TryGetAttribute(out visibilityAttribute))
            {
                visibilityAttribute.IsVisible = value;
                return this;
            }

            throw new InvalidOperationException("No IVisibility found");
        }

        /// <summary>
        /// Only a value that is an IKrlStruct passes. Null or any other type throws
        /// InvalidOperationException naming the parameter.
        /// </summary>
        internal static IKrlStruct GetStructure(ICommandParameter parameter)
        {
            if (parameter.Value is IKrlStruct krlStruct)
            {
                return krlStruct;
            }

            throw new InvalidOperationException(
                $"The parameter {parameter.Name} must contain a value of type {nameof(IKrlStruct)}.");
        }
    }
}

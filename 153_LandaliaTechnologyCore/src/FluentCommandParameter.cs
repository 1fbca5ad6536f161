/*
 * Shared base of the fluent builders for command parameters that hold their own value. Each method
 * attaches or edits an attribute on the wrapped ICommandParameter, or sets one of its properties,
 * and returns the builder so calls can chain. Subclasses hide the protected methods with typed
 * public versions, and Done returns the IParameterBuilder so the caller can go on to the next
 * parameter. Some settings only edit an attribute the parameter must already carry (IPersistent,
 * IVisibility) and throw if it is missing. Others create their attribute on first use and reuse it
 * afterwards. Allowed values and checkable values exclude each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.ParameterAttributes;
using BelneVel.Krl2.Annotations;

namespace Landalia.TechnologyCore
{
    public abstract class FluentCommandParameter
    {
        protected FluentCommandParameter(
            [NotNull] ICommandParameter parameter,
            [NotNull] IParameterBuilder builder)
        {
            this.Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));

            this.Builder = builder ?? throw new ArgumentNullException(nameof(builder));
        }

        public ICommandParameter Parameter { get; }

        protected IParameterBuilder Builder { get; }

        public IParameterBuilder Done()
        {
            return this.Builder;
        }

        /// <summary>
        /// Casts the wrapped parameter to T, throwing InvalidCastException if it is of another
        /// type. This lets a caller keep a typed handle on the parameter while still returning to
        /// the builder.
        /// </summary>
        public IParameterBuilder Done<T>(out T parameter)
            where T : class, ICommandParameter
        {
            parameter = (T)this.Parameter;
            return this.Builder;
        }

        public FluentCommandParameter WithCheckableValues(
            IEnumerable<CheckableValue> checkableValues,
            Func<IEnumerable<CheckableValue>, object> valueConversionHandler)
        {
            ICheckableValues checkableValuesAttribute;

            // Checkable and allowed values exclude each other. WithAllowedValue makes the same
            // check the other way round, so whichever is set first stays and the other call
            // throws.
            if (this.Parameter.TryGetAttribute(out IAllowedValues allowedValuesAttribute))
            {
                throw new InvalidOperationException(
                    $"Parameter can not have allowed and checked values");
            }

            // An existing checkable-values attribute is updated in place: its handler is replaced
            // and its list is replaced by a copy of the given sequence. Repeated calls therefore
            // do not add a second attribute.
            if (this.Parameter.TryGetAttribute(out checkableValuesAttribute))
            {
                checkableValuesAttribute.ValueConversionHandler = valueConversionHandler;
                checkableValuesAttribute.Values = new List<CheckableValue>(checkableValues);

                return this;
            }

            return this.WithAttribute(
                new CheckableValues(checkableValues)
                {
                    ValueConversionHandler = valueConversionHandler
                });
        }

        protected FluentCommandParameter IsPersistent(bool value)
        {
            IPersistent persistentAttribute;

            // Only edits an IPersistent attribute that is already present and never creates one,
            // so a parameter built without it makes this method throw.
            if (this.Parameter.TryGetAttribute(out persistentAttribute))
            {
                persistentAttribute.IsPersistent = value;
                return this;
            }

            throw new InvalidOperationException("No IPersistent found");
        }

        protected FluentCommandParameter Required(bool value)
        {
            this.Parameter.SetIsRequired(value);
            return this;
        }

        protected FluentCommandParameter WithAllowedValue(
            object value,
            string displayName)
        {
            // Forwards with a null description.
            return this.WithAllowedValue(value, displayName, null);
        }

        protected FluentCommandParameter WithAllowedValue(
            object value,
            string displayName,
            string description)
        {
            AllowedValues allowedValuesAttribute;
            ICheckableValues checkableValuesAttribute;

            if (this.Parameter.TryGetAttribute(out checkableValuesAttribute))
            {
                throw new InvalidOperationException($"Parameter can not have allowed and checked values");
            }

            // The allowed-values attribute is created lazily on the first call and reused
            // afterwards, so each call adds one more PossibleValue to the same attribute.
            if (!this.Parameter.TryGetAttribute(out allowedValuesAttribute))
            {
                allowedValuesAttribute = new AllowedValues();
                this.Parameter.AddAttribute(allowedValuesAttribute);
            }

            allowedValuesAttribute.Add(new PossibleValue(displayName, value, description));
            
            return this;
        }

        protected FluentCommandParameter WithAllowedValues(
            [NotNull] params object[] allowedValues)
        {
            if (allowedValues == null)
            {
                throw new ArgumentNullException(nameof(allowedValues));
            }

            // Each element becomes one allowed value whose display name is its ToString text, or
            // null for a null element. For example, the objects 1 and 2 give two entries shown as
            // "1" and "2".
            foreach (var value in allowedValues)
            {
                this.WithAllowedValue(value, value?.ToString());
            }

            return this;
        }

        protected FluentCommandParameter WithAttribute<T>(T attribute)
            where T : class, IParameterAttribute
        {
            // Adds the attribute without looking for an existing one of the same kind. Methods
            // built on this one, such as WithDisplayName, WithUnit or WithValidation, therefore
            // add another attribute on each call.
            this.Parameter.AddAttribute(attribute);
            return this;
        }

        protected FluentCommandParameter WithCategory(string categoryName)
        {
            IParameterGroupDescription groupDescriptionAttribute;

            // Category and group share one IParameterGroupDescription. Whichever of WithCategory
            // and WithGroup runs first creates it, and the other fills in its own field.
            if (this.Parameter.TryGetAttribute(out groupDescriptionAttribute))
            {
                groupDescriptionAttribute.CategoryName = categoryName;
                return this;
            }

            return this.WithAttribute(
                new ParameterGroupDescription
                {
                    CategoryName = categoryName
                });
        }

        protected FluentCommandParameter WithCategoryAction(
            ISharedAction action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            this.Parameter.SetCategoryAction(action);
            return this;
        }

        protected FluentCommandParameter WithDisplayName(string displayName)
        {
            return this.WithAttribute(new DisplayNameAttribute(displayName));
        }

        protected FluentCommandParameter WithDisplayName(IDisplayNameResolver displayNameResolver)
        {
            if (displayNameResolver == null)
            {
                throw new ArgumentNullException(nameof(displayNameResolver));
            }

            return this.WithAttribute(new DisplayNameAttribute(displayNameResolver));
        }

        protected FluentCommandParameter WithDisplayName(Func<string> displayNameResolver)
        {
            if (displayNameResolver == null)
            {
                throw new ArgumentNullException(nameof(displayNameResolver));
            }

            // The resolver is called once, now, and only its string result is kept, so the display
            // name does not follow later changes.
            var temp = displayNameResolver();

            return this.WithAttribute(new DisplayNameAttribute(temp));
        }

        protected FluentCommandParameter WithGroup(string groupName)
        {
            // Passes a null action, which the overload below skips, and no extra actions.
            return this.WithGroup(groupName, null);
        }

        protected FluentCommandParameter WithGroup(
            string groupName,
            ISharedAction action,
            params ISharedAction[] actions)
        {
            IParameterGroupDescription groupDescriptionAttribute;

            if (!this.Parameter.TryGetAttribute(out groupDescriptionAttribute))
            {
                groupDescriptionAttribute = new ParameterGroupDescription();
                this.Parameter.AddAttribute(groupDescriptionAttribute);
            }

            // The group name is overwritten on each call while actions are appended. Calling this
            // twice keeps the last name but both sets of actions.
            groupDescriptionAttribute.GroupName = groupName;
            if (action != null)
            {
                groupDescriptionAttribute.GroupActions.Add(action);
            }

            // An explicit null params array is treated as empty.
            foreach (var sharedAction in actions ?? Enumerable.Empty<ISharedAction>())
            {
                groupDescriptionAttribute.GroupActions.Add(sharedAction);
            }

            return this;
        }

        protected FluentCommandParameter WithKrlParameter(IKrlParameterLogic parameterLogic)
        {
            if (parameterLogic == null)
            {
                throw new ArgumentNullException(nameof(parameterLogic));
            }

            // Any earlier KRL parameter attribute is removed first, so the new one replaces it
            // rather than being added next to it.
            if (this.Parameter.TryGetAttribute(out IKrlParameter oldKrlParameter))
            {
                this.Parameter.RemoveAttribute(oldKrlParameter);
            }

            return this.WithAttribute(new KrlParameter(parameterLogic));
        }

        protected FluentCommandParameter WithKrlParameterName(string parameterName, int order)
        {
            // Builds DefaultLogic from the name and order and adds a KrlParameter for it directly
            // through WithAttribute.
            var parameterLogic = new DefaultLogic { ParameterName = parameterName, Order = order };
            return this.WithAttribute(new KrlParameter(parameterLogic));
        }

        protected FluentCommandParameter WithUniqueNameBehaviour(
            [NotNull] IVariableCommandParameter referencedParameter,
            string namePattern)
        {
            if (referencedParameter == null)
            {
                throw new ArgumentNullException(nameof(referencedParameter));
            }

            if (namePattern == null)
            {
                throw new ArgumentNullException(nameof(namePattern));
            }

            IUniqueVariableNameBehaviour uniqueVariableNameBehaviour;
            // A referenced parameter accepts only one unique-name pattern. A second one throws,
            // and the message names both the referenced parameter and the parameter that set the
            // first pattern.
            if (referencedParameter.TryGetAttribute(out uniqueVariableNameBehaviour))
            {
                throw new InvalidOperationException(
                    $"For the parameter {referencedParameter.Name} another unique name pattern was specified by the parameter {uniqueVariableNameBehaviour.Parameter.Name}.");
            }

            // The same attribute instance is added to the referenced parameter and to this one, so
            // both share one pattern object.
            uniqueVariableNameBehaviour = new UniqueVariableNameBehaviourAttribute(referencedParameter, namePattern);
            referencedParameter.AddAttribute(uniqueVariableNameBehaviour);
            this.Parameter.AddAttribute(uniqueVariableNameBehaviour);

            return this;
        }

        protected FluentCommandParameter WithUnit(string unit)
        {
            return this.WithAttribute(new Unit(unit));
        }

        protected FluentCommandParameter WithValidation<T>(Func<T, IParameterValidationContext, string> validate)
        {
            return this.WithAttribute(new Validation<T>(validate));
        }

        protected FluentCommandParameter WithValue(object value)
        {
            // Sets only the current value; no DefaultValue attribute is recorded here.
            this.Parameter.Value = value;
            return this;
        }

        protected FluentCommandParameter WithVisibility(bool value)
        {
            IVisibility visibilityAttribute;

            // Like IsPersistent, this only edits an existing IVisibility attribute and throws if
            // none is present.
            if (this.Parameter.TryGetAttribute(out visibilityAttribute))
            {
                visibilityAttribute.IsVisible = value;
                return this;
            }

            throw new InvalidOperationException("No IVisibility found");
        }
    }
}

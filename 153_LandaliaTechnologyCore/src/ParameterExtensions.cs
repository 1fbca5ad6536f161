using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Landalia.TechnologyCore.ParameterAttributes;

namespace Landalia.TechnologyCore
{
    /// <summary>
    /// Extension methods for command parameters
    /// </summary>
    public static class ParameterExtensions
    {
        /// <summary>
        /// Add a validation method for the value of the <paramref name="parameter"/>.
        /// </summary>
        /// <typeparam name="T">The value type of the parameter's <paramref name="parameter"/>.</typeparam>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="validate">The validation method to add.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter AddValidation<T>(this ICommandParameter parameter, Func<T, IParameterValidationContext, string> validate)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (validate == null)
            {
                throw new ArgumentNullException(nameof(validate));
            }

            // Returns what AddAttribute returns; validate is checked up front so a null delegate
            // is never stored.
            return parameter.AddAttribute(new Validation<T>(validate));
        }

        /// <summary>
        /// Gets the allowed values for the parameter <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>The allowed values; otherwise null if there is no allowed-values defintion.</returns>
        public static IEnumerable<PossibleValue> GetAllowedValues(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IAllowedValues attribute))
            {
                // May return null in two ways: no attribute, or an attribute whose Values is null;
                // use the generic overload when an empty sequence is wanted.
                return attribute.Values;
            }

            return null;
        }

        /// <summary>
        /// Gets the allowed values for the parameter <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>
        /// The allowed values; otherwise an empty enumeration if there is no allowed-values defintion.
        /// </returns>
        public static IEnumerable<T> GetAllowedValues<T>(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IAllowedValues attribute))
            {
                // Cast<T> uses the PossibleValue items as they are, so T must be PossibleValue or
                // a type it can be reference-cast to, or enumeration throws InvalidCastException.
                return attribute.Values.Cast<T>();
            }

            return Enumerable.Empty<T>();
        }

        /// <summary>
        /// Gets the name of the category to which the parameter <paramref name="parameter"/> belongs to.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="defaultValue">Return value if there is no category assigned.</param>
        /// <returns>
        /// The category name or the result of <paramref name="defaultValue"/> if the parameter
        /// <paramref name="parameter"/> does not belong to a category.
        /// </returns>
        public static string GetCategory(this ICommandParameter parameter, Func<string> defaultValue)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IParameterGroupDescription attribute))
            {
                return attribute.CategoryName;
            }

            // The default delegate is invoked without a null check, so a null defaultValue throws
            // only when no group attribute exists.
            return defaultValue();
        }

        /// <summary>
        /// Gets the parameter category actions.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>
        /// The callback methods or an empty list if there are no category actions defined for the parameter.
        /// </returns>
        public static IEnumerable<ISharedAction> GetCategoryActions(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The list is returned only if the attribute says it defines category actions;
            // otherwise an empty sequence, even if the list has items.
            if (parameter.TryGetAttribute(out IParameterGroupDescription attribute) &&
                attribute.DefinesCategoryActions)
            {
                return attribute.CategoryActions;
            }

            return Enumerable.Empty<ISharedAction>();
        }

        /// <summary>
        /// Gets the checkable values of the parameter <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>
        /// The checkable values of the parameter or an empty enumeration if the parameter does not
        /// support checkable values.
        /// </returns>
        public static IEnumerable<CheckableValue> GetCheckableValues(this ICommandParameter parameter)
        {
            // Because this method uses yield, the null check runs only on the first MoveNext, not
            // at call time.
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Looked up by the concrete CheckableValues type, while UsesCheckedValues checks the
            // ICheckableValues interface, so the two can disagree for other implementations.
            if (parameter.TryGetAttribute(out CheckableValues attribute))
            {
                foreach (var value in attribute.Values)
                {
                    yield return value;
                }
            }
        }

        /// <summary>
        /// Gets the display name of the parameter <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>
        /// The display name of the parameter <paramref name="parameter"/> if one is associated; otherwise, the
        /// parameter's name.
        /// </returns>
        public static string GetDisplayName(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Falls back to Name, so the result is non-null whenever Name is.
            return parameter.TryGetAttribute(out IDisplayNameAttribute attribute)
                ? attribute.DisplayName
                : parameter.Name;
        }

        /// <summary>
        /// Gets the group to which the parameter <paramref name="parameter"/> belongs.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>
        /// The group name.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// A group attribute was not found.
        /// </exception>
        public static string GetGroup(this ICommandParameter parameter)
        {
            // The local function returns string only so it fits Func<string>; it always throws, so
            // GetGroup never returns a default here.
            string ThrowUnitNotFound()
            {
                throw new InvalidOperationException("The IParameterGroupDescription attribute was not found.");
            }

            // Any parameter null check happens in the overload called here.
            return parameter.GetGroup(ThrowUnitNotFound);
        }

        /// <summary>
        /// Gets the group to which the parameter <paramref name="parameter"/> belongs.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="defaultValue">The value that should be returned if no group definition is available.</param>
        /// <returns>
        /// The group name.
        /// </returns>
        public static string GetGroup(this ICommandParameter parameter, Func<string> defaultValue)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IParameterGroupDescription attribute))
            {
                return attribute.GroupName;
            }

            return defaultValue();
        }

        /// <summary>
        /// Gets the group to which the parameter <paramref name="parameter"/> belongs.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="defaultValue">Return value if there is no group name assigned.</param>
        /// <param name="groupActions">Receives the group actions that belongs to the group parameter that was returned.</param>
        /// <returns>The group name.</returns>
        public static string GetGroup(this ICommandParameter parameter, Func<string> defaultValue, out IList<ISharedAction> groupActions)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Set before the lookup so the out argument is an empty array, not null, when the
            // group attribute is missing.
            groupActions = Array.Empty<ISharedAction>();
            if (parameter.TryGetAttribute(out IParameterGroupDescription attribute))
            {
                // Unlike GetGroupActions, this hands out the group actions without checking
                // DefinesGroupActions.
                groupActions = attribute.GroupActions;
                return attribute.GroupName;
            }

            return defaultValue();
        }

        /// <summary>
        /// Gets the parameter group actions.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>
        /// The group actions or an empty list if there are no group actions defined for the parameter.
        /// </returns>
        public static IEnumerable<ISharedAction> GetGroupActions(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IParameterGroupDescription attribute) && attribute.DefinesGroupActions)
            {
                return attribute.GroupActions;
            }

            return Enumerable.Empty<ISharedAction>();
        }

        /// <summary>
        /// Gets the group display behaviour.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>
        /// The group behaviour or the default behaviour of not explicit group behaviour is defined for the parameter.
        /// </returns>
        public static IGroupDisplayBehaviour GetGroupDisplayBehaviour(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IGroupDisplayBehaviour attribute))
            {
                return attribute;
            }

            return GroupDisplayBehaviour.GetDefault();
        }

        /// <summary>
        /// Gets the KRL parameter name.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <exception cref="InvalidOperationException">The IKrlParameter attribute was not found.</exception>
        /// <returns>The KRL parameter name.</returns>
        public static string GetKrlParameterName(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IKrlParameter attribute))
            {
                return attribute.ParameterName;
            }

            // Unlike TryGetKrlParameterName, this ignores the attribute's enabled state and
            // returns the name even when disabled.
            throw new InvalidOperationException("The IKrlParameter attribute was not found.");
        }

        /// <summary>
        /// Gets the list manager.
        /// </summary>
        /// <typeparam name="T">The type of the list items.</typeparam>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>The list manager.</returns>
        public static ParameterList<T> GetList<T>(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The element attribute is looked up for the exact item type T; a list element of
            // another item type is not found and the search goes on to the parent.
            if (parameter.TryGetAttribute(out ListElement<T> element))
            {
                return element.List;
            }

            // The parent could contain the list element.
            if (parameter.Container is ICommandParameterValue containerValue &&
                containerValue.Owner is not null)
            {
                // Recursion ends when the owner has no container value; null is returned if no
                // ancestor is a list element.
                return containerValue.Owner.GetList<T>();
            }

            return null;
        }

        /// <summary>
        /// Gets the list index.
        /// </summary>
        /// <typeparam name="T">The type of the list items.</typeparam>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>The index of the list parameter within its list.</returns>
        public static int GetListIndex<T>(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out ListElement<T> element))
            {
                // The index is that of this parameter itself; when found via the parent below it
                // is the owner's index, not a position inside the nested value.
                return element.List.IndexOf(parameter);
            }

            // The parent could contain the list element.
            if (parameter.Container is ICommandParameterValue containerValue &&
                containerValue.Owner is not null)
            {
                return containerValue.Owner.GetListIndex<T>();
            }

            // -1 means neither this parameter nor any owner is a list element of type T.
            return -1;
        }

        /// <summary>
        /// Gets the position name.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>The name of the position.</returns>
        public static string GetPositionName(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Lookup order matters: the position attribute wins, then the PointName/HelpPointName
            // sibling, then the variable name; a non-string or null attribute value falls through
            // to the next source.
            if (parameter.TryGetPositionAttribute(out var attribute))
            {
                if (attribute.PositionNameParameter?.Value is string name)
                {
                    return name;
                }
            }

            // The out value is named radiusPath here but holds the sibling PointName or
            // HelpPointName value.
            if (parameter.TryGetSpecialParameterName(out var radiusPath))
            {
                return radiusPath;
            }

            // A parameter that is not a variable parameter and has no other source yields an empty
            // string, never null; a variable parameter can still return a null VariableName.
            if (parameter is not IVariableCommandParameter variableParameter)
            {
                return string.Empty;
            }

            return variableParameter.VariableName;
        }

        /// <summary>
        /// Gets the unique name pattern of the parameter <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="defaultValue">The value that is returned instead of throw an exception in case there is no unique name attribute.</param>
        /// <returns>The name pattern.</returns>
        public static string GetUniqueNamePattern(this ICommandParameter parameter, Func<string> defaultValue)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetUniqueNamePattern(out var namePattern))
            {
                return namePattern;
            }

            // Unlike GetGroup and GetUnit, a null defaultValue is allowed here and yields null.
            return defaultValue?.Invoke();
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <exception cref="InvalidOperationException">The IUnit attribute was not found.</exception>
        /// <returns>
        /// The unit string.
        /// </returns>
        public static string GetUnit(this ICommandParameter parameter)
        {
            string ThrowUnitNotFound()
            {
                throw new InvalidOperationException("The IUnit attribute was not found.");
            }

            return parameter.GetUnit(ThrowUnitNotFound);
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The unit.</returns>
        public static string GetUnit(this ICommandParameter parameter, Func<string> defaultValue)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IUnit attribute))
            {
                return attribute.Value;
            }

            return defaultValue();
        }

        /// <summary>
        /// Gets the value display name of the parameter's <paramref name="parameter"/> value.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>
        /// <see cref="PossibleValue.DisplayName"/> if the parameter value is resticted to a set of allowed values and has a
        /// matching item inside the allowed value set; otherwise the value is returned directly.
        /// </returns>
        public static string GetValueDisplayName(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Values are matched with object.Equals, so a boxed 1 (int) does not match an allowed
            // value of 1L or 1.0.
            var match = parameter.GetAllowedValues()?.FirstOrDefault(x => Equals(x.Value, parameter.Value));
            // Without an allowed-values attribute the null-conditional yields null, so the raw
            // value is shown; a null value yields null, not an empty string.
            if (match == null)
            {
                return parameter.Value?.ToString();
            }

            return match.DisplayName;
        }

        /// <summary>
        /// Gets a value indicating whether the parameter <paramref name="parameter"/> is a group parameter.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>True if the parameter is a group parameter; otherwise false.</returns>
        public static bool IsGroupParameter(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Three tests, cheapest first: the parameter type itself, the current value, then the
            // declared type, so a group parameter with a null value is still found through its
            // type.
            if (parameter is ICommandParameterGroup)
            {
                return true;
            }

            if (parameter.Value is IParameterContainer)
            {
                return true;
            }

            // Covers parameters whose value is still null but whose declared type implements
            // IParameterContainer.
            return typeof(IParameterContainer).IsAssignableFrom(parameter.Type);
        }

        /// <summary>
        /// Gets a value indicating whether the group to which the parameter belongs is visible.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>True if the group is visible; otherwise false.</returns>
        public static bool IsGroupVisible(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // GetGroupDisplayBehaviour falls back to the default behaviour, so the null check only
            // matters if that default or a stored attribute is null.
            var behaviour = parameter.GetGroupDisplayBehaviour();
            if (behaviour == null)
            {
                return true;
            }

            // Only the Disabled mode hides the group; every other mode counts as visible.
            return behaviour.DisplayMode != DisplayModes.Disabled;
        }

        /// <summary>
        /// Determines whether this instance is image.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>True if the parameter contains an image; otherwise false.</returns>
        public static bool IsImage(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            return parameter.TryGetAttribute(out IDisplayOptions attribute) &&
                   attribute.ControlType == ControlType.Image;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is persistent.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>True if the value is persistent; otherwise false.</returns>
        public static bool IsPersistent(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Persistence and visibility default to true when no attribute exists, whereas
            // readonly and required default to false.
            return !parameter.TryGetAttribute(out IPersistent attribute) ||
                   attribute.IsPersistent;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a position parameter.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>True if the parameter is a position parameter; otherwise false.</returns>
        public static bool IsPositionParameter(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            return parameter.TryGetAttribute(out IPositionParameter attribute);
        }

        /// <summary>
        /// Gets a value indicating whether the value of the parameter <paramref name="parameter"/> is readonly.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>True if the value is readonly; otherwise false.</returns>
        public static bool IsReadonly(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            return parameter.TryGetAttribute(out IReadonly attribute) && attribute.IsReadonly;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is required.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>True if a value is required; otherwise false.</returns>
        public static bool IsRequired(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            return parameter.TryGetAttribute(out IRequired attribute) && attribute.IsRequired;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>True if a is visible; otherwise false.</returns>
        public static bool IsVisible(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // With no IVisibility attribute the parameter counts as visible.
            return !parameter.TryGetAttribute(out IVisibility attribute) || attribute.IsVisible;
        }

        /// <summary>
        /// Remove allowed value from the parameter's <paramref name="parameter"/> allowed values.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="valueToRemove">The value to remove form the allowed values.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter RemoveAllowedValue(this ICommandParameter parameter, object valueToRemove)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IAllowedValues allowedValues))
            {
                // Only the first matching entry is removed; duplicates of the same value stay in
                // the allowed set.
                var valueToRemovePossible = allowedValues.Values.FirstOrDefault(x => Equals(x.Value, valueToRemove));
                if (valueToRemovePossible != null)
                {
                    allowedValues.Remove(valueToRemovePossible);
                }
            }

            return parameter;
        }

        /// <summary>
        /// Removes the allowed values from the parameter's <paramref name="parameter"/> allowed values.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter RemoveAllowedValues(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IAllowedValues allowedValues))
            {
                // Removes the whole attribute, so GetAllowedValues then returns null, not an empty
                // set.
                parameter.RemoveAttribute(allowedValues);
            }

            return parameter;
        }

        public static ICommandParameter RemoveRange(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IValueRange attribute))
            {
                parameter.RemoveAttribute(attribute);
            }

            return parameter;
        }

        /// <summary>
        /// Sets the allowed values for the parameter <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="allowedValues">The allowed values for the parameter.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetAllowedValues(this ICommandParameter parameter, IEnumerable<PossibleValue> allowedValues)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Replacing values on an existing attribute keeps its identity, so holders of the
            // attribute see the new values.
            if (!parameter.TryGetAttribute(out IAllowedValues attribute))
            {
                attribute = new AllowedValues(allowedValues);
                parameter.AddAttribute(attribute);
            }
            else
            {
                attribute.SetValues(allowedValues);
            }

            return parameter;
        }

        /// <summary>
        /// Assigns the category identified by the <paramref name="categoryName"/> to the parameter.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="categoryName">Name of the category.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetCategory(this ICommandParameter parameter, string categoryName)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Category and group share one ParameterGroupDescription; setting either creates it if
            // missing and leaves the other field as it was.
            if (!parameter.TryGetAttribute(out IParameterGroupDescription attribute))
            {
                attribute = new ParameterGroupDescription();
                parameter.AddAttribute(attribute);
            }

            attribute.CategoryName = categoryName;

            return parameter;
        }

        /// <summary>
        /// Adds an action that is embedded in a parameter's group.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="categoryAction">The action to attach.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetCategoryAction(this ICommandParameter parameter, ISharedAction categoryAction)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (categoryAction == null)
            {
                throw new ArgumentNullException(nameof(categoryAction));
            }

            // Unlike SetCategory, this does not create the group description; SetGroup or
            // SetCategory must run first.
            if (!parameter.TryGetAttribute(out IParameterGroupDescription attribute))
            {
                throw new InvalidOperationException("The parameter " + parameter.Name + " must specify a group before an group action can be assigned.");
            }

            // Adds without a duplicate check, so the same action can be attached twice.
            attribute.CategoryActions.Add(categoryAction);

            return parameter;
        }

        /// <summary>
        /// Sets the name of the display.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="value">The display name to set.</param>
        /// <returns>True if the name could be set; otherwise false.</returns>
        public static bool SetDisplayName(this ICommandParameter parameter, string value)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // A read-only name resolver is left untouched and a second display-name attribute is
            // added instead; which one TryGetAttribute then returns depends on the attribute
            // store.
            if (parameter.TryGetAttribute(out IDisplayNameAttribute attribute) &&
                !attribute.NameResolver.IsReadonly)
            {
                attribute.NameResolver.DisplayName = value;
            }
            else
            {
                parameter.AddAttribute(new DisplayNameAttribute(value));
            }

            // Always true; callers cannot use the result to detect the read-only case.
            return true;
        }

        /// <summary>
        /// Assigns the group identified by the <paramref name="groupName"/> to the parameter.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetGroup(this ICommandParameter parameter, string groupName)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out IParameterGroupDescription attribute))
            {
                attribute = new ParameterGroupDescription();
                parameter.AddAttribute(attribute);
            }

            attribute.GroupName = groupName;

            return parameter;
        }

        /// <summary>
        /// Adds an action that is embedded in a parameter's group.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="groupAction">The action to attach.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetGroupAction(this ICommandParameter parameter, ISharedAction groupAction)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out IParameterGroupDescription attribute))
            {
                // The message uses the display name, whereas SetCategoryAction uses the raw Name.
                throw new InvalidOperationException("The parameter '" + parameter.GetDisplayName() + "' must specify a group before an group action can be assigned.");
            }

            // groupAction is not null-checked here, unlike categoryAction, so a null entry can be
            // added.
            attribute.GroupActions.Add(groupAction);

            return parameter;
        }

        /// <summary>
        /// Sets the a value indicating whether the parameter <paramref name="parameter"/> is persistent.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="value">true if the parameter should be persistent; otherwise false.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetIsPersistent(this ICommandParameter parameter, bool value)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out IPersistent attribute))
            {
                // One AccessibilityAttribute class serves persistent, readonly, required and
                // visible, but each setter only looks up its own interface, so setting two flags
                // can add two separate AccessibilityAttribute instances.
                attribute = new AccessibilityAttribute
                {
                    IsPersistent = value
                };

                parameter.AddAttribute(attribute);
            }

            // Assigned again after creation so the existing-attribute path and the new path end in
            // the same state.
            attribute.IsPersistent = value;
            return parameter;
        }

        /// <summary>
        /// Sets the a value indicating whether the value of the parameter <paramref name="parameter"/>
        /// is readonly.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="value">true if the value should be readonly; otherwise false.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetIsReadonly(this ICommandParameter parameter, bool value)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out IReadonly attribute))
            {
                attribute = new AccessibilityAttribute
                {
                    IsReadonly = value
                };

                parameter.AddAttribute(attribute);
            }

            attribute.IsReadonly = value;
            return parameter;
        }

        /// <summary>
        /// Sets a value indicating whether a value is required.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="value">true if the parameter's value required; otherwise false.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetIsRequired(this ICommandParameter parameter, bool value)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out IRequired attribute))
            {
                attribute = new AccessibilityAttribute
                {
                    IsRequired = value
                };

                parameter.AddAttribute(attribute);
            }

            attribute.IsRequired = value;
            return parameter;
        }

        /// <summary>
        /// Sets a value indicating whether this instance is visible.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="value">true if the parameter is visible; otherwise false.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetIsVisible(this ICommandParameter parameter, bool value)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out IVisibility visibilityAttribute))
            {
                visibilityAttribute = new AccessibilityAttribute
                {
                    IsVisible = value
                };

                parameter.AddAttribute(visibilityAttribute);
            }

            visibilityAttribute.IsVisible = value;

            return parameter;
        }

        /// <summary>
        /// Sets if the KRL-parameter attribute is enabled or disabled.
        /// </summary>
        public static ICommandParameter SetKrlParameterEnabledAttribute(this ICommandParameter parameter, bool enabled)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out IKrlParameter attribute))
            {
                throw new InvalidOperationException("For this parameter no krl parameter attribute was defined.");
            }

            // Only DefaultLogic carries an Enabled flag; any other logic, including one set
            // through SetKrlParameterLogic, makes this throw.
            if(attribute.ParameterLogic is not DefaultLogic logic)
            {
                throw new InvalidOperationException("For this parameter does not support the change of the enabled flag.");
            }

            logic.Enabled = enabled;

            return parameter;
        }

        /// <summary>
        /// Sets the KRL-parameter logic of the <paramref name="parameter"/> to the given <paramref name="logic"/>.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="logic">The parameter logic to set.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetKrlParameterLogic(this ICommandParameter parameter, IKrlParameterLogic logic)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (logic == null)
            {
                throw new ArgumentNullException(nameof(logic));
            }

            if (!parameter.TryGetAttribute(out IKrlParameter attribute))
            {
                attribute = new KrlParameter(logic);
                parameter.AddAttribute(attribute);
            }

            attribute.ParameterLogic = logic;
            return parameter;
        }

        /// <summary>
        /// Sets the name of the KRL-parameter.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="krlName">Name of the krl parameter.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetKrlParameterName(this ICommandParameter parameter, string krlName)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (krlName == null)
            {
                throw new ArgumentNullException(nameof(krlName));
            }

            // A fresh DefaultLogic replaces any existing logic, so a custom logic and its enabled
            // state are lost when the name is set.
            var logic = new DefaultLogic
            { 
                ParameterName = krlName
            };

            if (!parameter.TryGetAttribute(out IKrlParameter attribute))
            {
                attribute = new KrlParameter(logic);
                parameter.AddAttribute(attribute);
            }

            attribute.ParameterLogic = logic;

            return parameter;
        }

        /// <summary>
        /// Sets the name of the position that the given parameter <paramref name="parameter"/> references.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="name">The name to set.</param>
        public static void SetPositionName(this ICommandParameter parameter, string name)
        {
            // A variable parameter is handed to the IVariableCommandParameter overload, which
            // writes the helper name parameter or the position attribute and throws if it finds
            // neither; the name checks below run only for other parameter kinds.
            if (parameter is IVariableCommandParameter variableParameter)
            {
                variableParameter.SetPositionName(name);
                return;
            }

            // Check for position name parameter.
            if (parameter.Name == "Point")
            {
                // For a non-variable parameter a missing container or missing helper parameter is
                // not an error: the name is silently dropped and nothing is thrown.
                var positionName = parameter.Container?.GetParameter("PointName");
                if (positionName is not null)
                {
                    positionName.Value = name;
                }
            }

            // Not an else branch, but the name can only be one of the two, so at most one helper
            // parameter is written per call.
            if (parameter.Name == "HelpPoint")
            {
                var helpPositionName = parameter.Container?.GetParameter("HelpPointName");
                if (helpPositionName is not null)
                {
                    helpPositionName.Value = name;
                }
            }
        }

        /// <summary>
        /// Sets the name of the position that the given parameter <paramref name="parameter"/> references.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="name">The name to set.</param>
        public static void SetPositionName(this IVariableCommandParameter parameter, string name)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Check for the possible helper pattern to find the corresponding pathname parameter. E.g.
            // Point ==> PointName
            // HelpPoint ==> HelpPointName
            if (parameter.Name == "Point")
            {
                // The helper name parameter takes precedence over the IPositionParameter
                // attribute; when it exists the attribute is never touched, even if it also names
                // a position parameter.
                var positionName = parameter.Container?.GetParameter("PointName");
                if (positionName is not null)
                {
                    positionName.Value = name;
                    // Returning here keeps the attribute check below from throwing for parameters
                    // that are only linked by the naming pattern.
                    return;
                }

            }
            
            // Check for the possible helper pattern to find the corresponding pathname parameter. E.g.
            // Point ==> PointName
            // HelpPoint ==> HelpPointName
            if (parameter.Name == "HelpPoint")
            {
                // Without a container, or without a HelpPointName sibling, control falls through
                // to the position attribute, which throws if the attribute is absent.
                var helpPositionName = parameter.Container?.GetParameter("HelpPointName");
                if (helpPositionName is not null)
                {
                    helpPositionName.Value = name;
                    return;
                }
            }

            // Check for the position aspect.
            if (!parameter.TryGetPositionAttribute(out var attribute))
            {
                // Reached only when neither naming pattern matched or the sibling parameter was
                // missing.
                throw new InvalidOperationException("The parameter " + parameter.Name + " does not contain the IPositionParameter attribute");
            }

            if (attribute.PositionNameParameter == null)
            {
                throw new InvalidOperationException("The position name parameter of the parameter " + parameter.Name + " was not specified.");
            }

            // The name is written to the referenced parameter's value, so GetPositionName reads it
            // back through the same attribute.
            attribute.PositionNameParameter.Value = name;
        }

        /// <summary>
        /// Sets a valid range for the value that can be set for the parameter.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="minimum">The minimum value (inclusive).</param>
        /// <param name="maximum">The maximum value (inclusive).</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetRange(this ICommandParameter parameter, IComparable minimum, IComparable maximum)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out IValueRange valueRange))
            {
                // Minimum and maximum are stored as given; nothing here checks that minimum is not
                // above maximum or that either is non-null.
                valueRange = new ValueRange(minimum, maximum);
                parameter.AddAttribute(valueRange);
            }
            else
            {
                valueRange.Minimum = minimum;
                valueRange.Maximum = maximum;
            }

            return parameter;
        }

        /// <summary>
        /// Sets the unique name pattern.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="namePattern">The name pattern to set.</param>
        /// <exception cref="System.InvalidOperationException">
        /// The parameter <paramref name="parameter"/> does not contain a unique name behaviour
        /// attribute.
        /// </exception>
        public static void SetUniqueNamePattern(this ICommandParameter parameter, string namePattern)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetUniqueNamingBehaviour(out var uniqueNameBehavior))
            {
                uniqueNameBehavior.NamePattern = namePattern;
            }
            else
            {
                throw new InvalidOperationException("The parameter " + parameter.Name + " does not contain a unique name behaviour attribute.");
            }
        }

        /// <summary>
        /// Sets the unit of the parameter's <paramref name="parameter"/> value.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="unit">The unit to set. If null or just whitespaces, the unit attribute will be deleted.</param>
        public static void SetUnit(this ICommandParameter parameter, string unit)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // A null or whitespace unit removes an existing attribute, but when none exists a Unit
            // is still created with that null or whitespace value.
            if (parameter.TryGetAttribute(out IUnit attr))
            {
                if (string.IsNullOrWhiteSpace(unit))
                {
                    parameter.RemoveAttribute(attr);
                }
                else
                {
                    attr.Value = unit;
                }
            }
            else
            {
                attr = new Unit(unit);
                parameter.AddAttribute(attr);
            }
        }

        /// <summary>
        /// Sets the value dependency handler for this parameter.
        /// </summary>
        /// <typeparam name="T">The type of the value of the parameter <paramref name="parameter"/>.</typeparam>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="onValueChanged">The dependency handler that is called when the parameters value changes.</param>
        /// <returns>The parameter argument.</returns>
        public static ICommandParameter SetValueDependency<T>(this ICommandParameter parameter, Action<ICommandParameter, T> onValueChanged)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out ValueDependencyAttribute<T> dependency))
            {
                dependency = new ValueDependencyAttribute<T>();
                parameter.AddAttribute(dependency);
            }

            // Replaces any earlier handler for the same T rather than chaining; handlers for
            // different T live in separate attributes.
            dependency.ValueChangedHandler = onValueChanged;
            return parameter;
        }

        /// <summary>
        /// Tries to get the KRL parameter name.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="name">Receives the krl parameter name.</param>
        /// <param name="value">Receives the krl parameter value.</param>
        /// <returns>True if the address and the content was written; otherwise false.</returns>
        public static bool TryGetKrlParameterName(this ICommandParameter parameter, out string name, out string value)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IKrlParameter attribute))
            {
                // Calls the private static overload with the attribute; extension overloads are
                // not picked because the first argument is an IKrlParameter, not an
                // ICommandParameter.
                return TryGetKrlParameterName(attribute, out name, out value);
            }

            name = null;
            value = null;
            return false;
        }

        /// <summary>
        /// Tries to get the position attribute.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="positionAttribute">The position attribute to set.</param>
        /// <returns>True if the attribute could be get; otherwise false.</returns>
        public static bool TryGetPositionAttribute(this ICommandParameter parameter, out IPositionParameter positionAttribute)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            return parameter.TryGetAttribute(out positionAttribute);
        }

        /// <summary>
        /// Gets the parameter's <paramref name="parameter"/> value range attribute.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="range">The range to receive.</param>
        /// <returns>True if the range attribute present; otherwise false.</returns>
        public static bool TryGetRangeAttribute(this ICommandParameter parameter, out IValueRange range)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            return parameter.TryGetAttribute(out range);
        }

        /// <summary>
        /// Gets the unique name pattern of the parameter <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="pattern">Receives the unique name pattern.</param>
        /// <returns>True if the unique name pattern is defined; otherwise false.</returns>
        public static bool TryGetUniqueNamePattern(this ICommandParameter parameter, out string pattern)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.TryGetAttribute(out IUniqueVariableNameBehaviour behavior))
            {
                pattern = behavior.NamePattern;
                return true;
            }

            pattern = null;
            return false;
        }

        /// <summary>
        /// Tries the get unique naming behaviour.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="behaviour">The unique naming behaviour.</param>
        /// <returns>True if the unique behaviour is set; otherwise false.</returns>
        public static bool TryGetUniqueNamingBehaviour(this ICommandParameter parameter, out IUniqueVariableNameBehaviour behaviour)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            return parameter.TryGetAttribute(out behaviour);
        }

        /// <summary>
        /// Updates the checkable values of the parameter <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <param name="checkableValues">The checkable values to set.</param>
        /// <returns>The parameter argument.</returns>
        /// <exception cref="System.ArgumentException">
        /// The parameter <paramref name="parameter"/> does not support checkable values.
        /// </exception>
        public static ICommandParameter UpdateCheckableValues(this ICommandParameter parameter, IEnumerable<CheckableValue> checkableValues)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (!parameter.TryGetAttribute(out CheckableValues attribute))
            {
                // ArgumentException here, unlike the InvalidOperationException used by the other
                // setters for a missing attribute.
                throw new ArgumentException("The parameter " + parameter.Name + " does not contain the CheckableValues attribute.");
            }

            // checkableValues is copied into a new list, so later changes to the caller's sequence
            // do not reach the attribute; a null argument throws from ToList.
            attribute.Values = checkableValues.ToList();
            return parameter;
        }

        /// <summary>
        /// Gets a value indicating whether the parameter <paramref name="parameter"/> supports checkable values.
        /// </summary>
        /// <param name="parameter">The parameter to extend.</param>
        /// <returns>True if the parameter supports checkable values; otherwise false.</returns>
        public static bool UsesCheckedValues(this ICommandParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            return parameter.TryGetAttribute(out ICheckableValues _);
        }

        /// <summary>
        /// A disabled KRL attribute reports nothing, even if a name is set; an enabled one with a
        /// null name also returns false but still hands out the value.
        /// </summary>
        private static bool TryGetKrlParameterName(IKrlParameter attribute, out string name, out string value)
        {
            if (attribute.IsEnabled)
            {
                name = attribute.ParameterName;
                value = attribute.ParameterValue;
                // The value is passed on whatever it is, so callers may get a non-null value
                // together with a false result.
                return name != null;
            }

            name = null;
            value = null;
            return false;
        }

        /// <summary>
        /// Resolves a name only for parameters named "Point" or "HelpPoint" that sit in a
        /// container; every other case returns false with a null value.
        /// </summary>
        private static bool TryGetSpecialParameterName(this ICommandParameter parameter, out string value)
        {
            value = null;

            var container = parameter.Container;
            if (container == null)
            {
                return false;
            }

            if (parameter.Name == "Point")
            {
                // The fallback lambda returns null when the sibling is missing, so a missing
                // sibling and a null value both count as not found.
                value = container.GetParameterValue("PointName", p => (string)null);
                return value is not null;
            }

            if (parameter.Name == "HelpPoint")
            {
                value = container.GetParameterValue("HelpPointName", p => (string)null);
                return value is not null;
            }

            return false;
        }
    }
}

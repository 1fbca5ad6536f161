/*
 * Gathers per-object metadata from each selected object of a property item (validations, text
 * extenders, group and category actions and refresh groups) into single lists, and wraps the
 * extended validations in a PropertyItemValidator. Each gatherer walks SelectedObjects in order,
 * asks PropertyDescriptorMetadata for that object's entry and skips nulls, so results are
 * concatenated in selection order. Only refresh groups are deduplicated. PropertyItemValidator
 * converts text with the TypeConverter for the item's property type, then runs the gathered
 * validations with errors taking priority over other failures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LanviTix.Properties.Properties;
using TelveVo.Create3D;

namespace LanviTix.Properties.Editors
{
    public static class PropertyItemExtensions
    {
        /// <summary>
        /// All selected objects' extended validations go into one validator, so a value must pass
        /// the rules of every object at once.
        /// </summary>
        public static IPropertyItemValidator GetValidator(this IPropertyItem propertyItem)
        {
            var validations = new List<IPropertyExtendedValidation>();

            foreach (var item in propertyItem.SelectedObjects)
            {
                var itemValidations = PropertyDescriptorMetadata.GetAllValidations(item);
                if (itemValidations != null)
                {
                    validations.AddRange(itemValidations);
                }
            }

            return new PropertyItemValidator(validations, propertyItem.PropertyType);
        }

        /// <summary>
        /// Uses static object.Equals against the first value, so two nulls count as equal. For
        /// example, values 5, 5, 7 return true when index 2 is reached; zero or one selected object
        /// always returns false.
        /// </summary>
        internal static bool HasMultipleValues(this IPropertyItem propertyItem)
        {
            if (propertyItem.SelectedObjects.Count <= 1)
            {
                return false;
            }

            var refValue = propertyItem.SelectedObjects[0].Value;

            for (var i = 1; i < propertyItem.SelectedObjects.Count; i++)
            {
                if (!Equals(propertyItem.SelectedObjects[i].Value, refValue))
                {
                    return true;
                }
            }

            return false;
        }

        internal static IList<IPropertyValidation> GetValidations(this IPropertyItem propertyItem)
        {
            var validations = new List<IPropertyValidation>();

            foreach (var item in propertyItem.SelectedObjects)
            {
                var itemValidations = PropertyDescriptorMetadata.GetValidations(item);
                if (itemValidations != null)
                {
                    validations.AddRange(itemValidations);
                }
            }

            return validations;
        }

        internal static IList<Func<string, string>> GetTextExtenders(this IPropertyItem propertyItem)
        {
            var extenders = new List<Func<string, string>>();

            foreach (var item in propertyItem.SelectedObjects)
            {
                var extender = PropertyDescriptorMetadata.GetTextExtender(item);
                if (extender != null)
                {
                    extenders.Add(extender);
                }
            }

            return extenders;
        }

        internal static IList<PropertyGridAction> GetGroupActions(this IPropertyItem propertyItem)
        {
            // Capacity 1 because most items carry few actions; duplicates across objects are kept.
            var actions = new List<PropertyGridAction>(1);
            foreach (var item in propertyItem.SelectedObjects)
            {
                var itemActions = PropertyDescriptorMetadata.GetGroupActions(item);
                if (itemActions != null)
                {
                    actions.AddRange(itemActions);
                }
            }

            return actions;
        }

        /// <summary>
        /// Returns the union of all objects' groups in first-seen order without repeats. For
        /// example, ["g1","g2"] and ["g2","g3"] give ["g1","g2","g3"]. The list is created only
        /// when some object has groups; otherwise the shared empty array is returned.
        /// </summary>
        internal static IReadOnlyList<string> GetRefreshGroups(this IPropertyItem propertyItem)
        {
            List<string> groups = null;
            foreach (var item in propertyItem.SelectedObjects)
            {
                var itemGroups = PropertyDescriptorMetadata.GetRefreshGroups(item);
                if (itemGroups == null || itemGroups.Count <= 0)
                {
                    continue;
                }

                if (groups == null)
                {
                    groups = new List<string>(1);
                }

                foreach (var group in itemGroups)
                {
                    if (!groups.Contains(group))
                    {
                        groups.Add(group);
                    }
                }
            }

            return (IReadOnlyList<string>)groups ?? Array.Empty<string>();
        }

        internal static IList<PropertyGridAction> GetCategoryActions(this IPropertyItem propertyItem)
        {
            var actions = new List<PropertyGridAction>(1);
            foreach (var item in propertyItem.SelectedObjects)
            {
                var itemActions = PropertyDescriptorMetadata.GetCategoryActions(item);
                if (itemActions != null)
                {
                    actions.AddRange(itemActions);
                }
            }

            return actions;
        }
    }

    internal class PropertyItemValidator : IPropertyItemValidator
    {
        private readonly List<IPropertyExtendedValidation> validations;
        private readonly Type propertyType;
        /// <summary>
        /// Resolved lazily on first text validation and then cached for the validator's lifetime.
        /// </summary>
        private TypeConverter converter;

        public PropertyItemValidator(List<IPropertyExtendedValidation> validations, Type propertyType)
        {
            this.validations = validations;
            this.propertyType = propertyType;
        }

        /// <summary>
        /// Null and successful results are skipped. The first Error is returned at once. Any other
        /// non-success status is remembered, with the last one seen winning, and it is returned
        /// only if no Error appears. With no failures the result is Success.
        /// </summary>
        public ValidationResponse Validate(object value)
        {
            ValidationResponse validation = null;
            foreach (var propertyValidation in validations)
            {
                var localValidation = propertyValidation.Validate(value);
                if (localValidation == null || localValidation.Type == ValidationStatus.Success)
                {
                    continue;
                }

                if (localValidation.Type == ValidationStatus.Error)
                {
                    return localValidation;
                }

                validation = localValidation;
            }

            return validation ?? ValidationResponse.Success;
        }

        /// <summary>
        /// On a failed conversion, realValue stays null and the validations never run; on success,
        /// the converted value is both returned through realValue and validated.
        /// </summary>
        public ValidationResponse ValidateFromString(string value, out object realValue)
        {
            realValue = null;
            converter ??= TypeDescriptor.GetConverter(propertyType);
            if (!TryConvertFromString(value, out realValue))
            {
                return ValidationResponse.Error(Properties.Resources.InvalidFormat);
            }

            return Validate(realValue);
        }

        /// <summary>
        /// Any exception from the converter counts as a format failure, so bad text becomes a
        /// validation error instead of an exception.
        /// </summary>
        private bool TryConvertFromString(string value, out object realValue)
        {
            try
            {
                realValue = converter.ConvertFromString(value);
                return true;
            }
            catch (Exception)
            {
                realValue = null;
                return false;
            }
        }
    }
}

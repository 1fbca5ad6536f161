/*
 * Maps between merge actions and difference kinds, formats name-value text, and compares two
 * objects property by property. GetPublicPropertiesDifferences walks the public properties of the
 * first object's runtime type and recurses into property types marked for detailed differences.
 * Each differing value goes to an IDiffFactory, so the caller decides what a difference record
 * looks like. The private helpers supply the display name and the detail marker for that walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BelneVel.Dtms.Common.Helpers;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.Utils
{
    internal static class DifferenceHelpers
    {
        public static DifferenceInformationType ConvertDiffStatus(MergeAction mergeAction)
        {
            switch (mergeAction)
            {
                case MergeAction.None:
                    return DifferenceInformationType.Equal;
                case MergeAction.IfDifferentTakeSource:
                    return DifferenceInformationType.Changed;
                case MergeAction.Add:
                    return DifferenceInformationType.Added;
                case MergeAction.Delete:
                    return DifferenceInformationType.Removed;
                // Any value outside the four handled actions is rejected rather than mapped.
                default:
                    throw new ArgumentOutOfRangeException(nameof(mergeAction), mergeAction, null);
            }
        }

        public static MergeAction ConvertDiffStatus(DifferenceInformationType diffType)
        {
            switch (diffType)
            {
                case DifferenceInformationType.Added:
                    return MergeAction.Add;
                case DifferenceInformationType.Changed:
                    return MergeAction.IfDifferentTakeSource;
                case DifferenceInformationType.Removed:
                    return MergeAction.Delete;
                // Unlike the reverse mapping, unknown kinds such as Equal fall back to None
                // instead of throwing.
                default:
                    return MergeAction.None;
            }
        }

        public static string GetFormatedNameValueText(string variableName, string variableValue)
        {
            if (variableName == null)
                return variableValue;

            // A name that already ends in a colon gets only a space: ("Address:", "5") gives
            // "Address: 5", while ("Address", "5") gives "Address : 5".
            return string.Format(variableName.EndsWith(":") ? "{0} {1}" : "{0} : {1}", variableName, variableValue);
        }

        public static IEnumerable<PropertyInfo> GetPublicProperties(Type type)
        {
            // Type.GetProperties on an interface leaves out members of its base interfaces, so for
            // an interface the type and every interface it extends are searched together.
            return type.IsInterface ? new[] { type }.Concat(type.GetInterfaces()).SelectMany(i => i.GetProperties()) : type.GetProperties();
        }

        /// <summary>
        /// Lazily yields one difference per changed property. obj1 must be non-null because its
        /// runtime type chooses the properties, and the same PropertyInfo also reads obj2. The
        /// ignore predicate is checked by property name at every nesting level.
        /// </summary>
        public static IEnumerable<T> GetPublicPropertiesDifferences<T>(object obj1, object obj2, IDiffFactory<T> diffFactory, Predicate<string> ignoreProperty)
        {
            foreach (PropertyInfo prop in GetPublicProperties(obj1.GetType()))
            {
                if (ignoreProperty.Invoke(prop.Name))
                    continue;

                object value1 = prop.GetValue(obj1);
                object value2 = prop.GetValue(obj2);
                if (HasTypeDetailedPropertiesAttribute(prop.PropertyType))
                {
                    LocalizedNameAttribute diffName = GetLocalizedName(prop, null);
                    if (diffName != null)
                    {
                        // The nested results are materialized so that an empty set can be detected
                        // and no empty group is produced.
                        List<T> subDiffs = GetPublicPropertiesDifferences(value1, value2, diffFactory, ignoreProperty).ToList();
                        if (subDiffs.Any())
                        {
                            yield return diffFactory.CreateDiff(diffName, subDiffs);
                        }
                    }
                    else
                    {
                        // Without a localized name, the nested differences are flattened into this
                        // level's results.
                        foreach (T diff in GetPublicPropertiesDifferences(value1, value2, diffFactory, ignoreProperty))
                        {
                            yield return diff;
                        }
                    }
                }
                else if (!object.Equals(value1, value2))
                {
                    // Plain properties are compared with object.Equals and fall back to the
                    // property name when no localized name is attached.
                    LocalizedNameAttribute propertyDisplayName = GetLocalizedName(prop, new LocalizedNameAttribute(null, null, prop.Name));

                    yield return diffFactory.CreateDiff(propertyDisplayName, value1, value2);
                }
            }
        }

        public static bool PropertiesAreEqual(string text1, string text2)
        {
            // Null and empty text count as equal, so (null, "") gives true; otherwise the
            // comparison is ordinal and case-sensitive.
            if (string.IsNullOrEmpty(text1) && string.IsNullOrEmpty(text2))
            {
                return true;
            }
            return string.Equals(text1, text2);
        }

        private static LocalizedNameAttribute GetLocalizedName(PropertyInfo prop, LocalizedNameAttribute defaultName)
        {
            foreach (object attribute in prop.GetCustomAttributes(true))
            {
                if (attribute is LocalizedNameAttribute localizedNameAttribute)
                    return localizedNameAttribute;
            }
            return defaultName;
        }

        private static bool HasTypeDetailedPropertiesAttribute(Type type)
        {
            return type.GetCustomAttributes(true).OfType<DetailedDifferencesPropertiesAttribute>().Any();
        }
    }
}

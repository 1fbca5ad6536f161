/*
 * Turns a condition name into a localized label according to the name's position in a list of
 * conditions supplied by the binding.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.UpdateManager.BundleManagement.View.Converters
{
    [ValueConversion(typeof(object), typeof(string))]
    public class ConditionToStringConverter : IMultiValueConverter
    {
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns UnsetValue unless exactly two values arrive: a string name first and a
            // string sequence second.
            if (values?.Length != 2) return DependencyProperty.UnsetValue;
            if (!(values[0] is string additionalName)) return DependencyProperty.UnsetValue;
            if (!(values[1] is IEnumerable<string> customConditions)) return DependencyProperty.UnsetValue;

            var customConditionIndex = customConditions.ToList().IndexOf(additionalName);
            // Positions 0, 1 and 2 map to the force installation, upgrade and installation labels.
            // Any later position, or a name missing from the list (index -1), gets the custom
            // condition label.
            switch (customConditionIndex)
            {
                case 0:
                    return BundleManagerResources.PropertyGrid_View_Forceinstallation;
                case 1:
                    return BundleManagerResources.PropertyGrid_View_Upgrade;
                case 2:
                    return BundleManagerResources.PropertyGrid_View_Installation;
                default:
                    return BundleManagerResources.PropertyGrid_View_CustomCondition;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

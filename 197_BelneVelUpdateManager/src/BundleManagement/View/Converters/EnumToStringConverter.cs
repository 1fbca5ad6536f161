/*
 * Looks up a localized string for an enum value in the common resources, using the key
 * "<EnumTypeName>_<ValueName>".
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.UpdateManager.BundleManagement.View.Converters
{
    [ValueConversion(typeof(Enum), typeof(string))]
    public class EnumToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue) return DependencyProperty.UnsetValue;
            if (typeof(Enum) != value.GetType().BaseType) return DependencyProperty.UnsetValue;

            // The field's type is the enum type itself, so InstallationAction.Uninstall yields the
            // key "InstallationAction_Uninstall".
            var name = value.GetType().GetField(value.ToString()).FieldType.Name + "_" + value;
            try
            {
                // A missing key and an exception during lookup both give UnsetValue, so no text is
                // produced.
                return CommonResources.ResourceManager.GetString(name) ?? DependencyProperty.UnsetValue;
            }
            catch (Exception)
            {
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}

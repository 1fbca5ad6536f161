/*
 * Shows a deletion marker: the bound value yields Visible only when it is a Modification whose
 * Type contains Deleted. Everything else, null included, yields Hidden, which keeps the element's
 * layout space instead of collapsing it.
 */
namespace BelneVel.WorkOnline.View
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Modifications;

    public class ModificationToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var modification = value as Modification;
            if (modification == null)
            {
                return Visibility.Hidden;
            }

            return modification.Type.Contains(ModificationType.Deleted)
                       ? Visibility.Visible
                       : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

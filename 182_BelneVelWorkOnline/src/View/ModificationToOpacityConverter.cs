/*
 * Dims entries to opacity 0.6 when the bound modification includes a deletion or is not a
 * Modification at all, null included; any other modification is drawn at full opacity 1.0.
 */
namespace BelneVel.WorkOnline.View
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using BelneVel.WorkOnline.Contracts;
    using BelneVel.WorkOnline.Modifications;

    public class ModificationToOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var modification = value as Modification;
            if (modification == null)
            {
                return 0.6;
            }

            return modification.Type.Contains(ModificationType.Deleted) ? 0.6 : 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

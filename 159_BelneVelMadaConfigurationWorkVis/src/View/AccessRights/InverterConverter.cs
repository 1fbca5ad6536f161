/*
 * Value converter that negates a boolean in both directions, so binding back applies the same
 * inversion.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.MadaConfiguration.WorkVisual.Properties;

namespace BelneVel.MadaConfiguration.WorkVisual.View.AccessRights
{
    public class InverterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // The unboxing cast throws if value is null or not a boolean.
            return (!((bool) value));
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return (!((bool) value));
        }
    }
}

/*
 * Binds a view perspective to a boolean: Mechanical is true and every other perspective false.
 * Converting back gives Mechanical for true and Kinematical for false.
 */
#region $REV_GUARD$
using System;
using System.Windows.Data;

#endregion $REV_GUARD$

namespace BelneVel.MadaConfiguration.WorkVisual.View.Converter
{
    #region $REV_AUTO_FIELDS$

    #endregion $REV_AUTO_FIELDS$

    public class PerspectiveBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs a non-null ViewPerspective, and any non-Mechanical value
            // round-trips to Kinematical.
            return ((MadaConfiguration.View.ViewPerspective)value) == MadaConfiguration.View.ViewPerspective.Mechanical;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((bool)value) ? MadaConfiguration.View.ViewPerspective.Mechanical : MadaConfiguration.View.ViewPerspective.Kinematical;
        }
    }
}

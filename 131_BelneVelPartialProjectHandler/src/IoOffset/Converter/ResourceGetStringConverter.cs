/*
 * Looks up a localized string through the application's common resource service, using the bound
 * value's text as the key.
 */
namespace BelneVel.PartialProjectHandler.IoOffset.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Syritia.Components;

    using AFApplicationCore;

    public class ResourceGetStringConverter : IValueConverter
    {
        /// <summary>
        /// The service is fetched once, when the converter is created; if none is available,
        /// Convert returns null for every value.
        /// </summary>
        private readonly ICommonResourceService2 commonResource =
        TheApplication.GetService<ICommonResourceService2>();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                return this.commonResource?.GetString(value.ToString());
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

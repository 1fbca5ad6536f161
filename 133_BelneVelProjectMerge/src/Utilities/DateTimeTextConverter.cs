namespace BelneVel.ProjectMerge.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    using BelneVel.ProjectMerge.Properties;

    /// <summary>
    /// Converter to generate a string that can be used to display date time information
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public class DateTimeTextConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source shows the localized Unknown text instead of an empty string.
            if (value == null)
            {
                return Resources.Unknown;
            }

            // A boxed DateTime? with a value boxes to a plain DateTime, so the cast below works
            // for both forms.
            if (value is DateTime || (value is DateTime? && ((DateTime?)value).HasValue))
            {
                var dateTime = (DateTime)value;
                // MinValue and MaxValue are treated as unset dates and also show Unknown.
                if (dateTime != DateTime.MinValue && dateTime != DateTime.MaxValue)
                {
                    // A neutral UI culture falls back to CurrentCulture, because a neutral culture
                    // cannot format dates.
                    var culutureInfo = CultureInfo.CurrentUICulture.IsNeutralCulture ? CultureInfo.CurrentCulture : CultureInfo.CurrentUICulture;
                    // The result is the short date, then the long time, in one culture, for
                    // example "31.12.2020 14:05:09".
                    return string.Format("{0} {1}", dateTime.ToString("d", culutureInfo), dateTime.ToString("T", culutureInfo));
                }
            }

            return Resources.Unknown;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Enums;

    /// <summary>
    /// <see cref="IValueConverter"/> implementation for converting SeverityType value to its localized version.
    /// </summary>
    public class SeverityEnumToLocalizedSeverityStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts the given <paramref name="value"/> to its localized string equivalent.
        /// </summary>
        /// <returns>
        /// A converted string value if the conversion was successful; otherwise <see cref="Binding.DoNothing"/>.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value leaves the target unchanged instead of showing the unknown text.
            if (value == null)
            {
                DebugLogger.WriteWarning(
                        "General",
                        "Convertion value is null.");
                return Binding.DoNothing;
            }

            SeverityType severityType;
            // The value is parsed from its string form, so both a SeverityType value and its name
            // as a string are accepted. Numeric text such as "7" also parses, even when it matches
            // no defined member, and then falls through to the default case.
            if (!Enum.TryParse(value.ToString(), out severityType))
            {
                DebugLogger.WriteWarning(
                    "General",
                    "Invalid value type '{0}' for {1}'s Convert() invocation.".FormatInvariant(
                        value.GetType().FullName,
                        typeof(SeverityEnumToLocalizedSeverityStringConverter).FullName));
                // Text that is neither a member name nor a number is rejected here with DoNothing,
                // so no text is shown at all.
                return Binding.DoNothing;
            }

            switch (severityType)
            {
                case SeverityType.None:
                    return InspectionCore.Properties.Resources.SeverityTypeNoneLocalization;
                case SeverityType.Information:
                    return InspectionCore.Properties.Resources.SeverityTypeInformationLocalization;
                case SeverityType.Warning:
                    return InspectionCore.Properties.Resources.SeverityTypeWarningLocalization;
                case SeverityType.Error:
                    return InspectionCore.Properties.Resources.SeverityTypeErrorLocalization;
                case SeverityType.Fatal:
                    return InspectionCore.Properties.Resources.SeverityTypeFatalLocalization;
                // Values that parsed but match no listed member, including numeric values outside
                // the enum, display as unknown rather than failing.
                default:
                    return InspectionCore.Properties.Resources.SeverityTypeUnknownLocalization;
            }
        }

        /// <summary>
        /// Does nothing and returns <see cref="Binding.DoNothing"/>.
        /// </summary>
        /// <returns>
        /// <see cref="Binding.DoNothing"/>
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DebugLogger.WriteWarning(
                "General",
                "Unexpected call of {0}'s ConvertBack().".FormatInvariant(
                    typeof(SeverityEnumToLocalizedSeverityStringConverter).FullName));
            return Binding.DoNothing;
        }
    }
}

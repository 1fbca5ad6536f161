/*
 * Turns a SearchModeInformation value into the matching resource string for display through WPF
 * bindings. Convert unboxes the value directly, so a null input or one of another type throws. Any
 * enum value other than Default, Projects or Expert throws ArgumentOutOfRangeException.
 */
namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Views.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using BelneVel.Inspection.Properties;
    using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;

    /// <summary>
    ///     Convert the <see cref="SearchModeInformation"/> value to correct description.
    /// </summary>
    public class SearchModeInformationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var searchModeInformation = (SearchModeInformation)value;

            switch (searchModeInformation)
            {
                case SearchModeInformation.Default:
                    return Resources.BatchExecutionWizardSearchModeInfoDefault;
                case SearchModeInformation.Projects:
                    return Resources.BatchExecutionWizardSearchModeInfoProjects;
                case SearchModeInformation.Expert:
                    return Resources.BatchExecutionWizardSearchModeInfoExpert;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Does no reverse mapping; the incoming value is handed back unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

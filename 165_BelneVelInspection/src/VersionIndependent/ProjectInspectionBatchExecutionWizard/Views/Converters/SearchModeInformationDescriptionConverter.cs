/*
 * Maps a SearchModeInformation value to its description text from the resources, covering the same
 * three cases Default, Projects and Expert. Unlisted enum values throw
 * ArgumentOutOfRangeException, and ConvertBack passes values through without converting text back
 * to an enum.
 */
namespace BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Views.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using BelneVel.Inspection.Properties;
    using BelneVel.Inspection.VersionIndependent.ProjectInspectionBatchExecutionWizard.Enums;

    /// <summary>
    /// Convert the <see cref="SearchModeInformation"/> value for the description.
    /// </summary>
    public class SearchModeInformationDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// The unboxing cast throws for a null value or a value of another type before the switch
        /// is reached.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var searchModeInformation = (SearchModeInformation)value;

            switch (searchModeInformation)
            {
                case SearchModeInformation.Default:
                    return Resources.BatchExecutionWizardSearchModeInfoDefaultDesc;
                case SearchModeInformation.Projects:
                    return Resources.BatchExecutionWizardSearchModeInfoProjectsDesc;
                case SearchModeInformation.Expert:
                    return Resources.BatchExecutionWizardSearchModeInfoExpertDesc;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Returns the value unchanged rather than turning description text back into a
        /// SearchModeInformation value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}

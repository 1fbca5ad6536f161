namespace BelneVel.ProjectMerge.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;

    using BelneVel.Diff.ContextMerge.Files.Comparer;

    /// <summary>
    /// Converter to get the color depending on the diff status.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public class DiffColorConverter : IValueConverter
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
            var diff = value as DiffDescription;
            if (diff == null)
            {
                // Pink flags a binding that got something other than a DiffDescription.
                return Brushes.Pink;
            }

            var diffType = diff.DiffType;
            // The parameter "reverse" colours the original side, using the type of change seen
            // from that side.
            if (parameter != null && parameter.ToString() == "reverse")
            {
                diffType = diff.ReversedDiffType;
            }

            switch (diffType)
            {
                case TextLineDiffType.Deleted:
                    return Brushes.Blue;
                case TextLineDiffType.Changed:
                    return Brushes.Red;
                case TextLineDiffType.Inserted:
                    return Brushes.Green;
                default:
                    // Unchanged and unknown types are drawn in white.
                    return Brushes.White;
            }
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

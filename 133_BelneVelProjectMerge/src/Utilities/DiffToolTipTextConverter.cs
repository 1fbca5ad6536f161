namespace BelneVel.ProjectMerge.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Data;

    using BelneVel.Diff.ContextMerge.Files.Comparer;
    using BelneVel.ProjectMerge.Properties;

    /// <summary>
    /// Converter to compute the description of the diff type.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public class DiffToolTipTextConverter : IValueConverter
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
                // A non-diff value gives an empty tooltip, not an error.
                return string.Empty;
            }

            var diffType = diff.DiffType;
            // The longer side decides the line count, matching the padding done by
            // DiffTextConverter.
            var diffLines = Math.Max(diff.NewLines.Count, diff.OriginalLines.Count);

            if (parameter != null && parameter.ToString() == "reverse")
            {
                diffType = diff.ReversedDiffType;
            }

            // The singular or plural resource is picked by count. The type text is looked up by
            // enum name in resources, and StartIndex is 0-based, so 0 is shown as line 1.
            return string.Format(diffLines == 1 ? Resources.DiffToolTipOneLine : Resources.DiffToolTipSeveralLines, diffLines, Resources.ResourceManager.GetString(diffType.ToString()), diff.StartIndex + 1);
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
            throw new NotImplementedException();
        }
    }
}

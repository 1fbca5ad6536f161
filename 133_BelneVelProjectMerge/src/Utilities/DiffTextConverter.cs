namespace BelneVel.ProjectMerge.Utilities
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using System.Windows.Data;

    using BelneVel.Diff.ContextMerge.Files.Comparer;

    /// <summary>
    /// Converter to compute the text of a diff.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    public class DiffTextConverter : IValueConverter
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
            if (diff != null)
            {
                // The parameter "reverse" shows the original lines; any other parameter, or none,
                // shows the new lines.
                return ComputeLines(diff, parameter != null && parameter.ToString() == "reverse" ? diff.OriginalLines : diff.NewLines);
            }

            // Anything that is not a DiffDescription is passed through unchanged.
            return value;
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

        /// <summary>
        /// The shorter side is padded with empty lines to the longer side's count, so both panes
        /// stay aligned line by line.
        /// </summary>
        private static object ComputeLines(DiffDescription diff, ICollection<string> lines)
        {
            var builder = new StringBuilder();

            foreach (var line in lines)
            {
                builder.AppendLine(line);
            }

            // For example, with 5 new and 3 original lines, the original side gets 2 blank lines.
            for (var i = 0; i < (Math.Max(diff.NewLines.Count, diff.OriginalLines.Count) - lines.Count); i++)
            {
                builder.AppendLine();
            }

            var result = builder.ToString();
            // Only the last line break is removed, so a 4-line block does not render as 5 rows.
            // The fixed length of 2 assumes a CR LF line break.
            if (result.EndsWith(Environment.NewLine))
            {
                return result.Remove(result.Length - 2, 2);
            }

            return result;
        }
    }
}

/*
 * Turns a DiffDescription into the text block for one side of the diff. Both sides get the same
 * number of lines, so the left and right views stay aligned row for row. A converter parameter of
 * "reverse" selects the original lines. Any other parameter, or none, selects the new lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using BelneVel.Diff.ContextMerge.Files.Comparer;

namespace BelneVel.Diff.ContextMerge.Files.Views.Converters
{
    public class DiffTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var diffDescription = value as DiffDescription;
            if (diffDescription != null)
            {
                return ComputeLines(diffDescription,
                                    parameter != null && parameter.ToString() == "reverse"
                                        ? diffDescription.OriginalLines
                                        : diffDescription.NewLines);
            }
            // Values that are not a DiffDescription pass through unchanged.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Writes each line followed by a line break, then pads with empty lines up to the longer
        /// side's count, and finally drops the trailing break.
        /// </summary>
        private static object ComputeLines(DiffDescription diff, ICollection<string> lines)
        {
            var stringBuilder = new StringBuilder();
            foreach (var item in lines)
            {
                stringBuilder.AppendLine(item);
            }
            // Example: with 3 original and 5 new lines, the "reverse" side writes 3 lines plus 2
            // empty ones, while the new side adds no padding. The limit is recomputed on each
            // pass, but it does not change while the loop runs.
            for (var index = 0; index < Math.Max(diff.NewLines.Count, diff.OriginalLines.Count) - lines.Count; index++)
            {
                stringBuilder.AppendLine();
            }

            var s = stringBuilder.ToString();
            if (!s.EndsWith(Environment.NewLine))
            {
                return s;
            }
            // Removes the final two-character line break so the text does not end in an extra
            // empty line.
            return s.Remove(s.Length - 2, 2);
        }
    }
}

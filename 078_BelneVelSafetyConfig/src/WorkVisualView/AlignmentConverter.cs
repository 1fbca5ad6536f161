/*
 * Converts a HorizontalAlignment into the member with the same name in the requested enum type,
 * mapping Stretch to Justify when the target is TextAlignment; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    public class AlignmentConverter : IValueConverter
    {
        public object Convert(object value, [CanBeNull] Type targetType, [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            if (value is HorizontalAlignment)
            {
                // Stretch has no same-named TextAlignment member, so it is mapped explicitly
                // before the name-based parse below.
                if (targetType.Equals(typeof(TextAlignment)) && (HorizontalAlignment)value == HorizontalAlignment.Stretch)
                {
                    return TextAlignment.Justify;
                }
                else
                {
                    // Parses by name, so Left, Center and Right carry over to TextAlignment, while
                    // a target enum lacking the name makes Enum.Parse throw ArgumentException.
                    return Enum.Parse(targetType, value.ToString());
                }
            }
            else if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            else
            {
                throw new ArgumentException("Input value type not supported!");
            }
        }

        [Throws(typeof(NotSupportedException))]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.Contracts.Monitoring;

namespace BelneVel.Diagnostics.Converters
{
    /// <summary>
    /// Converts specific types to Visibility. This is useful in cases
    /// where the value has not a type that should make a
    /// GuiElement visible. For example: Can be used to convert MessageId
    /// to visibility for the "Show Details" Button.
    /// </summary>
    [ValueConversion(typeof(string), typeof(Visibility))]
    [ValueConversion(typeof(bool), typeof(Visibility))]
    [ValueConversion(typeof(object), typeof(Visibility))]
    public class VisibilityConverter : IValueConverter
    {
        public VisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type type = (value != null) ? value.GetType() : null;

            // Type is compared exactly, so a null value falls through to the final Collapsed
            // result.
            if (type == typeof(bool))
            {
                return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
            }

            if (type == typeof(int))
            {
                // The range is exclusive, so 11001 to 11999 are shown and 11000 and 12000 are not.
                // Hidden keeps the element's layout space, unlike Collapsed.
                if (((int)value > 11000) & (((int)value) < 12000)) return Visibility.Visible;
                else return Visibility.Hidden;
            }

            if (type == typeof(string))
            {
                return (String.IsNullOrEmpty((string)value)) ? Visibility.Collapsed : Visibility.Visible;
            }

            // Only Announcement is visible; every other message type is Hidden.
            if (type == typeof(MessageType))
            {
                if (Object.Equals(value, MessageType.Announcement))
                    return Visibility.Visible;
                else
                    return Visibility.Hidden;
            }

            return (value == null) ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Only a bool target is supported; Hidden and Collapsed both give false.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == typeof(bool))
            {
                return ((Visibility)value) == Visibility.Visible;
            }

            throw new InvalidOperationException();
        }
    }
}

/*
 * Maps an enum value bound in a WPF view to the icon name set on its member by IconNameAttribute;
 * null and non-enum values give null.
 */
namespace BelneVel.PartialProjectHandler.IoOffset.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    using Enums;

    public class ErrorLevelToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            Type type = value.GetType();
            if (type.IsEnum)
            {
                // Parsing the value's name back into its own type yields the member that
                // IconNameAttribute.Get looks up; a member without the attribute gives null.
                return IconNameAttribute.Get(Enum.Parse(type, value.ToString()));
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

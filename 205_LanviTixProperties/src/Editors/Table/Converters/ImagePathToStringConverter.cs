/*
 * Converts an ImagePath to its Source value for one-way bindings; converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LanviTix.Utils.Images;

namespace LanviTix.Properties.Editors.Table.Converters
{
    /// <summary> Converter for converting image path to string. </summary>
    internal class ImagePathToStringConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is ImagePath imagePath)
            {
                return imagePath.Source;
            }

            // For null or any non-ImagePath input the binding leaves the target's current value in
            // place.
            return Binding.DoNothing;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

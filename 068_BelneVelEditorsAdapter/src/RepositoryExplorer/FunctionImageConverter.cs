/*
 * Maps a bool binding value to one of two bitmap images, each loaded once into a static field from
 * the assembly's pack resources: the duplicate-method image for true and the plain method image
 * for false.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BelneVel.EditorsAdapter.RepositoryExplorer
{
    public class FunctionImageConverter : IValueConverter
    {
        private static readonly ImageSource NormalMethod =
            new BitmapImage(new Uri("pack://application:,,,/BelneVel.EditorsAdapter;component/Resources/Method.png"));

        private static readonly ImageSource DuplicateMethod =
            new BitmapImage(new Uri("pack://application:,,,/BelneVel.EditorsAdapter;component/Resources/DuplicateMethod.png"));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool; unboxing null or any other type throws.
            if ((bool)value)
            {
                return DuplicateMethod;
            }

            return NormalMethod;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No reverse mapping is made; the image passes back unchanged.
            return value;
        }
    }
}

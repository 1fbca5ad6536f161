/*
 * Chooses a repository icon from a bool validity flag: true gives the normal icon, false the
 * invalid one.
 */
namespace BelneVel.WorkOnline.View
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    [ValueConversion(typeof(bool), typeof(ImageSource))]
    public class RepositoryStateIconConverter : IValueConverter
    {
        private static readonly BitmapImage Valid;

        private static readonly BitmapImage Invalid;

        /// <summary>
        /// Both icons are loaded once for all instances. A load failure is written to the trace
        /// output instead of being rethrown, so the type can still be initialised.
        /// </summary>
        static RepositoryStateIconConverter()
        {
            try
            {
                Valid =
                    new BitmapImage(
                        new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/Repository.ico"));
                Invalid =
                    new BitmapImage(
                        new Uri(
                            "pack://application:,,,/BelneVel.WorkOnline;component/Resources/RepositoryInvalid.ico"));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool; any other value makes the cast throw.
            if (!(bool)value)
            {
                return Invalid;
            }

            return Valid;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Invalid.Equals(value);
        }
    }
}

/*
 * Turns an AccessMode value into one of three shared icons for WPF bindings. Read and ReadIndex
 * both map to the read icon. Any other enum value, a null, or a non-AccessMode input yields null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

using BelneVel.Krl2.Contracts;

namespace BelneVel.Editors.Krl.FindUsage
{
    public class AccessModeConverter : IValueConverter
    {
        /// <summary>
        /// The images are static, so they are loaded once and shared by every converter instance.
        /// The pack URIs need these resources in the BelneVel.Editors assembly.
        /// </summary>
        private static readonly BitmapImage Declaration = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/Declaration.png"));
        private static readonly BitmapImage Read = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/Read.png"));
        private static readonly BitmapImage Write = new BitmapImage(new Uri("pack://application:,,,/BelneVel.Editors;component/Resources/Write.png"));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The type test also rejects null, so only a boxed AccessMode reaches the switch.
            if (value is AccessMode)
            {
                switch ((AccessMode) value)
                {
                    case AccessMode.Read:
                    // Index reads are shown with the same icon as plain reads.
                    case AccessMode.ReadIndex:
                        return Read;
                    case AccessMode.Write:
                        return Write;
                    case AccessMode.Declaration:
                        return Declaration;
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Passes the bound value back unchanged, with no mapping from image to AccessMode.
            return value;
        }
    }
}

/*
 * Turns a bool binding value into one of two pack URIs: true gives the has-credentials image and
 * false gives the no-credentials image. Both URIs are created once in the static constructor. A
 * null value gives UnsetValue, and ConvertBack returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.UpdateManager.MainWindow.View.Converters
{
    [ValueConversion(typeof(bool), typeof(Uri))]
    [ExcludeFromCodeCoverage]
    public class CredentialsToImageConverter : IValueConverter
    {
        static CredentialsToImageConverter()
        {
            NoCredentialsImageUri = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/NoCredentials.png");
            CredentialsImageUri = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/HasCredentials.png");
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // The unboxing cast throws if the bound value is not a bool.
            return (bool)value ? CredentialsImageUri : NoCredentialsImageUri;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        private static readonly Uri CredentialsImageUri;
        private static readonly Uri NoCredentialsImageUri;
    }
}

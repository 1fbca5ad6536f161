/*
 * Maps a ConnectionState binding value to the pack URI of one of three status images in the
 * application's resources. The URIs are built once and shared by all instances. A null value gives
 * UnsetValue, so the binding uses its fallback. ConvertBack is not supported and returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.Update.Client;

namespace BelneVel.UpdateManager.MainWindow.View.Converters
{
    [ValueConversion(typeof(ConnectionState), typeof(Uri))]
    [ExcludeFromCodeCoverage]
    public class ConnectionStateToImageConverter : IValueConverter
    {
        /// <summary>
        /// A static constructor runs once before first use, so every converter instance returns the
        /// same Uri objects.
        /// </summary>
        static ConnectionStateToImageConverter()
        {
            NoConnectionImageUri = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/LEDYellow.png");
            ConnectedImageUri = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/LEDGreen.png");
            UnknownImageUri = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/LEDInactive.png");
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // The unboxing cast throws if the value is neither a ConnectionState nor its
            // underlying integer type.
            switch ((ConnectionState)value)
            {
                case ConnectionState.NoConnection:
                    return NoConnectionImageUri;
                case ConnectionState.Connected:
                    return ConnectedImageUri;
                case ConnectionState.Unknown:
                    return UnknownImageUri;
                // Numeric values that are not named members fall through to the same image as
                // Unknown.
                default:
                    return UnknownImageUri;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        private static readonly Uri ConnectedImageUri;
        private static readonly Uri NoConnectionImageUri;
        private static readonly Uri UnknownImageUri;
    }
}

/*
 * Maps a ConnectionState value to one of three icons for WPF bindings. ConvertBack turns an icon
 * back into a state by comparing it with the cached images. The three images are loaded once, in a
 * static constructor, from the application's pack resources. Every instance of the converter
 * shares them.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using ViewModel = BelneVel.WorkOnline.ViewModel;

namespace BelneVel.WorkOnline.View
{
    [System.Windows.Data.ValueConversion(
        typeof(ViewModel.ConnectionState),
        typeof(System.Windows.Media.ImageSource))]
    public class ConnectionStateIconConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Shared by all instances and assigned only in the static constructor. It stays null if
        /// loading throws before its assignment.
        /// </summary>
        static readonly BitmapImage Connected;
        static readonly BitmapImage Disconnected;
        static readonly BitmapImage DebuggerAttached;

        /// <summary>
        /// Loads the icons in order. An exception stops the remaining assignments, so later fields
        /// stay null. The exception is written to the trace output instead of failing type
        /// initialization.
        /// </summary>
        static ConnectionStateIconConverter()
        {
            try
            {
                Connected = new BitmapImage(
                    new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/Connected.ico"));
                Disconnected = new BitmapImage(
                    new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/Disconnected.ico"));
                DebuggerAttached = new BitmapImage(
                    new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/DebuggerAttached.ico"));
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed ConnectionState; any other type throws on the cast.
            switch ((ViewModel.ConnectionState) value)
            {
                case ViewModel.ConnectionState.Available:
                    return Connected;
                case ViewModel.ConnectionState.NotAvailable:
                    return Disconnected;
                case ViewModel.ConnectionState.DebuggerAttached:
                    return DebuggerAttached;
                // NoConnection and any value not listed give null, so the bound image shows
                // nothing.
                case ViewModel.ConnectionState.NoConnection:
                default:
                    return null;
            }
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only two icons are matched back to a state. Any other object, including the
            // DebuggerAttached image, yields NoConnection.
            if (Connected.Equals(value))
            {
                return ViewModel.ConnectionState.Available;
            }
            else if (Disconnected.Equals(value))
            {
                return ViewModel.ConnectionState.NotAvailable;
            }
            else
            {
                return ViewModel.ConnectionState.NoConnection;
            }
        }
    }
}

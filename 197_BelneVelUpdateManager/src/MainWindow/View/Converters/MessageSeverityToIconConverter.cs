/*
 * Converts a nullable UpdateMessageSeverity into the pack URI of an info, warning or error icon.
 * The three URIs are built once in the static constructor and shared by all instances. Null, or
 * any severity other than these three, gives UnsetValue so the binding falls back. ConvertBack
 * returns null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.Update.Core.Messages;

namespace BelneVel.UpdateManager.MainWindow.View.Converters
{
    [ValueConversion(typeof(UpdateMessageSeverity?), typeof(Uri))]
    [ExcludeFromCodeCoverage]
    public class MessageSeverityToIconConverter : IValueConverter
    {
        static MessageSeverityToIconConverter()
        {
            InfoImageUri = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/Info.ico");
            WarningImageUri = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/Warning.ico");
            ErrorImageUri = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/Error.ico");
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return DependencyProperty.UnsetValue;
            }

            // A boxed nullable is either null, which is handled above, or the plain enum. HasValue
            // is therefore true for every value that reaches this line.
            var severity = (UpdateMessageSeverity?)value;
            if (severity.HasValue)
            {
                switch (severity.Value)
                {
                    case UpdateMessageSeverity.Info:
                        return InfoImageUri;
                    case UpdateMessageSeverity.Warn:
                        return WarningImageUri;
                    case UpdateMessageSeverity.Error:
                        return ErrorImageUri;
                }
            }

            // Reached for enum values that none of the three cases names.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        private static readonly Uri ErrorImageUri;
        private static readonly Uri InfoImageUri;
        private static readonly Uri WarningImageUri;
    }
}

/*
 * WPF value converter that maps a MessageType or MessageSeverity value to a pack URI string for an
 * icon in the BelneVel.Diagnostics assembly. The checks run in order: information, failure,
 * warning, wait. Any other value, including null, gets a help icon. ConvertBack is not supported.
 */
using BelneVel.Contracts.Monitoring;
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.Diagnostics.Converters
{
    /// <summary>
    /// Converts the message type enum to icon uris.
    /// Standard Icons: 
    /// announcement: Information.ico + (overview menu: InfoDoc.ico)
    /// warning: Warning.ico + (overview menu: WarningDoc.ico)
    /// error: Failure.ico + (overview menu: FailureDoc.ico)
    /// </summary>
    public class MessageTypeToIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Object.Equals compares both the type and the value of the boxed inputs, so a plain
            // int that equals an enum's numeric value does not match here.
            if (
                Object.Equals(value, MessageType.Announcement) ||
                Object.Equals(value, MessageSeverity.Note))
            {
                return "/BelneVel.Diagnostics;component/Icons/WindowInformation.ico";
            }

            if (
                Object.Equals(value, MessageType.Error) ||
                Object.Equals(value, MessageSeverity.Fatal) ||
                Object.Equals(value, MessageSeverity.Actual) ||
                Object.Equals(value, MessageSeverity.Error))
            {
                return "/BelneVel.Diagnostics;component/Icons/WindowFailure.ico";
            }

            if (
                Object.Equals(value, MessageType.Warning) ||
                Object.Equals(value, MessageSeverity.Warning))
            {
                return "/BelneVel.Diagnostics;component/Icons/WindowWarning.ico";
            }

            if (Object.Equals(value, MessageType.Wait))
            {
                return "/BelneVel.Diagnostics;component/Icons/Wait.ico";
            }

            // Fallback for unknown values, other types and null.
            return "/BelneVel.Diagnostics;component/Icons/DivHelp.ico";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

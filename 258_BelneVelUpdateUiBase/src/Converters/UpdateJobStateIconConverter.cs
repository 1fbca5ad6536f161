/*
 * Maps a job state to one of five icon URIs in the UiBase assembly's resources. Succeeded and
 * Installed share one icon, and the four states that wait on a person or a schedule share another.
 * Every state not named in the switch, including any added to the enum later, gets the running
 * icon.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.Update.Core;

namespace BelneVel.Update.UiBase.Converters
{
    /// <summary>
    /// Icon (pack URI) of an update job's state: running, waiting, succeeded, failed or cancelled.
    /// </summary>
    public class UpdateJobStateIconConverter : IValueConverter
    {
        /// <summary>
        /// File names are appended to this pack URI, so renaming the resource folder or the
        /// assembly breaks every icon.
        /// </summary>
        private const string IconBase = "pack://application:,,,/BelneVel.Update.UiBase;component/src/Resources/";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not a state gets the Unknown icon instead of an exception.
            if (!(value is UpdateJobState state))
            {
                return new Uri(IconBase + "Unknown.ico");
            }

            switch (state)
            {
                case UpdateJobState.Succeeded:
                case UpdateJobState.Installed:
                    return new Uri(IconBase + "Succeeded.ico");
                case UpdateJobState.Failed:
                    return new Uri(IconBase + "Failed.ico");
                case UpdateJobState.Cancelled:
                    return new Uri(IconBase + "Cancelled.ico");
                case UpdateJobState.WaitForConfirmation:
                case UpdateJobState.Scheduled:
                case UpdateJobState.WaitForInstallationPermission:
                case UpdateJobState.PostponedByUser:
                    return new Uri(IconBase + "Waiting.ico");
                // Covers the working states, for example Preparing or Downloading, which show
                // Running.ico.
                default:
                    return new Uri(IconBase + "Running.ico");
            }
        }

        /// <summary>
        /// One-way only: the binding never writes a value back to its source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Binding.DoNothing;
    }
}

/*
 * Looks up a fixed English label for each job state in a static table built once. The culture
 * argument is ignored, so labels do not follow the UI language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using BelneVel.Update.Core;

namespace BelneVel.Update.UiBase.Converters
{
    /// <summary>
    /// Text of an update job's state; anything that is no job state reads as unknown.
    /// </summary>
    public class UpdateJobStateTextConverter : IValueConverter
    {
        /// <summary>
        /// Must list every state that should be shown. A state missing here, such as one added to
        /// the enum later, reads as Unknown, whereas the icon converter's default shows it as
        /// running.
        /// </summary>
        private static readonly Dictionary<UpdateJobState, string> Texts = new Dictionary<UpdateJobState, string>
        {
            { UpdateJobState.Initializing, "Initializing" },
            { UpdateJobState.SelfUpdate, "Updating the update service" },
            { UpdateJobState.Downloading, "Downloading packages" },
            { UpdateJobState.DependencyCheck, "Checking dependencies" },
            { UpdateJobState.WaitForConfirmation, "Waiting for confirmation" },
            { UpdateJobState.Scheduled, "Scheduled" },
            { UpdateJobState.WaitForInstallationPermission, "Waiting for installation permission" },
            { UpdateJobState.Executing, "Installing" },
            { UpdateJobState.Cancelled, "Cancelled" },
            { UpdateJobState.Succeeded, "Succeeded" },
            { UpdateJobState.Failed, "Failed" },
            { UpdateJobState.Installed, "Installed" },
            { UpdateJobState.PostponedByUser, "Postponed by the user" },
            { UpdateJobState.Preparing, "Preparing" },
            { UpdateJobState.PackageTransmission, "Transmitting packages" }
        };

        /// <summary>
        /// Null, a value that is not a state, and an unlisted state all give Unknown; for example,
        /// Downloading gives "Downloading packages".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is UpdateJobState state && Texts.TryGetValue(state, out var text) ? text : "Unknown";

        /// <summary>
        /// One-way: edits made in the view never flow back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            Binding.DoNothing;
    }
}

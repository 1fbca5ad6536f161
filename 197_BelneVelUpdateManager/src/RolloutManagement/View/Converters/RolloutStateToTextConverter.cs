/*
 * Produces the status text for a rollout target from multi-binding values. A NotScheduled or
 * Postponed schedule state is turned into the Installed or PostponedByUser job state and described
 * as such. Otherwise the error state decides the text: each error has its own resource string.
 * ErrorState.None defers to the job state, or to "not started" when there is no job state. When no
 * error state is present at all, the result is the "unknown" text even if a job state is present.
 */
using System;
using System.Globalization;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.Core;
using BelneVel.Update.UiBase.Converters;
using BelneVel.UpdateManager.Properties;

namespace BelneVel.UpdateManager.RolloutManagement.View.Converters
{
    public class RolloutStateToTextConverter : RolloutConverter
    {
        /// <summary>
        /// One shared text converter instance serves every instance of this converter and supplies
        /// the job-state wording not handled in GetText.
        /// </summary>
        private static readonly UpdateJobStateTextConverter jobStateIconConverter = new UpdateJobStateTextConverter();

        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            ScheduleState scheduledState;
            if (TryGet(values, out scheduledState))
            {
                // The value stays null for schedule states with no mapping, and in that case
                // control falls through to the error-state handling.
                UpdateJobState? jobState;
                switch (scheduledState)
                {
                    case ScheduleState.NotScheduled:
                        jobState = UpdateJobState.Installed;               
                        break;
                    case ScheduleState.Postponed:
                        jobState = UpdateJobState.PostponedByUser;
                        break;
                    default:
                        jobState = null;
                        break;
                }

                if (jobState.HasValue)
                {
                    return GetText(jobState, culture);
                }
            }

            // Reached when there is no ScheduleState, or one other than NotScheduled and
            // Postponed.
            return GetErrorState(values, culture);
        }

        private string GetErrorState(object[] values, CultureInfo culture)
        {
            ErrorState errorState;
            if (TryGet(values, out errorState))
            {
                switch (errorState)
                {
                    case ErrorState.UpdateInProgress:
                        return Resources.RolloutTargetStateUpdateInProgress;
                    case ErrorState.Timeout:
                        return Resources.RolloutTargetStateTimeout;
                    case ErrorState.ServerNotFound:
                        return Resources.RolloutTargetStateServerNotFound;
                    case ErrorState.UnauthorizedAccess:
                        return Resources.RolloutTargetStateUnauthorizedAccess;
                    case ErrorState.UnknownError:
                        return Resources.RolloutTargetStateUnknownError;
                    case ErrorState.NotSupported:
                        return Resources.RolloutTargetFeatureNotSupported;
                    // Example: {ErrorState.None} alone gives the not-started text.
                    // {ErrorState.None, UpdateJobState.Preparing} gives
                    // TargetRolloutStatePreparing through GetText.
                    case ErrorState.None:
                        UpdateJobState? jobStateNullable;
                        if (!TryGet(values, out jobStateNullable))
                        {
                            return Resources.RolloutTargetStateNotStarted;
                        }

                        return GetText(jobStateNullable, culture);
                    default:
                        return Resources.RolloutTargetStateUnknown;
                }
            }

            // No ErrorState among the values means the text is unknown; a job state alone is not
            // consulted.
            return Resources.RolloutTargetStateUnknown;
        }

        /// <summary>
        /// Preparing and PackageTransmission use this assembly's own resource strings. All other
        /// states go to the shared converter with a null target type and null parameter. The `as
        /// string` cast turns any result that is not a string into null.
        /// </summary>
        private string GetText(UpdateJobState? jobstate, CultureInfo culture)
        {
            if (jobstate.HasValue)
            {                
                if (jobstate == UpdateJobState.Preparing)
                {
                    return Resources.TargetRolloutStatePreparing;
                }

                if (jobstate == UpdateJobState.PackageTransmission)
                {
                    return Resources.TargetRolloutStatePackageTransmission;
                }

                return jobStateIconConverter.Convert(jobstate.Value, null, null, culture) as string;
            }

            return "No job";
        }
    }
}

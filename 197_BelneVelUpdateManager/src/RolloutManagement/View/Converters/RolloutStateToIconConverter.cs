/*
 * Picks an icon for a rollout target from multi-binding values, checking them in priority order. A
 * ScheduleState of NotScheduled or Postponed comes first and borrows the job-state icons for
 * Installed and PostponedByUser. Next, any of six error states gives the error icon. After that, a
 * job state is passed to the shared job-state icon converter. If none of these match, the result
 * is the not-started icon.
 */
using System;
using System.Globalization;
using BelneVel.Update.Core;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.UiBase.Converters;

namespace BelneVel.UpdateManager.RolloutManagement.View.Converters
{
    public class RolloutStateToIconConverter : RolloutConverter
    {
        /// <summary>
        /// The static job-state icon converter is shared by every instance of this converter. The
        /// pack URIs point at icon resources compiled into the BelneVel.UpdateManager assembly.
        /// </summary>
        private static readonly UpdateJobStateIconConverter JobStateIconConverter = new UpdateJobStateIconConverter();
        private static readonly Uri ErrorIcon = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/Error.ico");
        private static readonly Uri NotStartedUri = new Uri("pack://application:,,,/BelneVel.UpdateManager;component/Resources/NotStarted.ico");

        [UpdateManager.Utils.SonarSuppression("S1309", "S131")]
        public override object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            object scheduleStateIcon;
            // Schedule state is checked before errors. For example, the values
            // {ScheduleState.Postponed, ErrorState.Timeout} give the postponed icon, not the error
            // icon.
            if (TryGetScheduleStateIcon(values, targetType, parameter, culture, out scheduleStateIcon))
            {
                return scheduleStateIcon;
            }

            object errorIcon;
            if (this.TryGetErrorIcon(values, out errorIcon))
            {
                return errorIcon;
            }            

            UpdateJobState? jobStateNullable;
            // Reached when no matching schedule or error state is present, for example with
            // ErrorState.None. A null job-state value never matches TryGet, so in that case the
            // not-started icon is returned.
            if (TryGet(values, out jobStateNullable))
            {
                return JobStateIconConverter.Convert(jobStateNullable, targetType, parameter, culture);
            }

            return NotStartedUri;
        }

        private bool TryGetErrorIcon(object[] values, out object errorIcon)
        {
            errorIcon = default(object);

            ErrorState errorState;
            // Only the six listed states produce the error icon. ErrorState.None and any other
            // value return false, so Convert goes on to the job-state check.
            if (TryGet(values, out errorState))
            {
                switch (errorState)
                {
                    case ErrorState.ServerNotFound:
                    case ErrorState.UnauthorizedAccess:
                    case ErrorState.UpdateInProgress:
                    case ErrorState.Timeout:
                    case ErrorState.UnknownError:
                    case ErrorState.NotSupported:
                        errorIcon = ErrorIcon;
                        return true;
                    default:
                        break;
                }
            }

            return false;
        }

        private bool TryGetScheduleStateIcon(object[] values, Type targetType, object parameter, CultureInfo culture,out object scheduleStateIcon)
        {
            scheduleStateIcon = default(object);

            ScheduleState scheduledState;
            // Schedule states other than NotScheduled and Postponed return false, so they do not
            // affect the icon.
            if (TryGet(values, out scheduledState))
            {
                switch (scheduledState)
                {
                    case ScheduleState.NotScheduled:
                        scheduleStateIcon = JobStateIconConverter.Convert(UpdateJobState.Installed, targetType, parameter, culture);
                        return true;
                    case ScheduleState.Postponed:
                        scheduleStateIcon = JobStateIconConverter.Convert(UpdateJobState.PostponedByUser, targetType, parameter, culture);
                        return true;
                    default:
                        break;
                }
            }

            return false;
        }
    }
}

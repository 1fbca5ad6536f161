/*
 * Handles failures and the job lifecycle for a single rollout target: it maps exceptions to an
 * ErrorState and logs them, asks the target's update job to cancel while it has not reached
 * Executing, and blocks until the target's current job succeeds. Error state and a
 * LastJobStateChanged subscription go together. A failed cancel sets an error and subscribes
 * OnLastJobStateChanged, and ResetErrorState clears the error and removes that handler in one
 * step. So the next job state change after a failure clears the error.
 */
using System;
using System.Linq;
using System.Threading;
using Landalia.Logging;
using BelneVel.Update.Client;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    internal static class RolloutEngineHelper
    {
        /// <summary>
        /// Logs first and then stores the mapped state, so the log entry is written even if
        /// SetErrorState throws.
        /// </summary>
        public static void LogExceptionsAndSetErrorState(IInternalRolloutTarget target, ILogger logger,
            Exception ex)
        {
            LogExceptions(logger, target, ex);

            var rolloutState = GetRolloutState(ex);
            target.SetErrorState(rolloutState);
        }

        public static void TryCancelUpdateJobOnRolloutTarget(IInternalRolloutTarget target, ILogger logger,
            CancellationToken cancellationToken)
        {
            var updateJob = target.UpdateJob;
            if (updateJob == null)
                return;

            // A requested cancellation skips the cancel request entirely, leaving the job running.
            if (cancellationToken.IsCancellationRequested)
                return;

            var cancel = CanUpdateJobBeCanceled(updateJob);
            if (cancel)
                try
                {
                    // Any earlier error is cleared before the request, so a successful cancel
                    // leaves the target with ErrorState.None.
                    ResetErrorState(target);
                    updateJob.RequestCancel();
                }
                catch (Exception ex)
                {
                    LogExceptionsAndSetErrorState(target, logger, ex);

                    // Subscribing only while the token is live means the next job state change
                    // clears the error that was just set.
                    if (!cancellationToken.IsCancellationRequested)
                        target.LastJobStateChanged += OnLastJobStateChanged;
                }
        }

        /// <summary>
        /// Returns at once when the target has no jobs or its last recorded state is past
        /// Executing; otherwise it blocks on the token until the job reaches Succeeded.
        /// </summary>
        public static void WaitForFinished(IInternalRolloutTarget target, CancellationToken token)
        {
            if (!target.Jobs.Any())
                return;

            if (target.LastJobState != null && target.LastJobState > UpdateJobState.Executing)
                return;

            var updateJob = GetUpdateJobToWaitFor(target);
            if (updateJob != null && updateJob.IsActive)
            {
                updateJob.WaitForState(UpdateJobState.Succeeded, token);
                // Reached only after the wait returns, so a successful job also clears any error
                // left by an earlier failed cancel.
                ResetErrorState(target);
            }
        }

        /// <summary>
        /// Relies on enum order: only states before Executing count as cancelable, and a job
        /// already asked to cancel is not asked again.
        /// </summary>
        private static bool CanUpdateJobBeCanceled(IUpdateJob updateJob)
        {
            return !updateJob.IsCancellationRequested && updateJob.State < UpdateJobState.Executing;
        }

        /// <summary>
        /// The first matching check wins. A MissingServiceFeatureException for any feature other
        /// than RestartBehaviour falls through to UnknownError.
        /// </summary>
        private static ErrorState GetRolloutState(Exception exception)
        {
            if (exception is UpdateInProgressException)
                return ErrorState.UpdateInProgress;

            if (exception is TimeoutException)
                return ErrorState.Timeout;

            if (exception is NotSupportedException)
                return ErrorState.NotSupported;

            if (exception is MissingServiceFeatureException missingServiceFeatureException 
                && missingServiceFeatureException.FeatureName == UpdateServiceFeatures.RestartBehaviour)
                return ErrorState.RestartBehaviourNotSupported;

            if (exception is ServerNotFoundException || exception is ResourceNotFoundException)
                return ErrorState.ServerNotFound;

            if (exception is UnauthorizedAccessException)
                return ErrorState.UnauthorizedAccess;

            return ErrorState.UnknownError;
        }

        /// <summary>
        /// Refreshes first when the target reports it is stale, so the UpdateJob returned reflects
        /// current server data.
        /// </summary>
        private static IUpdateJob GetUpdateJobToWaitFor(IInternalRolloutTarget target)
        {
            if (target.IsRefreshRequired())
                target.Refresh();

            return target.UpdateJob;
        }

        private static void LogExceptions(ILogger logger, IInternalRolloutTarget target, Exception exception)
        {
            // These expected failures are logged as warnings, and only when debug logging is on;
            // NotSupportedException and every other type go to the error branch.
            if (exception is UpdateInProgressException ||
                exception is TimeoutException ||
                exception is ServerNotFoundException ||
                exception is ResourceNotFoundException ||
                exception is UnauthorizedAccessException)
            {
                if (logger.IsDebugEnabled)
                    logger.Warn("Error while starting update job on " + target.ConnectionInfo.DisplayName, exception);
            }
            else
            {
                logger.Error("Unknown error while starting update job on " + target.ConnectionInfo.DisplayName,
                    exception);
            }
        }

        /// <summary>
        /// The sender is the target whose LastJobStateChanged fired; any other sender is ignored.
        /// </summary>
        private static void OnLastJobStateChanged(object sender, UpdateJobStateChangedEventArgs e)
        {
            var rolloutTarget = sender as IInternalRolloutTarget;
            if (rolloutTarget == null)
                return;

            ResetErrorState(rolloutTarget);
        }

        private static void ResetErrorState(IInternalRolloutTarget rolloutTarget)
        {
            // With no error set, it returns without touching the subscription.
            if (rolloutTarget.ErrorState == ErrorState.None)
                return;

            rolloutTarget.SetErrorState(ErrorState.None);
            rolloutTarget.LastJobStateChanged -= OnLastJobStateChanged;
        }
    }
}

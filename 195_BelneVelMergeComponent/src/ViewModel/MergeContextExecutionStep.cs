/*
 * Drives one merge context from preparation to completion. Initialize drops any merge prepared
 * earlier, stores the new MergeContextData and calls PrepareMerge with the target and the source
 * on a background task. The prepared flag records that a preparation is pending. CanFinish,
 * Finish, Discard and Dispose rely on this flag, so DiscardMerge only ever runs on a pending
 * preparation and never twice. A successful Finish clears the flag and marks the data as executed.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.Merge;
using BelneVel.Merge.UI;
using BelneVel.Merge.Workflow;
using BelneVel.MergeComponent.Contracts;
using BelneVel.MergeComponent.Properties;
using BelneVel.MergeComponent.View;
using BelneVel.MergeComponent.Workflow;

namespace BelneVel.MergeComponent.ViewModel
{
    /// <summary>
    /// Wizard step that prepares the chosen merge context for the source and target controllers
    /// (a <see cref="MergeContextData"/> from the context selection), shows the context's own view
    /// and, on Finish, completes the merge into the target. Discard drops the prepared merge.
    /// </summary>
    [View(typeof(MergeContextExecutionView))]
    [UsedImplicitly(ImplicitUseTargetFlags.WithInheritors)]
    internal class MergeContextExecutionStep : NotifyPropertyChanged, IMergeStep, IMergeDialogHeaderOverride, IMergeDialogButtonTextOverride, IDisposable
    {
        private readonly IMergeProgress progress;
        private MergeContextData data;
        /// <summary>
        /// True from a successful PrepareMerge until CompleteMerge succeeds or the merge is
        /// discarded.
        /// </summary>
        private bool prepared;

        public MergeContextExecutionStep([NotNull] IMergeProgress progress)
        {
            if (progress == null)
                throw new ArgumentNullException("progress");
            this.progress = progress;
        }

        /// <summary>
        /// Gets the context data this step merges.
        /// </summary>
        public MergeContextData Data
        {
            get { return data; }
        }

        /// <inheritdoc />
        public string Title
        {
            // Before any data arrives, the header falls back to the generic merge context title.
            get { return data?.Context?.DisplayName ?? Resources.SelectMergeContext; }
        }

        /// <inheritdoc />
        public string SubTitle
        {
            get { return data?.Context?.Description; }
        }

        /// <inheritdoc />
        public string NextButtonText
        {
            get { return Resources.Merge; }
        }

        /// <inheritdoc />
        public string PreviousButtonText
        {
            get { return Resources.Back; }
        }

        /// <inheritdoc />
        public Task Activate()
        {
            // Only raises the Data notification again, on a worker thread, so the view binds to
            // the current context.
            return Task.Run(() => FirePropertyChanged("Data"));
        }

        /// <inheritdoc />
        public bool CanFinish()
        {
            // The short-circuit keeps data from being read before a preparation, while it may
            // still be null.
            return prepared && data.Context.CanCompleteMerge();
        }

        /// <inheritdoc />
        public Task Discard()
        {
            return Task.Run(() => DiscardPreparedMerge());
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Any pending preparation is discarded synchronously when the step is disposed.
            DiscardPreparedMerge();
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public Task<object> Finish()
        {
            // Exceptions that are already localized pass through unchanged. Any other exception is
            // logged and wrapped. After a failure prepared stays true, so a later Discard still
            // discards the merge. On success the data comes back with Executed set.
            return new TaskFactory().StartNew<object>(() =>
            {
                progress.Update(Resources.UpdatingProject);
                try
                {
                    data.Context.CompleteMerge();
                }
                catch (Exception e) when (!(e is ILocalizedException))
                {
                    DebugLogger.WriteError(e);
                    throw new MergeContextException(Resources.UpdatingProjectFailed, e);
                }
                prepared = false;
                data.Executed = true;
                return data;
            });
        }

        /// <inheritdoc />
        public Task Initialize(object parameter)
        {
            var contextData = parameter as MergeContextData;
            // Both the parameter type and its Context are checked before any task starts.
            if (contextData?.Context == null)
                throw new MergeWorkflowException("Could not find the merge context");
            return new TaskFactory().StartNew(() =>
            {
                // A context prepared earlier for another choice is dropped first.
                DiscardPreparedMerge();
                data = contextData;
                progress.Update(Resources.ComputingPreview);
                // If PrepareMerge throws, prepared stays false while data already points to the
                // new context, so nothing is discarded for it later.
                data.Context.PrepareMerge(data.Target, data.Source);
                prepared = true;
                FirePropertyChanged("Data");
            });
        }

        /// <inheritdoc />
        public bool IsInteractionRequired()
        {
            // The user always sees the preview, even when nothing was chosen on this step.
            return true;
        }

        private void DiscardPreparedMerge()
        {
            if (!prepared)
                return;
            // The flag is cleared before the call, so a DiscardMerge that throws is not retried.
            // Its exception is logged and swallowed.
            prepared = false;
            try
            {
                data.Context.DiscardMerge();
            }
            catch (Exception e)
            {
                DebugLogger.WriteError(e);
            }
        }
    }
}

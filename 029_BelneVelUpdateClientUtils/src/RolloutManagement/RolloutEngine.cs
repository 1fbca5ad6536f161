/*
 * Runs a rollout of update jobs (Execute) or package provisioning (Distribute) across a rollout's
 * targets, and can re-attach to a rollout already in progress (Resume). Each run creates fresh
 * cancellation sources and then chains background steps: prepare the package provider, switch to
 * Active, start jobs from worker tasks that drain a blocking collection of targets, wait for the
 * jobs and for any batches added through AddTargets, and finally compute the rollout state and
 * deactivate. Targets whose jobs were started are collected in a shared collection; closing it for
 * adding is what stops further job starts. A user cancel runs a registered callback that closes
 * additions, cancels started jobs and unstarted targets, and waits before computing a Canceled
 * state. Changes to shared target state are serialized on targetLock.
 */
using Landalia.Logging;
using BelneVel.Update.ClientUtils.FileLoading;
using BelneVel.Update.Core;
using JetBrains.Annotations;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BelneVel.Update.Client;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    [SuppressMessage("Usage", "PC003:Native Resource Disposal Analysis", Justification = "FalsePositive")]
    [SuppressMessage("Usage", "PC001:API misuse", Justification = "TaskClass methods are handled in synchronized predicate")]
    internal class RolloutEngine : IRolloutEngine, IDisposable
    {
        private readonly ILogger logger = LoggerFactory.GetLogger(typeof(RolloutEngine));
        /// <summary>
        /// Serializes job starts in ExecuteUpdate against cancellation and against the addition of
        /// new batches, and guards activeRolloutTargets, additionalExecutionTasks,
        /// finishedExecutionCount and canStartExecutionOnAdditionalTargets.
        /// </summary>
        private readonly object targetLock = new object();

        /// <summary>
        /// Targets whose update job has been started. Calling CompleteAdding on it is the signal
        /// that ExecuteUpdate checks under targetLock to stop starting jobs. PrepareRollout
        /// recreates it for each run and DeactivateEngine disposes it.
        /// </summary>
        private BlockingCollection<IInternalRolloutTarget> rolloutTargetsWithRunningUpdateJobs;
        /// <summary>
        /// Every target handed to the current run, including later batches, kept without
        /// duplicates. CanAddTargets and cancellation search it for targets that are still
        /// scheduled or connecting. Resume replaces it with the targets it waits for.
        /// </summary>
        private List<IInternalRolloutTarget> activeRolloutTargets;
        /// <summary>
        /// Tasks started by Cancel(targets). The user-cancel path waits for all of them before
        /// running its own steps. CreateCancellationToken resets the list for each run.
        /// </summary>
        private List<Task> cancelTasks;
        /// <summary>
        /// One task per batch accepted by AddTargets. ChangeStateToActive recreates the list.
        /// </summary>
        private List<Task> additionalExecutionTasks;
        /// <summary>
        /// Created in ChangeStateToActive and used to start the synchronized worker tasks of each
        /// batch.
        /// </summary>
        private TaskRunner updateTaskRunner;

        /// <summary>
        /// Created only for the FileServer and Automatic provisioning methods and disposed on
        /// deactivation.
        /// </summary>
        private IFileServerSession fileServerSession;
        /// <summary>
        /// Created only for the Upload and Automatic methods. When it exists, UploadPackages pushes
        /// packages for every started job.
        /// </summary>
        private IPackageUploadSession packageUploaderSession;
        /// <summary>
        /// Second source, separate from the user-facing one. Cancelling it runs CancelExecute, and
        /// its token stops the cancel-side tasks, so Dispose can end them even while a user cancel
        /// is in progress.
        /// </summary>
        private CancellationTokenSource engineCancellationTokenSource;

        private Func<IFileServerSession> fileServerSessionFactory;
        private Func<IPackageUploadSession> packageUploaderFactory;

        private bool disposed;
        private bool isActive;
        /// <summary>
        /// Set only by Cancel() just before it cancels the user source. The registered callback
        /// uses it to tell a user cancel, which waits for and cancels jobs, from a cancel raised by
        /// Dispose, which only deactivates.
        /// </summary>
        private bool isCancelRequested;
        /// <summary>
        /// True from ChangeStateToActive until WaitForAdditionalJobsToFinish closes additions, a
        /// user cancel occurs, or the engine deactivates. AddTargets does nothing while it is
        /// false.
        /// </summary>
        private bool canStartExecutionOnAdditionalTargets;

        /// <summary>
        /// Incremented once per finished batch, counting the main one and each added one.
        /// WaitForUpdateJobsToFinish compares it with additionalExecutionTasks.Count + 1; with two
        /// added batches, all is settled at 3.
        /// </summary>
        private int finishedExecutionCount;

        private RunType runType;

        public RolloutEngine([NotNull] IUpdateClientFactory clientFactory)
        {
            ClientFactory = clientFactory ?? throw new ArgumentNullException(nameof(clientFactory));
        }

        public event EventHandler Deactivated;

        /// <summary>
        /// Event that gets fired when the package provisioning preparation process
        /// failed. The event handler will receive the caught exception inside
        /// the event arguments.
        /// </summary>
        public event EventHandler<InitializationFailedEventArgs> PreparationFailed;

        /// <summary>
        ///     The maximum number of tasks to execute parallel for the rollout execution.
        ///     Set to 0 if the maximum should be determined by the number of targets of the
        ///     rollout.
        /// </summary>
        public int MaximumParallelTasks { get; set; } = 10;

        /// <summary>
        ///     The maximum number of uploads of update packages to the targets.
        /// </summary>
        public int MaximumParallelUploads { get; set; } = 10;

        /// <summary>
        /// Timeout passed to every IUpdateJob.WaitForState call this engine makes.
        /// </summary>
        public int TargetTimeout { get; set; } = 7200000;

        /// <summary>
        /// Replaced on each Execute or Distribute call and merged into each prepared instruction
        /// set before jobs start.
        /// </summary>
        protected IDictionary<string, string> Attributes { get; set; }

        public bool IsActive
        {
            get => isActive;
            // The setter acts only on an actual change, so Deactivated fires once per active
            // period even though DeactivateEngine can run more than once.
            private set
            {
                if (value == isActive)
                {
                    return;
                }

                isActive = value;
                if (!isActive)
                {
                    Deactivated?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// True while a user cancel is meaningful. The wait phases also set it when some target has
        /// an error, so that a further Cancel() call can reach CancelRolloutTargetsWithUpdateJob.
        /// </summary>
        public bool IsCancelable { get; private set; }

        public IUpdateInstructionSetProvider InstructionSetProvider
        {
            get => instructionDataLoader ?? (instructionDataLoader = new UpdateInstructionSetProvider());
            set => instructionDataLoader = value;
        }

        /// <summary>
        /// User-facing source for the current run. Cancelling it runs the action registered in
        /// CreateCancellationToken. It is null once the engine is deactivated.
        /// </summary>
        internal CancellationTokenSource CancelationTokenSource { get; private set; }

        internal IUpdateClientFactory ClientFactory { get; }

        internal Func<IFileServerSession> CreateFileServerSession
        {
            get => fileServerSessionFactory ?? (fileServerSessionFactory = () => new FileServerSession(InstructionSetProvider));
            set => fileServerSessionFactory = value;
        }

        internal Func<IPackageUploadSession> CreatePackageUploaderSession
        {
            // The lambda reads MaximumParallelUploads when the session is created, not when the
            // factory is built, so a later change to the property still applies to the next run.
            get => packageUploaderFactory ?? (packageUploaderFactory = () => new PackageUploaderSession(InstructionSetProvider) { MaxConcurrentUploads = MaximumParallelUploads });
            set => packageUploaderFactory = value;
        }
        
        internal Rollout Rollout { get; set; }
        
        /// <summary>
        /// Only the sets for the chosen provisioning method are filled in by
        /// PreparePackageProvider; GetInstructionSet picks one per client.
        /// </summary>
        protected EditableUpdateInstructionSet FileServerInstructionSet { get; private set; }
        protected EditableUpdateInstructionSet RawInstructionSet { get; private set; }
        protected EditableUpdateInstructionSet UploadInstructionSet { get; private set; }

        private IUpdateInstructionSetProvider instructionDataLoader;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Starts an extra batch on the running rollout as its own task. The task is recorded so
        /// that WaitForAdditionalJobsToFinish and the cancel path can wait for it. The check and
        /// the Add happen under targetLock, so a batch cannot slip in after
        /// WaitForAdditionalJobsToFinish has decided that no new tasks arrived. Once additions are
        /// closed or a cancel has been requested, the call returns without doing anything.
        /// </summary>
        public void AddTargets(IEnumerable<IInternalRolloutTarget> targets)
        {
            CancellationToken token;
            lock (targetLock)
            {
                if (!canStartExecutionOnAdditionalTargets ||
                    CancelationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                token = CancelationTokenSource.Token;
                switch (runType)
                {
                    case RunType.Execution:
                        additionalExecutionTasks.Add(Task.Run(() => ExecuteOnAdditionalTargets(targets, token), token));
                        break;
                    case RunType.Distribution:
                        additionalExecutionTasks.Add(Task.Run(() => DistributeOnAdditionalTargets(targets, token), token));
                        break;
                    default: throw new NotSupportedException("Not supported run type.");
                }
            }
        }
        
        /// <summary>
        /// Only targets already in activeRolloutTargets are checked, so targets new to the run
        /// always pass. Each overlapping target must satisfy CanAddTargetAgain, and the result is
        /// false whenever additions are closed.
        /// </summary>
        public bool CanAddTargets([NotNull] IEnumerable<IInternalRolloutTarget> targets)
        {
            lock (targetLock)
            {
                return canStartExecutionOnAdditionalTargets && activeRolloutTargets.Intersect(targets).All(CanAddTargetAgain);
            }
        }

        /// <summary>
        /// The checks run in order. A target that is scheduled or connecting never qualifies, and a
        /// cancelled one always does. With an error state, the target qualifies if it has no job or
        /// its job is at or beyond Cancelled in the enum's order. Otherwise it needs a job that is
        /// Cancelled, Failed or Succeeded.
        /// </summary>
        private static bool CanAddTargetAgain(IInternalRolloutTarget target)
        {
            if (target.ScheduleState == ScheduleState.Scheduled || target.ScheduleState == ScheduleState.Connecting)
            {
                return false;
            }

            if (target.ScheduleState == ScheduleState.Canceled)
            {
                return true;
            }

            if (target.ErrorState != ErrorState.None)
                return target.UpdateJob == null || target.UpdateJob.State >= UpdateJobState.Cancelled;
            
            return target.UpdateJob != null &&
                   (target.UpdateJob.State == UpdateJobState.Cancelled || target.UpdateJob.State == UpdateJobState.Failed ||
                    target.UpdateJob.State == UpdateJobState.Succeeded);
        }

        /// <summary>
        /// The first call during a run sets the flag and cancels the user source, and the
        /// registered callback then runs during Cancel(). Later calls, or calls when no source
        /// exists, cancel only those targets whose job has not yet reached Executing.
        /// </summary>
        public void Cancel()
        {
            if (CancelationTokenSource?.IsCancellationRequested == false)
            {
                // Must come before Cancel(), because the callback reads this flag to choose the
                // full user-cancel path.
                isCancelRequested = true;
                CancelationTokenSource.Cancel();
            }
            else
            {
                CancelRolloutTargetsWithUpdateJob();
            }
        }

        private void CancelRolloutTargetsWithUpdateJob()
        {
            // Keeps targets that have a job still before Executing in the enum's order; later jobs
            // are left to run.
            var activeTargets = activeRolloutTargets
                .Where(x => x.UpdateJob != null && x.UpdateJob.State < UpdateJobState.Executing)
                .ToList();

            if (activeTargets.Count > 0)
            {
                Cancel(activeTargets);
            }
        }

        /// <summary>
        /// Runs on the engine token so that Dispose can stop it. The task is stored so that a later
        /// user cancel waits for it first.
        /// </summary>
        public void Cancel(IEnumerable<IInternalRolloutTarget> targetsToCancel)
        {
            var token = engineCancellationTokenSource.Token;
            cancelTasks.Add(Task.Run(() => { CancelSelectedTargets(targetsToCancel, token); }, token));
        }

        private void CancelSelectedTargets(IEnumerable<IInternalRolloutTarget> targetsToCancel, CancellationToken cancellationToken)
        {
            var selectedTargets = targetsToCancel.ToList();
            // Holding targetLock prevents ExecuteUpdate from starting a job on any of these
            // targets until both passes are done.
            lock (targetLock)
            {
                // First pass: asks each started job to cancel.
                Parallel.ForEach(selectedTargets, target => RolloutEngineHelper.TryCancelUpdateJobOnRolloutTarget(target, logger, cancellationToken));

                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // Second pass: marks targets that have not started yet as Canceled, so the
                // ExecuteUpdate checks skip them.
                Parallel.ForEach(selectedTargets, target =>
                {
                    if (target.ScheduleState == ScheduleState.Scheduled || target.ScheduleState == ScheduleState.Connecting)
                    {
                        CancelRolloutTarget(target);
                    }
                });
            }
        }
        
        public void Distribute(Rollout rollout)
        {
            Distribute(rollout, rollout.Targets.Values);
        }

        public void Distribute(Rollout rollout, IEnumerable<IInternalRolloutTarget> targets)
        {
            // Default attributes carry the rollout's Name and Id.
            Distribute(rollout, targets, GetDefaultAttributes(rollout));
        }

        internal void Distribute([NotNull] Rollout rollout, IEnumerable<IInternalRolloutTarget> targets,
            [NotNull] Dictionary<string, string> attributes)
        {
            // runType decides which path AddTargets uses for later batches.
            IsActive = true;
            runType = RunType.Distribution;
            var rolloutTargets = PrepareRollout(rollout, targets);
            var runtimeData = new ExecutionData(rolloutTargets);

            // The user cancel runs CancelExecuteAndTargets and the engine cancel runs
            // CancelExecute.
            var cancellationToken = CreateCancellationToken(CancelExecuteAndTargets, CancelExecute, true);
            Attributes = attributes ?? new Dictionary<string, string>();

            // Once the user token is cancelled, the remaining continuations are cancelled too and
            // the final ComputeRolloutState never runs; the cancel callbacks then perform
            // deactivation instead.
            var prepareTask = Task.Run(PreparePackageProvider, cancellationToken);
            // If preparation throws, the faulted branch reports it and deactivates, and the
            // success chain is skipped.
            prepareTask.ContinueWith(t => NotifyOfPreparationError(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            // Each step is a continuation of the previous one and runs only if that step ran to
            // completion.
            prepareTask.ContinueWith(t => ChangeStateToActive(rolloutTargets.Count), TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t => DistributeInternal(runtimeData, rolloutTargets, cancellationToken), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => WaitForUpdateJobsToFinish(cancellationToken), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => WaitForAdditionalJobsToFinish(cancellationToken), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => ComputeRolloutState(), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public void Execute(Rollout rollout)
        {
            Execute(rollout, rollout.Targets.Values);
        }

        public void Execute(Rollout rollout, IEnumerable<IInternalRolloutTarget> filter)
        {
            var attributes = GetDefaultAttributes(rollout);
            Execute(rollout, filter, attributes);
        }

        /// <summary>
        /// Same chain as Distribute, except that workers start full update jobs. A null attributes
        /// dictionary becomes an empty one.
        /// </summary>
        internal void Execute([NotNull] Rollout rollout, IEnumerable<IInternalRolloutTarget> targetsToRollout, IDictionary<string, string> attributes)
        {
            IsActive = true;
            runType = RunType.Execution;
            var targets = PrepareRollout(rollout, targetsToRollout);
            var runtimeData = new ExecutionData(targets);

            var cancellationToken = CreateCancellationToken(CancelExecuteAndTargets, CancelExecute, true);
            Attributes = attributes ?? new Dictionary<string, string>();

            var prepareTask = Task.Run(PreparePackageProvider, cancellationToken);
            prepareTask.ContinueWith(t => NotifyOfPreparationError(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
            prepareTask.ContinueWith(t => ChangeStateToActive(targets.Count), TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t => ExecuteInternal(runtimeData, targets, cancellationToken), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => WaitForUpdateJobsToFinish(cancellationToken), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => WaitForAdditionalJobsToFinish(cancellationToken), cancellationToken, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => ComputeRolloutState(), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Body of one batch accepted by AddTargets. PrepareRolloutTargets throws if a target is
        /// not part of the rollout, which faults this batch task.
        /// </summary>
        private async Task ExecuteOnAdditionalTargets(IEnumerable<IInternalRolloutTarget> targetsToRollout, CancellationToken cancellationToken)
        {
            // Reset to Active because the main run may already have moved the rollout to
            // Monitoring.
            Rollout.State = RolloutState.Active;
            var targets = PrepareRolloutTargets(Rollout, targetsToRollout);
            var runtimeData = new ExecutionData(targets);

            if (cancellationToken.IsCancellationRequested)
                return;

            await ExecuteInternal(runtimeData, targets, cancellationToken).ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested)
                return;

            // Waits on every job started so far, not only this batch's. It may also move the
            // rollout to Monitoring if all batches have finished.
            WaitForUpdateJobsToFinish(cancellationToken);
        }

        private async Task DistributeOnAdditionalTargets(IEnumerable<IInternalRolloutTarget> targetsToRollout, CancellationToken cancellationToken)
        {
            Rollout.State = RolloutState.Active;
            var targets = PrepareRolloutTargets(Rollout, targetsToRollout);
            var runtimeData = new ExecutionData(targets);

            if (cancellationToken.IsCancellationRequested)
                return;

            await DistributeInternal(runtimeData, targets, cancellationToken).ConfigureAwait(false);

            if (cancellationToken.IsCancellationRequested)
                return;

            WaitForUpdateJobsToFinish(cancellationToken);
        }

        /// <summary>
        /// Callback on the user token, run on the thread that calls Cancel(). For a user cancel it
        /// first stops job starts and additions, then chains on the engine token: wait for earlier
        /// cancel tasks, wait for added batches, cancel jobs and unstarted targets, wait for the
        /// jobs, and compute a Canceled state. A cancel raised by Dispose goes straight to
        /// CancelExecute.
        /// </summary>
        private void CancelExecuteAndTargets()
        {
            IsCancelable = false;
            if (isCancelRequested)
            {
                lock (targetLock)
                {
                    // Done under the same lock that ExecuteUpdate holds when it checks
                    // IsAddingCompleted, so each target either has its job started and recorded
                    // before this point or sees completion and marks itself Canceled.
                    canStartExecutionOnAdditionalTargets = false;
                    rolloutTargetsWithRunningUpdateJobs.CompleteAdding();
                }

                var token = engineCancellationTokenSource.Token;
                // The engine source is cancelled when Dispose runs, and the chain is skipped.
                if (token.IsCancellationRequested)
                    return;

                Task.Run(() => WaitForPreviousCancellationTasks(token), token)
                    .ContinueWith(t => CancelAdditionalExecutionTasks(token), token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => HandleUserRequestedCancel(token), token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => WaitForActiveJobsToFinish(token), token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => ComputeRolloutState(true), TaskContinuationOptions.OnlyOnRanToCompletion);
            }
            else
            {
                CancelExecute();
            }
        }

        /// <summary>
        /// Only an Active rollout becomes Canceled; any other state is kept. Deactivation runs even
        /// if the state setter throws.
        /// </summary>
        private void CancelExecute()
        {
            try
            {
                if (Rollout.State == RolloutState.Active)
                {
                    Rollout.State = RolloutState.Canceled;
                }
            }
            finally
            {
                DeactivateEngine();
            }
        }
        
        private void WaitForPreviousCancellationTasks(CancellationToken cancellationToken)
        {
            Task.WaitAll(cancelTasks.ToArray(), cancellationToken);
        }
        
        /// <summary>
        /// Waits for the added batches rather than cancelling them; they observe the
        /// already-cancelled user token themselves. The innermost exception is examined:
        /// cancellation exceptions are swallowed, and anything else is rethrown, which faults this
        /// step and skips the rest of the chain.
        /// </summary>
        private void CancelAdditionalExecutionTasks(CancellationToken cancellationToken)
        {
            if (!additionalExecutionTasks.Any())
            {
                return;
            }

            try
            {
                Task.WaitAll(additionalExecutionTasks.ToArray(), cancellationToken);
            }
            catch (Exception e)
            {
                while (e.InnerException != null)
                {
                    e = e.InnerException;
                }
                if (!(e is TaskCanceledException) && !(e is OperationCanceledException))
                {
                    throw;
                }
            }
        }

        private void HandleUserRequestedCancel(CancellationToken cancellationToken)
        {
            // Additions are already complete at this point, so the enumeration covers a fixed set
            // of started targets.
            Parallel.ForEach(rolloutTargetsWithRunningUpdateJobs, target => RolloutEngineHelper.TryCancelUpdateJobOnRolloutTarget(target, logger, cancellationToken));

            if (cancellationToken.IsCancellationRequested)
                return;

            // Targets still waiting in a worker queue are marked Canceled so that ExecuteUpdate
            // returns early for them.
            Parallel.ForEach(activeRolloutTargets
                .Where(x => x.ScheduleState == ScheduleState.Scheduled || x.ScheduleState == ScheduleState.Connecting), CancelRolloutTarget);
        }

        private static void CancelRolloutTarget(IInternalRolloutTarget rolloutTarget)
        {
            rolloutTarget.SetScheduleState(ScheduleState.Canceled);

            // ResetRefresh applies only when the client is the proxy this engine creates in
            // GetOrCreateClient.
            var client = rolloutTarget.UpdateClient as UpdateClientProxy;

            client?.ResetRefresh();
        }
        
        private void WaitForActiveJobsToFinish(CancellationToken cancellationToken)
        {
            // Re-enables cancel while waiting if some started target has an error, so that a
            // further Cancel() can cancel remaining early-stage jobs.
            if (rolloutTargetsWithRunningUpdateJobs.Any(x => x.ErrorState != ErrorState.None))
            {
                IsCancelable = true;
            }

            Rollout.State = RolloutState.Monitoring;
            Parallel.ForEach(rolloutTargetsWithRunningUpdateJobs,
                target => WaitForUpdateJobToFinishOnRolloutTarget(target, cancellationToken));

            IsCancelable = false;
        }

        private void WaitForUpdateJobToFinishOnRolloutTarget(IInternalRolloutTarget rolloutTarget,
            CancellationToken cancellationToken)
        {
            var job = rolloutTarget.UpdateJob;
            if (job == null)
            {
                return;
            }
            
            // Waits for Succeeded with TargetTimeout. Targets without a job are skipped above.
            job.WaitForState(UpdateJobState.Succeeded, cancellationToken, TargetTimeout);
        }

        /// <summary>
        /// Re-attaches to a rollout without starting any job. The runtime data is built from the
        /// rollout and a completed collection of all its targets, and cancel is disabled until
        /// waiting actually begins.
        /// </summary>
        public void Resume(Rollout rollout)
        {
            IsActive = true;
            Rollout = rollout;
            var runtimeData = new ResumationData(Rollout, GetTargetsToWaitFor());

            var cancellationToken = CreateCancellationToken(() => CancelResume(runtimeData), CancelExecute, false);
            logger.Debug("Resuming the rollout '" + rollout.Name + "'");
            Task.Run(() => RefreshTargetsAndWaitForJobsToFinish(runtimeData, cancellationToken), cancellationToken)
                .ContinueWith(t => ComputeRolloutState(), TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Resume's user-cancel callback. Unlike the execute path, it waits for earlier cancel
        /// tasks synchronously on the thread that called Cancel(), and then cancels and waits for
        /// the jobs found during the refresh.
        /// </summary>
        private void CancelResume(ResumationData runtimeData)
        {
            IsCancelable = false;
            if (isCancelRequested)
            {
                var token = engineCancellationTokenSource.Token;
                Task.WaitAll(cancelTasks.ToArray(), token);

                if (token.IsCancellationRequested)
                    return;

                Task.Run(() => HandleUserRequestedCancel(runtimeData, token), token)
                    .ContinueWith(t => WaitForActiveJobsToFinish(runtimeData, token), token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default)
                .ContinueWith(t => ComputeRolloutState(true), TaskContinuationOptions.OnlyOnRanToCompletion);
            }
            else
            {
                CancelExecute();
            }
        }

        /// <summary>
        /// Resume schedules nothing, so only the jobs are cancelled and no schedule states change.
        /// </summary>
        private void HandleUserRequestedCancel(ResumationData runtimeData, CancellationToken cancellationToken)
        {
            Parallel.ForEach(runtimeData.TargetsToWaitFor, target => RolloutEngineHelper.TryCancelUpdateJobOnRolloutTarget(target, logger, cancellationToken));
        }

        private void WaitForActiveJobsToFinish(ResumationData runtimeData, CancellationToken cancellationToken)
        {
            if (runtimeData.TargetsToWaitFor.Any(x => x.ErrorState != ErrorState.None))
            {
                IsCancelable = true;
            }

            Rollout.State = RolloutState.Monitoring;
            Parallel.ForEach(runtimeData.TargetsToWaitFor,
                target => WaitForUpdateJobToFinishOnRolloutTarget(target, cancellationToken));

            IsCancelable = false;
        }

        /// <summary>
        /// Queues a target for waiting only if it has jobs, a client can be obtained, it has a
        /// current update job (after one refresh, if needed, to fetch it), and that job is not yet
        /// at Cancelled or beyond. A leftover error state is cleared because the job is still in
        /// progress.
        /// </summary>
        internal void RefreshTarget(IInternalRolloutTarget target, ResumationData resumationData, CancellationToken token)
        {
            if (target.Jobs == null || !target.Jobs.Any())
            {
                return;
            }

            // No refresh mode is passed, so a new client gets OneDay and an existing client keeps
            // its mode.
            if (GetOrCreateClient(target) == null)
            {
                return;
            }

            if (target.UpdateJob == null)
            {
                target.Refresh();
                if (target.UpdateJob == null)
                {
                    return;
                }
            }

            if (target.UpdateJob.State >= UpdateJobState.Cancelled)
            {
                return;
            }

            if (target.ErrorState != ErrorState.None)
            {
                target.SetErrorState(ErrorState.None);
            }

            resumationData.TargetsToWaitFor.Add(target, token);
        }

        private void RefreshTargets(ResumationData runtimeData, CancellationToken cancellationToken)
        {
            // Several workers drain the same collection concurrently, so each target is refreshed
            // by exactly one of them.
            foreach (var target in runtimeData.TargetsToResume.GetConsumingEnumerable(cancellationToken))
            {
                RefreshTarget(target, runtimeData, cancellationToken);
            }
        }

        private void RefreshTargetsAndWaitForJobsToFinish(ResumationData runtimeData, CancellationToken cancellationToken)
        {
            // Recreated on every resume so that targets from an earlier resume are not included.
            runtimeData.TargetsToWaitFor = new BlockingCollection<IInternalRolloutTarget>();
            if (runtimeData.TargetCount == 0)
            {
                return;
            }

            // Runs ComputeTaskCount workers over all targets and blocks until every worker's loop
            // ends.
            Task.WaitAll(
                TaskRunner.CreateAndStartTasks(() => RefreshTargets(runtimeData, cancellationToken), ComputeTaskCount(Rollout.Targets.Count)),
                cancellationToken);

            runtimeData.TargetsToWaitFor.CompleteAdding();
            // Waiting happens only when the rollout was already Monitoring. Otherwise the method
            // returns, and ComputeRolloutState settles the state.
            if (runtimeData.TargetsToWaitFor.Count > 0 && runtimeData.Rollout.State == RolloutState.Monitoring)
            {
                // From here on, cancellation and CanAddTargets see only the targets actually being
                // waited for.
                activeRolloutTargets = runtimeData.TargetsToWaitFor.ToList();
                IsCancelable = true;
                foreach (var target in runtimeData.TargetsToWaitFor)
                {
                    RolloutEngineHelper.WaitForFinished(target, cancellationToken);
                }
            }
        }

        private void StartNextUpdateJob(ExecutionData runtimeData, CancellationToken cancellationToken)
        {
            // Worker loop for Execute; concurrent workers share RemainingTargets, so each target
            // is taken once.
            foreach (var target in runtimeData.RemainingTargets.GetConsumingEnumerable(cancellationToken))
            {
                ExecuteUpdate(target, runtimeData, cancellationToken, StartUpdateJob);
            }
        }

        private void StartNextDistribution(ExecutionData runtimeData, CancellationToken cancellationToken)
        {
            foreach (var target in runtimeData.RemainingTargets.GetConsumingEnumerable(cancellationToken))
            {
                ExecuteUpdate(target, runtimeData, cancellationToken, StartDistribution);
            }
        }
        
        /// <summary>
        /// Called under targetLock from ExecuteUpdate. It records the job on the target and clears
        /// both error and schedule state, which makes the target count as started.
        /// </summary>
        private IUpdateJob StartUpdateJob(IUpdateClient updateClient, IInternalRolloutTarget target)
        {
            var instructionSet = GetInstructionSet(updateClient, Rollout.Settings.PackageProvisioningMethod);
            var job = updateClient.StartUpdate(instructionSet, Rollout.Settings.DownloadCredentials);
            target.SetUpdateJob(job);
            target.SetErrorState(ErrorState.None);
            target.SetScheduleState(ScheduleState.None);

            return job;
        }

        /// <summary>
        /// A client without provisioning support throws here. ExecuteUpdate catches the exception,
        /// logs it and sets the target's error state.
        /// </summary>
        private IUpdateJob StartDistribution(IUpdateClient updateClient, IInternalRolloutTarget target)
        {
            if (updateClient.IsPackageProvisioningAvailable())
            {
                var instructionSet = GetInstructionSet(updateClient, Rollout.Settings.PackageProvisioningMethod);
                var job = updateClient.StartPackageProvisioning(instructionSet.ToProvisioningPackageSet(), Rollout.Settings.DownloadCredentials);
                target.SetUpdateJob(job);
                target.SetErrorState(ErrorState.None);
                target.SetScheduleState(ScheduleState.None);

                return job;
            }
            else
            {
                throw new NotSupportedException("Target does not support package provisioning");
            }
        }

        /// <summary>
        /// Starts one target's job. It skips cancelled targets, connects with refresh disabled,
        /// re-checks cancellation after the possibly slow connect and again under targetLock, then
        /// starts the job and records the target. Every early return inside the lock leaves the
        /// method, so UploadPackages is reached only after startFunction has run. Failures are
        /// logged into the target's error state and do not stop the worker.
        /// </summary>
        private void ExecuteUpdate(IInternalRolloutTarget target, ExecutionData runtimeData, CancellationToken cancellationToken, Func<IUpdateClient, IInternalRolloutTarget, IUpdateJob> startFunction)
        {
            if (target.ScheduleState == ScheduleState.Canceled)
            {
                return;
            }

            IUpdateJob job = null;
            IUpdateClient service = null;

            try
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    HandleRequestedCancellation(target);
                    return;
                }

                target.SetScheduleState(ScheduleState.Connecting);
                // RefreshMode.None while connecting. It is set to OneDay later on failure, or
                // after upload on large rollouts.
                service = GetOrCreateClient(target, RefreshMode.None);
                if (service == null)
                {
                    target.SetScheduleState(ScheduleState.None);
                    target.SetErrorState(ErrorState.ServerNotFound);
                    throw new InvalidOperationException("Could not create update client for rollout target " +
                                                        target.ConnectionInfo.DisplayName);
                }

                // Unlocked fast path. The same check is repeated under the lock below, because a
                // cancel pass may mark the target at any moment.
                if (target.ScheduleState == ScheduleState.Canceled)
                {
                    return;
                }

                lock (targetLock)
                {
                    if (target.ScheduleState == ScheduleState.Canceled)
                    {
                        return;
                    }

                    // Paired with the CompleteAdding calls made under the same lock; once adding
                    // is complete, TryAdd must not be reached.
                    if (!rolloutTargetsWithRunningUpdateJobs.IsAddingCompleted)
                    {
                        // A client that failed to connect counts as a timeout, and the target gets
                        // no job.
                        if (service.ConnectionState != Client.ConnectionState.Connected)
                        {
                            target.SetScheduleState(ScheduleState.None);
                            target.SetErrorState(ErrorState.Timeout);
                            return;
                        }

                        job = startFunction(service, target);
                        logger.Debug("Started update job on target {0}", target.ConnectionInfo.DisplayName);
                        rolloutTargetsWithRunningUpdateJobs.TryAdd(target);
                    }
                    else
                    {
                        target.SetScheduleState(ScheduleState.Canceled);
                        logger.Debug("The rollout is cancelled, no update job starts on target {0}", target.ConnectionInfo.DisplayName);
                    }
                }
            }
            catch (Exception e)
            {
                RolloutEngineHelper.LogExceptionsAndSetErrorState(target, logger, e);

                lock (targetLock)
                {
                    target.SetScheduleState(ScheduleState.None);
                }

                if (service != null)
                {
                    // Leaves the failed target's client polling on the slow OneDay cycle.
                    service.RefreshMode = RefreshMode.OneDay;
                }
                return;
            }

            // A cancel that arrives after the job started skips the upload wait; the cancel path
            // handles the job instead.
            if (!cancellationToken.IsCancellationRequested)
                UploadPackages(target, runtimeData, cancellationToken, job, service);
        }

        /// <summary>
        /// Double-checked: the unlocked test avoids taking the lock for targets that are already
        /// cancelled, and the locked test stops two workers or a cancel pass from marking and
        /// logging the same target twice.
        /// </summary>
        private void HandleRequestedCancellation(IInternalRolloutTarget target)
        {
            if (target.ScheduleState == ScheduleState.Canceled)
            {
                return;
            }
            lock (targetLock)
            {
                if (target.ScheduleState == ScheduleState.Canceled)
                {
                    return;
                }

                target.SetScheduleState(ScheduleState.Canceled);
                logger.Debug("The rollout is cancelled, no update job starts on target {0}", target.ConnectionInfo.DisplayName);
            }
        }

        /// <summary>
        /// Starts the upload when an upload session exists (Upload or Automatic), then blocks this
        /// worker until the job reaches DependencyCheck or TargetTimeout passes. Because of this,
        /// the worker count also limits how many targets are transferring packages at once.
        /// </summary>
        private void UploadPackages(IInternalRolloutTarget target, ExecutionData runtimeData,
            CancellationToken cancellationToken, IUpdateJob job, IUpdateClient updateClient)
        {
            if (packageUploaderSession != null)
            {
                packageUploaderSession.StartUploadForJob(job);
                logger.Debug("Starting package upload for " + target.ConnectionInfo.DisplayName + ".");
            }

            try
            {
                logger.Debug("Waiting for the target " + target.ConnectionInfo.DisplayName + " to finish package transmission.");
                job.WaitForState(UpdateJobState.DependencyCheck, cancellationToken, TargetTimeout);
            }
            finally
            {
                //do not connect client if number of concurrent targets is too high
                if (runtimeData.TargetCount > 50)
                {
                    updateClient.RefreshMode = RefreshMode.OneDay;
                }
            }
        }

        /// <summary>
        /// Returns one of the sets prepared by PreparePackageProvider. Automatic prepares both the
        /// file-server and upload sets and chooses per client by upload support. Upload and
        /// FileServer rely on their own set having been prepared.
        /// </summary>
        private IUpdateInstructionSet GetInstructionSet(IUpdateClient service, PackageProvisionMethod packageProvisionMethod)
        {
            switch (packageProvisionMethod)
            {
                case PackageProvisionMethod.Automatic:
                    if (!service.IsUploadAvailable())
                    {
                        return FileServerInstructionSet;
                    }
                    else
                    {
                        return UploadInstructionSet;
                    }
                case PackageProvisionMethod.Upload:
                    return UploadInstructionSet;
                case PackageProvisionMethod.FileServer:
                    return FileServerInstructionSet;
                case PackageProvisionMethod.None:
                    return RawInstructionSet;
                default:
                    throw new ArgumentOutOfRangeException(nameof(packageProvisionMethod), packageProvisionMethod, null);
            }
        }

        private void ComputeRolloutState()
        {
            ComputeRolloutState(false);
        }

        /// <summary>
        /// If every target's last job is beyond Executing in the enum's order, the rollout is
        /// Finished when at least one succeeded and Failed otherwise; for example, Succeeded,
        /// Failed, Failed gives Finished. Otherwise a cancel gives Canceled, and Monitoring falls
        /// back to Ready. Other states are left as they are, and the engine always deactivates.
        /// </summary>
        private void ComputeRolloutState(bool isExecuteCanceled)
        {
            try
            {
                var rolloutTargets = Rollout.GetTargets();
                if (rolloutTargets.Any() && rolloutTargets.All(x => x.LastJobState > UpdateJobState.Executing))
                {
                    Rollout.State = rolloutTargets.Any(x => x.LastJobState == UpdateJobState.Succeeded)
                        ? RolloutState.Finished
                        : RolloutState.Failed;
                }
                else if (isExecuteCanceled)
                {
                    Rollout.State = RolloutState.Canceled;
                }
                else if (Rollout.State == RolloutState.Monitoring)
                {
                    Rollout.State = RolloutState.Ready;
                }
            }
            finally
            {
                DeactivateEngine();
            }
        }

        /// <summary>
        /// MaximumParallelTasks wins whenever it is positive. For example, a value of 10 with 500
        /// targets gives 10, while 0 (or a negative value) with 500 targets gives 500.
        /// </summary>
        private int ComputeTaskCount(int requiredCount)
        {
            if (MaximumParallelTasks > 0)
            {
                return MaximumParallelTasks;
            }

            return requiredCount;
        }

        /// <summary>
        /// A null set is skipped, since unprepared sets stay null. A set without attributes
        /// receives the very same dictionary instance. Otherwise entries are merged, overwriting
        /// existing keys.
        /// </summary>
        private void CopyAttributes(EditableUpdateInstructionSet instructionSet, IDictionary<string, string> updateBundleAttributes)
        {
            if (instructionSet == null)
            {
                return;
            }

            if (instructionSet.Attributes == null)
            {
                instructionSet.Attributes = updateBundleAttributes;
            }
            else
            {
                foreach (var attribute in updateBundleAttributes)
                {
                    instructionSet.Attributes[attribute.Key] = attribute.Value;
                }
            }
        }

        /// <summary>
        /// Fresh sources for every run, each with its own callback registered before any work
        /// starts. Resetting isCancelRequested and cancelTasks here keeps a previous run's cancel
        /// from affecting the new one.
        /// </summary>
        private CancellationToken CreateCancellationToken(Action cancelAction, Action cancelEngineAction, bool isUserCancelable)
        {
            CancelationTokenSource = new CancellationTokenSource();
            CancelationTokenSource.Token.Register(cancelAction);

            engineCancellationTokenSource = new CancellationTokenSource();
            engineCancellationTokenSource.Token.Register(cancelEngineAction);

            IsCancelable = isUserCancelable;
            isCancelRequested = false;
            cancelTasks = new List<Task>();

            return CancelationTokenSource.Token;
        }

        /// <summary>
        /// Clears all per-run state and closes sessions. The null-conditional disposals let a
        /// second call pass harmlessly. IsActive is set last, so Deactivated handlers see the
        /// cleared state.
        /// </summary>
        private void DeactivateEngine()
        {
            CancelationTokenSource = null;
            engineCancellationTokenSource = null;
            IsCancelable = false;
            isCancelRequested = false;

            rolloutTargetsWithRunningUpdateJobs?.Dispose();
            rolloutTargetsWithRunningUpdateJobs = null;
            fileServerSession?.Dispose();
            fileServerSession = null;
            packageUploaderSession?.Dispose();
            packageUploaderSession = null;
            runType = RunType.None;
            updateTaskRunner?.Dispose();
            updateTaskRunner = null;
            activeRolloutTargets?.Clear();
            canStartExecutionOnAdditionalTargets = false;
            IsActive = false;
        }
        
        private void NotifyOfPreparationError(AggregateException exception)
        {
            // Unwraps the AggregateException to the root cause, which is then logged and passed on
            // to event handlers.
            var inner = exception.GetBaseException();
            logger.Error("Error during the initialization of the package provisioning.", inner);
            try
            {
                Rollout.State = RolloutState.PreparationFailed;
                PreparationFailed?.Invoke(this, new InitializationFailedEventArgs(inner));
            }
            finally
            {
                DeactivateEngine();
            }
        }

        private async Task DistributeInternal(ExecutionData runtimeData, BlockingCollection<IInternalRolloutTarget> targets, CancellationToken cancellationToken)
        {
            // Attributes are merged into every prepared instruction set before any job is started.
            CopyAttributes(FileServerInstructionSet, Attributes);
            CopyAttributes(UploadInstructionSet, Attributes);
            CopyAttributes(RawInstructionSet, Attributes);

            // All targets in the batch are marked Scheduled before the workers start, so a cancel
            // pass can find and mark the ones not yet taken.
            Parallel.ForEach(targets, target => target.SetScheduleState(ScheduleState.Scheduled));

            Task.WaitAll(
                await updateTaskRunner.CreateAndStartSynchronizedTasks(
                    () => StartNextDistribution(runtimeData, cancellationToken),
                    ComputeTaskCount(targets.Count), cancellationToken).ConfigureAwait(false),
                cancellationToken);

            lock (targetLock)
            {
                // Counted under targetLock because the main batch and added batches can finish
                // concurrently.
                finishedExecutionCount++;
            }
        }

        private async Task ExecuteInternal(ExecutionData runtimeData,
            BlockingCollection<IInternalRolloutTarget> targets, CancellationToken cancellationToken)
        {
            CopyAttributes(FileServerInstructionSet, Attributes);
            CopyAttributes(UploadInstructionSet, Attributes);
            CopyAttributes(RawInstructionSet, Attributes);

            Parallel.ForEach(targets, target => target.SetScheduleState(ScheduleState.Scheduled));

            Task.WaitAll(
                await updateTaskRunner.CreateAndStartSynchronizedTasks(
                        () => StartNextUpdateJob(runtimeData, cancellationToken),
                        ComputeTaskCount(targets.Count), cancellationToken).ConfigureAwait(false),
                cancellationToken);

            lock (targetLock)
            {
                finishedExecutionCount++;
            }
        }

        /// <summary>
        /// Runs before any job starts and fills the instruction sets for the chosen method: None
        /// loads only the raw set, FileServer and Upload each initialise their own session, and
        /// Automatic initialises both. Any exception here faults the preparation task and leads to
        /// NotifyOfPreparationError.
        /// </summary>
        private void PreparePackageProvider()
        {
            var provisionMethod = Rollout.Settings.PackageProvisioningMethod;

            logger.Info($"Selected package provisioning method is {provisionMethod}.");

            if (provisionMethod == PackageProvisionMethod.None)
            {
                RawInstructionSet = InstructionSetProvider.LoadInstructionSet(Rollout.InstructionFile).ToEditable();
                return;
            }

            if (provisionMethod == PackageProvisionMethod.FileServer || provisionMethod == PackageProvisionMethod.Automatic)
            {
                fileServerSession = CreateFileServerSession();
                logger.Info("Initializing file server session.");
                fileServerSession.Initialize(Rollout.InstructionFile);
                FileServerInstructionSet = fileServerSession.InstructionSet.ToEditable();
            }

            if (provisionMethod == PackageProvisionMethod.Upload ||
                provisionMethod == PackageProvisionMethod.Automatic)
            {
                packageUploaderSession = CreatePackageUploaderSession();
                logger.Info("Initializing package uploader session.");
                packageUploaderSession.Initialize(Rollout.InstructionFile);
                UploadInstructionSet = packageUploaderSession.InstructionSet.ToEditable();
            }
        }

        /// <summary>
        /// Resets the per-run target collections and puts the rollout into Preparation before
        /// validating and queuing the targets.
        /// </summary>
        private BlockingCollection<IInternalRolloutTarget> PrepareRollout(Rollout rollout,
            IEnumerable<IInternalRolloutTarget> targetsToRollout)
        {
            Rollout = rollout ?? throw new ArgumentNullException(nameof(rollout));
            Rollout.State = RolloutState.Preparation;

            activeRolloutTargets = new List<IInternalRolloutTarget>();
            rolloutTargetsWithRunningUpdateJobs = new BlockingCollection<IInternalRolloutTarget>();

            return PrepareRolloutTargets(rollout, targetsToRollout);
        }

        /// <summary>
        /// Every target is validated before any is queued, so a target outside the rollout throws
        /// with nothing queued. The returned collection is completed, so worker loops end once it
        /// has been drained.
        /// </summary>
        private BlockingCollection<IInternalRolloutTarget> PrepareRolloutTargets(Rollout rollout,
            IEnumerable<IInternalRolloutTarget> targetsToRollout)
        {
            var executableTargetCollection = new BlockingCollection<IInternalRolloutTarget>();

            if (rollout == null)
                return executableTargetCollection;

            var targets = targetsToRollout.ToList();
            foreach (var target in targets)
            {
                if (!rollout.Targets.ContainsKey(target.ConnectionInfo))
                {
                    throw new ArgumentException("The given target " + target.ConnectionInfo.Address +
                                                " is not part of the rollout");
                }
            }

            foreach (var target in targets)
            {
                executableTargetCollection.Add(target);
            }

            executableTargetCollection.CompleteAdding();

            lock (targetLock)
            {
                // Except yields distinct items, so duplicates are dropped. For example, with A
                // already active, a batch of A, B, B adds B once.
                activeRolloutTargets.AddRange(executableTargetCollection.Except(activeRolloutTargets));
            }

            return executableTargetCollection;
        }
        
        /// <summary>
        /// Creates update client or returns existing one from the target
        /// </summary>
        /// <param name="target">Target to create the client for</param>
        /// <param name="refreshMode"> Refreshmode indicating, if an update client needs to check the state again or not. </param>
        private IUpdateClient GetOrCreateClient(IInternalRolloutTarget target, RefreshMode? refreshMode = null)
        {
            if (target.UpdateClient == null)
            {
                var updateClient = new UpdateClientProxy(ClientFactory.CreateUpdateClient(target.ConnectionInfo, refreshMode ?? RefreshMode.OneDay));
                target.SetUpdateClient(updateClient);
            }
            else
            {
                // An existing client keeps its refresh mode unless a mode is passed. Its proxy
                // refresh is reset either way.
                if (refreshMode.HasValue)
                {
                    target.UpdateClient.RefreshMode = refreshMode.Value;
                }
                (target.UpdateClient as UpdateClientProxy)?.ResetRefresh();
            }

            // Refresh runs for new and existing clients alike, and ExecuteUpdate reads
            // ConnectionState right after this call.
            target.UpdateClient?.Refresh();
            return target.UpdateClient;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    logger.Debug("Disposing rollout execution");

                    // Cancelling an untouched user source runs its callback with isCancelRequested
                    // false, so the callback only deactivates. Cancelling the engine source also
                    // runs CancelExecute and stops cancel-side tasks.
                    if (CancelationTokenSource?.IsCancellationRequested == false)
                        CancelationTokenSource.Cancel();
                    engineCancellationTokenSource?.Cancel();
                    fileServerSession?.Dispose();
                    packageUploaderSession?.Dispose();
                    if (Rollout?.State == RolloutState.Active)
                        Rollout.State = RolloutState.Canceled;
                }
            }

            // Set even when disposing is false, so later calls do nothing.
            disposed = true;
        }

        private static Dictionary<string, string> GetDefaultAttributes(Rollout rollout)
        {
            return new Dictionary<string, string>() { { "Name", rollout.Name }, { "RolloutId", rollout.Id } };
        }

        /// <summary>
        /// A completed snapshot of every target, so a consuming loop over it ends once it has been
        /// drained.
        /// </summary>
        private BlockingCollection<IInternalRolloutTarget> GetTargetsToWaitFor()
        {
            IInternalRolloutTarget[] rolloutTargets = Rollout.Targets.Values.ToArray();
            BlockingCollection<IInternalRolloutTarget> targetsToWaitFor = new BlockingCollection<IInternalRolloutTarget>();
            foreach (var target in rolloutTargets)
            {
                targetsToWaitFor.Add(target);
            }

            targetsToWaitFor.CompleteAdding();
            return targetsToWaitFor;
        }

        /// <summary>
        /// Runs only after preparation succeeds. From here until additions close, AddTargets may
        /// start extra batches.
        /// </summary>
        private void ChangeStateToActive(int numberOfTargets)
        {
            Rollout.State = RolloutState.Active;
            updateTaskRunner = new TaskRunner(ComputeTaskCount(numberOfTargets));
            additionalExecutionTasks = new List<Task>();
            finishedExecutionCount = 0;
            canStartExecutionOnAdditionalTargets = true;
        }

        /// <summary>
        /// Takes a snapshot of the started targets and the batch count under the lock. Monitoring
        /// is set only when every batch has finished; with one added batch, two finished batches
        /// are required. Jobs started after the snapshot are waited on by their own batch task.
        /// </summary>
        private void WaitForUpdateJobsToFinish(CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
                return;

            List<IInternalRolloutTarget> targets;
            bool isHandled;
            lock (targetLock)
            {
                targets = rolloutTargetsWithRunningUpdateJobs.ToList();
                isHandled = finishedExecutionCount == additionalExecutionTasks.Count + 1;
            }

            if (isHandled)
            {
                Rollout.State = RolloutState.Monitoring;
            }

            Parallel.ForEach(targets, 
                target => WaitForUpdateJobToFinishOnRolloutTarget(target, cancellationToken)
            );
        }

        /// <summary>
        /// Keeps waiting until a full pass finds no new batch task. With no added batches it closes
        /// at once (0 equals 0). With two, it waits on both, then closes if the count is still two;
        /// if a third arrived meanwhile, it waits on all three again. Closing happens under
        /// targetLock, so AddTargets cannot add a batch after the final count.
        /// </summary>
        private void WaitForAdditionalJobsToFinish(CancellationToken cancellationToken)
        {
            var fetchedJobsCount = 0;

            while (!cancellationToken.IsCancellationRequested)
            {
                Task[] tasks;
                lock (targetLock)
                {
                    tasks = additionalExecutionTasks.ToArray();
                    if (fetchedJobsCount == tasks.Length)
                    {
                        canStartExecutionOnAdditionalTargets = false;
                        rolloutTargetsWithRunningUpdateJobs.CompleteAdding();
                        break;
                    }
                }
                fetchedJobsCount = tasks.Length;
                Task.WaitAll(tasks, cancellationToken);
            }
        }

        private enum RunType
        {
            /// <summary>
            /// None applies between runs; Execution and Distribution choose the path AddTargets
            /// uses for later batches.
            /// </summary>
            None, Execution, Distribution
        }
    }
}

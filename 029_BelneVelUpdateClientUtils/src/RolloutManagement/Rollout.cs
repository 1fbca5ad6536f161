using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Update.Client;
using BelneVel.Update.Core;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    /// <summary>
    /// Represents one rollout, i.e. a collection of targets to download
    /// a specific instruction file.
    /// </summary>
    [DebuggerDisplay("{Name} State={State}")]
    internal class Rollout : IRollout, IDisposable
    {
        #region Fields

        private IUpdateClientFactory clientFactory;
        private bool disposed;
        private IRolloutEngine executionEngine;
        private RolloutSettings settings;
        private RolloutState state;

        private readonly object modificationLock = new object();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Rollout"/> class.
        /// </summary>
        /// <param name="id">The unique identifier of the rollout.</param>
        /// <param name="name">A friendly display name for the rollout.</param>
        /// <param name="instructionFile">The file name of the xml file that conains
        /// the rollout instructions to distribute to the robots.</param>
        /// <param name="settings">The rollout settings.</param>
        internal Rollout([NotNull] string id, [NotNull] string name, [NotNull] string instructionFile, [NotNull] RolloutSettings settings)
        {
            this.Id = id ?? throw new ArgumentNullException(nameof(id));
            this.Name = name ?? throw new ArgumentNullException(nameof(name));
            this.InstructionFile = instructionFile ?? throw new ArgumentNullException(nameof(instructionFile));
            // Assigned through the property so that the settings' PropertyChanged gets hooked up.
            // The field is still null here, so the equality check in the setter cannot skip it.
            this.Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.Targets = new Dictionary<TargetConnectionInfo, IInternalRolloutTarget>();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Occurs when the instance was disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Occurs when initializing the worker objects for the distribution process completed successfully.
        /// </summary>
        public event EventHandler<InitializationCompletedEventArgs> InizializationCompleted;

        /// <summary>
        /// Occurs when initializing the worker objects for the distribution process
        /// for this rollout or rollout target failed.
        /// </summary>
        public event EventHandler<InitializationFailedEventArgs> InizializationFailed;

        /// <summary>
        /// Occurs when the rollout settings changed.
        /// </summary>
        public event EventHandler<SettingsChangedEventArgs> SettingsChanged;

        /// <summary>
        /// Occurs when the <see cref="State"/> property changed.
        /// </summary>
        public event EventHandler<StateChangedEventArgs> StateChanged;

        /// <summary>
        /// Occurs when the target list changed.
        /// </summary>
        public event EventHandler<RolloutTargetsChangedEventArgs> TargetsChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the unique identifier of the rollout.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// Gets the name of the rollout.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the current state of the rollout.
        /// </summary>
        public RolloutState State
        {
            get => this.state;

            internal set
            {
                // Setting an equal state raises no StateChanged event.
                if (object.Equals(this.state, value))
                {
                    return;
                }

                // The old value is kept before it is overwritten so that the event can carry both
                // states.
                var oldState = this.state;
                this.state = value;
                this.StateChanged?.Invoke(this, new StateChangedEventArgs(oldState, this.state));
            }
        }

        /// <summary>
        /// Determines whether the
        /// given list of targets are allowed to add to a running rollout.
        /// </summary>
        /// <param name="targets">The targets to check.</param>
        /// <returns>
        ///   <c>true</c> if the given targets are allowed to add to a running rollout; otherwise, <c>false</c>.
        /// </returns>
        public bool CanAddTargetsToRunningRollout(IEnumerable<IRolloutTarget> targets)
        {
            // No engine yet means nothing is running. The field is read so that this check does
            // not create one.
            if (this.executionEngine == null)
            {
                return false;
            }

            // Every target must be an IInternalRolloutTarget, or the cast throws once the engine
            // enumerates the sequence.
            return this.executionEngine.CanAddTargets(targets.Select(x => (IInternalRolloutTarget)x));
        }

        /// <summary>
        /// Determines whether this instance can add targets.
        /// </summary>
        /// <returns><c>true</c> if this instance can add targets; otherwise, <c>false</c>.</returns>
        public bool CanAddTargets()
        {
            return true;
        }

        /// <summary>
        /// Determines whether this instance can cancel the rollout.
        /// </summary>
        /// <returns><c>true</c> if this instance can cancel; otherwise, <c>false</c>.</returns>
        public bool CanCancel()
        {
            return this.CanCancel(this.GetTargets());
        }

        /// <summary>
        /// Determines whether the specified targets can be canceled.
        /// </summary>
        /// <param name="targets">The targets to check.</param>
        /// <returns><c>true</c> if those targets can be canceled; otherwise, <c>false</c>.</returns>
        public bool CanCancel(IEnumerable<IRolloutTarget> targets)
        {
            // The sequence is materialized so it is enumerated only once.
            var targetList = targets.ToList();
            if (!targetList.Any())
            {
                return false;
            }

            // The field is checked rather than ExecutionEngine, so this query never creates an
            // engine. Past this point the property returns the existing instance.
            if (this.executionEngine == null)
            {
                return false;
            }

            if (!this.ExecutionEngine.IsCancelable)
            {
                return false;
            }

            // One target still in progress or waiting is enough to make the whole set cancelable.
            // A job counts as in progress while its state is ordered below Completed.
            return targetList.Any(x => (x.UpdateJob != null && x.UpdateJob.State < UpdateJobState.Cancelled)
                    || x.ScheduleState == ScheduleState.Scheduled
                    || x.ScheduleState == ScheduleState.Connecting);
        }

        /// <summary>
        /// Cancels the distribution of the rollout.
        /// </summary>
        public void Cancel()
        {
            // If no engine exists yet, the ExecutionEngine property creates one before cancelling.
            this.ExecutionEngine.Cancel();
        }

        /// <summary>
        /// Cancels the rollout for the specified targets.
        /// </summary>
        /// <param name="targets">The targets.</param>
        public void Cancel(IEnumerable<IRolloutTarget> targets)
        {
            this.ExecutionEngine.Cancel(targets.Select(x => (IInternalRolloutTarget)x));
        }

        /// <summary>
        /// Determines whether a distribution can be started.
        /// This is normally equivalent to the <see cref="CanStart()"/> method, but
        /// some operation-like rollouts might only be allowed to start if they have not been executed before.
        /// </summary>
        /// <returns><c>true</c> if this instance can distribute; otherwise, <c>false</c>.</returns>
        public bool CanDistribute()
        {
            return this.CanStart();
        }

        /// <summary>
        /// Determines whether a distribution can be started for the given targets.
        /// This is normally equivalent to the <see cref="CanStart(IEnumerable{IRolloutTarget})"/> method, but
        /// some operation-like rollouts might only be allowed to start if they have not been executed before.
        /// </summary>
        /// <param name="targets">The targets.</param>
        /// <returns><c>true</c> if this instance can distribute; otherwise, <c>false</c>.</returns>
        public bool CanDistribute(IEnumerable<IRolloutTarget> targets)
        {
            return this.CanStart(targets);
        }

        /// <summary>
        /// Determines whether a distribution can be started for the given target.
        /// This is normally equivalent to the <see cref="CanStart(IRolloutTarget)"/> method, but
        /// some operation-like rollouts might only be allowed to start if they have not been executed before.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns><c>true</c> if this instance can distribute; otherwise, <c>false</c>.</returns>
        public bool CanDistribute(IRolloutTarget target)
        {
            return this.CanStart(target);
        }

        /// <summary>
        /// Determines whether the rollout allows removing targets.
        /// </summary>
        /// <returns><c>true</c> if rollout allows removing targets; otherwise, <c>false</c>.</returns>
        public bool CanRemoveTargets()
        {
            // An empty rollout reports that nothing can be removed. CanRemoveTargets with an empty
            // list returns true instead.
            if (!this.Targets.Any())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets or sets the instruction file.
        /// </summary>
        /// <value>The instruction file.</value>
        public string InstructionFile { get; set; }

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        /// <value>The rollout settings.</value>
        public RolloutSettings Settings
        {
            get => this.settings;

            set
            {
                // Equal settings cause no resubscription and no SettingsChanged event.
                if (object.Equals(this.settings, value))
                {
                    return;
                }

                // The PropertyChanged subscription moves to the new instance, so only the current
                // settings report their changes.
                this.ExchangeInstance(value);
                this.SettingsChanged?.Invoke(this, new SettingsChangedEventArgs());
            }
        }

        /// <summary>
        /// Determines whether the specified target can be removed from the current rollout.
        /// </summary>
        /// <param name="rolloutTarget">The target to check.</param>
        /// <returns><c>true</c> if the specified target can be removed; otherwise, <c>false</c>.</returns>
        public bool CanRemoveTarget(IRolloutTarget rolloutTarget)
        {
            return this.CanRemoveTarget(rolloutTarget.ConnectionInfo);
        }

        /// <summary>
        /// Removes the specified target from the current rollout.
        /// </summary>
        /// <param name="rolloutTarget">The target to remove.</param>
        /// <exception cref="InvalidOperationException">
        /// Throws an <see cref="InvalidOperationException"/> if the target cannot be removed
        /// in the current rollout state.
        /// </exception>
        public void RemoveTarget([NotNull] IRolloutTarget rolloutTarget)
        {
            if (rolloutTarget == null)
            {
                throw new ArgumentNullException(nameof(rolloutTarget));
            }

            // The innermost RemoveTargets checks again before removing anything.
            if (!this.CanRemoveTarget(rolloutTarget))
            {
                throw new InvalidOperationException(
                    $"The target {rolloutTarget.ConnectionInfo.DisplayName} is in a state where " +
                    "removal is not allowed.");
            }

            this.RemoveTarget(rolloutTarget.ConnectionInfo);
        }

        /// <summary>
        /// Determines whether the specified target defined by the given connection info can be removed from the current rollout.
        /// </summary>
        /// <param name="connectionInfo">The connection info that identifies the target to check.</param>
        /// <returns><c>true</c> if the specified target can be removed; otherwise, <c>false</c>.</returns>
        public bool CanRemoveTarget(TargetConnectionInfo connectionInfo)
        {
            return this.CanRemoveTargets(new[] { connectionInfo });
        }

        /// <summary>
        /// Removes the specified target defined by the given connection info from the current rollout.
        /// </summary>
        /// <param name="connectionInfo">The connection info that identifies the target to remove.</param>
        /// <exception cref="InvalidOperationException">
        /// Throws an <see cref="InvalidOperationException"/> if the target cannot be removed
        /// in the current rollout state.
        /// </exception>
        public void RemoveTarget([NotNull] TargetConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }

            if (!this.CanRemoveTarget(connectionInfo))
            {
                throw new InvalidOperationException(
                    $"The target {connectionInfo.DisplayName} is in a state where " +
                    "removal is not allowed.");
            }

            this.RemoveTargets(new[] { connectionInfo });
        }

        /// <summary>
        /// Determines whether the specified targets can be removed from the current rollout.
        /// </summary>
        /// <param name="rolloutTargets">The targets to check.</param>
        /// <returns><c>true</c> if the specified targets can be removed; otherwise, <c>false</c>.</returns>
        public bool CanRemoveTargets(IEnumerable<IRolloutTarget> rolloutTargets)
        {
            return this.CanRemoveTargets(rolloutTargets.Select(t => t.ConnectionInfo));
        }

        /// <summary>
        /// Removes the specified targets from the current rollout.
        /// </summary>
        /// <param name="rolloutTargets">The targets to remove.</param>
        /// <exception cref="InvalidOperationException">
        /// Throws an <see cref="InvalidOperationException"/> if at least one target
        /// cannot be removed in the current rollout state.
        /// </exception>
        public void RemoveTargets([NotNull] IEnumerable<IRolloutTarget> rolloutTargets)
        {
            if (rolloutTargets == null)
            {
                throw new ArgumentNullException(nameof(rolloutTargets));
            }

            var rolloutTargetList = rolloutTargets.ToList();

            if (!this.CanRemoveTargets(rolloutTargetList))
            {
                throw new InvalidOperationException(
                    "At least one target is in a state where removal is not allowed.");
            }

            this.RemoveTargets(rolloutTargetList.Select(x => x.ConnectionInfo));
        }

        /// <summary>
        /// Determines whether the targets indentified by the given connection infos can be removed from the current rollout.
        /// </summary>
        /// <param name="connectionInfos">The connection infos that identify the targets to check.</param>
        /// <returns><c>true</c> if the targets can be removed; otherwise, <c>false</c>.</returns>
        public bool CanRemoveTargets(IEnumerable<TargetConnectionInfo> connectionInfos)
        {
            lock (this.modificationLock)
            {
                // A null sequence is treated as empty. Connection infos that are not in this
                // rollout are skipped and never block removal, so an empty or wholly unknown list
                // returns true.
                foreach (var target in this.GetTargetsToRemove(connectionInfos ?? Enumerable.Empty<TargetConnectionInfo>()))
                {
                    // A target whose job has never run has no last job state and counts as
                    // ConfirmationOkay, so it can be removed. Otherwise only the end states
                    // ConfirmationOkay, Failed and Canceled allow removal.
                    var lastState = target.LastJobState ?? UpdateJobState.Succeeded;
                    if (lastState != UpdateJobState.Succeeded
                        && lastState != UpdateJobState.Failed
                        && lastState != UpdateJobState.Cancelled)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Removes the targets indentified by the given connection infos from the current rollout.
        /// </summary>
        /// <param name="connectionInfos">The connection infos that identify the targets to remove.</param>
        /// <exception cref="InvalidOperationException">
        /// Throws an <see cref="InvalidOperationException"/> if a target
        /// cannot be removed in the current rollout state.
        /// </exception>
        public void RemoveTargets([NotNull] IEnumerable<TargetConnectionInfo> connectionInfos)
        {
            if (connectionInfos == null)
            {
                throw new ArgumentNullException(nameof(connectionInfos));
            }

            // The list is materialized so the permission check and the lookup see the same
            // targets.
            var connectionInfoList = connectionInfos.ToList();
            if (!this.CanRemoveTargets(connectionInfoList))
            {
                throw new InvalidOperationException(
                    "At least one target is in a state where removal is not allowed.");
            }

            var targetsToRemove = this.GetTargetsToRemove(connectionInfoList);
            // When none of the given infos belong to this rollout, nothing is cancelled and no
            // event is raised.
            if (targetsToRemove.Count == 0)
            {
                return;
            }

            // The engine field is read directly so that removing targets never creates an engine.
            // The removed targets are cancelled in the engine before they leave the dictionary.
            // OfType skips any target that is not an IInternalRolloutTarget.
            if (this.executionEngine != null && this.executionEngine.IsCancelable)
            {
                this.executionEngine.Cancel(targetsToRemove.OfType<IInternalRolloutTarget>());
            }

            lock (this.modificationLock)
            {
                foreach (var target in targetsToRemove)
                {
                    this.Targets.Remove(target.ConnectionInfo);
                }

                // NewItems is null and OldItems holds the removed targets.
                var eventArgs = new RolloutTargetsChangedEventArgs(
                    CollectionChangeAction.Remove,
                    null,
                    targetsToRemove.ToArray());

                // Handlers run while the modification lock is still held. Added targets, by
                // contrast, are reported after the lock is released.
                this.TargetsChanged?.Invoke(this, eventArgs);
            }
        }

        /// <summary>
        /// Distributes this rollout to all the given targets.
        /// </summary>
        public void Start()
        {
            lock (this.modificationLock)
            {
                // The current settings are pushed to the engine on every run, so changes made
                // since the last run take effect. Start, Distribute and Resume all do this under
                // the lock.
                this.ExecutionEngine.MaximumParallelTasks = this.Settings.MaximumDegreeOfParallelism;
                this.ExecutionEngine.MaximumParallelUploads = this.Settings.MaximumParallelUploads;
                this.ExecutionEngine.Execute(this);
            }
        }

        /// <summary>
        /// Distributes this rollout only for the specified targets.
        /// </summary>
        /// <param name="targets">The targets to provide.</param>
        public void Start(IEnumerable<IRolloutTarget> targets)
        {
            // Targets that do not belong to this rollout are skipped silently, and the set drops
            // duplicates. Targets is read here outside the lock.
            var set = new HashSet<IInternalRolloutTarget>();
            foreach (var target in targets)
            {
                if (!this.Targets.TryGetValue(target.ConnectionInfo, out var internalTarget))
                {
                    continue;
                }

                set.Add(internalTarget);
            }

            lock (this.modificationLock)
            {
                this.ExecutionEngine.MaximumParallelTasks = this.Settings.MaximumDegreeOfParallelism;
                this.ExecutionEngine.MaximumParallelUploads = this.Settings.MaximumParallelUploads;
                this.ExecutionEngine.Execute(this, set);
            }
        }

        /// <summary>
        /// Adds targets to running rollout.
        /// </summary>
        /// <param name="targets">The <see cref="IRolloutTarget"/> to add to the running rollout.</param>
        public void AddTargetsToRunningRollout(IEnumerable<IRolloutTarget> targets)
        {
            this.ExecutionEngine.AddTargets(targets.Select(x => x as IInternalRolloutTarget));
        }

        /// <summary>
        /// Adds a new target to the rollout.
        /// </summary>
        /// <param name="connectionInfo">The connection info of the target to add.</param>
        /// <returns>Returns the target that was created for the given connection data.</returns>
        public IRolloutTarget AddTarget(TargetConnectionInfo connectionInfo)
        {
            // AddTargets returns one target per input, in input order, so First is the target made
            // for this connection info.
            return this.AddTargets(new[] { connectionInfo }).First();
        }

        /// <summary>
        /// Adds new targets to the rollout.
        /// </summary>
        /// <param name="connectionInfos">The list of connection infos of the targets to add.</param>
        /// <returns>Returns the targets that were created for the given connection datas.</returns>
        public ICollection<IRolloutTarget> AddTargets(IEnumerable<TargetConnectionInfo> connectionInfos)
        {
            var cArray = connectionInfos.ToArray();
            var targets = new List<IRolloutTarget>(cArray.Length);

            lock (this.modificationLock)
            {
                // The check runs under the same lock as the inserts, so no other add can slip in
                // between check and insert. The whole batch is checked before anything is
                // inserted, so a duplicate leaves Targets unchanged.
                this.EnsureAddingTargetsIsAllowed(cArray);

                foreach (var connectionInfo in cArray)
                {
                    var target = new RolloutTarget(connectionInfo);
                    this.Targets.Add(connectionInfo, target);
                    targets.Add(target);
                }
            }

            // Handlers run after the lock is released and receive the new targets as NewItems.
            this.TargetsChanged?.Invoke(this, new RolloutTargetsChangedEventArgs(CollectionChangeAction.Add, targets, null));

            return targets;
        }

        /// <summary>
        /// Gets a value indicating whether this instance can start.
        /// </summary>
        /// <returns>Returns <c>true</c> if this rollout can be started, otherwise <c>false</c>.</returns>
        public bool CanStart()
        {
            return this.CanStart(this.GetTargets());
        }

        /// <summary>
        /// Determines whether this rollout can be executed
        /// with the given targets.
        /// </summary>
        /// <param name="targets">The targets to be update with this rollout.</param>
        /// <returns>Returns <c>true</c> if the rollout can be executed with the given targets, otherwise <c>false</c>.</returns>
        public bool CanStart(IEnumerable<IRolloutTarget> targets)
        {
            var tList = targets.ToList();
            // An empty target list can never be started.
            if (!tList.Any())
            {
                return false;
            }

            // A running rollout cannot start again, and every given target must belong to this
            // rollout.
            return !this.IsRunning && tList.All(this.CanStartInternal);
        }

        /// <summary>
        /// Determines whether this instance can start for the given target.
        /// </summary>
        /// <param name="target">The target to start this rollout with.</param>
        /// <returns><c>true</c> if this instance can start; otherwise, <c>false</c>.</returns>
        public bool CanStart(IRolloutTarget target)
        {
            if (target == null)
            {
                return false;
            }

            return !this.IsRunning && this.CanStartInternal(target);
        }

        /// <summary>
        /// Starts the rollout process with all targets currently provided to this instance.
        /// </summary>
        public void Distribute()
        {
            this.Distribute(this.GetTargets());
        }

        /// <summary>
        /// Starts the rollout process only for the specified targets.
        /// </summary>
        /// <param name="targets">The targets to distribute to.</param>
        public void Distribute(IEnumerable<IRolloutTarget> targets)
        {
            // Unknown targets are dropped and duplicates collapse. An empty set still goes to the
            // engine.
            var set = new HashSet<IInternalRolloutTarget>();
            foreach (var target in targets)
            {
                if (this.Targets.TryGetValue(target.ConnectionInfo, out var internalTarget))
                {
                    set.Add(internalTarget);
                }
            }

            lock (this.modificationLock)
            {
                this.ExecutionEngine.MaximumParallelTasks = this.Settings.MaximumDegreeOfParallelism;
                this.ExecutionEngine.MaximumParallelUploads = this.Settings.MaximumParallelUploads;
                this.ExecutionEngine.Distribute(this, set);
            }
        }

        /// <summary>
        /// Gets a snapshot of the targets of this rollout.
        /// </summary>
        /// <returns>The current rollout targets.</returns>
        public IReadOnlyCollection<IRolloutTarget> GetTargets()
        {
            // The result is an array copy, so later adds or removals do not change it. It is taken
            // without the lock.
            return this.Targets.Values.ToArray();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is currently distributing.
        /// </summary>
        public bool IsRunning => this.executionEngine != null && this.executionEngine.IsActive;

        /// <summary>
        /// Gets the available targets for the this rollout sorted by their connection info.
        /// </summary>
        /// <value>The rollout targets.</value>
        public IDictionary<TargetConnectionInfo, IInternalRolloutTarget> Targets { get; }

        /// <summary>
        /// Gets or sets the client factory factory to use for client creation.
        /// By default this is an instance of <see cref="UpdateClientFactory"/>,
        /// but can be changed if necessary.
        /// </summary>
        internal IUpdateClientFactory ClientFactory
        {
            // A default factory is created on first use. A replacement only affects an engine
            // created after it is assigned, because the engine gets the factory when it is built.
            get => this.clientFactory ?? (this.clientFactory = new UpdateClientFactory());
            set => this.clientFactory = value;
        }

        /// <summary>
        /// Gets the execution engine for this rollout which is used for
        /// running the actual distribution process.
        /// </summary>
        internal IRolloutEngine ExecutionEngine
        {
            get
            {
                if (this.executionEngine == null)
                {
                    // The engine is created lazily with the current client factory. It is assigned
                    // through ExchangeEngine so that PreparationFailed is forwarded.
                    this.ExchangeEngine(new RolloutEngine(this.ClientFactory));
                }

                return this.executionEngine;
            }

            set
            {
                // Assigning the same instance again is ignored, so its handler is not detached and
                // attached again.
                if (object.ReferenceEquals(this.executionEngine, value))
                {
                    return;
                }

                this.ExchangeEngine(value);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Starts the rollout process by resuming the distribution enigne.
        /// </summary>
        public void Resume()
        {
            lock (this.modificationLock)
            {
                this.ExecutionEngine.MaximumParallelTasks = this.Settings.MaximumDegreeOfParallelism;
                this.ExecutionEngine.MaximumParallelUploads = this.Settings.MaximumParallelUploads;
                this.ExecutionEngine.Resume(this);
            }
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The field is used so that disposing never creates an engine just to dispose
                    // it. ExchangeEngine(null) then detaches the PreparationFailed handler.
                    this.executionEngine?.Dispose();
                    this.ExchangeEngine(null);
                    // Disposed is raised only on the first call with disposing true.
                    this.Disposed?.Invoke(this, EventArgs.Empty);
                }
            }

            // The flag is set even when disposing is false, so a later Dispose(true) releases
            // nothing and raises no event.
            this.disposed = true;
        }

        private bool CanStartInternal(IRolloutTarget target)
        {
            // A target can start only if its connection info is a key in Targets. Key equality
            // decides this, not object identity.
            return this.Targets.ContainsKey(target.ConnectionInfo);
        }

        private void EnsureAddingTargetsIsAllowed(params TargetConnectionInfo[] connectionInfos)
        {
            if (!this.CanAddTargets())
            {
                throw new RolloutImmutableException($"The rollout {this.Name} takes no further targets in its state {this.State}.");
            }

            var uniqueCheck = new HashSet<TargetConnectionInfo>();

            foreach (var connectionInfo in connectionInfos)
            {
                // This catches duplicates both inside the given batch and against the targets
                // already present. Both cases throw DuplicateRolloutTargetException.
                if (uniqueCheck.Contains(connectionInfo))
                {
                    throw new DuplicateRolloutTargetException(
                        "The collecion of given connection infos contains diplicate connection infos.");
                }

                if (this.Targets.ContainsKey(connectionInfo))
                {
                    throw new DuplicateRolloutTargetException(
                        "The rollout allready contains a target with this connection info.");
                }

                uniqueCheck.Add(connectionInfo);
            }
        }

        private void ExchangeEngine(IRolloutEngine value)
        {
            if (this.executionEngine != null)
            {
                // The old engine is detached first so it no longer forwards failures once it has
                // been replaced.
                this.executionEngine.PreparationFailed -= this.OnInitializingFailed;
            }

            this.executionEngine = value;

            if (this.executionEngine != null)
            {
                this.executionEngine.PreparationFailed += this.OnInitializingFailed;
            }
        }

        private void ExchangeInstance(RolloutSettings value)
        {
            if (this.settings != null)
            {
                this.settings.PropertyChanged -= this.OnSettingsChanged;
            }

            this.settings = value;

            if (this.settings != null)
            {
                this.settings.PropertyChanged += this.OnSettingsChanged;
            }
        }

        private IList<IRolloutTarget> GetTargetsToRemove(IEnumerable<TargetConnectionInfo> connectionInfos)
        {
            var targetsToRemove = new List<IRolloutTarget>();
            foreach (var connectionInfo in connectionInfos)
            {
                if (this.Targets.TryGetValue(connectionInfo, out var rolloutTarget))
                {
                    targetsToRemove.Add(rolloutTarget);
                }
            }

            return targetsToRemove;
        }

        private void OnInitializingFailed(object sender, InitializationFailedEventArgs e)
        {
            // The sender is replaced by this rollout, so subscribers see the rollout and not the
            // engine.
            this.InizializationFailed?.Invoke(this, e);
        }

        private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change of the settings is reported as a general settings change,
            // without the property name.
            this.SettingsChanged?.Invoke(this, new SettingsChangedEventArgs());
        }

        #endregion Methods
    }
}

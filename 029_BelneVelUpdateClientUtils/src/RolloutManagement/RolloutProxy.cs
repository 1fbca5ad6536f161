/*
 * Gives each caller its own view of a shared rollout. It forwards queries and commands to the
 * wrapped instance and re-raises that instance's events with itself as the sender. Disposing a
 * proxy detaches its forwarding handlers and raises Disposed, which lets the owning RolloutHandler
 * drop it and possibly unload the rollout. Delete marks the proxy as deleted: State then reports
 * Deleted, and guarded members throw RolloutDeletedException. Guards differ by member, so some
 * calls throw after disposal while others return false or pass straight through.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    internal class RolloutProxy : IRollout
    {
        /// <summary>
        /// Set only by Delete; disposal leaves it unchanged.
        /// </summary>
        private bool deleted;
        private bool disposed;


        public RolloutProxy([NotNull] IRollout rollout)
        {
            Instance = rollout ?? throw new ArgumentNullException("rollout");

            Instance.SettingsChanged += OnSettingsChanged;
            Instance.StateChanged += OnStateChanged;
            Instance.InizializationFailed += OnInizializationFailed;
            Instance.InizializationCompleted += OnInizializationCompleted;
            Instance.TargetsChanged += OnTargetsChanged;
        }


        public event EventHandler Disposed;
        public event EventHandler<InitializationCompletedEventArgs> InizializationCompleted;
        public event EventHandler<InitializationFailedEventArgs> InizializationFailed;
        public event EventHandler<SettingsChangedEventArgs> SettingsChanged;
        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<RolloutTargetsChangedEventArgs> TargetsChanged;


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Id and IsRunning pass through even after the proxy is disposed or deleted.
        /// </summary>
        public string Id => Instance.Id;
        public bool IsRunning => Instance.IsRunning;

        /// <summary>
        /// Reports Deleted once Delete has run, whatever the shared rollout's state is.
        /// </summary>
        public RolloutState State => deleted
            ? RolloutState.Deleted
            : Instance.State;


        /// <summary>
        /// Guarded members call EnsureAccessable and throw on a deleted or disposed proxy instead
        /// of returning a value.
        /// </summary>
        public bool CanAddTargetsToRunningRollout(IEnumerable<IRolloutTarget> targets)
        {
            EnsureAccessable();
            return Instance.CanAddTargetsToRunningRollout(targets);
        }

        /// <summary>
        /// Unguarded checks like this one return false after disposal instead of throwing, and they
        /// ignore the deleted flag.
        /// </summary>
        public bool CanAddTargets()
        {
            return !disposed && Instance.CanAddTargets();
        }

        public void Cancel()
        {
            EnsureAccessable();
            Instance.Cancel();
        }

        public void Cancel(IEnumerable<IRolloutTarget> targets)
        {
            EnsureAccessable();
            Instance.Cancel(targets);
        }

        public bool CanCancel()
        {
            EnsureAccessable();
            return Instance.CanCancel();
        }

        public bool CanCancel(IEnumerable<IRolloutTarget> targets)
        {
            EnsureAccessable();
            return Instance.CanCancel(targets);
        }

        public bool CanDistribute()
        {
            return !disposed && Instance.CanDistribute();
        }

        public bool CanDistribute(IEnumerable<IRolloutTarget> targets)
        {
            return !disposed && Instance.CanDistribute(targets);
        }

        public bool CanDistribute(IRolloutTarget target)
        {
            return !disposed && Instance.CanDistribute(target);
        }

        public bool CanRemoveTargets()
        {
            return !disposed && Instance.CanRemoveTargets();
        }

        public string InstructionFile
        {
            get
            {
                EnsureAccessable();
                return Instance.InstructionFile;
            }

            set
            {
                EnsureAccessable();
                Instance.InstructionFile = value;
            }
        }

        public string Name
        {
            get
            {
                EnsureAccessable();
                return Instance.Name;
            }
        }

        /// <summary>
        /// Settings are read and written without any guard, even on a disposed or deleted proxy.
        /// </summary>
        public RolloutSettings Settings
        {
            get { return Instance.Settings; }

            set { Instance.Settings = value; }
        }

        public void Distribute(IEnumerable<IRolloutTarget> targets)
        {
            EnsureAccessable();
            Instance.Distribute(targets);
        }

        /// <summary>
        /// Returns the shared rollout's targets without any guard.
        /// </summary>
        public IReadOnlyCollection<IRolloutTarget> GetTargets()
        {
            return Instance.GetTargets();
        }

        public bool CanRemoveTarget(IRolloutTarget rolloutTarget)
        {
            EnsureAccessable();
            return Instance.CanRemoveTarget(rolloutTarget);
        }

        public void RemoveTarget(IRolloutTarget rolloutTarget)
        {
            EnsureAccessable();
            Instance.RemoveTarget(rolloutTarget);
        }

        public bool CanRemoveTarget(TargetConnectionInfo connectionInfo)
        {
            EnsureAccessable();
            return Instance.CanRemoveTarget(connectionInfo);
        }

        public void RemoveTarget(TargetConnectionInfo connectionInfo)
        {
            EnsureAccessable();
            Instance.RemoveTarget(connectionInfo);
        }

        public bool CanRemoveTargets(IEnumerable<IRolloutTarget> rolloutTargets)
        {
            EnsureAccessable();
            return Instance.CanRemoveTargets(rolloutTargets);
        }

        public void RemoveTargets(IEnumerable<IRolloutTarget> rolloutTargets)
        {
            EnsureAccessable();
            Instance.RemoveTargets(rolloutTargets);
        }

        public bool CanRemoveTargets(IEnumerable<TargetConnectionInfo> connectionInfos)
        {
            EnsureAccessable();
            return Instance.CanRemoveTargets(connectionInfos);
        }

        public void RemoveTargets(IEnumerable<TargetConnectionInfo> connectionInfos)
        {
            EnsureAccessable();
            Instance.RemoveTargets(connectionInfos);
        }

        public void Start()
        {
            EnsureAccessable();
            Instance.Start();
        }

        public void Start(IEnumerable<IRolloutTarget> targets)
        {
            EnsureAccessable();
            Instance.Start(targets);
        }

        public void AddTargetsToRunningRollout(IEnumerable<IRolloutTarget> targets)
        {
            EnsureAccessable();
            Instance.AddTargetsToRunningRollout(targets);
        }

        public IRolloutTarget AddTarget(TargetConnectionInfo connectionInfo)
        {
            EnsureAccessable();
            return Instance.AddTarget(connectionInfo);
        }

        public ICollection<IRolloutTarget> AddTargets(IEnumerable<TargetConnectionInfo> connectionInfos)
        {
            EnsureAccessable();
            return Instance.AddTargets(connectionInfos);
        }

        public bool CanStart()
        {
            return !disposed && Instance.CanStart();
        }

        public bool CanStart(IRolloutTarget target)
        {
            return !disposed && Instance.CanStart(target);
        }

        public void Distribute()
        {
            EnsureAccessable();
            Instance.Distribute();
        }

        public bool CanStart(IEnumerable<IRolloutTarget> targets)
        {
            return !disposed && Instance.CanStart(targets);
        }


        /// <summary>
        /// Set by RolloutHandler.CreateProxy to the handler that tracks this proxy.
        /// </summary>
        internal RolloutHandler Handler { get; set; }
        internal IRollout Instance { get; }

        /// <summary>
        /// Runs once: the flag is set before StateChanged is raised, so subscribers reading State
        /// already see Deleted. The event carries the wrapped rollout's current state as the old
        /// state.
        /// </summary>
        internal void Delete()
        {
            if (deleted)
                return;

            deleted = true;
            StateChanged?.Invoke(this, new StateChangedEventArgs(Instance.State, RolloutState.Deleted));
        }


        /// <summary>
        /// Only the first call with disposing detaches the forwarding handlers and raises Disposed;
        /// later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    DetachEvents();

                    Disposed?.Invoke(this, EventArgs.Empty);
                }
            }

            disposed = true;
        }
        
        private void DetachEvents()
        {
            Instance.SettingsChanged -= OnSettingsChanged;
            Instance.StateChanged -= OnStateChanged;
            Instance.InizializationFailed -= OnInizializationFailed;
            Instance.InizializationCompleted -= OnInizializationCompleted;
            Instance.TargetsChanged -= OnTargetsChanged;
        }

        /// <summary>
        /// The deleted check comes first, so a proxy that is both deleted and disposed throws
        /// RolloutDeletedException.
        /// </summary>
        private void EnsureAccessable()
        {
            if (deleted)
                throw new RolloutDeletedException();

            if (disposed)
                throw new ObjectDisposedException(Instance.Name);
        }
        
        /// <summary>
        /// Forwarding handlers like this one re-raise with the proxy as sender, so subscribers
        /// never see the shared instance.
        /// </summary>
        private void OnInizializationCompleted(object sender, InitializationCompletedEventArgs e)
        {
            InizializationCompleted?.Invoke(this, e);
        }

        private void OnInizializationFailed(object sender, InitializationFailedEventArgs e)
        {
            InizializationFailed?.Invoke(this, e);
        }

        private void OnSettingsChanged(object sender, SettingsChangedEventArgs e)
        {
            SettingsChanged?.Invoke(this, e);
        }

        private void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            StateChanged?.Invoke(this, e);
        }

        private void OnTargetsChanged(object sender, RolloutTargetsChangedEventArgs e)
        {
            TargetsChanged?.Invoke(this, e);
        }
    }
}

/*
 * Tracks whether a boolean KRL condition with no calls currently holds, by watching every memory
 * value the condition names and re-evaluating the condition on each change. The constructor
 * registers one change watcher per distinct identifier, then evaluates once. After that, each
 * watched write runs ReEvaluate, which sets or resets a ManualResetEventSlim and raises callbacks.
 * Waiters block on that event, while callers may register actions for the false-to-true transition
 * or for any transition. Each returned handle removes itself from a list guarded by a
 * reader-writer lock, and after Dispose, re-evaluation, raising and removal all return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing.Evaluators;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// Implements a <see cref="IConditionMonitor"/>.
    /// </summary>
    internal class ConditionMonitor : IConditionMonitor, IDisposable
    {
        /// <summary>
        /// Used to create a fresh bool evaluation of the condition on every ReEvaluate.
        /// </summary>
        private readonly IEvaluator evaluator;
        private readonly IMemoryAccess memoryAccess;
        /// <summary>
        /// Set while the last evaluation was true; IsFulfilled and Wait read it, and it is the only
        /// record of the previous state that ReEvaluate compares against.
        /// </summary>
        private readonly ManualResetEventSlim isFulfilled;
        /// <summary>
        /// One change subscription per distinct identifier in the condition, all disposed with the
        /// monitor.
        /// </summary>
        private readonly IList<IDisposable> watchers;
        private readonly ReaderWriterLockSlim callbacksLockSlim;
        /// <summary>
        /// Both registration kinds share this list and are filtered by RegistrationType when
        /// raised; every access takes callbacksLockSlim.
        /// </summary>
        private readonly List<CallbackRegistration> callbacks;
        /// <summary>
        /// Set first in Dispose, so later calls to ReEvaluate, the raise methods and RemoveCallback
        /// return without touching disposed objects.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Creates a new <see cref="ConditionMonitor"/>.
        /// </summary>
        /// <param name="condition">Condition to monitor.</param>
        /// <param name="evaluator">Evaluator to watch condition with.</param>
        /// <param name="memoryAccess">Memory of the current interpreter.</param>
        public ConditionMonitor(
            IKrlExpression condition,
            IEvaluator evaluator,
            IMemoryAccess memoryAccess)
        {
            if (condition == null)
            {
                throw new ArgumentNullException(nameof(condition));
            }
            // A condition with any call term is rejected, because re-evaluation passes no call
            // resolver and is triggered only by writes to watched memory values.
            if (!IsMonitorable(condition))
            {
                throw new ArgumentException($@"Condition {condition.ToKrl()} is not monitorable.");
            }
            this.evaluator = evaluator ?? throw new ArgumentNullException(nameof(evaluator));
            this.memoryAccess = memoryAccess;
            this.Condition = condition;
            // The lock, the list and the event are created before watchers are registered and
            // before the first ReEvaluate, since those paths use all three.
            this.callbacksLockSlim = new ReaderWriterLockSlim();
            this.callbacks = new List<CallbackRegistration>(2);
            this.isFulfilled = new ManualResetEventSlim();
            this.watchers = RegisterWatchers();
            // Initial evaluation: the event starts unset, so a condition that is already true sets
            // it and raises callbacks here, of which none are registered yet.
            ReEvaluate();
        }

        /// <summary>
        /// Allows the <see cref="ConditionMonitor"/> to release resources.
        /// </summary>
        ~ConditionMonitor()
        {
            Dispose(false);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Dispose of unmanaged resources.
            Dispose(true);
            // and suppress finalization.
            GC.SuppressFinalize(this);
        }
        
        /// <inheritdoc />
        public IKrlExpression Condition { get; }

        /// <inheritdoc />
        public bool IsFulfilled => isFulfilled.IsSet;

        /// <inheritdoc />
        public void Wait(CancellationToken cancellationToken)
        {
            // Throws once disposed instead of waiting on a disposed event; otherwise blocks until
            // the condition is true or the token is cancelled.
            if (disposed)
            {
                throw new ObjectDisposedException("Monitor disposed.");
            }
            this.isFulfilled.Wait(cancellationToken);
        }

        /// <inheritdoc />
        public IDisposable Register(Action callback)
        {
            // Plain registrations default to an immediate raise, so a caller that registers while
            // the condition holds is notified at once.
            return Register(callback, true);
        }

        /// <inheritdoc />
        public IDisposable Register(Action callback, bool immediateRaise)
        {
            return Register(callback, CallbackRegistrationType.ConditionFullfilled, immediateRaise);
        }

        /// <inheritdoc />
        public IDisposable RegisterForChange(Action<bool> callback)
        {
            // Change registrations default to no immediate raise, so the first notification comes
            // from the next transition.
            return RegisterForChange(callback, false);
        }

        /// <inheritdoc />
        public IDisposable RegisterForChange(Action<bool> callback, bool immediateRaise)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }
            // The wrapper reads IsFulfilled when it runs, so the callback receives the state after
            // the transition, for example true on a false-to-true change.
            return Register(() => callback.Invoke(IsFulfilled), CallbackRegistrationType.Change, immediateRaise);
        }

        /// <summary>
        /// Checks if a condition is monitorable.
        /// </summary>
        /// <param name="condition">Condition to check.</param>
        /// <returns>True, if it does not contain any calls.</returns>
        public static bool IsMonitorable(IKrlExpression condition)
        {
            // True only when no IKrlCall appears among all terms of the condition.
            return !condition.GetAllTerms().OfType<IKrlCall>().ToList().Any();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">True, if it should also dispose managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            { 
                return;
            }
            // Marked disposed before anything is released, so change notifications arriving later
            // stop at their disposed checks.
            this.disposed = true;
            if (this.watchers != null)
            {
                foreach (var watcher in watchers)
                {
                    watcher.Dispose();
                }
            }
            this.isFulfilled?.Dispose();
            try
            {
                // Clearing under the write lock waits for any change raise in progress that holds
                // the read lock.
                this.callbacksLockSlim?.EnterWriteLock();
                this.callbacks?.Clear();
            }
            finally
            {
                this.callbacksLockSlim?.ExitWriteLock();
            }
            this.callbacksLockSlim?.Dispose();
        }

        private IDisposable Register(Action callback, CallbackRegistrationType registrationType, bool immediateRaise)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }
            var registration = new CallbackRegistration(callback, this, registrationType);
            // After disposal the handle is returned without being added, and disposing it later
            // does nothing because RemoveCallback also checks disposed.
            if (disposed)
            {
                // Empty registration.
                return registration;
            }
            try
            {
                this.callbacksLockSlim.EnterWriteLock();
                this.callbacks.Add(registration);
            }
            finally
            {
                this.callbacksLockSlim.ExitWriteLock();
            }
            // With immediateRaise, a Change callback always runs once now with the current state,
            // while a fulfilled callback runs only if the condition holds now; both run outside
            // the lock.
            if (immediateRaise)
            {
                if (registrationType == CallbackRegistrationType.Change)
                {
                    callback.Invoke();
                }
                else if (IsFulfilled)
                {
                    callback.Invoke();
                }
            }
            return registration;
        }

        private void ReEvaluate()
        {
            if (disposed)
            {
                return;
            }
            var before = IsFulfilled;
            // No call resolver is passed, which works because IsMonitorable rejects conditions
            // with calls; the result is then cast to bool.
            evaluator.CreateEvaluation(Condition, typeof(bool)).TryGetValue(null, memoryAccess, Requesters.System, out var result);
            var after = (bool)result;
            // Fulfilled callbacks fire only on the transition from false to true, so a write
            // that keeps the condition true does not raise them again.
            if (after)
            {
                isFulfilled.Set();
                if (!before)
                {
                    RaiseFullfilledCallbacks();
                }
            }
            else
            {
                isFulfilled.Reset();
            }
            // Change callbacks run after the event is updated, on every transition: false to true
            // raises both kinds, true to false raises only Change, and an unchanged value raises
            // nothing.
            if (before != after)
            {
                RaiseChangedCallbacks();
            }
        }

        private void RaiseFullfilledCallbacks()
        {
            if (disposed)
            {
                return; // Already disposed.
            }
            List<CallbackRegistration> toRaise;
            try
            {
                this.callbacksLockSlim.EnterReadLock();
                // Callbacks are copied under the read lock and run after it is released, so one
                // that registers or disposes a registration can take the write lock.
                toRaise = this.callbacks
                    .Where(c => c.RegistrationType == CallbackRegistrationType.ConditionFullfilled)
                    .ToList();
            }
            finally
            {
                this.callbacksLockSlim.ExitReadLock();
            }
            foreach (var registration in toRaise)
            {
                registration.Callback.Invoke();
            }
        }

        private void RaiseChangedCallbacks()
        {
            if (disposed)
            {
                return; // Already disposed.
            }
            try
            {
                this.callbacksLockSlim.EnterReadLock();
                // Only Change registrations are raised here, and they run while the read lock is
                // still held.
                foreach (var registration in this.callbacks
                    .Where(c => c.RegistrationType == CallbackRegistrationType.Change))
                {
                    registration.Callback.Invoke();
                }
            }
            finally
            {
                this.callbacksLockSlim.ExitReadLock();
            }
        }

        private IList<IDisposable> RegisterWatchers()
        {
            var registrations = new List<IDisposable>();
            var existing = new HashSet<string>();
            // Each identifier name is watched once: in A AND A the second A is skipped, so one
            // write to A triggers one re-evaluation.
            foreach (var identifier in Condition.GetAllTerms().OfType<IdReference>())
            {
                var name = identifier.Name;
                if (existing.Contains(name))
                {
                    continue;
                }
                existing.Add(name);
                // The value is fetched by name from this interpreter's memory, and its
                // subscription handle is kept for Dispose.
                var value = this.memoryAccess.Get(name);
                registrations.Add(value.RegisterForChanges(this.OnMemoryValueChanged));
            }
            return registrations;
        }
        
        private void OnMemoryValueChanged(IMemoryValue memoryValue)
        {
            // A change on a watched value that has been disposed causes no re-evaluation.
            if (memoryValue.GetState(Requesters.System) != MemoryValueState.Disposed)
            {
                // Value is currently not disposed, re evaluate.
                ReEvaluate();
            }
        }

        private void RemoveCallback(CallbackRegistration callbackRegistration)
        {
            if (disposed)
            {
                return; // Already disposed.
            }
            try
            {
                this.callbacksLockSlim.EnterWriteLock();
                // Removal compares registration objects by reference, so disposing the same handle
                // twice leaves the list unchanged the second time.
                this.callbacks.Remove(callbackRegistration);
            }
            finally
            {
                this.callbacksLockSlim.ExitWriteLock();
            }
        }
        
        /// <summary>
        /// ConditionFullfilled entries run on the false-to-true transition, and Change entries run
        /// on every transition.
        /// </summary>
        private enum CallbackRegistrationType
        {
            ConditionFullfilled,
            Change,
        }

        /// <summary>
        /// Represents a callback registration, allows to dispose itself.
        /// </summary>
        private sealed class CallbackRegistration : IDisposable
        {
            private readonly ConditionMonitor conditionMonitor;

            public CallbackRegistration(Action callback, ConditionMonitor conditionMonitor,
                CallbackRegistrationType registrationType)
            {
                this.conditionMonitor = conditionMonitor;
                Callback = callback;
                RegistrationType = registrationType;
            }

            public void Dispose()
            {
                // Disposing a handle only removes it from its monitor's list; the monitor itself
                // stays active.
                this.conditionMonitor.RemoveCallback(this);
            }

            public Action Callback { get; }

            public CallbackRegistrationType RegistrationType { get; }
        }
    }
}

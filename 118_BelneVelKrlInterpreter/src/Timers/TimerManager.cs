/*
 * Holds the KRL timers of one memory manager. Each timer is created on its first write, keeps its
 * own running state, and feeds three array views: values, stop states and flags. A static cache
 * maps each IMemoryManager to one TimerManager, and closing the scope that created it removes the
 * entry and disposes the manager. SetTimer and SetTimerStop change state under managerLock and
 * raise their events after leaving it. While any timer runs, a thread-pool timer polls all values
 * and reports changes since the last poll to the value and flag arrays.
 */
using BelneVel.KrlInterpreter.Memory;
using BelneVel.Krl2.Contracts;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;

namespace BelneVel.KrlInterpreter.Timers
{
    internal class TimerManager : ITimers
    {
        /// <summary>
        /// Guards ManagersCache, which all instances share.
        /// </summary>
        private static readonly object ManagerCacheLock = new object();

        /// <summary>
        /// Keyed by memory manager rather than by scope, so scopes that share a memory manager
        /// share one set of timers.
        /// </summary>
        private static readonly Dictionary<IMemoryManager, TimerManager> ManagersCache =
            new Dictionary<IMemoryManager, TimerManager>();

        private readonly object managerLock;

        /// <summary>
        /// Timers by KRL index; an index absent here reads as value 0 and stopped.
        /// </summary>
        private readonly Dictionary<int, InternalTimer> internalTimers;

        /// <summary>
        /// Snapshot from the previous poll; PeriodicUpdate compares against it and treats a missing
        /// entry as 0.
        /// </summary>
        private Dictionary<int, int> lastCheckTimerValues;

        private TimerArray timerArray;

        private TimerStopArray timerStopArray;

        private TimerFlagArray timerFlagArray;

        /// <summary>
        /// Created by CheckPeriodicUpdate when a timer is running and disposed by it when none are.
        /// </summary>
        private System.Threading.Timer periodicUpdateTimer;

        private bool disposed;

        private TimerManager(IMemoryScope scope)
        {
            Scope = scope;
            managerLock = new object();
            internalTimers = new Dictionary<int, InternalTimer>();
        }

        /// <summary>
        /// This event is fired when the value or stop state of a timer was changed.
        /// </summary>
        public event EventHandler<TimerEventArgs> TimerChanged;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IMemoryScope Scope { get; }

        public static ITimers GetTimers(IMemoryScope memoryScope)
        {
            return GetTimerManager(memoryScope);
        }

        public static IArray GetTimerArray(
            IMemoryScope memoryScope,
            IVariableDeclaration variableDeclaration,
            IKrlIdentifier identifier)
        {
            return GetTimerManager(memoryScope).EnsureTimerArray(variableDeclaration, identifier);
        }

        public static IArray GetTimerStopArray(
            IMemoryScope memoryScope,
            IVariableDeclaration variableDeclaration,
            IKrlIdentifier identifier)
        {
            return GetTimerManager(memoryScope).EnsureTimerStopArray(variableDeclaration, identifier);
        }

        public static IArray GetTimerFlagArray(
            IMemoryScope memoryScope,
            IVariableDeclaration variableDeclaration,
            IKrlIdentifier identifier)
        {
            return GetTimerManager(memoryScope).EnsureTimerFlagArray(variableDeclaration, identifier);
        }

        /// <summary>
        /// Gets the timer with the specified index in KRL.
        /// </summary>
        public int GetTimer(int krlIndex)
        {
            lock (managerLock)
            {
                if (!internalTimers.TryGetValue(krlIndex, out var timer))
                {
                    // A timer that has never been set, started or stopped reads 0, and reading it
                    // does not create an entry.
                    return 0;
                }

                return timer.GetValue();
            }
        }

        /// <summary>
        /// Gets the timer stop value with the specified index in KRL.
        /// </summary>
        public bool GetTimerStop(int krlIndex)
        {
            lock (managerLock)
            {
                // An unknown timer reports true (stopped); a known one reports the inverse of its
                // running state.
                return internalTimers.TryGetValue(krlIndex, out var timer) ? !timer.IsTimerRunning() : true;
            }
        }

        /// <summary>
        /// Gets the timer flag with the specified index in KRL.
        /// </summary>
        public bool GetTimerFlag(int krlIndex)
        {
            // Derived from the value, so the flag is true exactly when the timer is above 0; for
            // example, -5 and 0 both give false.
            return GetTimer(krlIndex) > 0;
        }

        /// <summary>
        /// Sets the timer with the specified index in KRL.
        /// </summary>
        public void SetTimer(int krlIndex, int newValue)
        {
            // done because event fire block
            bool oldFlag, newFlag, oldBlockStarted;
            int oldTimerValue;
            // Old and new state are captured inside the lock, but both events fire after it is
            // released, so handlers do not run while managerLock is held.
            lock (managerLock)
            {
                if (!internalTimers.TryGetValue(krlIndex, out var timer))
                {
                    timer = new InternalTimer(krlIndex);
                    internalTimers.Add(krlIndex, timer);
                }

                // The running state before the write is what TimerChanged reports.
                oldBlockStarted = timer.IsTimerRunning();
                oldTimerValue = timer.GetValue();
                oldFlag = oldTimerValue > 0;
                timer.SetValue(newValue);
                // The new flag is read back from the timer rather than derived from newValue.
                newFlag = timer.GetValue() > 0;
            }

            if (oldFlag != newFlag && timerFlagArray != null)
            {
                timerFlagArray.RaiseChanged(krlIndex, oldFlag, newFlag);
            }

            // Compares against the requested value, so setting a timer to its current value raises
            // no TimerChanged; a flag flip is still reported to the flag array separately.
            if (oldTimerValue != newValue)
            {
                TimerChanged?.Invoke(
                    this,
                    new TimerEventArgs(
                        TimerAction.Set,
                        krlIndex,
                        TimeSpan.FromMilliseconds(newValue),
                        oldBlockStarted));
            }
        }

        /// <summary>
        /// Sets the stop value of the timer with the specified index in KRL.
        /// </summary>
        /// <param name="krlIndex">KRL index.</param>
        /// <param name="newValue">True: Stop timer; false: start timer.</param>
        public void SetTimerStop(int krlIndex, bool newValue)
        {
            // oldBlockStarted holds the requested running state: true for a start (newValue
            // false), false for a stop (newValue true).
            bool oldBlockStarted = !newValue;
            int oldTimerValue;
            TimerAction action;
            lock (managerLock)
            {
                if (!internalTimers.TryGetValue(krlIndex, out var timer))
                {
                    timer = new InternalTimer(krlIndex);
                    internalTimers.Add(krlIndex, timer);
                }

                // A repeated start or stop returns without an event, though an entry is still
                // created for an index that was unknown.
                if (timer.IsTimerRunning() == oldBlockStarted)
                {
                    // nothing changes, so return without change event
                    return;
                }

                // Captured before the state change; this is the value TimerChanged reports.
                oldTimerValue = timer.GetValue();
                if (oldBlockStarted)
                {
                    timer.Start();
                }
                else
                {
                    timer.Stop();
                }

                // Runs inside managerLock after the state change, so the first running timer
                // starts the poller and the last one to stop disposes it.
                CheckPeriodicUpdate();
                action = oldBlockStarted ? TimerAction.Start : TimerAction.Stop;
            }

            TimerChanged?.Invoke(
                this,
                new TimerEventArgs(action, krlIndex, TimeSpan.FromMilliseconds(oldTimerValue), oldBlockStarted));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Clearing the timers leaves none running, so CheckPeriodicUpdate disposes the
                    // polling timer.
                    lock (managerLock)
                    {
                        internalTimers.Clear();
                        CheckPeriodicUpdate();
                    }
                }

                disposed = true;
            }
        }

        private static TimerManager GetTimerManager(IMemoryScope memoryScope)
        {
            lock (ManagerCacheLock)
            {
                // A later scope with the same memory manager gets the cached instance, whose Scope
                // remains the first scope.
                if (ManagersCache.TryGetValue(memoryScope.MemoryManager, out var manager))
                {
                    return manager;
                }

                manager = new TimerManager(memoryScope);
                ManagersCache.Add(memoryScope.MemoryManager, manager);
                // Only the scope that created the manager is watched; its Closed event removes and
                // disposes the manager.
                memoryScope.Closed += OnMemoryScopeClosed;

                return manager;
            }
        }

        private static void OnMemoryScopeClosed(object sender, EventArgs eventArgs)
        {
            IMemoryScope memoryScope = (IMemoryScope)sender;

            // Unsubscribes first, so this handler runs at most once per scope.
            memoryScope.Closed -= OnMemoryScopeClosed;

            TimerManager timerManagerToDispose = null;

            lock (ManagerCacheLock)
            {
                if (ManagersCache.TryGetValue(memoryScope.MemoryManager, out var manager))
                {
                    timerManagerToDispose = manager;
                    ManagersCache.Remove(memoryScope.MemoryManager);
                }
            }

            // Disposal runs after ManagerCacheLock is released.
            timerManagerToDispose?.Dispose();
        }

        private void CheckPeriodicUpdate()
        {
            // Called with managerLock held; it checks the running state of every timer.
            if (internalTimers.Values.Any(t => t.IsTimerRunning()))
            {
                if (periodicUpdateTimer == null)
                {
                    if (lastCheckTimerValues != null)
                    {
                        lastCheckTimerValues = internalTimers.Values.ToDictionary(t => t.KrlIndex, t => t.GetValue());
                    }

                    // The first poll comes after 50 ms, then one every 200 ms, on a thread-pool
                    // thread.
                    periodicUpdateTimer = new System.Threading.Timer(_ => { PeriodicUpdate(); }, null, TimeSpan.FromMilliseconds(50), TimeSpan.FromMilliseconds(200));
                }
            }
            else
            {
                if (periodicUpdateTimer != null)
                {
                    periodicUpdateTimer.Dispose();
                    periodicUpdateTimer = null;
                }
            }
        }

        private void PeriodicUpdate()
        {
            var timerValueDict = new Dictionary<int, int>();
            Dictionary<int, int> oldTimerValues;
            // Only the snapshot is taken under the lock; comparison and events run outside it.
            lock (managerLock)
            {
                foreach (var timer in internalTimers.Values)
                {
                    timerValueDict.Add(timer.KrlIndex, timer.GetValue());
                }
            }

            oldTimerValues = lastCheckTimerValues ?? new Dictionary<int, int>(0);

            lastCheckTimerValues = timerValueDict;

            foreach (var kvpNewTimerValue in timerValueDict)
            {
                int krlIndex = kvpNewTimerValue.Key;
                int newTimerValue = kvpNewTimerValue.Value;
                bool newTimerFlag = newTimerValue > 0;

                // A timer missing from the previous snapshot counts as 0. For example, a new timer
                // at 300 reports a value change from 0 to 300 and a flag flip to true.
                int oldTimerValue =
                    oldTimerValues.TryGetValue(krlIndex, out var timerValue) ? timerValue : 0;
                bool oldTimerFlag = oldTimerValue > 0;

                // Events go only to arrays that have been created; the snapshot is recorded either
                // way.
                if (newTimerValue != oldTimerValue && timerArray != null)
                {
                    timerArray.RaiseChanged(krlIndex, oldTimerValue, newTimerValue);
                }

                if (newTimerFlag != oldTimerFlag && timerFlagArray != null)
                {
                    timerFlagArray.RaiseChanged(krlIndex, oldTimerFlag, newTimerFlag);
                }
            }
        }

        private TimerArray EnsureTimerArray(IVariableDeclaration variableDeclaration, IKrlIdentifier identifier)
        {
            lock (managerLock)
            {
                if (timerArray == null)
                {
                    // Length comes from the first index of the identifier on the first request;
                    // later requests reuse this array whatever identifier they pass.
                    timerArray = new TimerArray(this, identifier.Indices.First(), variableDeclaration);
                }
            }

            return timerArray;
        }

        private TimerStopArray EnsureTimerStopArray(IVariableDeclaration variableDeclaration, IKrlIdentifier identifier)
        {
            lock (managerLock)
            {
                if (timerStopArray == null)
                {
                    // Same single-creation rule as the value array: the first request fixes the
                    // length.
                    timerStopArray = new TimerStopArray(this, identifier.Indices.First(), variableDeclaration);
                }
            }

            return timerStopArray;
        }

        private TimerFlagArray EnsureTimerFlagArray(IVariableDeclaration variableDeclaration, IKrlIdentifier identifier)
        {
            lock (managerLock)
            {
                if (timerFlagArray == null)
                {
                    // Same single-creation rule: the first request fixes the length, and SetTimer
                    // and PeriodicUpdate raise flag events only once this array exists.
                    timerFlagArray = new TimerFlagArray(this, identifier.Indices.First(), variableDeclaration);
                }
            }

            return timerFlagArray;
        }
    }
}

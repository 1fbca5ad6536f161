/*
 * A synchronisation point shared by several controllers under one id. For each controller name it
 * holds a ManualResetEventSlim, an initialised flag and an optional motion action, all keyed
 * regardless of case. Set signals a controller's handle, GetWaitHandles returns the handles of a
 * list of controllers for callers to wait on, and Reset discards the controller's motion action
 * and clears both its handle and its flag. Changes to handles and motion actions run under
 * waitHandleLock, while the initialised flags rely only on the concurrent dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Motion;

namespace BelneVel.KrlController.Extensions
{
    [DebuggerDisplay("{Id}, Controllers {waitHandles.Count}")]
    internal class SyncLabel : ISyncLabel
    {
        private readonly object waitHandleLock = new object();
        private readonly ConcurrentDictionary<string, ManualResetEventSlim> waitHandles = new ConcurrentDictionary<string, ManualResetEventSlim>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, bool> initStates = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, IMotionAction> motionActions = new ConcurrentDictionary<string, IMotionAction>(StringComparer.OrdinalIgnoreCase);

        public SyncLabel(string id, IEnumerable<string> controllerNames)
        {
            this.Id = id ?? throw new ArgumentNullException(nameof(id));

            lock (this.waitHandleLock)
            {
                // Every listed controller starts unset and not initialised; a repeated name keeps
                // its first handle because TryAdd ignores duplicates.
                foreach (string controllerName in controllerNames)
                {
                    this.waitHandles.TryAdd(controllerName, new ManualResetEventSlim(false));
                    this.initStates[controllerName] = false;
                }
            }
        }

        public string Id { get; }

        /// <summary>
        /// Adds only a handle for a controller not known at construction. No initialised flag is
        /// written, so IsInitialized stays false until Initialize is called.
        /// </summary>
        public void EnsureWaitHandle(string controllerName)
        {
            lock (this.waitHandleLock)
            {
                if (!this.waitHandles.ContainsKey(controllerName))
                {
                    this.waitHandles.TryAdd(controllerName, new ManualResetEventSlim(false));
                }
            }
        }

        public void Reset(string controllerName)
        {
            lock (this.waitHandleLock)
            {
                IMotionAction motionAction;
                // An unknown controller name is tolerated: missing entries are skipped, and the
                // flag is still written as false.
                if (this.motionActions.TryGetValue(controllerName, out motionAction))
                {
                    motionAction.Discard();
                }

                ManualResetEventSlim waitHandle;
                if (this.waitHandles.TryGetValue(controllerName, out waitHandle))
                {
                    waitHandle.Reset();
                }

                this.initStates[controllerName] = false;
            }
        }

        public void Set(string controllerName)
        {
            lock (this.waitHandleLock)
            {
                ManualResetEventSlim waitHandle;
                if (this.waitHandles.TryGetValue(controllerName, out waitHandle))
                {
                    waitHandle.Set();
                }
            }
        }

        ManualResetEventSlim[] ISyncLabel.GetWaitHandles(string[] controllerNamesToWaitFor)
        {
            if (controllerNamesToWaitFor == null)
            {
                throw new ArgumentNullException(nameof(controllerNamesToWaitFor));
            }

            // ToArray runs the lazy iterator to the end, so an unknown name throws before any
            // array is returned.
            return this.GetWaitHandles(controllerNamesToWaitFor).ToArray();
        }

        public bool IsSet(string controllerName)
        {
            lock (this.waitHandleLock)
            {
                ManualResetEventSlim waitHandle;
                if (this.waitHandles.TryGetValue(controllerName, out waitHandle))
                {
                    return waitHandle.IsSet;
                }
            }

            // An unknown controller counts as not set.
            return false;
        }

        public void SetMotionAction(string name, IMotionAction motionAction)
        {
            lock (this.waitHandleLock)
            {
                this.motionActions[name] = motionAction;
            }
        }

        private IEnumerable<ManualResetEventSlim> GetWaitHandles(string[] controllerNames)
        {
            foreach (string controllerName in controllerNames)
            {
                lock (this.waitHandleLock)
                {
                    ManualResetEventSlim waitHandle;
                    if (this.waitHandles.TryGetValue(controllerName, out waitHandle))
                    {
                        yield return waitHandle;
                    }
                    else
                    {
                        throw new InvalidOperationException($"The controller {controllerName} is unknown for the sync label {this.Id}.");
                    }
                }
            }
        }

        public bool IsInitialized(string controllerName)
        {
            bool isInitialized;
            return this.initStates.TryGetValue(controllerName, out isInitialized) && isInitialized;
        }

        public void Initialize(string controllerName)
        {
            // Runs outside waitHandleLock; only the concurrent dictionary orders this write
            // against IsInitialized.
            this.initStates[controllerName] = true;
        }

        public bool IsResetable(string controllerName)
        {
            // True when this controller has a recorded motion action and some other controller's
            // handle is still unset. With A, B and C, a motion action for A and only B set, C
            // makes the result true.
            if (this.motionActions.ContainsKey(controllerName))
            {
                lock (this.waitHandleLock)
                {
                    return this.waitHandles.Any(waitHandle => !string.Equals(waitHandle.Key, controllerName, StringComparison.OrdinalIgnoreCase) && !waitHandle.Value.IsSet);
                }
            }

            return false;
        }
    }
}

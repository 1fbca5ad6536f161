/*
 * Counts nested Lock and Unlock calls for one named lock state and announces only the transitions
 * between unlocked and locked. For example, Lock, Lock, Unlock leaves the count at 1, still
 * locked, after a single LockStateChanged. The owning provider's trace source records every
 * transition.
 */
using System;
using System.Diagnostics;

using Syritia.Components;

using BelneVel.Common.Tracing;

namespace BelneVel.Common.ApplicationServices.LockState.Implementation
{
    public class LockStateImpl : ILockState
    {

        private LockStateProviderImpl owner;
        private string name;
        private int lockCount;



        internal LockStateImpl(LockStateProviderImpl owner, string name)
        {
            this.owner = owner;
            this.name = name;
            lockCount = 0;
        }


        public string Name
        {
            get { return name; }
        }


        public void Lock()
        {
            bool wasLocked = IsLocked;
            lockCount++;
            if (IsLocked != wasLocked) {
                OnLockStateChanged(notify: true);
            }
        }


        public void Unlock()
        {
            // Unlocks beyond the lock count are ignored, so the count never drops below zero.
            if (IsLocked) {
                lockCount--;
                if (!IsLocked) {
                    OnLockStateChanged(notify: true);
                }
            }
        }


        public bool IsLocked
        {
            get { return lockCount > 0; }
        }


        public event EventHandler? LockStateChanged;


        /// <summary>
        /// Drops every nested lock at once; the transition is traced either way, but the event
        /// fires only when notify is true.
        /// </summary>
        internal void ForceUnlock(bool notify)
        {
            if (IsLocked)
            {
                lockCount = 0;
                OnLockStateChanged(notify);
            }
        }


        #region Helper methods

        private void OnLockStateChanged(bool notify)
        {
            owner.Trace.WriteLine(TraceEventType.Verbose,
                "LockState \"{0}\" changed to IsLocked={1}", name, IsLocked);

            if (notify && LockStateChanged is not null) {
                LockStateChanged(this, EventArgs.Empty);
            }
        }

        #endregion

    }


}

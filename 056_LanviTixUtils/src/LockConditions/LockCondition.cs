using System;
using System.Collections.Generic;

namespace LanviTix.Utils.LockConditions
{
    /// <summary>
    ///     Class to check conditions if property is locked
    /// </summary>
    public sealed class LockCondition : ILockCondition
    {
        private readonly string localizedLockMessage;
        private Predicate<object> lockCriterion;
        private bool isLocked;

        /// <summary>
        /// Creates a lock condition with a message that is shown if the lock condition is met
        /// </summary>
        /// <param name="lockCriterion">checks this condition for each execution</param>
        /// <param name="localizedLockMessage">message shown if lock condition is met</param>
        public LockCondition(Predicate<object> lockCriterion, string localizedLockMessage)
        {
            this.localizedLockMessage = localizedLockMessage;
            // A null criterion is rejected here.
            this.lockCriterion = lockCriterion ?? throw new ArgumentNullException("lockCriterion");
        }

        #region IDisposable Members

        /// <inheritdoc />
        public void Dispose()
        {
            // After Dispose the criterion is null, so IsLocked keeps returning false from then on.
            lockCriterion = null;
            isLocked = false;
        }

        #endregion

        #region ILockCondition Members

        /// <inheritdoc />
        public event EventHandler RequerySuggested;

        /// <inheritdoc />
        public void RaiseRequerySuggested()
        {
            RequerySuggested?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        public bool IsLocked
        {

            get
            {
                if (lockCriterion != null)
                {
                    // The criterion is evaluated on every read with a null argument. The result is
                    // cached so it can be returned after the criterion is cleared.
                    isLocked = lockCriterion(null);
                }

                return isLocked;
            }
        }

        /// <summary>
        /// Lock conditions
        /// </summary>
        public Dictionary<string, bool> GetLockInfo()
        {
            var lockInfo = new Dictionary<string, bool>();

            // An empty message adds no entry, so the condition can still lock the element but
            // contributes no tooltip line.
            if (localizedLockMessage != string.Empty)
            {
                lockInfo.Add(localizedLockMessage, IsLocked);
            }

            return lockInfo;
        }
        #endregion
    }
}

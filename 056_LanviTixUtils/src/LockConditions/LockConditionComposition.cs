/*
 * Base for lock conditions built from child conditions. The constructor subscribes to each child's
 * RequerySuggested and re-raises it as the composite's own, so one listener hears all children.
 * Subclasses decide IsLocked, and Dispose disposes each child and detaches from it.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.Utils.LockConditions
{
    /// <summary>
    ///     Is an abstract implementation of the composition pattern to compose several conditions.
    ///     The derived classes decide how the conditions are combined into one lock state.
    /// </summary>
    public abstract class LockConditionComposition : ILockCondition
    {
        protected IList<ILockCondition> LockConditions { get; }

        protected LockConditionComposition(IList<ILockCondition> lockConditions)
        {
            LockConditions = lockConditions;
            RegisterRequeryEvents();
        }

        #region IDisposable implementation

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Children are owned by the composite: disposing it disposes every child.
            foreach (var lockCondition in LockConditions)
            {
                lockCondition.Dispose();
                lockCondition.RequerySuggested -= Condition_RequerySuggested;
            }
        }

        #endregion

        private void Condition_RequerySuggested(object sender, EventArgs e)
        {
            // The sender seen by listeners is the composite, not the child that changed.
            RaiseRequerySuggested();
        }

        private void RegisterRequeryEvents()
        {
            foreach (var lockCondition in LockConditions)
            {
                lockCondition.RequerySuggested += Condition_RequerySuggested;
            }
        }

        #region ILockCondition implementation

        public abstract bool IsLocked { get; }

        public event EventHandler RequerySuggested;

        public Dictionary<string, bool> GetLockInfo()
        {
            var fullLockInfo = new Dictionary<string, bool>();
            foreach (var lockCondition in LockConditions)
            {
                foreach (var singleLockInfo in lockCondition.GetLockInfo())
                {
                    // When several children report the same message, the first child's value is
                    // kept. Example: {"A": true} and {"A": false, "B": true} merge to {"A": true,
                    // "B": true}.
                    if (fullLockInfo.ContainsKey(singleLockInfo.Key) == false)
                    {
                        fullLockInfo.Add(singleLockInfo.Key, singleLockInfo.Value);
                    }
                }
            }

            return fullLockInfo;
        }

        public void RaiseRequerySuggested()
        {
            RequerySuggested?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}

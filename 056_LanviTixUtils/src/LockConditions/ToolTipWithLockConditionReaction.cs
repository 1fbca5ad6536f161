/*
 * Lock tooltip that also runs a callback on every requery of its condition; LockConditionBehavior
 * uses it to toggle the element's IsEnabled.
 */
using System;

namespace LanviTix.Utils.LockConditions
{
    internal sealed class ToolTipWithLockConditionReaction : ToolTipWithLockConditionInfo
    {
        private ToolTipWithLockConditionReaction(ILockCondition lockCondition, Func<bool> onLockRequiredFunc)
            : base(lockCondition)
        {
            OnLockRequeried = onLockRequiredFunc;
            Name = "ToolTipWithLockConditionReaction";
            // The base constructor already raised a requery, but that happened before
            // OnLockRequeried was assigned, so this second raise is what first applies the
            // callback.
            LockCondition?.RaiseRequerySuggested();
        }

        public Func<bool> OnLockRequeried { get; private set; }

        public static ToolTipWithLockConditionReaction Create(ILockCondition lockCondition, Func<bool> onLockRequiredFunc)
        {
            return new ToolTipWithLockConditionReaction(lockCondition, onLockRequiredFunc);
        }

        protected override void Dispose(bool disposing)
        {
            OnLockRequeried = null;
            base.Dispose(disposing);
        }

        protected override void OnLockConditionRequerySuggested(object sender, EventArgs eventArgs)
        {
            base.OnLockConditionRequerySuggested(sender, eventArgs);
            // Runs after the property notifications, and not at all after Dispose.
            OnLockRequeried?.Invoke();
        }
    }
}

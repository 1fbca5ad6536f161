/*
 * Declares a condition that reports whether it is fulfilled, raises a requery event, returns
 * descriptive strings and lists target objects.
 */
using System.Collections.Generic;

namespace BelneVel.Common.ComponentModel.Interfaces
{
    public interface ILockCondition
    {
        event System.EventHandler RequerySuggested;
        bool IsConditionFullfilled { get; }
        void RaiseRequerySuggested(System.EventArgs e);
        void GetLockInfo(out IEnumerable<string> result);
        IList<object> Targets { get; }
    }
}

/*
 * Watches a KRL condition expression. Callers can read its state, block until it is fulfilled, or
 * register callbacks. Disposing the handle that Register returns removes that callback.
 */
namespace BelneVel.KrlInterpreter.Processing
{
    using System;
    using System.Threading;
    using BelneVel.Krl2.Contracts;

    public interface IConditionMonitor : IDisposable
    {
        IKrlExpression Condition { get; }

        bool IsFulfilled { get; }

        void Wait(CancellationToken cancellationToken);

        IDisposable Register(Action callback);
        /// <summary>
        /// The immediateRaise overload lets a caller ask for the callback to be raised right away,
        /// not only on a later change.
        /// </summary>
        IDisposable Register(Action callback, bool immediateRaise);

        /// <summary>
        /// The callback receives the new boolean state, unlike Register's callbacks, which take no
        /// argument.
        /// </summary>
        IDisposable RegisterForChange(Action<bool> callback);
        IDisposable RegisterForChange(Action<bool> callback, bool immediateRaise);
    }
}

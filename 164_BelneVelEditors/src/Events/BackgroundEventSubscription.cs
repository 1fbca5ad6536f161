/*
 * Runs a subscriber's action on a thread-pool thread rather than the publisher's, by overriding
 * how the base subscription invokes the action with its payload.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace BelneVel.Editors.Events
{
    public class BackgroundEventSubscription<TPayload> : EventSubscription<TPayload>
    {
        public BackgroundEventSubscription(IDelegateReference actionReference, IDelegateReference filterReference)
            : base(actionReference, filterReference)
        { }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Exceptions are forwarded")]
        public override void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            // Only queues the call and returns, so the publisher never waits and the action may
            // run after later publishes.
            ThreadPool.QueueUserWorkItem(o => action(argument));
        }
    }
}

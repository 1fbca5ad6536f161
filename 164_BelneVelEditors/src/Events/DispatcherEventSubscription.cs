/*
 * Hands a subscriber's action to an injected dispatcher instead of calling it directly;
 * CompositePresentationEvent uses this for UI-thread subscriptions.
 */
using System;

namespace BelneVel.Editors.Events
{
    public class DispatcherEventSubscription<TPayload> : EventSubscription<TPayload>
    {
        private readonly IDispatcherFacade dispatcher;

        public DispatcherEventSubscription(IDelegateReference actionReference, IDelegateReference filterReference, IDispatcherFacade dispatcher)
            : base(actionReference, filterReference)
        {
            this.dispatcher = dispatcher;
        }

        public override void InvokeAction(Action<TPayload> action, TPayload argument)
        {
            // The dispatcher receives the action and the payload as its one argument and decides
            // when and where it runs.
            this.dispatcher.BeginInvoke(action, argument);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Editors.Events;

namespace BelneVel.Editors.Events
{
    /// <summary>
    /// Represents an aggregate event which has subscribers from multiple modules.
    /// </summary>
    /// <typeparam name="TPayload">The type of message that will be passed to the subscribers.</typeparam>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        /// <summary>
        /// Created on first use, so an event without UI-thread subscribers never creates a
        /// dispatcher.
        /// </summary>
        private IDispatcherFacade uiDispatcher;

        private IDispatcherFacade UIDispatcher
        {
            get
            {
                if (uiDispatcher == null)
                {
                    uiDispatcher = new DefaultDispatcher();
                }

                return uiDispatcher;
            }
        }

        /// <summary>
        /// Subscribes a delegate to the event that will be called after the event is published.
        /// </summary>
        /// <param name="action">A delegate that will be executed when the event is published.</param>
        /// <returns>A <see cref="SubscriptionToken"/> that uniquely identifies the added subscription.</returns>
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return this.Subscribe(action, ThreadOption.PublisherThread);
        }

        /// <summary>
        /// Subscribes a delegate to the event that will be called after the event is published,
        /// with a <see cref="ThreadOption"/> indicating on which thread to receive
        /// the delegate execution.
        /// </summary>
        /// <param name="action">A delegate that will be executed when the event is published.</param>
        /// <param name="threadOption">Indicates on which thread to receive the delegate execution.</param>
        /// <returns>A <see cref="SubscriptionToken"/> that uniquely identifies the added subscription.</returns>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return this.Subscribe(action, threadOption, false);
        }

        /// <summary>
        /// Subscribes a delegate to the event that will be called after the event is published.
        /// The <see cref="CompositePresentationEvent{TPayload}"/> will maintain a reference to the delegate if the
        /// <paramref name="keepSubscriberReferenceAlive"/> is set to <see langword="true"/>.
        /// </summary>
        /// <param name="action">A delegate that will be executed when the event is published.</param>
        /// <param name="keepSubscriberReferenceAlive">Indicates that the <see cref="CompositePresentationEvent{TPayload}"/> will hold a reference to the subscriber.</param>
        /// <returns>A <see cref="SubscriptionToken"/> that uniquely identifies the added subscription.</returns>
        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return this.Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
        }

        /// <summary>
        /// Subscribes a delegate to the event that will be called after the event is published,
        /// with a <see cref="ThreadOption"/> indicating which thread to receive
        /// the delegate execution on.
        /// The <see cref="CompositePresentationEvent{TPayload}"/> will maintain a reference to the delegate if the
        /// <paramref name="keepSubscriberReferenceAlive"/> is set to <see langword="true"/>.
        /// </summary>
        /// <param name="action">A delegate that will be executed when the event is published.</param>
        /// <param name="threadOption">Indicates on which thread to receive the subscriber <paramref name="action"/> execution.</param>
        /// <param name="keepSubscriberReferenceAlive">Indicates that the <see cref="CompositePresentationEvent{TPayload}"/> will hold a reference to <paramref name="action"/>.</param>
        /// <returns>A <see cref="SubscriptionToken"/> that uniquely identifies the added subscription.</returns>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return this.Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        /// <summary>
        /// Subscribes a delegate to the event that will be called after the event is published,
        /// with a <see cref="ThreadOption"/> indicating which thread to receive
        /// the delegate execution on.
        /// The <see cref="CompositePresentationEvent{TPayload}"/> will maintain a reference to the delegate if the
        /// <paramref name="keepSubscriberReferenceAlive"/> is set to <see langword="true"/>.
        /// </summary>
        /// <param name="action">A delegate that will be executed when the event is published.</param>
        /// <param name="threadOption">Indicates on which thread to receive the subscriber <paramref name="action"/> execution.</param>
        /// <param name="keepSubscriberReferenceAlive">Indicates that the <see cref="CompositePresentationEvent{TPayload}"/> will hold a reference to <paramref name="action"/>.</param>
        /// <param name="filter">Delegate used to filter subscribers.</param>
        /// <returns>A <see cref="SubscriptionToken"/> that uniquely identifies the added subscription.</returns>
        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            // With keepSubscriberReferenceAlive false, the action's target is held only weakly, so
            // the subscriber can be collected without unsubscribing first.
            IDelegateReference actionReference = new DelegateReference(action, keepSubscriberReferenceAlive);
            // Without a filter, an always-true predicate is used so every published payload
            // reaches the action; it uses the same reference mode as the action.
            IDelegateReference actionFilter = filter != null
                                                  ? new DelegateReference(filter, keepSubscriberReferenceAlive)
                                                  : new DelegateReference(new Predicate<TPayload>(delegate { return true; }), keepSubscriberReferenceAlive);

            EventSubscription<TPayload> subscription;
            // The thread option picks the subscription class: publisher thread runs the action
            // inline, background thread queues it to the thread pool, UI thread posts it to the
            // dispatcher.
            switch (threadOption)
            {
                case ThreadOption.PublisherThread:
                    subscription = new EventSubscription<TPayload>(actionReference, actionFilter);
                    break;

                case ThreadOption.BackgroundThread:
                    subscription = new BackgroundEventSubscription<TPayload>(actionReference, actionFilter);
                    break;

                case ThreadOption.UIThread:
                    // Default to Post when communicating to the UI thread
                    subscription = new DispatcherEventSubscription<TPayload>(actionReference, actionFilter, this.UIDispatcher);
                    break;

                // Any value not handled above falls back to running on the publisher's thread.
                default:
                    subscription = new EventSubscription<TPayload>(actionReference, actionFilter);
                    break;
            }

            // The returned token identifies this one subscription, even when the same delegate is
            // subscribed more than once.
            return this.InternalSubscribe(subscription);
        }

        /// <summary>
        /// Publishes the <see cref="CompositePresentationEvent{TPayload}"/>.
        /// </summary>
        /// <param name="payload">Message to pass to the subscribers.</param>
        /// <remarks>
        /// All subscribers will be invoked regardless of the <see cref="ThreadOption"/> they are registered with.
        /// </remarks>
        public virtual void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }

        /// <summary>
        /// Removes the subscriber matching the <see cref="SubscriptionToken"/>.
        /// </summary>
        /// <param name="subscriber">Subscriber delegate to remove.</param>
        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            // The subscription list is locked so the search and the removal happen as one step.
            lock (Subscriptions)
            {
                // Only the first matching subscription is removed, so a delegate subscribed twice
                // needs two calls; every entry is cast to EventSubscription of this payload type.
                var subscription = Subscriptions.Cast<EventSubscription<TPayload>>().FirstOrDefault(evt => evt.Action == subscriber);
                if (subscription != null)
                {
                    Subscriptions.Remove(subscription);
                }
            }
        }

        /// <summary>
        /// Returns <see langword="true"/> if there is a subscriber matching the <paramref name="subscriber"/>; otherwise <see langword="false"/>.
        /// </summary>
        /// <param name="subscriber">Subscriber delegate to search for.</param>
        /// <returns><see langword="true"/> if there is a subscriber matching the <paramref name="subscriber"/>; otherwise <see langword="false"/>.</returns>
        public virtual bool Contains(Action<TPayload> subscriber)
        {
            IEventSubscription subscription;
            lock (Subscriptions)
            {
                // The lock is held only for the search; the result is checked after it is
                // released.
                subscription = Subscriptions.Cast<EventSubscription<TPayload>>().FirstOrDefault(evt => evt.Action == subscriber);
            }

            return subscription != null;
        }
    }
}

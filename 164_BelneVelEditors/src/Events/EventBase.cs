using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.Editors.Events
{
    /// <summary>
    /// Base of the aggregated events: keeps the subscriptions, hands out their tokens and calls the
    /// execution strategy of each live subscription on publish.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<IEventSubscription> subscriptions = new List<IEventSubscription>();

        /// <summary>
        /// The subscriptions of this event.
        /// </summary>
        protected ICollection<IEventSubscription> Subscriptions
        {
            get { return this.subscriptions; }
        }

        /// <summary>
        /// Adds the subscription and returns its token; disposing the token unsubscribes it.
        /// </summary>
        protected virtual SubscriptionToken InternalSubscribe(IEventSubscription eventSubscription)
        {
            if (eventSubscription == null)
            {
                throw new ArgumentNullException(nameof(eventSubscription));
            }

            eventSubscription.SubscriptionToken = new SubscriptionToken(this.Unsubscribe);
            lock (this.Subscriptions)
            {
                this.Subscriptions.Add(eventSubscription);
            }

            return eventSubscription.SubscriptionToken;
        }

        /// <summary>
        /// Calls every subscription whose subscriber is still alive; the others are removed.
        /// </summary>
        protected virtual void InternalPublish(params object[] arguments)
        {
            List<Action<object[]>> executionStrategies = this.PruneAndReturnStrategies();
            foreach (var executionStrategy in executionStrategies)
            {
                executionStrategy(arguments);
            }
        }

        /// <summary>
        /// Removes the subscription of the token.
        /// </summary>
        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (this.Subscriptions)
            {
                IEventSubscription subscription = this.Subscriptions.FirstOrDefault(evt => evt.SubscriptionToken == token);
                if (subscription != null)
                {
                    this.Subscriptions.Remove(subscription);
                }
            }
        }

        /// <summary>
        /// True when a subscription has the token.
        /// </summary>
        public virtual bool Contains(SubscriptionToken token)
        {
            lock (this.Subscriptions)
            {
                return this.Subscriptions.Any(evt => evt.SubscriptionToken == token);
            }
        }

        private List<Action<object[]>> PruneAndReturnStrategies()
        {
            var returnList = new List<Action<object[]>>();
            lock (this.Subscriptions)
            {
                for (int i = this.subscriptions.Count - 1; i >= 0; i--)
                {
                    Action<object[]> listItem = this.subscriptions[i].GetExecutionStrategy();
                    if (listItem == null)
                    {
                        this.subscriptions.RemoveAt(i);
                    }
                    else
                    {
                        returnList.Add(listItem);
                    }
                }
            }

            return returnList;
        }
    }
}

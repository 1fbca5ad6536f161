using System;
using System.Collections.Generic;

namespace BelneVel.Editors.Events
{
    /// <summary>
    /// This class allows decoupled communication through an event aggregator.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        /// <summary>
        /// One event instance per event type, created on demand.
        /// </summary>
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        /// <summary>
        /// Gets an instance of an event object of type <typeparamref name="TEventType"/>.
        /// If an instance of the event does not exist, one is created and stored for future requests.
        /// </summary>
        /// <typeparam name="TEventType">
        /// An event type that inherits from <see cref="EventBase"/>.
        /// </typeparam>
        /// <returns>An instance of an event object of type <typeparamref name="TEventType"/>.</returns>
        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            EventBase existingEvent;
            lock (events)
            {
                // The first request for a type creates and stores the event, and later requests return
                // that same instance, so all callers share its subscribers.
                if (!events.TryGetValue(typeof(TEventType), out existingEvent))
                {
                    TEventType newEvent = new TEventType();
                    events[typeof(TEventType)] = newEvent;

                    return newEvent;
                }

                // The cast always succeeds because each instance is stored under its own type.
                return (TEventType)existingEvent;
            }
        }
    }
}

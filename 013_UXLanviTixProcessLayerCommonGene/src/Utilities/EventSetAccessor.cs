/*
 * Binds one key to an EventSet so handlers can be added or removed for that key without passing
 * the key each time.
 */
namespace UX.LanviTix.ProcessLayer.Common.General.Utilities
{
    using System;

    public class EventSetAccessor<T>
    {
        private readonly T eventKey;

        private readonly EventSet<T> eventSet;

        public EventSetAccessor(EventSet<T> eventSet, T eventKey)
        {
            this.eventSet = eventSet;
            this.eventKey = eventKey;
        }

        /// <summary>
        /// Forwards to the shared set under the fixed key.
        /// </summary>
        public void Add(Delegate handler)
        {
            eventSet.Add(eventKey, handler);
        }

        public void Remove(Delegate handler)
        {
            eventSet.Remove(eventKey, handler);
        }
    }
}

/*
 * Keeps one multicast delegate per key, so handlers can be attached, detached and raised for a
 * single object rather than for a whole event. All dictionary access is done under a lock. For
 * reference-type keys, every operation ignores a null key instead of passing it to the dictionary.
 */
using System;
using System.Collections.Generic;

namespace UX.LanviTix.ProcessLayer.Common.General.Utilities
{
    public sealed class EventSet<T> : IEventSet<T>
    {
        private readonly Dictionary<T, Delegate> eventsDictionary = new Dictionary<T, Delegate>();

        public void Add(T eventKey, Delegate handler)
        {
            if (!(typeof(T).IsValueType))
            {
                if (object.Equals(eventKey, default(T)))
                {
                    return;
                }
            }

            Delegate d;
            lock (eventsDictionary)
            {
                eventsDictionary.TryGetValue(eventKey, out d);
                // Delegate.Combine with a null first argument returns the handler itself, so the
                // first Add for a key simply stores that handler.
                eventsDictionary[eventKey] = Delegate.Combine(d, handler);
            }
        }

        public EventSetAccessor<T> GetAccessor(T eventKey)
        {
            return new EventSetAccessor<T>(this, eventKey);
        }

        public void Raise(T eventKey, object sender, EventArgs e)
        {
            if (!(typeof(T).IsValueType))
            {
                if (object.Equals(eventKey, default(T)))
                {
                    return;
                }
            }

            Delegate d;
            lock (eventsDictionary)
            {
                eventsDictionary.TryGetValue(eventKey, out d);
            }
            // The delegate is fetched under the lock but invoked outside it, so handlers can call
            // Add or Remove without deadlock. DynamicInvoke passes sender and e, so each handler
            // must take two parameters compatible with object and EventArgs.
            d?.DynamicInvoke(sender, e);
        }

        public void Remove(T eventKey, Delegate handler)
        {
            if (!(typeof(T).IsValueType))
            {
                if (object.Equals(eventKey, default(T)))
                {
                    return;
                }
            }

            Delegate d;
            lock (eventsDictionary)
            {
                if (eventsDictionary.TryGetValue(eventKey, out d))
                {
                    d = Delegate.Remove(d, handler);
                    // Removing the last handler leaves null, and the key is then dropped rather
                    // than kept with a null entry.
                    if (d != null)
                    {
                        eventsDictionary[eventKey] = d;
                    }
                    else
                    {
                        eventsDictionary.Remove(eventKey);
                    }
                }
            }
        }
    }
}

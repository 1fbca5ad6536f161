using System;
using System.ComponentModel;
using System.Reflection;

namespace LanviTix.Utils.Utilities
{
    /// <summary>
    /// Provides extension methods for subscribing/unsubscribing of/to events and understanding the subscribers of an object.
    /// </summary>
    public static class EventSubscriptionExtensions
    {
        /// <summary>
        /// Subscribes to an event by inserting the handler at the top of the subscribers list.
        /// </summary>
        /// <param name="target">The source object.</param>
        /// <param name="eventName">The event to which to subscribe.</param>
        /// <param name="handler">The delegate to use as a handler.</param>
        public static void SubscribeAsFirst(this object target, string eventName, Delegate handler)
        {
            var evt = target.GetType().GetEvent(eventName);

            var eventHandlers = GetEventHandlers(target, eventName);
            // Removing every handler and adding them back after the new one puts it first in the
            // invocation order.
            foreach (Delegate @delegate in eventHandlers)
            {
                evt.RemoveEventHandler(target, @delegate);
            }
            // If no handlers are found, this only adds the handler, so it is not known to come
            // first.
            evt.AddEventHandler(target, handler);
            foreach (Delegate eventHandler in eventHandlers)
            {
                evt.AddEventHandler(target, eventHandler);
            }
        }

        /// <summary>
        /// Gets all subscribers to a specific event from a specific object. <br/>
        /// If the subscribers are defined as type EventHandlerList, they have to be one level deep to get found.
        /// </summary>
        /// <param name="target">Object to get subscribers from</param>
        /// <param name="eventName">Event name that has the subscribers</param>
        /// <returns>Returns an array containing the subscribers.</returns>
        private static Delegate[] GetEventHandlers(object target, string eventName)
        {
            var targetType = target.GetType();
            var eventDelegate = targetType.GetEvent(eventName,
                BindingFlags.Static |
                BindingFlags.Instance |
                BindingFlags.Public |
                BindingFlags.NonPublic);
            // Events with the same handler type share an EventHandlerList, so the event's own
            // entry is the one stored under its key.
            object eventKey = GetEventKey(targetType, eventName);
            do
            {
                // Event backing fields are private, so the walk uses NonPublic and climbs base
                // types to reach inherited ones.
                FieldInfo[] fields = targetType.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);

                foreach (FieldInfo field in fields)
                {
                    // EndsWith also matches backing fields whose names carry a prefix, ending in a
                    // non-alphanumeric separator, before the event name.
                    if (field.Name == eventName || (field.Name.EndsWith(eventName)
                        && !char.IsLetterOrDigit(field.Name[field.Name.Length - eventName.Length - 1])))
                    {
                        if (field.GetValue(target) is Delegate @delegate)
                        {
                            return @delegate.GetInvocationList();
                        }
                    }
                    else if (field.FieldType == typeof(EventHandlerList))
                    {
                        var eventHandlerList = field.GetValue(target) as EventHandlerList;
                        object currentOwner = eventHandlerList;
                        // EventHandlerList keeps its entries as a private linked list reached
                        // through "head" and each entry's "next" field; dynamic is used to follow
                        // those private fields.
                        dynamic headField = eventHandlerList?.GetType().GetField("head", BindingFlags.Instance | BindingFlags.NonPublic);
                        dynamic head;
                        do
                        {
                            head = headField?.GetValue(currentOwner);
                            dynamic handlerField = head?.GetType()
                                .GetField("handler", BindingFlags.Instance | BindingFlags.NonPublic);
                            if (handlerField != null)
                            {
                                var handler = handlerField.GetValue(head) as Delegate;
                                dynamic keyField = head.GetType()
                                    .GetField("key", BindingFlags.Instance | BindingFlags.NonPublic);
                                // Entries whose delegate type or key differs from the event's
                                // belong to other events, so the walk moves to the next entry; a
                                // component without a key field so named is matched by type alone.
                                if (handler?.GetType() != eventDelegate?.EventHandlerType
                                    || (eventKey != null && !Equals((object)keyField?.GetValue(head), eventKey)))
                                {
                                    headField = head.GetType()
                                        .GetField("next", BindingFlags.Instance | BindingFlags.NonPublic);
                                    currentOwner = head;
                                }
                                else if (handler != null)
                                {
                                    return handler.GetInvocationList();
                                }
                            }
                        } while (headField != null && head != null);
                    }
                }

                targetType = targetType.BaseType;
            } while (targetType != null);
            // An empty result means no handlers were found in any field along the type chain.
            return new Delegate[] { };
        }

        /// <summary>
        /// Gets the key under which a component keeps the event's handlers in its EventHandlerList:
        /// the static field named "Event" + event name or event name + "Event"; null if there is none.
        /// </summary>
        private static object GetEventKey(Type type, string eventName)
        {
            for (; type != null; type = type.BaseType)
            {
                var keyField = type.GetField("Event" + eventName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? type.GetField(eventName + "Event", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                if (keyField != null)
                {
                    return keyField.GetValue(null);
                }
            }

            return null;
        }
    }
}

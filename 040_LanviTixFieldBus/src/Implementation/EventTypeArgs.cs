/*
 * Immutable pairing of an EventType with an untyped payload, both fixed at construction.
 */
using LanviTix.FieldBus.Enum;

namespace LanviTix.FieldBus.Implementation
{
    public class EventTypeArgs
    {
        public EventTypeArgs(EventType eventType, object data)
        {
            EventType = eventType;
            Data = data;
        }

        public object Data { get; }

        public EventType EventType { get; }
    }
}

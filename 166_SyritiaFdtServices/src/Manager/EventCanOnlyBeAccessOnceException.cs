using System;

namespace Syritia.Fdt.Services.Manager
{
    /// <summary>
    /// A second handler was added to an event that takes only one.
    /// </summary>
    [Serializable]
    public class EventCanOnlyBeAccessOnceException : Exception
    {
        /// <summary>
        /// Initializes a new instance for the event <paramref name="eventName"/>.
        /// </summary>
        public EventCanOnlyBeAccessOnceException(string eventName)
            : base(string.Format("The event '{0}' takes only one handler.", eventName))
        {
        }
    }
}

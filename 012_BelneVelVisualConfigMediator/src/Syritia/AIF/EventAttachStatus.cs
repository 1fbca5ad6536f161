namespace Syritia.AIF
{
    /// <summary>
    /// Whether a component's handlers are attached to the events of another one.
    /// </summary>
    public enum EventAttachStatus
    {
        /// <summary>The handlers are not attached.</summary>
        NoEventsAttached,

        /// <summary>The handlers are attached.</summary>
        EventsAttached,
    }
}

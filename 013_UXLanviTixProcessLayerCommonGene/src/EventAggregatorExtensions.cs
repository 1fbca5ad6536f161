using Caliburn.Micro;

namespace UX.LanviTix.ProcessLayer.Common.General
{
    /// <summary>
    /// Caliburn.Micro's one-argument <c>Publish</c> as this code was written for it (the version used
    /// here only publishes with a chosen marshalling).
    /// </summary>
    internal static class EventAggregatorExtensions
    {
        /// <summary>Delivers the message to the subscribed handlers on the calling thread.</summary>
        public static void Publish(this IEventAggregator eventAggregator, object message)
            => eventAggregator.PublishOnCurrentThreadAsync(message).GetAwaiter().GetResult();
    }
}

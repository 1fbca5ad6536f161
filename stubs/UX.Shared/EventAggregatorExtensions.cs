// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    public static class EventAggregatorExtensions
    {
        /// <summary>Delivers the message to the subscribed handlers on the calling thread.</summary>
        public static void Publish(this IEventAggregator eventAggregator, object message)
            => eventAggregator.PublishOnCurrentThreadAsync(message).GetAwaiter().GetResult();
    }
}

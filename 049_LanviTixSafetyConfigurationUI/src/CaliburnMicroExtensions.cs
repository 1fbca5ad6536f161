using System.Threading;
using Caliburn.Micro;

namespace LanviTix.SafetyConfiguration.UI
{
    /// <summary>
    /// The synchronous Caliburn.Micro calls this code was written for, on top of the asynchronous
    /// Caliburn.Micro 5 API.
    /// </summary>
    internal static class CaliburnMicroExtensions
    {
        /// <summary>
        /// Delivers the message to the subscribed handlers on the calling thread.
        /// </summary>
        public static void Publish(this IEventAggregator eventAggregator, object message)
            => eventAggregator.PublishOnCurrentThreadAsync(message).GetAwaiter().GetResult();

        /// <summary>
        /// Deactivates (and with <paramref name="close"/> closes) the object when it can be
        /// deactivated; anything else is left as it is.
        /// </summary>
        public static void TryDeactivate(this object potentialDeactivatable, bool close)
            => ScreenExtensions.TryDeactivateAsync(potentialDeactivatable, close, CancellationToken.None).GetAwaiter().GetResult();
    }
}

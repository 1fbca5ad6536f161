using Caliburn.Micro;

namespace UX.LanviTix.ProcessLayer.Common.Path
{
    /// <summary>
    /// Caliburn.Micro 3's <c>Publish(message)</c> as this folder calls it: Caliburn.Micro 5 publishes
    /// with a marshal action; the message is delivered on the current thread.
    /// </summary>
    internal static class EventAggregatorExtensions
    {
        public static void Publish(this IEventAggregator eventAggregator, object message)
        {
            eventAggregator.PublishOnCurrentThreadAsync(message).GetAwaiter().GetResult();
        }
    }
}

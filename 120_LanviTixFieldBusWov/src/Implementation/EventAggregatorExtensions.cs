using Caliburn.Micro;

namespace LanviTix.FieldBus.Wov.Implementation
{
  /// <summary>
  /// The synchronous Caliburn.Micro call this code was written for, on top of the asynchronous
  /// Caliburn.Micro 5 API.
  /// </summary>
  internal static class EventAggregatorExtensions
  {
    /// <summary>
    /// Delivers the message to the subscribed handlers on the calling thread.
    /// </summary>
    public static void Publish(this IEventAggregator eventAggregator, object message)
      => eventAggregator.PublishOnCurrentThreadAsync(message).GetAwaiter().GetResult();
  }
}
